// Plain stand-ins for services that can't be had here: the status bar (ApplicationChrome),
// OneSignal notifications, the MoneyAd ad SDK, Google Analytics, and the ootii messages namespace.
// Each logs what it is asked; analytics also keeps the events it got.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ApplicationChrome
{
    public enum States { Visible, Hidden }
    static States state;

    public static States statusBarState
    {
        get { return state; }
        set { state = value; Debug.Log("Status bar " + value); }
    }
}

public static class OneSignal
{
    public static void Init(string appId, string googleProjectNumber, Action<string, Dictionary<string, object>, bool> onNotification)
    {
        Debug.Log("OneSignal.Init " + appId);
    }

    public static void EnableInAppAlertNotification(bool enable) { Debug.Log("OneSignal in-app alerts " + enable); }
}

namespace MoneyAd
{
    public class AdManager
    {
        public static readonly AdManager Instance = new AdManager();
        public void Init(int value, bool flag1, bool flag2) { Debug.Log(string.Format("AdManager.Init {0} {1} {2}", value, flag1, flag2)); }
    }
}

public enum EventCategory { Facebook, GooglePlus, Tweeter, FloatAd, MoreAd, ExitAd }

public class GoogleAnalyticManager
{
    public static readonly GoogleAnalyticManager Instance = new GoogleAnalyticManager();
    public readonly List<string> events = new List<string>();

    public void Init() { Debug.Log("Analytics init"); }

    public void ReportEvent(EventCategory category, string action)
    {
        events.Add(category + " " + action);
        Debug.Log("Analytics " + category + " " + action);
    }
}

namespace com.ootii.Messages
{
    public static class MessageDispatcher { }
}
