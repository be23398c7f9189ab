/*
 * Shows a rating as a row of stars by setting each star Image's alpha. All stars start hidden in
 * Awake. A click on star num shows stars 0 through num, hides the rest and raises onNewratingEvent
 * with num.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Lights up the rating stars and reports the chosen rating
    /// </summary>
    public class StarsManager : MonoBehaviour
    {

        #region  _____INTERFACE_____

        public GameObject[] stars;

        public delegate void OnNewratingEventHandler(int index);
        /// <summary>
        /// Static, so listeners subscribe without a reference to a particular manager, and every
        /// instance raises the same event.
        /// </summary>
        public static event OnNewratingEventHandler onNewratingEvent;

        void Awake()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }
        }
        
        /// <summary>
        /// Called when user clicks on one of the stars
        /// let's to light up clicked star and previous stars 
        /// </summary>
        public void OnClicked(int num)
        {
            // num is zero-based: with five stars, OnClicked(2) shows stars 0, 1 and 2 and hides 3
            // and 4; a num at or past stars.Length throws.
            for (int i = 0; i <= num; i++)
            {
                SetColorAlpha(stars[i], 1);
            }
            for (int i = num +1; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i],0);
            }

            // Invoking an event with no subscribers would throw, hence the null check.
            if (onNewratingEvent != null)
                onNewratingEvent(num);
        }
        #endregion
        #region _____HELPERS_____

        void SetColorAlpha(GameObject obj,float alpha)
        {
            // Color is a struct, so a copy is edited and then written back whole.
            Color old = obj.GetComponent<Image>().color;
            old.a = alpha;

            obj.GetComponent<Image>().color = old;
        }
        #endregion

    }
}
