/*
 * Builds in code the objects each scene would hold, with their fields filled as the inspector
 * would. Roots made through Root start inactive and wait in a shared list. Activate switches them
 * all on in creation order once a scene is complete, so components whose fields are set after they
 * are added only wake afterwards. Start must run first: it makes the templates that later scenes
 * copy, creates the manager objects and hooks Build to every scene load, where the scene's name
 * picks what is built. Levels take their number from the scene name and choose their score manager
 * and obstacles by it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds what each scene holds, fields set as the inspector would.
/// Root objects stay inactive until their scene is whole, then wake in order, as on a scene load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Roots waiting for the next Activate; filled by Root and emptied by Activate.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Templates made once by Prefabs and only referenced by the scenes built later.
    /// </summary>
    static GameObject levelCell, carCell, panelPlayer;
    static WaterSplash splashMax, splashMin;

    /// <summary>
    /// Starts inactive so the components added next do not get Awake until Activate, by which time
    /// their fields are set.
    /// </summary>
    public static GameObject Root(string name) { var g = new GameObject(name); g.SetActive(false); roots.Add(g); return g; }
    /// <summary>
    /// Passing false keeps the child's local position, rotation and scale rather than its world
    /// ones.
    /// </summary>
    public static GameObject Child(GameObject parent, string name) { var g = new GameObject(name); g.transform.SetParent(parent.transform, false); return g; }
    public static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();
    /// <summary>
    /// The size changes only when w is above zero; h is then used as given, even if it is zero.
    /// </summary>
    public static RectTransform Rt(GameObject g, float w = 0, float h = 0) { var r = g.GetComponent<RectTransform>(); if (w > 0) r.sizeDelta = new Vector2(w, h); return r; }
    public static Text Txt(GameObject p, string name, string s = "") { var t = Add<Text>(p, name); t.text = s; return t; }
    public static Button Btn(GameObject p, string name) { var g = Child(p, name); g.AddComponent<Image>(); return g.AddComponent<Button>(); }
    /// <summary>
    /// The list is copied and cleared before anything wakes, so roots made while activating go into
    /// the emptied list and wait for the next Activate instead of changing the list being walked.
    /// </summary>
    public static void Activate() { var l = roots.ToArray(); roots.Clear(); foreach (var g in l) g.SetActive(true); }

    /// <summary>The first scene: the managers, then the loader of every later scene.</summary>
    public static void Start()
    {
        // Templates come first, since every later scene copies or links to them.
        Prefabs();
        var o = Root("OthersManager");
        // The AudioSource comes before CustomAudioSource, whose Awake looks it up on the same
        // object.
        o.AddComponent<AudioSource>().clip = new AudioClip();
        o.AddComponent<CustomAudioSource>().isMusic = true;
        var om = o.AddComponent<OthersManager>();
        om.playerKnockAudio = new AudioClip(); om.glassBrakeAudio = new AudioClip(); om.woodBrakeAudio = new AudioClip();

        var lm = Root("LevelsManager").AddComponent<LevelsManager>();
        string[] names = { "Windows", "Long Jump", "Columns", "Holes and Arrows", "Pyramid" };
        int[] prices = { 0, 100, 100000, 300, 0 };
        // Five levels with ids level1 to level5 and scenes Level1 to Level5; only the first is
        // open and only the fifth is coming soon. The second costs 100 coins and the third 100000.
        for (int i = 0; i < 5; i++)
            lm.levels.Add(new LevelInfo { id = "level" + (i + 1), name = names[i], icon = new Sprite(), sceneName = "Level" + (i + 1), price = prices[i], isOpen = i == 0, isComingSoon = i == 4 });

        var cm = Root("CarsManager").AddComponent<CarsManager>();
        // car1 costs 0 and so starts open; car2 costs 500 and starts locked.
        cm.cars.Add(MakeCar("car1", 0, new[] { 1500, 1800, 2100, 2400, 2700 }, new[] { 40, 48, 56, 64, 72 }));
        cm.cars.Add(MakeCar("car2", 500, new[] { 2000, 2400, 2800, 3200, 3600 }, new[] { 50, 60, 70, 80, 90 }));
        cm.prefabBloodMin = Fx<Blood>("BloodMin").gameObject; cm.prefabBloodMiddle = Fx<Blood>("BloodMiddle").gameObject;
        cm.prefabBloodMax = Fx<Blood>("BloodMax").gameObject; cm.prefabBloodArrow = Fx<Blood>("BloodArrow").gameObject;
        cm.prefabDustWheel = EngineHost.Prefab("DustWheel").AddComponent<ParticleSystem>().gameObject;

        Root("LocalizationManager").AddComponent<LocalizationManager>();
        Root("AnalyticsManager").AddComponent<AnalyticsManager>()._androidApiKey = "ANDROID-API-KEY";
        Root("AdmobManager").AddComponent<AdmobManager>().countCoinsForRewardedVideo = 100;
        Root("IAPManager").AddComponent<IAPManager>();
        Root("PlayersManager").AddComponent<PlayersManager>();
        Root("TimerManager").AddComponent<TimerManager>().secondsForGift = 3600;
        Root("ScoresManager").AddComponent<ScoresManager>();
        // All manager roots wake together here, in the order they were created above.
        Activate();
        // From now on each loaded scene is built by its name and then activated.
        SceneManager.sceneLoaded += (s, m) => Build(s.name);
    }

    /// <summary>Builds the scene of that name (what the engine would load from its file).</summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu": MainMenuScene(); break;
            case "SelectLevel": SelectLevelScene(); break;
            case "SelectCar": SelectCarScene(); break;
            case "Shop": ShopScene(); break;
            case "MenuInGame": MenuInGameScene(); break;
            case "Multiplayer": MultiplayerScene(); break;
            // Any other name starting with "Level" is a level whose number follows the prefix:
            // "Level3" gives 3, and int.Parse throws on a name like "LevelX". Names matching
            // nothing build no objects.
            default: if (name.StartsWith("Level")) LevelScene(int.Parse(name.Substring(5))); break;
        }
        // Runs after every case, waking whatever the case built.
        Activate();
    }

    static CarInfo MakeCar(string id, int price, int[] speed, int[] eject)
    {
        // One price per value, index for index with the five speed and eject values; both
        // parameters use the same array.
        int[] up = { 0, 100, 250, 500, 1000 };
        // A car is open exactly when it costs nothing.
        return new CarInfo { id = id, price = price, isOpen = price == 0, prefab = CarPrefab(id), carParams = new[] {
            new ParamCarInfo { type = ParamCarType.SpeedCar, values = speed, prices = up },
            new ParamCarInfo { type = ParamCarType.EjectPower, values = eject, prices = up } } };
    }

    /// <summary>
    /// Every effect prefab carries a ParticleSystem next to its own component.
    /// </summary>
    static T Fx<T>(string name) where T : Component { var g = EngineHost.Prefab(name); g.AddComponent<ParticleSystem>(); return g.AddComponent<T>(); }

    static void Prefabs()
    {
        var c = EngineHost.Prefab("LevelCell"); Rt(c, 200, 300);
        c.AddComponent<Image>(); c.AddComponent<Button>();
        var lc = c.AddComponent<LevelCell>();
        // Each price text sits under its background, so showing or hiding a background does the
        // same for its price.
        lc.imageIcon = Add<Image>(c, "imageIcon"); lc.imageBkgLocked = Add<Image>(c, "imageBkgLocked"); lc.imageBkgOpened = Add<Image>(c, "imageBkgOpened");
        lc.textName = Txt(c, "textName"); lc.textPrice1 = Txt(lc.imageBkgLocked.gameObject, "textPrice1"); lc.textPrice2 = Txt(lc.imageBkgOpened.gameObject, "textPrice2");
        lc.textComingSoon = Txt(c, "textComingSoon", "COMING SOON"); lc.textBestScore = Txt(c, "textBestScore");
        levelCell = c;

        c = EngineHost.Prefab("CarCell"); Rt(c, 400, 300);
        var cc = c.AddComponent<CarCell>();
        cc.textName = Txt(c, "textName"); cc.containerForCar = Child(c, "containerForCar");
        cc.imageLocked = Child(c, "imageLocked"); cc.imageQuestion = Child(c, "imageQuestion");
        carCell = c;

        c = EngineHost.Prefab("PanelNewPlayer"); Rt(c, 600, 100);
        var pn = c.AddComponent<PanelNewPlayer>();
        // The placeholder text lives under the input field.
        pn.numberText = Txt(c, "numberText"); pn.nameInputField = Add<InputField>(c, "InputField");
        pn.placeholderText = Txt(pn.nameInputField.gameObject, "Placeholder"); pn.deleteButton = Btn(c, "deleteButton");
        panelPlayer = c;

        splashMax = Fx<WaterSplash>("WaterSplashMax"); splashMin = Fx<WaterSplash>("WaterSplashMin");
    }

    /// <summary>The car prefab: CarWithLine, its line, the Car body with wheels, motors, sound, smoke and the driver.</summary>
    static CarWithLine CarPrefab(string name)
    {
        var root = EngineHost.Prefab(name);
        var line = Child(root, "line");
        // The body is tagged "Car"; the torso and head below are placed 0.6 and 1.3 above it.
        var body = Child(root, "Car"); body.tag = "Car";
        var w1 = Child(body, "wheel1"); var w2 = Child(body, "wheel2");
        var smoke = Child(body, "particleSmoke");
        var rag = Child(body, "Ragdoll");
        var torso = Child(rag, "telo3_2"); torso.transform.localPosition = new Vector3(0, 0.6f, 0);
        var head = Child(rag, "golova"); head.transform.localPosition = new Vector3(0, 1.3f, 0);

        var cwl = root.AddComponent<CarWithLine>(); cwl.line = line;
        line.AddComponent<SpriteRenderer>();
        var car = body.AddComponent<Car>(); cwl.car = car;
        // The body's box is 2.4 wide and 0.8 tall.
        car.bodyCar = body.AddComponent<Rigidbody2D>(); body.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 0.8f);
        // Wheels at x -0.8 and 0.8, 0.4 below the body's center, each with radius 0.4, so their
        // bottoms sit 0.8 below the center.
        car.bodyWheel1 = Wheel(w1, -0.8f); car.bodyWheel2 = Wheel(w2, 0.8f);
        // Two wheel joints on the body, one per wheel; Frames reads the motor of the first.
        car.wheelJoint1 = body.AddComponent<WheelJoint2D>(); car.wheelJoint1.connectedBody = car.bodyWheel1;
        car.wheelJoint2 = body.AddComponent<WheelJoint2D>(); car.wheelJoint2.connectedBody = car.bodyWheel2;
        body.AddComponent<AudioSource>().clip = new AudioClip();
        car.audioSource = body.AddComponent<CustomAudioSource>();
        car.particleSmoke = smoke.AddComponent<ParticleSystem>();
        // Four gears paired by index: speed threshold 10 goes with motor factor 1, up to threshold
        // 60 with 0.4.
        car.transmissionsSpeed = new[] { 10f, 20f, 40f, 60f }; car.transmissionsMotor = new[] { 1f, 0.8f, 0.6f, 0.4f };
        car.ragdoll = rag.AddComponent<Ragdoll>();
        // The torso's hinge has no connected body and keeps within ±20 degrees; the head hinges on
        // the torso within ±40.
        var tb = Part(torso, -20, 20, null); Part(head, -40, 40, tb);
        return cwl;
    }

    static Rigidbody2D Wheel(GameObject w, float x) { w.transform.localPosition = new Vector3(x, -0.4f, 0); w.AddComponent<CircleCollider2D>().radius = 0.4f; return w.AddComponent<Rigidbody2D>(); }

    static Rigidbody2D Part(GameObject g, float min, float max, Rigidbody2D to)
    {
        // Every ragdoll part is tagged "Player".
        g.tag = "Player";
        g.AddComponent<SpriteRenderer>();
        var rb = g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.6f);
        var h = g.AddComponent<HingeJoint2D>(); h.connectedBody = to; h.useLimits = true;
        h.limits = new JointAngleLimits2D { min = min, max = max };
        // ContactWithRagdoll gets the same limits as the hinge.
        var c = g.AddComponent<ContactWithRagdoll>(); c.minAngleHingeJoint = min; c.maxAngleHingeJoint = max;
        return rb;
    }

    /// <summary>
    /// A Money component on a text, which it is given as txt.
    /// </summary>
    static void MoneyText(GameObject p) { var t = Txt(p, "Money"); t.gameObject.AddComponent<Money>().txt = t; }

    static ScrollRect Scroll(GameObject p, float w, float h)
    {
        var s = Add<ScrollRect>(p, "Scroll"); Rt(s.gameObject, w, h);
        var vp = Child(s.gameObject, "Viewport"); s.viewport = Rt(vp, w, h);
        // The content starts the same size as the viewport.
        s.content = Rt(Child(vp, "Content"), w, h);
        return s;
    }

    static void MainMenuScene()
    {
        var c = Root("Canvas");
        MoneyText(c);
        var b = Btn(c, "TimerButton"); b.gameObject.AddComponent<Animator>();
        b.gameObject.AddComponent<TimerButton>().timerText = Txt(b.gameObject, "timerText");
        // The clone goes under an inactive root, so its isMainMenu is set before it wakes.
        var car = Object.Instantiate(CarsManager.instance.cars[0].prefab, Root("MainMenuCar").transform);
        car.isMainMenu = true;
    }

    static void SelectLevelScene()
    {
        var c = Root("Canvas");
        var sl = c.AddComponent<SelectLevel>();
        sl.scroll = Scroll(c, 1280, 400);
        var content = sl.scroll.content.gameObject;
        // When built, the content holds just the two borders; the level cell template is handed to
        // SelectLevel.
        sl.borderScroll1 = Rt(Child(content, "border1"), 100, 300);
        sl.prefabLevelCell = levelCell.GetComponent<LevelCell>();
        sl.borderScroll2 = Rt(Child(content, "border2"), 100, 300);
        var pb = Child(c, "PanelBuyNewLevel"); sl.panelBuyNewLevel = pb.AddComponent<PanelBuyNewLevel>();
        sl.panelBuyNewLevel.textDescription = Txt(pb, "textDescription");
        sl.panelNotCoins = Child(c, "PanelNotCoins").AddComponent<PanelNotCoins>();
        MoneyText(c);
        Child(c, "Debug").AddComponent<DebugGameObject>();
    }

    static void SelectCarScene()
    {
        var c = Root("Canvas");
        var sc = c.AddComponent<SelectCar>();
        sc.textTitle = Txt(c, "textTitle");
        sc.imageBkgParams = Child(c, "imageBkgParams");
        sc.imageBkgComingSoon = Child(c, "imageBkgComingSoon");
        sc.imageBkgBuy = Child(c, "imageBkgBuy");
        sc.buttonBuyCar = Btn(sc.imageBkgBuy, "buttonBuyCar");
        // The price text carries CenteredUIElement, which sizes it to its preferred width.
        sc.priceBuyCar = Txt(sc.buttonBuyCar.gameObject, "priceBuyCar"); sc.priceBuyCar.gameObject.AddComponent<CenteredUIElement>();
        sc.buttonPlay = Btn(c, "buttonPlay").gameObject;
        // One parameter block each for speed and eject power, the two types every car has.
        Param(sc.imageBkgParams, ParamCarType.SpeedCar, "SPEED");
        Param(sc.imageBkgParams, ParamCarType.EjectPower, "EJECT POWER");
        var s = Child(c, "ScrollCars").AddComponent<ScrollCars>();
        s.scroll = Scroll(s.gameObject, 800, 300); s.prefabCarCell = carCell.GetComponent<CarCell>();
        MoneyText(c);
    }

    static void Param(GameObject p, ParamCarType type, string title)
    {
        var g = Child(p, type.ToString());
        var cp = g.AddComponent<CarParam>();
        cp.type = type; cp.passiveColorSegment = Color.gray;
        cp.textTitle = Txt(g, "textTitle", title); cp.textValue = Txt(g, "textValue");
        // Four segments per parameter, one for each upgrade after the first value.
        cp.imagesSegment = new Image[4];
        for (int i = 0; i < 4; i++) cp.imagesSegment[i] = Add<Image>(g, "segment" + i);
        var t = Add<TextLeftRightIcons>(g, "textPrice");
        t.textValue = Txt(t.gameObject, "textValue"); t.imageLeftIcon = Rt(Child(t.gameObject, "iconLeft")); t.imageRightIcon = Rt(Child(t.gameObject, "iconRight"));
        cp.textPrice = t; cp.buttonUp = Btn(g, "buttonUp");
    }

    static void ShopScene()
    {
        var c = Root("Canvas");
        var sh = c.AddComponent<Shop>();
        sh.popupFailedPurchase = Child(c, "popupFailedPurchase"); sh.textFailedPurchase = Txt(sh.popupFailedPurchase, "text");
        sh.btnX2Gold = Btn(c, "btnX2Gold");
        sh.textX2GoldPrice = Txt(sh.btnX2Gold.gameObject, "price", "$1.99").gameObject;
        sh.imageX2GoldIconOk = Child(sh.btnX2Gold.gameObject, "iconOk");
        sh.buttonRewardedActive = Btn(c, "buttonRewardedActive").gameObject;
        Txt(sh.buttonRewardedActive, "price").gameObject.AddComponent<TextPriceVideoReward>();
        sh.buttonRewardedPassive = Child(c, "buttonRewardedPassive");
        // Purchase handlers in button order: packs 1 to 4, then double gold.
        System.Action[] done = { sh.CompletePack1, sh.CompletePack2, sh.CompletePack3, sh.CompletePack4, sh.CompleteX2Gold };
        for (int i = 0; i < 5; i++)
        {
            // The first four get new buttons; the fifth IAPButton goes on the existing double-gold
            // button.
            var b = (i < 4 ? Btn(c, "pack" + (i + 1)) : sh.btnX2Gold).gameObject.AddComponent<IAPButton>();
            // Copied to a local because the for loop's i is one shared variable: a listener using
            // done[i] would see i at 5 after the loop and fail.
            var a = done[i];
            // Product ids run coins_pack1 to coins_pack4, then coins_x2.
            b.productId = i < 4 ? "coins_pack" + (i + 1) : "coins_x2";
            b.onPurchaseComplete.AddListener(p => a());
            b.onPurchaseFailed.AddListener(sh.FailedPurchase);
        }
        MoneyText(c);
    }

    static void MultiplayerScene()
    {
        var a = Root("Canvas").AddComponent<AddPlayerForMultiplayer>();
        // The new-player panel template is handed over as its RectTransform.
        a.newPlayerPanelPrefab = Rt(panelPlayer);
        a.scrollRect = Scroll(a.gameObject, 700, 600); a.contentScroll = a.scrollRect.content;
        // Both buttons are placed inside the scroll content.
        a.buttonAddPlayer = Rt(Btn(a.contentScroll.gameObject, "buttonAddPlayer").gameObject);
        a.buttonReset = Rt(Btn(a.contentScroll.gameObject, "buttonReset").gameObject);
    }

    static void MenuInGameScene()
    {
        var c = Root("CanvasInGame");
        // The canvas is kept for RateLevel below.
        var canvas = c.AddComponent<Canvas>();
        var m = c.AddComponent<MenuInGame>();
        m.panelGame = Child(c, "panelGame");
        m.panelGameButtons = Child(m.panelGame, "panelGameButtons");
        m.speedText = Txt(m.panelGame, "speedText"); m.timerText = Txt(m.panelGame, "timerText");
        m.angleLineEject = Add<Image>(m.panelGame, "angleLineEject"); m.angleLineSpeed = Add<Image>(m.panelGame, "angleLineSpeed");
        m.panelPause = Child(c, "panelPause");
        var g = Child(c, "panelGameOver");
        var go = m.panelGameOver = g.AddComponent<GameOver>();
        go.textPoints = Txt(g, "textPoints"); go.textFlyTime = Txt(g, "textFlyTime"); go.textDamage = Txt(g, "textDamage");
        go.textScore = Txt(g, "textScore"); go.textCoins = Txt(g, "textCoins");
        // The counting coin total on the game-over panel.
        Txt(g, "coinsTotal").gameObject.AddComponent<IncreaseTextValue>();
        var r = Child(g, "RateLevel"); Rt(r, 500, 100);
        r.AddComponent<EventTrigger>();
        var rl = r.AddComponent<RateLevel>();
        var s = new Button[5];
        // Five star buttons, star1 to star5, assigned to the rating by index.
        for (int i = 0; i < 5; i++) s[i] = Btn(r, "star" + (i + 1));
        rl.buttonStar1 = s[0]; rl.buttonStar2 = s[1]; rl.buttonStar3 = s[2]; rl.buttonStar4 = s[3]; rl.buttonStar5 = s[4];
        rl.passiveStar = new Sprite(); rl.activeStar = new Sprite(); rl.canvas = canvas;
    }

    /// <summary>A scene root at (x, y) with a w x h box collider (a trigger or not) and maybe a sprite.</summary>
    static GameObject At(string name, float x, float y, float w, float h, bool trigger = false, bool sprite = false)
    {
        var g = Root(name); g.transform.position = new Vector3(x, y, 0);
        // The collider is centered on the root, so it spans from x - w/2 to x + w/2.
        var c = g.AddComponent<BoxCollider2D>(); c.size = new Vector2(w, h); c.isTrigger = trigger;
        // The sprite is sized to the collider.
        if (sprite) g.AddComponent<SpriteRenderer>().size = c.size;
        return g;
    }

    static T Breakable<T>(float x, float y, float w, float h, bool trigger = false) where T : Component
    {
        // The object is named after the type, such as Glass or Wood.
        var g = At(typeof(T).Name, x, y, w, h, trigger, true);
        g.AddComponent<Explodable>();
        // Each breakable gets an explosion force of 50 over a radius of 3.
        var f = g.AddComponent<ExplosionForce>(); f.force = 50; f.radius = 3;
        return g.AddComponent<T>();
    }

    /// <summary>A level. CarRespawn comes before the score manager, whose Awake finds it.</summary>
    static void LevelScene(int n)
    {
        // The respawn point sits at (0, 1, 0).
        Root("CarRespawn").AddComponent<CarRespawn>().transform.position = new Vector3(0, 1, 0);
        var sm = Root("ScoreManager");
        // Level 1 scores meters, 2 height and 3 columns; any other number, 4 in practice since 5
        // is coming soon, gets the twister manager.
        BaseScoreManager b = n == 1 ? sm.AddComponent<MetersScoreManager>() : n == 2 ? sm.AddComponent<HeightScoreManager>()
            : n == 3 ? sm.AddComponent<ColumnsScoreManager>() : sm.AddComponent<TwisterScoreManager>();
        // Levels 3 and up label their score POINTS.
        b.nameUniqueParameter = n == 1 ? "METERS" : n == 2 ? "HEIGHT" : "POINTS";
        var cam = Root("Main Camera"); cam.transform.position = new Vector3(0, 0, -10);
        // An orthographic camera of size 5, placed 10 units in front of the plane.
        cam.AddComponent<Camera>().orthographicSize = 5; cam.AddComponent<FollowCamera>();
        // The ground is 400 wide around x 100, so it spans -100 to 300 with its top at y 0.
        At("Ground", 100, -0.5f, 400, 1).AddComponent<Ground>();
        if (n == 1)
        {
            // Three 0.2 by 4 trigger panes at x 29, 31 and 33, spanning y 0 to 4, each with a
            // shadow collider child.
            for (int i = 0; i < 3; i++) { var g = Breakable<Glass>(29 + 2 * i, 2, 0.2f, 4, true); g.glassShadow = Add<BoxCollider2D>(g.gameObject, "shadow"); }
            // Water from x 70 to 90, its top at y 0.
            WaterAt(80, -1);
        }
        else if (n == 2)
        {
            var j = At("Jumper", 30, 0.5f, 4, 0.5f, false, true); j.AddComponent<Jumper>().animator = j.AddComponent<Animator>();
            // A 2 by 20 sticky column at x 40, from y 2 to 22.
            At("Sticky", 40, 12, 2, 20).AddComponent<Sticky>();
            WaterAt(60, -1);
        }
        else if (n == 3)
        {
            // Glass blocks at x 20, 28 and 36 alternate with wood at 24, 32 and 40, each 1 by 3
            // and spanning y 0 to 3.
            for (int i = 0; i < 3; i++) { Breakable<GlassBlock>(20 + 8 * i, 1.5f, 1, 3); Breakable<Wood>(24 + 8 * i, 1.5f, 1, 3); }
            // A 6-wide bar at (50, 4) with speedRotation 45.
            At("Rotaty", 50, 4, 6, 0.5f, false, true).AddComponent<Rotaty>().speedRotation = 45;
        }
        else
        {
            var arrows = new BaseActivateElement[3];
            for (int i = 0; i < 3; i++)
            {
                // Three arrows stacked at x 30 and y 2, 5 and 8, turned 180 degrees and tagged
                // "Arrow".
                var a = At("Arrow", 30, 2 + 3 * i, 1, 0.1f, false, true); a.tag = "Arrow"; a.transform.eulerAngles = new Vector3(0, 0, 180);
                // Kinematic, so gravity and forces do not move them.
                a.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; a.AddComponent<Animator>();
                var ar = a.AddComponent<Arrow>(); ar.trailGameObject = Add<TrailRenderer>(a, "trail").gameObject; ar.soundConnect = new AudioClip();
                arrows[i] = ar;
            }
            // A tall trigger at x 20 that holds all three arrows as its elements.
            At("ActivateTrigger", 20, 5, 2, 10, true).AddComponent<ActivateTrigger>().elements = arrows;
            At("TriggerCarEject", 60, 1, 1, 3, true).AddComponent<TriggerCarEject>();
            // Three 15-wide point zones centered at 30, 45 and 60, touching end to end from 22.5
            // to 67.5, worth 10, 20 and 30.
            for (int i = 0; i < 3; i++) At("TwisterPoints", 30 + 15 * i, -0.5f, 15, 1, true).AddComponent<TwisterPointsTrigger>().countPoints = 10 * (i + 1);
        }
    }

    static void WaterAt(float x, float y)
    {
        // A 20 by 2 trigger, with a sprite of the same size.
        var g = At("Water", x, y, 20, 2, true, true);
        var w = g.AddComponent<Water>();
        // Both splash templates come from Prefabs.
        w.prefabWaterSplashMax = splashMax; w.prefabWaterSplashMin = splashMin;
        w.wave1 = Wave(g, "wave1"); w.wave2 = Wave(g, "wave2");
    }

    /// <summary>
    /// Each wave gets a new empty Mesh on its MeshFilter.
    /// </summary>
    static WaveMesh Wave(GameObject p, string name) { var g = Child(p, name); g.AddComponent<MeshFilter>().mesh = new Mesh(); return g.AddComponent<WaveMesh>(); }
}
