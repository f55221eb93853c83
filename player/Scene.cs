// The scene Unity's player would load, built in code: every object, component and field value the
// scripts use, prefabs as templates outside the scene, blank placeholder sprites, and the
// LevelController asset loaded from src/LevelData.json. Objects are made in the order their
// Awake and Start must run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>The identifier the game is built as.</summary>
    public const string AppIdentifier = "com.example.towershooter";

    public static void Build()
    {
        Engine.Reset();
        // An unset variable falls back to the default after ??.
        PlayerPrefs.file = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "playerprefs.txt";
        Application.identifier = Environment.GetEnvironmentVariable("APP_IDENTIFIER") ?? AppIdentifier;
        // Only the exact value "1" turns on a debug build; any other value or none leaves it off.
        Debug.isDebugBuild = Environment.GetEnvironmentVariable("DEVELOPMENT_BUILD") == "1";
        UIController ui = null;
        var towerMat1 = new Material(Color.white) { name = "TowerMat1" };
        var towerMat2 = new Material(Color.white) { name = "TowerMat2" };
        var obstacleMat1 = new Material(Color.white) { name = "ObstacleMat1" };
        var obstacleMat2 = new Material(Color.white) { name = "ObstacleMat2" };

        var gameController = Obj("GameController", null, typeof(GameController)).GetComponent<GameController>();
        // The JSON comes from an embedded resource of this assembly, not from disk. If it is
        // absent, GetManifestResourceStream returns null and the StreamReader constructor throws.
        using (var data = new StreamReader(typeof(Scene).Assembly.GetManifestResourceStream("LevelData.json")))
            gameController.levelController = JsonUtility.FromJson<LevelController>(data.ReadToEnd());
        // This takes the constant, not the APP_IDENTIFIER value stored in Application.identifier
        // above.
        gameController.appidentifier = AppIdentifier;
        for (int i = 1; i <= 4; i++)
        {
            // Fields are found by name through reflection. For i = 3 they are "p3a" (towerMat1)
            // and "p3b" (towerMat2), so four pairs are filled.
            Set(gameController, "p" + i + "a", Piece("Piece" + i + "a", towerMat1));
            Set(gameController, "p" + i + "b", Piece("Piece" + i + "b", towerMat2));
        }

        var platform = Obj("Platform", null, typeof(PlatformController)).GetComponent<PlatformController>();
        platform.point1 = Obj("Point1", platform.transform).transform;
        platform.point1.localPosition = new Vector3(0, 5.18f, 0);

        var blocks = Obj("BlockController", null, typeof(BlockController)).GetComponent<BlockController>();
        // The inner ring has radius 2 with segment colliders of 0.8; the outer ring has radius 3
        // with colliders of 1.2.
        blocks.innerCircle = Ring("InnerCircle", blocks.transform, 2, .8f, obstacleMat1);
        blocks.outerCircle = Ring("OuterCircle", blocks.transform, 3, 1.2f, obstacleMat2);

        var canvas = Obj("Canvas", null, typeof(RectTransform)).transform;
        var theme = Obj("ThemeController", null, typeof(ThemeController)).GetComponent<ThemeController>();
        // Each theme gives two tower colors and two obstacle colors, in the order Theme takes
        // them.
        theme.themes = new List<Theme> {
            Theme(new Color(1, .4f, .2f), new Color(1, .8f, .2f), new Color(.2f, .2f, .3f), new Color(.4f, .4f, .5f)),
            Theme(new Color(.2f, .6f, 1), new Color(.2f, 1, .8f), new Color(.5f, .1f, .1f), new Color(.8f, .2f, .2f)),
            Theme(new Color(.6f, .3f, .9f), new Color(1, .5f, .8f), new Color(.1f, .3f, .1f), new Color(.2f, .6f, .2f)),
            Theme(new Color(.9f, .9f, .3f), new Color(.3f, .9f, .3f), new Color(.3f, .1f, .4f), new Color(.6f, .2f, .7f)) };
        theme.bgs = Sprites("Background", 3);
        Set(theme, "bg", Add<Image>("Background", canvas));
        Set(theme, "towerMat1", towerMat1);
        Set(theme, "towerMat2", towerMat2);
        Set(theme, "obtacleMat1", obstacleMat1);
        Set(theme, "obtacleMat2", obstacleMat2);

        var drone = Obj("Drone", null, typeof(PlayerController));
        // The drone sits 10 units along negative z from the stack at the origin. Ring segment 0
        // lies on that side, at z = -radius.
        drone.transform.localPosition = new Vector3(0, 5.18f, -10);
        var player = drone.GetComponent<PlayerController>();
        player.startPoint = Obj("StartPoint", drone.transform).transform;
        // StartPoint is one unit in front of the drone along its local z.
        player.startPoint.localPosition = new Vector3(0, 0, 1);
        // There are eight drone models, one per drone sprite and price listed below.
        player.dronesSkinList = Enumerable.Range(0, 8).Select(i => Obj("DroneModel" + i, drone.transform)).ToList();
        // The ball is a template outside the live scene. Its eight FireModel children match the
        // eight fire skins.
        player.ball = Prefab(Obj("Ball", null, typeof(Rigidbody), typeof(SphereCollider), typeof(BallScript)));
        player.ball.GetComponent<SphereCollider>().radius = .2f;
        for (int i = 0; i < 8; i++) Obj("FireModel" + i, player.ball.transform);

        var hud = Panel("HUD", canvas);
        var skins = Obj("SkinManager", null, typeof(SkinManager)).GetComponent<SkinManager>();
        var skinPanel = Panel("SkinPanel", canvas, false);
        Btn("SkinClose", skinPanel.transform, () => ui.LibraryButtonClicked(false), "X");
        // Btn puts the label Text on the button object itself, so GetComponent finds the tab's
        // label.
        skins.dronesPanelButtonText = Btn("DronesTab", skinPanel.transform, skins.dronesPanelButtonClicked, "DRONES").GetComponent<Text>();
        skins.firesPanelButtonText = Btn("FiresTab", skinPanel.transform, skins.firesPanelButtonClicked, "FIRES").GetComponent<Text>();
        skins.dronesPanel = Panel("DronesPanel", skinPanel.transform);
        skins.firesPanel = Panel("FiresPanel", skinPanel.transform, false);
        skins.dronesSkinGridItemParent = Panel("DronesGrid", skins.dronesPanel.transform).transform;
        skins.fireSkinGridItemParent = Panel("FiresGrid", skins.firesPanel.transform).transform;
        skins.fireSkinGridItemPrefab = GridItem<FireSkinGridItem>("FireSkinGridItem");
        skins.dronesSkinGridItemPrefab = GridItem<DronesSkinGridItem>("DronesSkinGridItem");
        skins.fireSkinGridItemImageList = Sprites("FireSkin", 8);
        skins.dronesSkinGridItemImageList = Sprites("DroneSkin", 8);
        // Prices line up by index with the sprite lists of the same length, eight each. Index 0
        // costs nothing.
        skins.fireSkinBoughtValueList = new List<int> { 0, 100, 150, 200, 250, 300, 400, 500 };
        skins.dronesSkinBoughtValueList = new List<int> { 0, 120, 180, 240, 300, 360, 1000, 1000 };
        skins.skinButton = Btn("SkinButton", hud.transform, () => ui.LibraryButtonClicked(true), "SKINS");
        skins.skinFinger = Panel("SkinFinger", skins.skinButton.transform, false);
        // Of the four icons, ids 1 and 2 start locked, with weights 30 and 20.
        skins.allIconShops = new List<IconShop> { Icon(0, ProductState.Unlocked, 10), Icon(1, ProductState.Locked, 30), Icon(2, ProductState.Locked, 20), Icon(3, ProductState.Unlocked, 40) };

        Obj("AdvManager", null, typeof(AdvManager));

        var prize = Obj("PrizePanel", null, typeof(PrizePanel)).GetComponent<PrizePanel>();
        prize.panel = Panel("Prize", canvas, false);
        prize.titleText = Tmp("PrizeTitle", prize.panel.transform, "");
        // The collect button gets no label of its own; its TMP child CollectText carries the text.
        prize.collectText = Tmp("CollectText", Btn("CollectButton", prize.panel.transform, () => gameController.CollectButtonClicked()).transform, "");
        prize.collectx3Button = Btn("CollectX3Button", prize.panel.transform, () => gameController.CollectX3Success());
        prize.collectX3Text = Tmp("CollectX3Text", prize.collectx3Button.transform, "");

        var scruting = Obj("Scruting", null, typeof(Scruting)).GetComponent<Scruting>();
        scruting.rateUsPanel = Panel("RateUsPanel", canvas, false);
        // The rate panel's three buttons pass -1, 0 and 1 to the same handler.
        Btn("RateCancel", scruting.rateUsPanel.transform, () => scruting.buttonClicked(-1), "NO THANKS");
        Btn("RateLater", scruting.rateUsPanel.transform, () => scruting.buttonClicked(0), "LATER");
        Btn("RateVote", scruting.rateUsPanel.transform, () => scruting.buttonClicked(1), "RATE US");

        var storePanel = Panel("StorePanel", canvas, false);
        Btn("StoreClose", storePanel.transform, () => ui.ShowStorePanel(false), "X");
        var daily = Obj("DailyRewardManager", null, typeof(DailyRewardManager)).GetComponent<DailyRewardManager>();
        // The loading indicator lives inside the store panel, so it shows only while that panel is
        // active.
        daily.loadingObject = Panel("Loading", storePanel.transform);

        Obj("NotificationController", null, typeof(NotificationController));
        Obj("NotificationManager", null, typeof(NotificationManager));

        var ads = Obj("GerenteCruzado", null, typeof(GerenteCruzado)).GetComponent<GerenteCruzado>();
        ads.ADV_URL_PART = "http://ads.example/reklam/";
        ads.parent = Panel("AdBanner", canvas, false);
        ads.image = Add<Image>("AdImage", ads.parent.transform);
        // The Button makes the ad image pressable, but no listener is added here. The 600x200 size
        // shows in the screen dump.
        ads.image.gameObject.AddComponent<Button>();
        ((RectTransform)ads.image.transform).sizeDelta = new Vector2(600, 200);
        Btn("CloseAdButton", ads.parent.transform, ads.CloseAd, "X");
        ads.iconParentForDisable = Panel("AdIconParent", canvas);
        ads.miniIcon = Add<RawImage>("AdIcon", ads.iconParentForDisable.transform);
        ads.miniIcon.gameObject.AddComponent<Button>();
        // The mini icon and its text start hidden, while their parent stays active.
        ads.miniIcon.gameObject.SetActive(false);
        ads.iconText = Txt("AdIconText", ads.iconParentForDisable.transform, "");
        ads.iconText.gameObject.SetActive(false);

        // From here on, the lambdas created above find a UIController in ui.
        ui = Obj("UIController", null, typeof(UIController)).GetComponent<UIController>();
        ui.gameUI = hud;
        ui.levelText = Tmp("LevelText", hud.transform, "");
        ui.scoreText = Tmp("Score", hud.transform, "0");
        ui.goldText = Tmp("Gold", hud.transform, "");
        ui.bestScoreText = Txt("BestScore", hud.transform, "");
        ui.p1 = Add<Image>("Station1", hud.transform);
        ui.p2 = Add<Image>("Station2", hud.transform);
        ui.p3 = Add<Image>("Station3", hud.transform);
        ui.p2BossText = Txt("BossText", hud.transform, "BOSS").gameObject;
        ui.stageCompletedText = Txt("StageCompleted", hud.transform, "");
        // This is a world-space TextMeshPro under Point1, half a unit below it and one unit toward
        // the drone.
        ui.p1TowerCount = Obj("TowerCount", platform.point1, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        ui.p1TowerCount.transform.localPosition = new Vector3(0, -.5f, -1);

        ui.menuPanel = ui.mainMenuPanel = Panel("MenuPanel", canvas);
        var menu = ui.menuPanel.transform;
        // The names given to Btn are the names the player's click command takes.
        Btn("PlayButton", menu, ui.StartGame, "TAP TO PLAY");
        Btn("OldStartButton", menu, ui.StartButtonClicked, "START");
        Btn("OptionsButton", menu, () => ui.OptionsButtonClicked(true), "OPTIONS");
        Btn("DifficultyButton", menu, () => ui.ZorlukButtonClicked(true), "DIFFICULTY");
        Btn("DailyRewardButton", menu, () => ui.DailyRewardButtonClicked(true), "DAILY REWARD");
        Btn("StoreButton", menu, () => ui.ShowStorePanel(true), "STORE");
        Btn("LeaderboardButton", menu, () => ui.LeaderBoardButtonClicked(true), "LEADERBOARD");
        Btn("ShareIOSButton", menu, ui.ShareLinkIOSButtonClicked, "SHARE (iOS)");
        Btn("ShareAndroidButton", menu, ui.ShareLinkAndroidButtonClicked, "SHARE (Android)");
        Btn("WebsiteButton", menu, ui.VisitOurWebsiteClicked, "WEBSITE");
        Btn("HourlyAdButton", menu, ui.HourlyAdButtonClicked, "HOURLY REWARD");
        Btn("RateUsButton", menu, ui.ScrutingButtonClicked, "RATE US");
        Btn("ExitButton", menu, ui.ExitButtonClicked, "EXIT");

        ui.secondChancePanel = Panel("SecondChancePanel", canvas, false);
        ui.secondChanceTimerImage = Add<Image>("SecondChanceTimer", ui.secondChancePanel.transform);
        Btn("UseSecondChanceButton", ui.secondChancePanel.transform, ui.secondChanceUsed, "SECOND CHANCE");
        Btn("SkipButton", ui.secondChancePanel.transform, ui.skipClicked, "SKIP");

        ui.endPanel = ui.gameOverPanel = Panel("EndPanel", canvas, false);
        var end = ui.endPanel.transform;
        ui.endPanelScoreText = Txt("EndScore", end, "");
        ui.endPanelBestScoreText = Txt("EndBest", end, "");
        Btn("RetryButton", end, ui.reTryButtonClicked, "RETRY");
        Btn("HomeButton", end, ui.homeButtonClicked, "HOME");
        Btn("NewGameButton", end, ui.YeniOyunAcButtonClicked, "NEW GAME");
        Btn("RestartButton", end, ui.GameRestarted, "RESTART");
        Btn("OldSecondChanceButton", end, ui.SecondChanceUsed, "CONTINUE (AD)");

        ui.stagePassedPanel = Panel("StagePassedPanel", canvas, false);
        Btn("ContinueButton", ui.stagePassedPanel.transform, ui.continueNextStation, "CONTINUE");
        ui.optionsPanel = Panel("OptionsPanel", canvas, false);
        Btn("OptionsClose", ui.optionsPanel.transform, () => ui.OptionsButtonClicked(false), "X");
        ui.zorlukModule = Panel("DifficultyPanel", canvas, false);
        Btn("DifficultyClose", ui.zorlukModule.transform, () => ui.ZorlukButtonClicked(false), "X");
        ui.dailyRewardPanel = Panel("DailyRewardPanel", canvas, false);
        Btn("DailyRewardClose", ui.dailyRewardPanel.transform, () => ui.DailyRewardButtonClicked(false), "X");
        ui.punishmentText = Tmp("Punishment", ui.dailyRewardPanel.transform, "1 TIMES");
        Btn("PunishmentVideoButton", ui.dailyRewardPanel.transform, ui.ShowRewardedVideo, "WATCH");
        ui.leaderboard = Panel("LeaderboardPanel", canvas, false);
        Btn("LeaderboardClose", ui.leaderboard.transform, () => ui.LeaderBoardButtonClicked(false), "X");
        // The library panel is the skin panel built earlier, which also holds the SkinManager
        // tabs.
        ui.libraryPanel = skinPanel;
        ui.storePanel = storePanel;
        ui.shareLinkIOS = Txt("ShareLinkIOS", canvas, "Share: App Store link").gameObject;
        // Both share texts exist from the start but stay hidden.
        ui.shareLinkIOS.SetActive(false);
        ui.shareLinkAndroid = Txt("ShareLinkAndroid", canvas, "Share: Play Store link").gameObject;
        ui.shareLinkAndroid.SetActive(false);

        // Load comes last, after every reference above has been set.
        Engine.Load();
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        // Components are added in the order given, which is also the order Show prints them. A
        // null parent leaves the object at the root.
        var g = new GameObject(name, types);
        g.transform.SetParent(parent);
        return g;
    }

    static GameObject Prefab(GameObject g)
    {
        // Marking an object as a prefab keeps it as a template rather than a scene object.
        g.isPrefab = true;
        return g;
    }

    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        var g = Obj(name, parent, typeof(RectTransform));
        // A panel passed false starts inactive, and with it every child later built under it.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// RectTransform always comes first, so every widget made here is a UI object with a size.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static Text Txt(string name, Transform parent, string text)
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text)
    {
        var t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, Action onClick, string label = null)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        // The label sits on the button's own object, so Show prints the label and "(button)" on
        // one line. A null label adds no Text.
        if (label != null) b.gameObject.AddComponent<Text>().text = label;
        return b;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Each sprite wraps its own 64x64 texture named by index: Sprites("FireSkin", 8) gives
    /// FireSkin0 to FireSkin7, each pivoted at its centre.
    /// </summary>
    static List<Sprite> Sprites(string name, int count) => Enumerable.Range(0, count).Select(i =>
        Sprite.Create(new Texture2D(64, 64) { name = name + i }, new Rect(0, 0, 64, 64), new Vector2(.5f, .5f))).ToList();

    static Theme Theme(Color tower1, Color tower2, Color obstacle1, Color obstacle2) =>
        new Theme { towerColor1 = tower1, towerColor2 = tower2, obstacleColor1 = obstacle1, obstacleColor2 = obstacle2 };

    static IconShop Icon(int id, ProductState state, int weight) => new IconShop { id = id, state = state, kazanmaOrani = weight };

    static GameObject Piece(string name, Material material)
    {
        var g = Prefab(Obj(name, null, typeof(MeshRenderer), typeof(SphereCollider), typeof(Animation), typeof(Parca)));
        g.GetComponent<MeshRenderer>().sharedMaterial = material;
        // The collider is a trigger, so a piece registers contact without acting as a solid body.
        g.GetComponent<SphereCollider>().isTrigger = true;
        return g;
    }

    /// <summary>Eight segments around the stack; segment 0 faces the drone.</summary>
    static Blocks Ring(string name, Transform parent, float radius, float segmentRadius, Material material)
    {
        var ring = Obj(name, parent, typeof(Blocks));
        for (int i = 0; i < 8; i++)
        {
            var segment = Obj(name + "Segment" + i, ring.transform, typeof(MeshRenderer), typeof(SphereCollider));
            // Every segment carries the "Engel" tag.
            segment.tag = "Engel";
            // Segment i sits at i·45° around the ring. For i = 0 it is (0, 0, -radius), toward the
            // drone; for i = 2 it is (-radius, 0, 0). Child index equals i, which openBlocks in
            // BlockController relies on through GetChild.
            segment.transform.localPosition = new Vector3(-radius * MathF.Sin(i * MathF.PI / 4), 0, -radius * MathF.Cos(i * MathF.PI / 4));
            segment.GetComponent<SphereCollider>().radius = segmentRadius;
            segment.GetComponent<MeshRenderer>().sharedMaterial = material;
        }
        return ring.GetComponent<Blocks>();
    }

    static GameObject GridItem<T>(string name) where T : SkinGridItem
    {
        // The Button must be on the same object as T, since SkinGridItem.Awake looks it up with
        // GetComponent to attach its click.
        var g = Prefab(Obj(name, null, typeof(RectTransform), typeof(Button), typeof(T)));
        var item = g.GetComponent<T>();
        item.skinImage = Add<Image>("Skin", g.transform);
        item.selectedMark = Panel("Selected", g.transform);
        item.lockImage = Panel("Lock", g.transform);
        // The price text is a direct child, so checkIfBuyable can hide it together with the lock.
        item.priceText = Txt("Price", g.transform, "");
        return g;
    }
}
