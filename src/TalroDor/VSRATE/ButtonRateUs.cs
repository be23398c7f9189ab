/*
 * Forwards a click on the rate button to RateUsManager, which opens the rating page.
 */
using UnityEngine;
using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// The "Rate Us" button.
    /// Attached on button prefab, used to communicate with RateUsManager, when clicked.
    /// </summary>
    public class ButtonRateUs : MonoBehaviour
    {   
        public void OnClikedRateUs()
        {
			RateUsManager.OpenRateUsURL();
        }
    }
}
