// Stand-in for the Facebook SDK and the maker's Facebook helpers (BPFacebook, BPAutoFacebook):
// nothing leaves this machine. Login logs in and reports Success; invite and share report
// Success when logged in, Error when not.
using System;
using System.Collections;
using UnityEngine;

namespace Facebook
{
    public class FBResult { }
}

public static class FB
{
    public static bool IsLoggedIn { get; set; }
}

public enum TaskState { Success, Cancel, Error }
public enum FacebookAction { Login, InviteFriend, PostScreenShot }

public class BPFacebook
{
    public static readonly BPFacebook Instance = new BPFacebook();
    Action<FacebookAction, TaskState, string> loginEvent;

    public void RegisterLoginEvent(Action<FacebookAction, TaskState, string> callback) { loginEvent = callback; }

    public IEnumerator Login()
    {
        Debug.Log("Facebook: login");
        yield return null;
        FB.IsLoggedIn = true;
        loginEvent?.Invoke(FacebookAction.Login, TaskState.Success, "");
    }

    public void InviteFriend(Action<FacebookAction, TaskState, string> callback) { Report(FacebookAction.InviteFriend, callback); }

    public void PostScreenShot(string message, Action<FacebookAction, TaskState, string> callback)
    {
        Debug.Log("Facebook: post screenshot \"" + message + "\"");
        Report(FacebookAction.PostScreenShot, callback);
    }

    void Report(FacebookAction action, Action<FacebookAction, TaskState, string> callback)
    {
        Debug.Log("Facebook: " + action + (FB.IsLoggedIn ? "" : " (not logged in)"));
        callback(action, FB.IsLoggedIn ? TaskState.Success : TaskState.Error, FB.IsLoggedIn ? "" : "not logged in");
    }
}

public class BPAutoFacebook : BPFacebook
{
    public static new readonly BPAutoFacebook Instance = new BPAutoFacebook();
}
