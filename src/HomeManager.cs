/*
 * Drives the home screen and its buttons. On start it hides the status bar and matches the music
 * and sound icons to SoundManager's mute flags. It also starts analytics, the cross-promotion
 * float ad, push notifications and the ad manager, then plays the main music once Show reports
 * back. Button handlers play a click before acting: new game wipes saved progress through
 * ResetAllGame, while continue keeps it, and both load the scene named "Level" plus the saved
 * level. The Facebook button invites friends directly when logged in, or logs in first and invites
 * after a successful login, reporting each step to analytics.
 */
using System.Collections.Generic;
using DG.Tweening;
using MyCrossAdPlugin;
using UnityEngine;


public class HomeManager : BaseUIManager
{
    public UISprite toggleMusic;
    public UISprite toggleSound;
    // Use this for initialization
    private void Start()
    {
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        // The icon names pair each mute flag with an _on or _off sprite, and the same mapping is
        // applied again after every toggle below.
        toggleMusic.spriteName = SoundManager.IsMusicMute ? "music_off" : "music_on";
        toggleSound.spriteName = SoundManager.IsSoundMute ? "sound_off" : "sound_on";
        GoogleAnalyticManager.Instance.Init();

        // The float ad is requested right away and again once the config finishes loading, so it
        // is shown both before and after the config arrives.
        MyCrossAdPlugin.CrossAdsManager.Instance.ShowFloatAds(FloatAdPos.TOP_RIGHT);
        GameConfigLoader.Instance.LoadConfig((config) =>
        {
            MyCrossAdPlugin.CrossAdsManager.Instance.ShowFloatAds(FloatAdPos.TOP_RIGHT);
        });

        // HandleNotification becomes the callback for received notifications, and the next call
        // turns off the in-app alert.
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
        OneSignal.EnableInAppAlertNotification(false);
        MoneyAd.AdManager.Instance.Init(4, false, true);
        // Music starts only when Show invokes its completion callback.
        Show(() =>
        {
            SoundManager.Instance.playMusic("music_main");
        });
    }

    /// <summary>
    /// Empty callback: received notifications cause no action on this screen.
    /// </summary>
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {

    }

    // User pressed new game in the play panel
    public void OnNewGameClick()
    {
        SoundManager.Instance.playSfx("click");

        // Progress is reset before the scene name is built, so GetCurrentLevel returns 1 and
        // Level1 is the scene that loads.
        ResetAllGame();
        Application.LoadLevel("Level" + PrefManager.GetCurrentLevel());
    }

    /// <summary>
    /// Wipes progress for a fresh run, which starts with 6 lives.
    /// </summary>
    public static void ResetAllGame()
    {
        PrefManager.SaveCurrentLife(6);
        PrefManager.SaveCurrentCoin(0);
        PrefManager.SaveCurrentScore(0);
        // The checkpoint goes back to 1, so a later ResetAllGameByCheckPoint returns to level 1
        // unless the checkpoint is saved again in between.
        PrefManager.SaveCurrentCheckPoint(1);
        PrefManager.SaveCurrentLevel(1);
        PrefManager.StartingState(true);
    }

    // Reset game but continue from the last check point
    public static void ResetAllGameByCheckPoint()
    {
        // Lives depend on the level being played before it is replaced by the checkpoint. Levels 1
        // and 2 give 6 lives, and any level from 3 up gives 2, so level 5 gives 2.
        if (PrefManager.GetCurrentLevel() < 3)
        {
            PrefManager.SaveCurrentLife(6);
        }
        else
        {
            PrefManager.SaveCurrentLife(2);
        }
        PrefManager.SaveCurrentCoin(0);
        PrefManager.SaveCurrentScore(0);

        // The checkpoint becomes the current level, so a player on level 5 with checkpoint 4
        // resumes at level 4 with coin and score back at 0.
        int checkPointLevel = PrefManager.GetCurrentCheckPoint();

        PrefManager.SaveCurrentLevel(checkPointLevel);
        PrefManager.StartingState(true);
    }




    //User pressed continue game in the play panel
    public void OnContinueClick()
    {
        SoundManager.Instance.playSfx("click");
        // Unlike OnNewGameClick, saved lives, coins and score are left as they are.
        Application.LoadLevel("Level" + PrefManager.GetCurrentLevel());

    }

    //User pressed the rate button
    public void OnRateClick()
    {
        SoundManager.Instance.playSfx("click");

        Application.OpenURL("market://details?id=com.solrovex.adventure");
    }

    public void InviteFriend()
    {
        // Cancel and Error are answered up front with a failure popup and an early return, so the
        // switch only handles the states left over.
        BPFacebook.Instance.InviteFriend((action, state, message) =>
        {
            if (state == TaskState.Cancel || state == TaskState.Error)
            {
                Utils.ShowPopup("Share friend fail ", (button) =>
                {

                });

                return;
            }
            switch (action)
            {
                case FacebookAction.InviteFriend:
                    if (state == TaskState.Success)
                    {
                        Utils.ShowPopup("Share friend success. Thank you!", (button) =>
                        {
                        });
                        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "HomeInviteSuccess ");
                    }
                    else
                        if (state == TaskState.Error)
                    {
                        Utils.ShowPopup("Unknown Error", (button) =>
                        {
                        });
                    }
                    else
                    {
                        Utils.ShowPopup("Share friend fail ", (button) =>
                        {
                        });
                    }
                    break;

                default:
                    break;
            }
        });

    }


    public void ShareScreenShot()
    {

        // Only a successful post gets a popup and a success event, and every other state closes
        // silently.
        BPFacebook.Instance.PostScreenShot("King of platform game (Old School game with new experience) Download for FREE https://play.google.com/store/apps/details?id=com.solrovex.adventure", (action, state, message) =>
        {
            if (state == TaskState.Success)
            {
                Utils.ShowPopup("Successfully. Thank you for sharing!", null);
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ShareFBHomeSuccess");
            }
        });
        // The click event is reported as soon as the post is requested, without waiting for its
        // result.
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ShareFBHomeClick");
    }

    //User pressed the facebook button
    public void OnFacebookClick()
    {
        SoundManager.Instance.playSfx("click");

        if (FB.IsLoggedIn)
        {
            InviteFriend();
        }
        else
        {
            // The listener is registered before the login coroutine starts so that it receives the
            // login result. On success it invites friends through BPAutoFacebook and logs that
            // outcome.
            BPFacebook.Instance.RegisterLoginEvent((action, state, message) =>
            {
                if (action == FacebookAction.Login)
                {

                    // The state is appended to the event name, so each login outcome is counted as
                    // its own event.
                    GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "HomeLogin" + state);
                    if (state == TaskState.Success)
                    {
                        Utils.ShowPopup("You login facebook success", null);
                        BPAutoFacebook.Instance.InviteFriend((action1, state1, message1) =>
                        {
                            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "InviteAtHomeAffterLogin" + state1 + message1);
                        });
                    }
                    else
                    {
                        Utils.ShowPopup("You login facebook fail. Please try again later", null);
                    }
                }
            });
            StartCoroutine(BPFacebook.Instance.Login());
            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "HomeLoginClick");
        }

    }

    //User pressed the google plus button
    public void OnGooglePlusClick()
    {
        SoundManager.Instance.playSfx("click");

        // Only the click sound and an analytics event happen here; nothing is shared.
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.GooglePlus, "G+ClickAtHome");
    }

    //User pressed the tweeter button
    public void OnTweeterClick()
    {
        SoundManager.Instance.playSfx("click");

        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Tweeter, "TweeterClickAtHome");
    }

    // User pressed the sound button
    public void OnToogleSoundClick()
    {
        SoundManager.Instance.playSfx("click");

        // ToggleSound flips the stored flag first, and the icon is then read back from that flag.
        SoundManager.ToggleSound();
        toggleSound.spriteName = SoundManager.IsSoundMute ? "sound_off" : "sound_on";
    }

    // User pressed the music button
    public void OnToogleMusicClick()
    {
        SoundManager.Instance.playSfx("click");

        SoundManager.ToggleMusic();
        toggleMusic.spriteName = SoundManager.IsMusicMute ? "music_off" : "music_on";
    }

    //User pressed the more game button
    public void OnMoreClick()
    {
        MyCrossAdPlugin.CrossAdsManager.Instance.ShowMoreAds(null);
    }

    void Update()
    {
        // Escape is the Android back key, which opens the cross-ad quit prompt instead of exiting
        // straight away.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SoundManager.Instance.playSfx("click");

            MyCrossAdPlugin.CrossAdsManager.Instance.ShowQuitGame();
        }
    }

}
