using MyCrossAdPlugin;
using UnityEngine;
using Xunit;

public class HomeTests
{
    static HomeManager Home { get { return Object.FindObjectOfType<HomeManager>(); } }

    [Fact]
    public void H1_StartHidesStatusBarSetsIconsAndPlaysMusicAfterTheFade()
    {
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

        Assert.Contains("plays music_main (loop)", Play.Run("wait 0.5"));
        Assert.True(SoundManager.Instance.music.isPlaying);
        PlayerPrefs.SetInt("SoundMute", 0);
    }
}
