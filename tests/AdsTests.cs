/*
 * Checks the cross-promotion ads end to end. Each test loads a scene through the Play helper,
 * drives waits, key presses and method calls as script lines, and then asserts on the resulting
 * objects, ad images, log output and analytics events. Ads and Config reach the ads manager and
 * its config through their singletons, so that state is shared by every test. Tests that switch
 * off an ad type or empty the ads list put the old value back before asserting.
 */
using System.Linq;
using MyCrossAdPlugin;
using UnityEngine;
using Xunit;

public class AdsTests
{
    static CrossAdsManager Ads { get { return CrossAdsManager.Instance; } }
    static CrossAdsConfig Config { get { return GameConfigLoader.Instance.gameConfig.crossAdConfig; } }
    /// <summary>
    /// Compares ad images by file name only, taking the last segment after '/', so a texture named
    /// with a path ending in /float1.png gives float1.png.
    /// </summary>
    static string Image(UITexture texture) { return texture.mainTexture.name.Split('/').Last(); }

    [Fact]
    public void ConfigArrivesOnceAndKeepsTheDefaultsOfAbsentFields()
    {
        Assert.True(Play.ConfigFlagAfterDownload);
        var config = GameConfigLoader.Instance.gameConfig;
        Assert.Equal(5, config.crossAdConfig.changeAdsDuration);
        Assert.Equal("Pixel Miner", config.crossAdConfig.adsList[1].adsTitle);
        Assert.Equal(20, config.maInFr);
        Assert.Equal(50, config.maFrToSh);
        Assert.True(config.ABaE);

        // With today's config marked as loaded, loading Home again is expected to skip the
        // download.
        GameConfigLoader.SetTodayConfigLoaded(true);
        Assert.DoesNotContain("Downloading", Play.Load("Home"));
        PlayerPrefs.SetInt("TodayFirstSetConfig", 1); // set on an earlier day
        Assert.False(GameConfigLoader.IsTodayConfigLoaded());
    }

    [Fact]
    public void FloatAdShowsOnceTheConfigArrivesRotatesOpensTheShownAdAndHides()
    {
        Play.Load("Home");
        var config = GameConfigLoader.Instance.gameConfig;
        // Home is loaded once with no config and the config is then put back, so the float ad has
        // to appear only after the config is available.
        GameConfigLoader.Instance.gameConfig = null;
        Play.Load("Home");
        GameConfigLoader.Instance.gameConfig = config;
        Ads.ShowFloatAds(FloatAdPos.TOP_RIGHT);
        Play.Run("wait 0.1");
        Assert.Equal("TopRight", Ads.adsIcon.transform.parent.name);
        Assert.Equal("float1.png", Image(Ads.adsIcon));
        Assert.False(Ads.LoadingInfo.activeSelf);
        Assert.Contains("OpenURL market://details?id=com.example.rocketfrog", Play.Run("call CrossAdsManager OnClickFloatAds"));
        Assert.Contains("FloatAd Rocket Frog_Click", GoogleAnalyticManager.Instance.events);
        // The icon's rotation is timed by the config's changeAdsDuration, which the first test
        // expects to be 5 seconds.
        Play.Run("wait 5");
        Assert.Equal("float2.png", Image(Ads.adsIcon));
        Play.Run("wait 10");
        Assert.Equal("float1.png", Image(Ads.adsIcon));

        Ads.HideFloatAd();
        Play.Run("wait 5");
        Assert.False(Ads.floatAds.activeSelf);
        // Showing the ad in another corner re-parents the icon under that corner and puts it at
        // local position zero.
        Ads.ShowFloatAds(FloatAdPos.BOTTOM_LEFT);
        Play.Run("wait 0.1");
        Assert.Equal("BottomLeft", Ads.adsIcon.transform.parent.name);
        Assert.Equal(Vector3.zero, Ads.adsIcon.transform.localPosition);

        Ads.HideFloatAd();
        // With float ads disabled, ShowFloatAds is expected to leave the panel hidden. The flag is
        // restored before the assert, so a failure cannot leave it off for other tests.
        Config.enableFloatAd = false;
        Ads.ShowFloatAds(FloatAdPos.TOP_RIGHT);
        Play.Run("wait 0.1");
        Config.enableFloatAd = true;
        Assert.False(Ads.floatAds.activeSelf);
    }

    [Fact]
    public void CrossAdsTestShowsTheAdsOnceTheConfigArrivesAndNothingOffline()
    {
        var shown = Play.Example("CrossAdsTest", "wait 1\nshow\n");
        Assert.Contains("FloatAds/TopRight/FloatIcon: texture http://127.0.0.1:", shown);
        Assert.Contains("Grid/2/Title: text \"Candy Tower\"", shown);

        // Offline, no CrossAdsManager is expected to exist in the test scene after a second.
        Play.Load("CrossAdsTest", online: false);
        Play.Run("wait 1");
        Assert.Null(Object.FindObjectOfType<CrossAdsManager>());
    }

    [Fact]
    public void MoreGamesListsEachAdOnceAndCallsBackOnExit()
    {
        Play.Load("Home");
        int exits = 0;
        Ads.ShowMoreAds(() => exits++);
        Play.Run("wait 0.1");
        // The grid's children are read in order through Transform's enumerator, one CrossAdsItem
        // per ad.
        var items = Ads.crossAdsGrid.transform.Cast<Transform>().Select(t => t.GetComponent<CrossAdsItem>()).ToList();
        Assert.Equal(new[] { "Rocket Frog", "Pixel Miner", "Candy Tower" }, items.Select(i => i.title.text));
        Assert.Equal("Dig for gems", items[1].description.text);
        Assert.Equal("icon3.png", Image(items[2].icon));
        Assert.False(Ads.LoadingInfo.activeSelf);
        // The object named 1 is the second grid item, Pixel Miner, just as Grid/2 above holds the
        // third, Candy Tower.
        Assert.Contains("OpenURL market://details?id=com.example.pixelminer", Play.Run("call 1 OnButtonClick"));
        Assert.Contains("MoreAd Pixel Miner_Click", GoogleAnalyticManager.Instance.events);
        Play.Run("call CrossAdsManager OnMoreAdExit");
        Assert.Equal(1, exits);
        Assert.False(Ads.moreAd.activeSelf);

        Ads.ShowMoreAds(null);
        // A second ShowMoreAds must not duplicate the items, so the count stays at three.
        Assert.Equal(3, Ads.crossAdsGrid.transform.Cast<Transform>().Count());
        Ads.OnMoreAdExit();

        // Both the disabled more-ads flag and an empty ads list are expected to call the exit
        // callback at once without opening the panel, which takes exits from 1 to 3.
        Config.enableMoreAd = false;
        Ads.ShowMoreAds(() => exits++);
        Config.enableMoreAd = true;
        var ads = Config.adsList;
        Config.adsList = new AdsItem[0];
        Ads.ShowMoreAds(() => exits++);
        Config.adsList = ads;
        Assert.Equal(3, exits);
        Assert.False(Ads.moreAd.activeSelf);
    }

    [Fact]
    public void BackKeyShowsTheExitAdsInTurnElseTheQuitPopup()
    {
        Play.Load("Home");
        // A second Escape while the exit ad is up keeps the same ad. Only after declining does the
        // next Escape move on to the second exit ad.
        Play.Run("key Escape", "wait 0.1");
        Assert.Equal("exit1.png", Image(Ads.exitAdImg));
        Play.Run("key Escape", "wait 0.1");
        Assert.Equal("exit1.png", Image(Ads.exitAdImg));
        Assert.Contains("OpenURL market://details?id=com.example.rocketfrog", Play.Run("call CrossAdsManager OnExitAdClick"));
        Play.Run("call CrossAdsManager OnQuitNoClick", "key Escape", "wait 0.1");
        Assert.Equal("exit2.png", Image(Ads.exitAdImg));
        Play.Run("call CrossAdsManager OnQuitNoClick");
        Assert.False(Ads.exitAd.activeSelf);

        // Without a network, the back key is expected to open the quit popup instead of an exit
        // ad.
        BPNetworkUtils.IsNetworkAvailable = false;
        Play.Run("key Escape");
        Assert.True(Ads.quitPopup.activeSelf);
        Assert.False(Ads.exitAd.activeSelf);
        Assert.Contains("Application.Quit", Play.Run("call CrossAdsManager OnQuitYesClick"));
        // Quitting is expected to clear today's config-loaded mark.
        Assert.False(GameConfigLoader.IsTodayConfigLoaded());
    }
}
