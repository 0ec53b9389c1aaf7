using Holoville.HOTween.Path;
using MyCrossAdPlugin;
using UnityEngine;

/// <summary>
/// Plays the Unity editor's part: builds each scene and prefab from code and registers them.
/// </summary>
public static class Scenes
{
    static bool registered;

    /// <summary>Points the config loader at configUrl, else at the local config server.</summary>
    public static void Setup(string configUrl)
    {
        GameConfigLoader.url = configUrl ?? ConfigServer.Start() + "com.solrovex.adventure.json";
        if (registered) return;
        registered = true;
        Prefabs();
        Engine.Register("Home", Home);
        Engine.Register("CrossAdsTest", () => Add<CrossAdsTest>("CrossAdsTest"));
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static UISprite Sprite(string name, Transform parent, string sprite, bool active = true)
    {
        var s = Add<UISprite>(name, parent, active);
        s.spriteName = sprite;
        return s;
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        var l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    static void Prefabs()
    {
        var sound = Add<SoundManager>("SoundManager");
        sound.music = sound.gameObject.AddComponent<AudioSource>();
        sound.sfx = sound.gameObject.AddComponent<AudioSource>();
        sound.clips = new[] { new AudioClip { name = "music_main" }, new AudioClip { name = "click" } };
        Resources.Add("SoundManager", sound.gameObject);

        var popup = Add<Popup>("Popup");
        popup.message = Label("Message", popup.transform, "");
        popup.button = Sprite("Button", popup.transform, "button_ok").gameObject;
        Resources.Add("Popup", popup.gameObject);

        var item = Add<CrossAdsItem>("CrossAdsItem");
        item.icon = Add<UITexture>("Icon", item.transform);
        item.title = Label("Title", item.transform, "");
        item.description = Label("Description", item.transform, "");
        Resources.Add(null, item.gameObject);

        var ads = Add<CrossAdsManager>("CrossAdsManager");
        var t = ads.transform;
        ads.crossAdsItemPrefab = item;
        ads.floatAds = Obj("FloatAds", t, false);
        ads.floatAdPos = ads.floatAds.AddComponent<FloatAdPostion>();
        ads.floatAdPos.topLeft = Obj("TopLeft", ads.floatAds.transform).transform;
        ads.floatAdPos.topRight = Obj("TopRight", ads.floatAds.transform).transform;
        ads.floatAdPos.bottomLeft = Obj("BottomLeft", ads.floatAds.transform).transform;
        ads.floatAdPos.bottomRight = Obj("BottomRight", ads.floatAds.transform).transform;
        ads.adsIcon = Add<UITexture>("FloatIcon", ads.floatAdPos.topRight);
        ads.floatAdPos.floatIcon = ads.adsIcon.transform;
        ads.transparent = Sprite("Transparent", t, "transparent", false).gameObject;
        ads.moreAd = Obj("MoreAd", t, false);
        ads.adsScroolView = Obj("ScrollView", ads.moreAd.transform);
        ads.crossAdsGrid = Add<UIGrid>("Grid", ads.adsScroolView.transform);
        Sprite("MoreAdExitButton", ads.moreAd.transform, "button_exit");
        ads.exitAd = Obj("ExitAd", t, false);
        ads.exitAdImg = Add<UITexture>("ExitAdImg", ads.exitAd.transform);
        ads.playExitAdButton = Sprite("PlayExitAdButton", ads.exitAd.transform, "button_play").gameObject;
        ads.LoadingInfo = Label("LoadingInfo", ads.exitAd.transform, "Loading...").gameObject;
        ads.quitPopup = Obj("QuitPopup", t, false);
        Label("QuitMessage", ads.quitPopup.transform, "Do you want to quit?");
        Sprite("QuitYesButton", ads.quitPopup.transform, "button_yes");
        Sprite("QuitNoButton", ads.quitPopup.transform, "button_no");
        Resources.Add("CrossAdsManager", ads.gameObject);
    }

    static void Home()
    {
        Object.Instantiate(Resources.Load("SoundManager"));
        var home = Add<HomeManager>("HomeManager");
        home.toggleMusic = Sprite("MusicButton", home.transform, "music_on");
        home.toggleSound = Sprite("SoundButton", home.transform, "sound_on");
    }
}
