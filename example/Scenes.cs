/*
 * Setup has to run before any scene loads, because it sets the config URL, builds the shared
 * prefabs once and registers a builder for each scene name. Each builder creates its objects in
 * code with small helpers that parent a new object and set its active state before adding the
 * component. The builders fill in the fields that the game's components read, so a field left
 * unset here keeps its default. levelPrefabs is the only state kept from one build to the next.
 */
using System.Linq;
using Holoville.HOTween.Path;
using MyCrossAdPlugin;
using UnityEngine;

/// <summary>
/// Plays the Unity editor's part: builds each scene and prefab from code and registers them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is filled on the first Level build and reused after that.
    /// </summary>
    static Transform[] levelPrefabs;

    /// <summary>Points the config loader at configUrl, else at the local config server.</summary>
    public static void Setup(string configUrl)
    {
        // When configUrl is null, this starts the local server and asks it for the game's JSON
        // file.
        GameConfigLoader.url = configUrl ?? ConfigServer.Start() + "com.solrovex.adventure.json";
        Prefabs();
        Engine.Register("Home", Home);
        // Level1 to Level9 are all built by the same Level method, so they differ only in what the
        // config gives them.
        for (int level = 1; level <= 9; level++) Engine.Register("Level" + level, Level);
        Engine.Register("CrossAdsTest", () => Add<CrossAdsTest>("CrossAdsTest"));
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the scene's root. The parent is set before SetActive,
        // so an inactive flag hides the whole subtree.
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
        // SoundManager.GetClip looks clips up by these names, so any other name gives a null clip.
        sound.clips = new[] { new AudioClip { name = "music_main" }, new AudioClip { name = "click" } };
        Resources.Add("SoundManager", sound.gameObject);

        var popup = Add<Popup>("Popup");
        popup.message = Label("Message", popup.transform, "");
        // Popup.OnButtonClick hands this object to the popup's callback.
        popup.button = Sprite("Button", popup.transform, "button_ok").gameObject;
        Resources.Add("Popup", popup.gameObject);

        var item = Add<CrossAdsItem>("CrossAdsItem");
        item.icon = Add<UITexture>("Icon", item.transform);
        item.title = Label("Title", item.transform, "");
        item.description = Label("Description", item.transform, "");
        // This prefab is registered without a name. Here it is handed on through
        // ads.crossAdsItemPrefab.
        Resources.Add(null, item.gameObject);

        var ads = Add<CrossAdsManager>("CrossAdsManager");
        var t = ads.transform;
        ads.crossAdsItemPrefab = item;
        // The ad panels, the loading text and the quit popup all start inactive.
        ads.floatAds = Obj("FloatAds", t, false);
        ads.floatAdPos = ads.floatAds.AddComponent<FloatAdPostion>();
        ads.floatAdPos.topLeft = Obj("TopLeft", ads.floatAds.transform).transform;
        ads.floatAdPos.topRight = Obj("TopRight", ads.floatAds.transform).transform;
        ads.floatAdPos.bottomLeft = Obj("BottomLeft", ads.floatAds.transform).transform;
        ads.floatAdPos.bottomRight = Obj("BottomRight", ads.floatAds.transform).transform;
        // The float icon sits under the TopRight corner, and floatIcon points at that same
        // transform.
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
        ads.LoadingInfo = Label("LoadingInfo", t, "Loading...").gameObject;
        // LoadingInfo is hidden after it is created, so it starts inactive like the other panels.
        ads.LoadingInfo.SetActive(false);
        ads.quitPopup = Obj("QuitPopup", t, false);
        Label("QuitMessage", ads.quitPopup.transform, "Do you want to quit?");
        Sprite("QuitYesButton", ads.quitPopup.transform, "button_yes");
        Sprite("QuitNoButton", ads.quitPopup.transform, "button_no");
        Resources.Add("CrossAdsManager", ads.gameObject);
    }

    static void Home()
    {
        // With this copy active in the scene, SoundManager.Instance finds it instead of loading a
        // new one.
        Object.Instantiate(Resources.Load("SoundManager"));
        var home = Add<HomeManager>("HomeManager");
        home.toggleMusic = Sprite("MusicButton", home.transform, "music_on");
        home.toggleSound = Sprite("SoundButton", home.transform, "sound_on");
        var panel = Obj("PlayPanel", home.transform, false);
        Sprite("NewGameButton", panel.transform, "button_new_game");
        Sprite("ContinueButton", panel.transform, "button_continue");
        // The play panel starts hidden, and it is the target of the Play button's
        // UIButtonActivate.
        Sprite("PlayButton", home.transform, "button_play").gameObject.AddComponent<UIButtonActivate>().target = panel;
        foreach (var name in new[] { "Facebook", "Share", "GooglePlus", "Twitter", "Rate", "More" })
            Sprite(name + "Button", home.transform, "button_" + name.ToLower());
        var localization = Add<Localization>("Localization");
        // The Localization setter skips the null entry and accepts only a listed name, so
        // "English" is taken. An unlisted name would leave the language unchanged.
        localization.languages = new[] { new TextAsset { name = "English" }, null, new TextAsset { name = "Vietnamese" } };
        localization.currentLanguage = "English";
        // The language list gets no items here.
        Add<UIPopupList>("LanguageList", home.transform).gameObject.AddComponent<LanguageSelection>();
    }

    static T Tk2d<T>(string name, Transform parent, string sprite, bool active = true) where T : tk2dBaseSprite, new()
    {
        var s = Add<T>(name, parent, active);
        s.SetSprite(sprite);
        return s;
    }

    static tk2dTextMesh Text(string name, Transform parent, string text)
    {
        var t = Add<tk2dTextMesh>(name, parent);
        t.text = text;
        return t;
    }

    static void Level()
    {
        var gm = Add<GameManager>("GameManager");
        // The player is a root object, not a child of GameManager.
        gm.Player = Tk2d<tk2dSprite>("Player", null, "player").gameObject.AddComponent<Player>();
        // PlayerTween sits on the player's own object, so MoveOutPipe moves the player.
        gm.PlayerTween = gm.Player.gameObject.AddComponent<PlayerTween>();

        var hud = Add<HudManager>("Hud");
        var h = hud.transform;
        hud.spriteLeft = Tk2d<tk2dSlicedSprite>("Left", h, "control_left");
        hud.spriteRight = Tk2d<tk2dSlicedSprite>("Right", h, "control_right");
        hud.spriteJump = Tk2d<tk2dSlicedSprite>("Jump", h, "control_circle");
        hud.spriteFire = Tk2d<tk2dSlicedSprite>("Fire", h, "control_circle_fire");
        hud.buttonFire = hud.spriteFire.gameObject;
        hud.spriteDown = Tk2d<tk2dSlicedSprite>("Down", h, "control_circle_down");
        // Only the Down control gets a tk2dUIItem. Fire is reached through its object in
        // buttonFire.
        hud.buttonDown = hud.spriteDown.gameObject.AddComponent<tk2dUIItem>();
        hud.hand = Tk2d<tk2dSprite>("Hand", h, "hand", false).gameObject;
        hud.score = Text("Score", h, "Score 0");
        hud.coin = Text("Coin", h, "0");
        // The starting text "6" matches the six lives set by PrefManager.ResetLife.
        hud.life = Text("Life", h, "6");
        hud.cam = Add<Camera>("HudCamera", h);
        Add<VCDPadBase>("dpad");

        var follow = Add<CameraFollow>("MainCamera");
        follow.gameObject.AddComponent<Camera>();
        // minXAndY stays at zero, so the camera x is clamped to 0..100 and y to 0..10. A player at
        // (150, -3) puts the camera at (100, 0).
        follow.maxXAndY = new Vector2(100, 10);

        var map = Add<MapManager>("Map");
        map.background = Tk2d<tk2dSprite>("Background", map.transform, "background").gameObject;
        map.cameraMinXAndY = new Vector2(200, -20);
        map.cameraMaxXAndY = new Vector2(220, -20);
        map.startInEntry = Add<EntryPipe>("BonusEntry", map.transform);
        // Coming up out of this pipe puts the player at (200, -14), one unit above its mouth.
        // Going down puts the player at (200, -16).
        map.startInEntry.transform.position = new Vector3(200, -15, 0);
        map.returnOutEntry = Add<EntryPipe>("ReturnPipe", map.transform);
        map.returnOutEntry.transform.position = new Vector3(60, 0, 0);

        // PathEnemy keeps moveByPath true along a path 10 units long. The plain Enemy turns it
        // off.
        Enemy("PathEnemy").AddComponent<HOPath>().Points = new[] { new Vector3(10, 0, 0), new Vector3(20, 0, 0) };
        Enemy("Enemy").GetComponent<Movement>().moveByPath = false;

        // Coin, Mushroom and Bullet are created and registered only on the first Level build, and
        // every later build reuses the same array.
        levelPrefabs = levelPrefabs ?? new[] { "Coin", "Mushroom", "Bullet" }.Select(n => Resources.Add(null, Obj(n)).transform).ToArray();
        Add<PrefabManager>("PrefabManager").prefabReferences = levelPrefabs;
    }

    static GameObject Enemy(string name)
    {
        // Enemies are root objects. Their Rigidbody2D makes Show report their velocity.
        var enemy = Tk2d<tk2dSprite>(name, null, "enemy").gameObject;
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<Movement>().moveByPath = true;
        return enemy;
    }
}
