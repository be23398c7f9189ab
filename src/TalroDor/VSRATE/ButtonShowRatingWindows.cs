/*
 * Toggles the rating window on each click, and relabels the button every frame to match the
 * visibility that RateUsManager reports.
 */
using UnityEngine;
using TalroDor.VSRATE;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Attached on Opens Rating windows button
    /// </summary>
    public class ButtonShowRatingWindows : MonoBehaviour
    {

        public Text text;

        void Update()
        {
            SetText();
        }

        public void OnClicked()
        {
			// Passes the negation of the current visibility, so each click flips the window's
			// state.
			RateUsManager.ShowRateUs (!RateUsManager.RateUsIsVisible ()) ;
        }


        void SetText()
        {
			if (RateUsManager.RateUsIsVisible())
                text.text = "Hide Rating Windows";
            else
                text.text = "Show Rating Windows";
        }
    }
}
