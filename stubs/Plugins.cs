// Stand-ins for the outside plugins the scripts call, written from those calls (not the plugins'
// code): CnControls (an on-screen joystick asset), GMHZ_Show (the ad network's client; ads are
// printed, never shown) and ELANNotification (a local-notification plugin; notifications are
// printed, never scheduled on a device).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }

        /// <summary>The host's on-screen stick and buttons: hold a virtual axis at a value.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Reset() { axes.Clear(); }
    }

    public class SimpleButton : MonoBehaviour { }
}

public class GMHZ_Show
{
    static GMHZ_Show _instance;
    public static GMHZ_Show Instance { get { return _instance ?? (_instance = new GMHZ_Show()); } }

    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;

    public static bool IncentivizedAvailable = true;

    /// <summary>Set by the host or a test: the viewer closes the next rewarded ads early.</summary>
    public static bool closedEarly;

    public void ShowNow()
    {
        Host.Print("ad: interstitial");
    }

    public void ShowIncentivized()
    {
        Host.Print("ad: rewarded" + (closedEarly ? " (closed early)" : " (watched)"));
        if (closedEarly) IncentivizedIncomplited?.Invoke();
        else IncentivizedComplited?.Invoke();
    }
}

public class ELANNotification : MonoBehaviour
{
    public string title;
    public string message;
    public int delay;

    public void send()
    {
        Host.Print("notification in " + delay + " s: " + title + " - " + message);
    }
}
