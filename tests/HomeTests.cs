/*
 * Tests the home screen. HomeTests checks what loading Home sets up: status bar, sound icons, SDK
 * initialisation, config and the delayed music. HomeMenuTests presses each menu button through
 * Play, then asserts on the scene that gets loaded, the progress saved in PlayerPrefs, the popup
 * text, the analytics events and the sound state. SaveProgress writes a full save through
 * PrefManager with StartingState false. Progress reads the six progress keys back in the same
 * fixed order, so a whole save can be compared as one array.
 */
using System.Linq;
using MyCrossAdPlugin;
using UnityEngine;
using Xunit;

public class HomeTests
{
    static HomeManager Home { get { return Object.FindObjectOfType<HomeManager>(); } }

    [Fact]
    public void StartHidesStatusBarSetsIconsAndPlaysMusicAfterTheFade()
    {
        // The status bar starts out visible so the test can see Start hide it. Music is unmuted
        // and sound muted to check that each icon follows its own setting.
        ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
        PlayerPrefs.SetInt("MusicMute", 0);
        PlayerPrefs.SetInt("SoundMute", 1);
        var log = Play.Load("Home");

        Assert.Equal(ApplicationChrome.States.Hidden, ApplicationChrome.statusBarState);
        Assert.Equal("music_on", Home.toggleMusic.spriteName);
        Assert.Equal("sound_off", Home.toggleSound.spriteName);
        Assert.Contains("OneSignal.Init", log);
        Assert.Contains("AdManager.Init", log);
        Assert.NotNull(GameConfigLoader.Instance.gameConfig);
        Assert.False(SoundManager.Instance.music.isPlaying);

        // Music is expected to start only once half a second of frames has passed after the load.
        Assert.Contains("plays music_main (loop)", Play.Run("wait 0.5"));
        Assert.True(SoundManager.Instance.music.isPlaying);
        // PlayerPrefs persist between tests, so the sound is unmuted again.
        PlayerPrefs.SetInt("SoundMute", 0);
    }
}

public class HomeMenuTests
{
    static HomeManager Home { get { return Object.FindObjectOfType<HomeManager>(); } }
    /// <summary>
    /// Gives null when no popup is active, since FindObjectOfType only returns components on active
    /// objects.
    /// </summary>
    static string PopupText { get { return Object.FindObjectOfType<Popup>() ? Object.FindObjectOfType<Popup>().message.text : null; } }

    static void SaveProgress(int level, int life, int coin, int score, int checkPoint)
    {
        PrefManager.SaveCurrentLevel(level);
        PrefManager.SaveCurrentLife(life);
        PrefManager.SaveCurrentCoin(coin);
        PrefManager.SaveCurrentScore(score);
        PrefManager.SaveCurrentCheckPoint(checkPoint);
        PrefManager.StartingState(false);
    }

    static int[] Progress()
    {
        // An expected array therefore reads level, life, coin, score, checkpoint, starting state.
        // For example, the StartingState written as false by SaveProgress reads back as 0.
        return new[] { "CurrentLevel", "CurrentLife", "CurrentCoin", "CurrentScore", "CurrentCheckPoint", "StartingState" }
            .Select(key => PlayerPrefs.GetInt(key)).ToArray();
    }

    [Fact]
    public void NewGameStartsLevel1WithSixLives()
    {
        Play.Load("Home");
        SaveProgress(3, 2, 40, 900, 3);
        Play.Run("call HomeManager OnNewGameClick");
        Assert.Equal("Level1", Engine.scene);
        // A new game ignores the saved progress: level 1, six lives, no coins or score, checkpoint
        // 1 and starting state 1.
        Assert.Equal(new[] { 1, 6, 0, 0, 1, 1 }, Progress());
    }

    [Fact]
    public void ContinueLoadsTheSavedLevelAsSaved()
    {
        Play.Load("Home");
        SaveProgress(2, 3, 7, 50, 1);
        Play.Run("call HomeManager OnContinueClick");
        Assert.Equal("Level2", Engine.scene);
        Assert.Equal(new[] { 2, 3, 7, 50, 1, 0 }, Progress());
    }

    [Fact]
    public void CheckPointRestartGivesSixLivesOnTheFirstLevelsAndTwoLater()
    {
        SaveProgress(2, 1, 7, 50, 1);
        // From level 2 with checkpoint 1, the restart goes to level 1 with six lives. From level 4
        // with checkpoint 3, it goes to level 3 with only two lives. Coins and score are zeroed in
        // both cases.
        HomeManager.ResetAllGameByCheckPoint();
        Assert.Equal(new[] { 1, 6, 0, 0, 1, 1 }, Progress());
        SaveProgress(4, 1, 7, 50, 3);
        HomeManager.ResetAllGameByCheckPoint();
        Assert.Equal(new[] { 3, 2, 0, 0, 3, 1 }, Progress());
    }

    [Fact]
    public void RateOpensTheStore()
    {
        Play.Load("Home");
        Assert.Contains("OpenURL market://details?id=com.solrovex.adventure", Play.Run("call HomeManager OnRateClick"));
    }

    [Fact]
    public void FacebookLogsInThenInvites()
    {
        Play.Load("Home");
        // The first click, made while logged out, logs in and shows the login popup. After that
        // popup is closed, the second click invites and shows the share message.
        Play.Run("call HomeManager OnFacebookClick");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("You login facebook success", PopupText);
        Assert.Contains("Facebook InviteAtHomeAffterLoginSuccess", GoogleAnalyticManager.Instance.events);
        Play.Run("call Popup OnButtonClick", "call HomeManager OnFacebookClick");
        Assert.Equal("Share friend success. Thank you!", PopupText);

        // Inviting while logged out is expected to give the fail message, including its trailing
        // space.
        FB.IsLoggedIn = false;
        Home.InviteFriend();
        Assert.Equal("Share friend fail ", PopupText);
    }

    [Fact]
    public void ShareShowsSuccessOnlyWhenItWorks()
    {
        Play.Load("Home");
        // While logged out, sharing shows no popup. The event list for the whole test is compared
        // in order.
        Play.Run("call HomeManager ShareScreenShot");
        Assert.Null(PopupText);
        FB.IsLoggedIn = true;
        Play.Run("call HomeManager ShareScreenShot");
        Assert.Equal("Successfully. Thank you for sharing!", PopupText);
        Assert.Equal(new[] { "Facebook ShareFBHomeClick", "Facebook ShareFBHomeSuccess", "Facebook ShareFBHomeClick" }, GoogleAnalyticManager.Instance.events);
    }

    [Fact]
    public void GooglePlusAndTwitterReportTheirClicks()
    {
        Play.Load("Home");
        Play.Run("call HomeManager OnGooglePlusClick", "call HomeManager OnTweeterClick");
        Assert.Equal(new[] { "GooglePlus G+ClickAtHome", "Tweeter TweeterClickAtHome" }, GoogleAnalyticManager.Instance.events);
    }

    [Fact]
    public void SoundAndMusicTogglesAreSavedAndSilence()
    {
        PlayerPrefs.SetInt("MusicMute", 0);
        PlayerPrefs.SetInt("SoundMute", 0);
        Play.Load("Home");
        // Toggling both settings after the music has started stops it, and the next load of Home
        // reads both settings back as off.
        Play.Run("wait 0.5", "call HomeManager OnToogleMusicClick", "call HomeManager OnToogleSoundClick");
        Assert.False(SoundManager.Instance.music.isPlaying);

        Play.Load("Home");
        Assert.Equal("music_off", Home.toggleMusic.spriteName);
        Assert.Equal("sound_off", Home.toggleSound.spriteName);
        // Turning the music back on while sound is still muted must not play the click sound.
        var log = Play.Run("wait 0.5", "call HomeManager OnToogleMusicClick");
        Assert.DoesNotContain("plays click", log);
        Assert.True(SoundManager.Instance.music.isPlaying);
        Assert.Equal("music_on", Home.toggleMusic.spriteName);
    }

    [Fact]
    public void ButtonActivateSetsItsTargetToItsState()
    {
        Play.Load("Home");
        var panel = Object.FindObjectOfType<UIButtonActivate>().target;
        Play.Run("call PlayButton OnClick");
        Assert.True(panel.activeSelf);
        // Once the button's state is set to false, the same click is expected to deactivate the
        // panel.
        Play.Run("set PlayButton UIButtonActivate.state false", "call PlayButton OnClick");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void LanguageSelectionListsTheLanguagesAndChoosesOne()
    {
        Play.Load("Home");
        var list = Object.FindObjectOfType<UIPopupList>();
        Assert.Equal(new[] { "English", "Vietnamese" }, list.items);
        Assert.Equal("English", list.value);
        // Choosing a value in the list is expected to switch Localization to that language.
        Play.Run("set LanguageList UIPopupList.value Vietnamese");
        Assert.Equal("Vietnamese", Localization.instance.currentLanguage);
    }

    [Fact]
    public void PopupButtonClosesItAndCallsBack()
    {
        Play.Load("Home");
        GameObject pressed = null;
        // The callback receives the GameObject of the pressed button, which is named Button.
        Utils.ShowPopup("Hello", button => pressed = button);
        Assert.Equal("Hello", PopupText);
        Play.Run("call Popup OnButtonClick");
        Assert.Null(PopupText);
        Assert.Equal("Button", pressed.name);
    }
}
