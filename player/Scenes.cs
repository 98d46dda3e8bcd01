// Unity's scene files are not written: the player builds each scene's objects in code, with the
// objects, components, names, tags and child order the scripts look up, and the button listeners
// the editor would wire. Art is blank placeholders; audio is silent.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder method that creates its objects in code. Register hands each builder to
/// Host together with its scene name.
/// </summary>
public static class Scenes
{
    /// <summary>In build order: GamePlay 0 and Purchase 1, as Navigation.LEVEL counts them.</summary>
    public static void Register()
    {
        // Splash is registered last, which keeps GamePlay and Purchase at the first two places.
        Host.AddScene("GamePlay", GamePlay);
        Host.AddScene("Purchase", Purchase);
        Host.AddScene("IncentiveWheel", IncentiveWheelScene);
        Host.AddScene("Splash", Splash);
    }

    /// <summary>
    /// Three level colours. GamePlay hands them to CircleManager and creates one LevelItem object
    /// per colour. Purchase cycles through them by character index.
    /// </summary>
    static readonly Color[] levelColors = { new Color(0.16f, 0.2f, 0.3f), new Color(0.3f, 0.16f, 0.22f), new Color(0.12f, 0.28f, 0.2f) };
    /// <summary>
    /// Bar colours for CircleManager, three entries in the same order as levelColors.
    /// </summary>
    static readonly Color[] barColors = { new Color(0.95f, 0.75f, 0.2f), new Color(0.4f, 0.8f, 0.95f), new Color(0.95f, 0.45f, 0.5f) };

    /// <summary>
    /// Each Common call overwrites this field. The Sound and Music menu lambdas read it when
    /// clicked, so they reach the SoundManager of the scene built most recently.
    /// </summary>
    static SoundManager sound;

    /// <summary>
    /// The object is parented before its position is set, and world position is not kept. So x and
    /// y are local to the parent, and z is always 0.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Puts a RectTransform ahead of the other component types, so UI objects get one.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] types) =>
        Go(name, parent, 0, 0, new[] { typeof(RectTransform) }.Concat(types).ToArray());

    /// <summary>
    /// Returns the same object after deactivating it, so it can be wrapped around a creation call
    /// inside an assignment.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Creates a UI object with a Text component and returns the Text, not the GameObject.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Button's listener is the only action wired here. Program.Click finds the object by its
    /// name and presses it.
    /// </summary>
    static GameObject Btn(string name, Transform parent, UnityAction onClick)
    {
        var go = Ui(name, parent, typeof(Image), typeof(Button), typeof(ButtonEffect));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// The sprite is named after its object. The tag defaults to "Untagged" unless a script looks
    /// for a specific tag.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var go = Go(name, parent, x, y, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Returns the added collider, so callers can set its size, offset or radius in the same
    /// expression.
    /// </summary>
    static T Collider<T>(GameObject go, bool trigger) where T : Collider2D
    {
        var c = go.AddComponent<T>();
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>Sets a [SerializeField] private field, as the editor does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>The camera, EventSystem, Navigation, SoundManager and Notification of every scene;
    /// returns the canvas.</summary>
    static Transform Common(out Navigation navigation, out Notification notification)
    {
        // The MainCamera tag is what Camera.main looks for, and Program.Click relies on it. The z
        // of -10 places the camera in front of the sprites at z 0.
        var cam = Go("Main Camera", null, 0, 0, typeof(Camera), typeof(CameraShake));
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        Go("EventSystem", null, 0, 0, typeof(EventSystem));
        // The canvas has no parent. Common returns it so each scene can add its own UI under it.
        var canvas = Ui("Canvas", null).transform;

        navigation = Go("Navigation", null).AddComponent<Navigation>();
        navigation.loadingPanel = Ui("LoadingPanel", canvas, typeof(Image)).GetComponent<Image>();
        navigation.loadingPanel.color = Color.white;

        sound = Go("SoundManager", null).AddComponent<SoundManager>();
        // Creates one child AudioSource per public AudioSource field of SoundManager, named after
        // the field. Only bgSound1 loops, and it is renamed "music".
        foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            var source = Go(f.Name, sound.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
            source.loop = f.Name == "bgSound1";
            if (source.loop) source.name = "music";
            f.SetValue(sound, source);
        }

        notification = Go("Notification", null).AddComponent<Notification>();
        var n = notification;
        // The pop-up's root object. Program.State reports a pop-up only while this object is
        // active.
        n.canvas = Ui("PopUp", canvas);
        n.NotificationPanel = Ui("Panel", n.canvas.transform, typeof(Image)).GetComponent<Image>();
        n.UIParentPopUp = Ui("Window", n.canvas.transform);
        var window = n.UIParentPopUp.transform;
        // Title and Description are the two texts that Program.State prints for an open pop-up.
        n.UIPopUpTitle = Label("Title", window);
        n.UIPopUpDescription = Label("Description", window);
        n.UIRateImage = Ui("RateImage", window);
        n.UIRevivalImage = Ui("RevivalImage", window);
        n.UICoinRevivalImage = Ui("CoinRevivalImage", window);
        n.UISuccessImage = Ui("SuccessImage", window);
        n.UIErrorImage = Ui("ErrorImage", window);
        n.UIFacebook = Ui("FacebookImage", window);
        n.UIWowImage = Ui("WowImage", window);
        Label("WowText", n.UIWowImage.transform);
        n.UIExitImage = Ui("ExitImage", window);
        n.UIQuestImage = Ui("QuestImage", window);
        n.UIPAUSEImage = Ui("PauseImage", window);
        var pause = n.UIPAUSEImage.transform;
        // Resume, Restart, Home and SoundToggle sit under PauseImage, so they are active only
        // while that image is shown.
        Btn("Resume", pause, () => n.ClosePopUp());
        Btn("Restart", pause, n.RestartLevel);
        Btn("Home", pause, n.GotoHome);
        var toggle = Btn("SoundToggle", pause, n.SoundToggle);
        n.AudioToggle = toggle.AddComponent<Toggle>();
        // buttonTexts is built from this array in the same order, so text i is the "Label" child
        // of button i (Yes, No, OK, Share).
        n.buttons = new[] { Btn("Yes", window, n.Submit), Btn("No", window, () => n.ClosePopUp()), Btn("OK", window, n.Submit), Btn("Share", window, n.Submit) };
        n.buttonTexts = n.buttons.Select(b => Label("Label", b.transform)).ToArray();
        // The progress bar starts inactive. Its Loading child and panel are built beneath it.
        n.UIParentProgressBar = Off(Ui("ProgressBar", n.canvas.transform));
        n.UIProgressBarLoading = Ui("Loading", n.UIParentProgressBar.transform);
        n.UIProgressBarLoadingText = Label("LoadingText", n.UIProgressBarLoading.transform, "Loading...");
        n.UIProgressBarPanel = Ui("ProgressPanel", n.UIParentProgressBar.transform, typeof(Image)).GetComponent<Image>();
        return canvas;
    }

    static void Splash()
    {
        // Splash needs no navigation or notification references, so both outputs are discarded.
        Common(out _, out _);
        // Going by GameServices.Awake, the first instance is kept across scene loads and any later
        // copy destroys itself.
        Go("GameServices", null, 0, 0, typeof(GameServices));
        Sprite("Logo", null, 0, 0);
        Go("SwitchScene", null, 0, 0, typeof(SwitchScene));
    }

    static void GamePlay()
    {
        var canvas = Common(out var navigation, out var notification);
        Go("AdScheme", null, 0, 0, typeof(AdScheme));
        Go("PurchaseAnim", null, 0, 0, typeof(PurchaseAnim));
        Go("Stat", null, 0, 0, typeof(Stat));
        var social = Go("SocialService", null, 0, 0, typeof(SocialService), typeof(FBActionHandler), typeof(Permission));
        var sprites = Go("StoreSprites", null).AddComponent<StoreSprites>();
        // One placeholder sprite per CHARACTER_PRICES entry, named char0, char1 and so on,
        // matching the item ids in IStore.
        sprites.charSprites = IStore.CHARACTER_PRICES.Select((_, i) => new Sprite("char" + i)).ToArray();

        // The level: markers, walls, spikes and the points targets, stars and shields are placed at.
        var levels = Go("Level", null).AddComponent<Levels>();
        var lt = levels.transform;
        levels.startPoint = Sprite("StartPoint", lt, 0, -3).transform;
        levels.targets = Go("TargetPoints", lt).transform;
        // Three target points close together at y = -3: x = 0, 0.2 and -0.2.
        foreach (var x in new[] { 0f, 0.2f, -0.2f }) Sprite("TargetPoint", levels.targets, x, -3);
        levels.stars = Go("StarPoints", lt);
        foreach (var p in new[] { (2f, -3f), (-2f, -3f), (0f, -5f), (1.4f, -1.6f) }) Sprite("StarPoint", levels.stars.transform, p.Item1, p.Item2);
        levels.shieldList = Go("ShieldPoints", lt);
        Sprite("ShieldPoint", levels.shieldList.transform, -1.4f, -4.4f);
        levels.obstacle = Go("Walls", lt).transform;
        // Each tuple is (name, x, y, width, height). The width and height become the scale, for
        // example the left wall at x = -5.2 is 0.4 wide and 19.2 tall. Every wall is tagged
        // "Border" and has a trigger collider.
        foreach (var w in new[] { ("wall-l", -5.2f, 0f, 0.4f, 19.2f), ("wall-r", 5.2f, 0f, 0.4f, 19.2f), ("wall-t", 0f, 7.5f, 10.8f, 0.4f), ("wall-b", 0f, -8f, 10.8f, 0.4f) })
        {
            var wall = Sprite(w.Item1, levels.obstacle, w.Item2, w.Item3, "Border");
            wall.transform.localScale = new Vector3(w.Item4, w.Item5, 1);
            Collider<BoxCollider2D>(wall, true);
        }
        levels.newObs = Ui("WallImages", canvas);
        Ui("WallImage", levels.newObs.transform, typeof(Image));
        levels.spikes = Ui("Spikes", lt);
        // Spikes is scaled to 0.01 and Level sits at the origin, so the spike at local y 650 ends
        // up 6.5 world units up. Its 200 x 130 size becomes 2 x 1.3 units.
        levels.spikes.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        var spike = Ui("Spike", levels.spikes.transform, typeof(Image), typeof(Spike));
        spike.tag = "Spike";
        spike.transform.localPosition = new Vector3(0, 650, 0);
        ((RectTransform)spike.transform).sizeDelta = new Vector2(200, 130);
        Collider<BoxCollider2D>(spike, true);
        // The shadow is a child of the spike with its own trigger collider, told apart from the
        // spike only by its tag, "Spike-Shadow".
        Collider<BoxCollider2D>(Ui("SpikeShadow", spike.transform), true).gameObject.tag = "Spike-Shadow";
        levels.movingSpikes = Go("MovingSpikes", lt).transform;
        // The blade starts on Pos1 at (2, 4.5). Pos2 lies 2 units to its right at (4, 4.5).
        var moving = Go("MovingSpike", levels.movingSpikes, 0, 0, typeof(Rigidbody2D)).AddComponent<MovingSpike>();
        moving.spike = Sprite("Blade", moving.transform, 2, 4.5f, "RSpike");
        Collider<BoxCollider2D>(moving.spike, true).size = new Vector2(0.8f, 0.3f);
        moving.pos1 = Go("Pos1", moving.transform, 2, 4.5f).transform;
        moving.pos2 = Go("Pos2", moving.transform, 4, 4.5f).transform;
        levels.rotatingSpikes = Go("RotatingSpikes", lt).transform;
        var rotating = Sprite("RotatingSpike", levels.rotatingSpikes, -3.5f, 5, "RSpike");
        rotating.AddComponent<RotatingSpike>();
        // The rotating spike's collider is offset 1.2 units along local x, away from the object's
        // own position.
        Collider<BoxCollider2D>(rotating, true).offset = new Vector2(1.2f, 0);

        // The two circles: child 0 of the manager is the pivot, circle-1, with circle-2 under it.
        var cm = Go("Circles", null, 0, 0, typeof(Rigidbody2D)).AddComponent<CircleManager>();
        // circle-1 is created first, so it is child 0 of Circles. Its glow is created before
        // circle-2, so glow is child 0 of circle-1 and circle-2 is child 1. While circle-1 is
        // unrotated, circle-2 sits at world (0, -1).
        cm.circle1 = Sprite("circle-1", cm.transform, 0, -3).transform;
        Collider<CircleCollider2D>(cm.circle1.gameObject, false);
        Sprite("glow", cm.circle1, 0, 0);
        cm.circle2 = Sprite("circle-2", cm.circle1, 0, 2).transform;
        Collider<CircleCollider2D>(cm.circle2.gameObject, false);
        // Shields and the explosion have no parent and start inactive.
        cm.shield1 = Off(Sprite("Shield1", null, 0, 0));
        cm.shield2 = Off(Sprite("Shield2", null, 0, 0));
        cm.explosion = Off(Go("Explosion", null, 0, 0, typeof(ParticleSystem)));
        cm.obs1 = Sprite("Obstacle", null, 0, 0);
        cm.bgColor = levelColors;
        cm.barColor = barColors;
        cm.levelItems = Go("LevelItems", null);
        // One inactive LevelItem per level colour, named LevelItem0 to LevelItem2.
        for (var i = 0; i < levelColors.Length; i++) Off(Go("LevelItem" + i, cm.levelItems.transform));

        // The target template: root, outer circle (glow, inner circle); placed for the tutorial.
        var targets = Go("Targets", null).transform;
        // The template starts inactive, so it is not listed as a target until it is copied and the
        // copy is activated.
        var prefab = Off(Go("twocircleshadow", targets, 0, 0, typeof(Rigidbody2D)));
        var shadow = prefab.AddComponent<ShadowCircle>();
        shadow.color = new Color(1, 0.9f, 0.5f);
        shadow.circle1 = Sprite("outer", prefab.transform, 0, -3, "circle-1-shadow").transform;
        // The 90 degree turn about z carries the inner circle's local (0, 2) to world (-2, -3).
        // That is where the TutorialTrigger and one star point are placed.
        shadow.circle1.localEulerAngles = new Vector3(0, 0, 90);
        Collider<CircleCollider2D>(shadow.circle1.gameObject, true);
        Sprite("glow", shadow.circle1, 0, 0);
        shadow.circle2 = Sprite("inner", shadow.circle1, 0, 2, "circle-2-shadow").transform;
        Collider<CircleCollider2D>(shadow.circle2.gameObject, true);
        cm.prefabObject = prefab;

        var collectables = Go("Collectables", null).transform;
        cm.star = Off(Sprite("Star", collectables, 0, 0, "Star"));
        cm.clock = Off(Sprite("Clock", collectables, 0, 0, "Clock"));
        cm.shieldUI = Off(Sprite("Shield", collectables, 0, 0, "Shield"));
        // The star, clock and shield pickups are inactive triggers with radius 0.4, told apart by
        // their tags.
        foreach (var pickup in new[] { cm.star, cm.clock, cm.shieldUI }) Collider<CircleCollider2D>(pickup, true).radius = 0.4f;

        cm.tutorialObj = Off(Go("Tutorial", null));
        // The tutorial trigger sits at (-2, -3), over the template's inner circle.
        Collider<CircleCollider2D>(Sprite("TutorialTrigger", cm.tutorialObj.transform, -2, -3, "Tutorial"), true);
        cm.tapHand = Off(Ui("TapHand", canvas, typeof(Image)));
        cm.tutorialOkBar = Off(Ui("TutorialOkBar", canvas, typeof(Image)));
        cm.tutoText = Off(Label("TutorialText", canvas, "Tap when both circles sit on the target").gameObject);

        // The in-game UI.
        cm.timer = Off(Ui("Timer", canvas, typeof(Image))).GetComponent<Image>();
        cm.bar = Ui("Bar", canvas, typeof(Image)).GetComponent<Image>();
        var score = Go("ScoreManager", null).AddComponent<ScoreManager>();
        var scoreBar = Ui("ScoreBar", canvas).transform;
        // handler.star below gets this same Text, so ScoreManager and ScoreHandler both write to
        // the one "Stars" label.
        score.UIRubyScore = Label("Stars", scoreBar);
        score.UIGamePlayScore = Off(Label("Score", canvas).gameObject).GetComponent<Text>();
        var handler = Go("ScoreHandler", null).AddComponent<ScoreHandler>();
        handler.star = score.UIRubyScore;
        handler.starShadow = Off(Label("StarsShadow", scoreBar).gameObject).GetComponent<Text>();

        var level = Go("LevelManager", null).AddComponent<LevelManager>();
        level.level = levels;
        level.levelPopup = Off(Ui("LevelPopup", canvas));
        // LevelComplete is created first, so it is child 0 of LevelPopup.
        // LevelManager.OpenLevelPopup takes child 0 as the banner it scales in and out.
        Off(Ui("LevelComplete", level.levelPopup.transform));
        Off(Ui("TimeUpGraphic", Ui("TimeUp", level.levelPopup.transform).transform));
        // The celebration starts inactive. OpenLevelPopup instantiates a copy and activates that
        // copy, so this object serves as the template.
        level.celebration = Off(Ui("Celebration", level.levelPopup.transform)).AddComponent<CelebrationParticleSystem>();
        level.celebration.particleSystems = Enumerable.Range(0, 3)
            .Select(i => Off(Go("Confetti" + i, level.celebration.transform, 0, 0, typeof(ParticleSystem))).GetComponent<ParticleSystem>()).ToArray();
        level.starUI = Ui("StarGoal", canvas);
        Ui("StarIcon", level.starUI.transform, typeof(Image));

        // The home screen: play, the menu list and the Facebook bar.
        var manager = Go("Manager", null).AddComponent<Manager>();
        manager.homeMenu = Ui("Home", canvas);
        var homeUi = manager.homeMenu.transform;
        var play = Sprite("Play", homeUi, 0, 3);
        play.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        // Play is a sprite button with a 3D BoxCollider of 2 x 1 x 1 rather than a UI Button, so
        // Program.Click taps it at its screen position instead.
        var playSprite = play.AddComponent<ButtonSprite>();
        playSprite.targetGraphic = play.GetComponent<SpriteRenderer>();
        playSprite.boxCollider = play.GetComponent<BoxCollider>();
        playSprite.normalColor = playSprite.hoverColor = Color.white;
        // A fresh UnityEvent is assigned, and manager.Play is its only listener.
        playSprite.onClick = new UnityEvent();
        playSprite.onClick.AddListener(manager.Play);
        Ui("PlayBar", homeUi, typeof(PlayBarAnim));
        Ui("NextArrow", homeUi, typeof(NextButtonEffect));

        var list = Go("ListButton", null).AddComponent<ListButton>();
        Btn("Menu", homeUi, list.ValueChange);
        // The list starts inactive, so its buttons do not appear in the state's button list until
        // Menu opens it.
        list.list = Off(Ui("List", homeUi));
        var menuList = list.list.transform;
        Btn("Leaderboard", menuList, SocialService.ShowLeaderBoard);
        Btn("Achievements", menuList, SocialService.ShowAchievement);
        Btn("SignOut", menuList, SocialService.LogOut);
        Btn("ShareScreenshot", menuList, social.GetComponent<Permission>().OpenPermissionPopup);
        Btn("Sound", menuList, () => sound.ToggleSound(true));
        Btn("Music", menuList, () => sound.ToggleMusic(true));
        // Shop loads the Purchase scene through the LEVEL enum. Wheel loads by the name
        // IncentiveWheel was registered under.
        Btn("Shop", menuList, () => navigation.LoadLevel(Navigation.LEVEL.PURCHASE));
        Btn("Wheel", menuList, () => navigation.LoadLevel("IncentiveWheel"));

        var fb = Go("FBUI", null).AddComponent<FBUI>();
        // The lambda reads fb.fbButton when it is clicked, which is after the assignment on this
        // same line has completed.
        fb.fbButton = Btn("Facebook", homeUi, () => fb.ToggleFBBar(fb.fbButton.transform));
        // The bar starts hidden. ToggleFBBar flips its active state on each press of Facebook.
        fb.backdrop = Off(Ui("FacebookBar", homeUi));
        Btn("FacebookShare", fb.backdrop.transform, fb.ShareOnFacebook);
        Btn("FacebookInvite", fb.backdrop.transform, fb.InviteOnFacebook);
        Btn("FacebookShareScore", fb.backdrop.transform, fb.ShareScore);

        // The once-per-version notice.
        var update = Go("NewUpdate", null).AddComponent<NewUpdate>();
        var components = Ui("UpdateWindow", canvas);
        // Each name must match a private instance field of NewUpdate. Otherwise GetField returns
        // null and the SetValue call throws.
        Set(update, "components", components);
        Set(update, "componentRect", components.transform);
        Set(update, "UITitle", Label("UpdateTitle", components.transform, "What's new"));
        // The message carries Application.version.
        Set(update, "UIMessage", Label("UpdateMessage", components.transform, "Version " + Application.version));
        Set(update, "giftBox", Ui("GiftBox", components.transform));
        Set(update, "background", Ui("UpdateBackground", canvas));
        Set(update, "blackLayerRend", Ui("BlackLayer", canvas, typeof(Image)).GetComponent<Image>());
        Set(update, "lightRend", Ui("Light", canvas, typeof(Image)).GetComponent<Image>());
        Btn("UpdateOK", components.transform, update.HideNotification);
    }

    static void Purchase()
    {
        var canvas = Common(out var navigation, out _);
        Go("AdScheme", null, 0, 0, typeof(AdScheme));
        Go("PurchaseAnim", null, 0, 0, typeof(PurchaseAnim));
        Ui("Background", canvas, typeof(Image), typeof(SetBGColor));
        var page = Go("PurchasePage", null).AddComponent<PurchasePage>();
        var balance = Ui("Balance", canvas, typeof(Animation), typeof(ShakeAnim)).transform;
        page.UIStarBalance = Label("Stars", balance);
        page.UIStarShadow = Off(Label("StarsShadow", balance).gameObject).GetComponent<Text>();
        var backdrop = Ui("Backdrop", canvas, typeof(Image)).GetComponent<Image>();
        var manager = Go("PlayerPurchaseManager", null).AddComponent<PlayerPurchaseManager>();
        // One shop entry per price, char0 to char5. The same array goes to both
        // PlayerPurchaseManager and PurchasePage.
        manager.purchasableItems = page.characters = IStore.CHARACTER_PRICES.Select((_, i) =>
        {
            var entry = Ui("char" + i, canvas, typeof(Image), typeof(Button), typeof(ButtonEffect));
            var info = entry.AddComponent<PlayerInfo>();
            var item = entry.AddComponent<ItemInfo>();
            var effects = entry.AddComponent<ParticleEffects>();
            effects.ps = new[] { Go("Sparkle", entry.transform, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
            info.index = i;
            info.backdrop = backdrop;
            info.selectedSprite = new Sprite("selected");
            info.deslectedSprite = new Sprite("deselected");
            // Colours repeat every three entries: char3 gets levelColors[0] and char5 gets
            // levelColors[2].
            info.bgColor = levelColors[i % levelColors.Length];
            // ItemInfo and PlayerInfo share the same Image, price label and character image
            // objects.
            item.bg = info.bg = Ui("Bg", entry.transform, typeof(Image)).GetComponent<Image>();
            item.price = info.price = Label("Price", entry.transform).gameObject;
            item.itemImage = info.itemImage = Ui("Character", entry.transform, typeof(Image));
            item.lockedItemImage = info.lockedItemImage = Off(Ui("Owned", entry.transform, typeof(Image)));
            // Each entry has its own inactive ad-unlock button named with its index, wired to that
            // entry's UnlockForAds.
            info.adUnlock = Off(Btn("AdUnlock" + i, entry.transform, info.UnlockForAds));
            // Select is added before PlayEffect, so a click runs the selection first and then the
            // sparkle.
            entry.GetComponent<Button>().onClick.AddListener(info.Select);
            entry.GetComponent<Button>().onClick.AddListener(effects.PlayEffect);
            return entry;
        }).ToArray();
        var bonus = Go("BonusCurrency", null).AddComponent<BonusCurrency>();
        // The random-unlock button starts inactive and holds three image parts.
        bonus.unlockCharacterButton = Off(Btn("UnlockRandom", canvas, manager.UnlockRandomCharacter));
        for (var i = 1; i <= 3; i++) Ui("Part" + i, bonus.unlockCharacterButton.transform, typeof(Image));
        // Left active here. BonusCurrency.Start hides it.
        bonus.characterUnlockSuccess = Ui("UnlockSuccess", canvas);
        Btn("UnlockSuccessClose", bonus.characterUnlockSuccess.transform, () => bonus.characterUnlockSuccess.SetActive(false));
        Btn("Back", canvas, navigation.Back);
    }

    /// <summary>
    /// The prize wheel scene reuses Common's camera, navigation and pop-up. It adds the balance
    /// labels and a wheel sprite.
    /// </summary>
    static void IncentiveWheelScene()
    {
        var canvas = Common(out var navigation, out _);
        Go("PurchaseAnim", null, 0, 0, typeof(PurchaseAnim));
        Ui("Background", canvas, typeof(Image), typeof(SetBGColor));
        var wheel = Go("IncentiveWheel", null).AddComponent<IncentiveWheel>();
        wheel.UIBalance = Label("Stars", canvas);
        wheel.UIBalanceShadow = Off(Label("StarsShadow", canvas).gameObject).GetComponent<Text>();
        var spinner = Sprite("Wheel", null, 0, 0);
        // The wheel has a Rigidbody2D with angular drag 1, and RotateFortuneWheel is added next to
        // it.
        spinner.AddComponent<Rigidbody2D>().angularDrag = 1;
        spinner.AddComponent<RotateFortuneWheel>();
        Btn("Back", canvas, navigation.Back);
    }
}
