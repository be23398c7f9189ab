/*
 * Forwards a click on the email button to RateUsManager, which starts sending the email.
 */
using UnityEngine;
using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// The "Send Email" button.
    /// Attached on button prefab, used to communicate with RateUsManager, when clicked.
    /// </summary>
    public class ButtonSendEmail : MonoBehaviour
    {
        public void OnClikedSendEmail()
        {
			RateUsManager.SendEmail();
        }
    }
}
