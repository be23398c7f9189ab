/*
 * Forwards a click on the close button to RateUsManager, which hides the rating window.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// The "Close" button.
    /// Attached on button prefab, used to communicate with RateUsManager, when clicked.
    /// </summary>
    public class ButtonClose : MonoBehaviour
    {


        public void OnClickedClose()
        {
            RateUsManager.HideRateUsWindows();
        }

    }
}
