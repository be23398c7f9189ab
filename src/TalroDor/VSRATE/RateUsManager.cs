/*
 * Shows and hides the rating window, opens this app's store page, and sends the feedback mail
 * carrying the last rating that StarsManager reported (zero before any star is clicked). The
 * buttons reach it through static calls, served by the scene's instance.
 */
using System;
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class RateUsManager : MonoBehaviour
    {
        public GameObject rateUsWindow;
        public string feedbackEmail;
        public string emailSubject;

        static RateUsManager instance;
        int rating;

        void Awake()
        {
            instance = this;
            StarsManager.onNewratingEvent += OnNewRating;
        }

        void OnDestroy()
        {
            StarsManager.onNewratingEvent -= OnNewRating;
        }

        void OnNewRating(int index)
        {
            rating = index + 1;
        }

        public static void ShowRateUs(bool show)
        {
            instance.rateUsWindow.SetActive(show);
        }

        public static bool RateUsIsVisible()
        {
            return instance.rateUsWindow.activeSelf;
        }

        public static void HideRateUsWindows()
        {
            ShowRateUs(false);
        }

        public static void OpenRateUsURL()
        {
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        }

        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + instance.feedbackEmail + "?subject=" + Uri.EscapeDataString(instance.emailSubject)
                + "&body=" + Uri.EscapeDataString("Rating: " + instance.rating + "/5"));
        }
    }
}
