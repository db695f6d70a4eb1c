// The scenes s0, sShop and sCredits, built as the engine would load them: the objects, names, tags
// and inspector values the scripts look up. There is no art: sprites are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Filled by Program before "s0" loads and matched by name against the fields of ABTests in
    /// BuildGame. Names that match no field have no effect.
    /// </summary>
    public static readonly HashSet<string> abFlags = new HashSet<string>();

    // Assets outlive scenes.
    public static readonly Material groundMat = new Material("Ground"), diverBody = new Material("DiverBody"),
        diverSuite = new Material("DiverSuite") { color = new Color(0.5f, 0, 0.5f) }, diverBodyShop = new Material("DiverBodyShop"),
        diverSuiteShop = new Material("DiverSuiteShop");
    /// <summary>
    /// Static, so sprites outlive scenes too.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// One Sprite per name: asking twice returns the same instance. For example, the
    /// "ButtonSettings" image and the settings expand sprite are one object.
    /// </summary>
    static Sprite Sprite(string name) => sprites.TryGetValue(name, out Sprite s) ? s : sprites[name] = new Sprite(name);

    /// <summary>
    /// Each builder runs when its scene is loaded and creates every object of that scene from
    /// scratch.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("s0", BuildGame);
        Engine.RegisterScene("sShop", BuildShop);
        Engine.RegisterScene("sCredits", BuildCredits);
    }

    // ---- helpers ----
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, bool active = true)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        // Parenting does not keep the world position, so the position set next is local to the
        // parent, or world when there is no parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        // Activation comes last, so callers can still add components to objects created inactive.
        g.SetActive(active);
        return g;
    }

    static RectTransform Ui(string name, Transform parent, bool active = true)
    {
        // Created with a RectTransform so the cast on return holds; Btn and the canvas code rely
        // on this.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return (RectTransform)g.transform;
    }

    /// <summary>
    /// TextMeshProUGUI is used for canvas text, and TextMeshPro for the goal labels standing in the
    /// world.
    /// </summary>
    static T Text<T>(string name, Transform parent, string text = "", bool active = true) where T : TMP_Text
    {
        var t = Ui(name, parent, active).gameObject.AddComponent<T>();
        t.text = text;
        return t;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true) => Text<TextMeshProUGUI>(name, parent, text, active);

    static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var rt = Ui(name, parent, active);
        // Each button's image uses the sprite named after the button.
        rt.gameObject.AddComponent<Image>().sprite = Sprite(name);
        var b = rt.gameObject.AddComponent<Button>();
        // Most callers pass null and add the handler of a component attached afterwards through
        // Comp.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static T Comp<T>(Button b) where T : Component => b.gameObject.AddComponent<T>();

    static BoxCollider Box(GameObject g, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = size; c.center = center; c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Clips are one second long unless given a length; the street loop is given 60.
    /// </summary>
    static AudioSource Audio(string name, Transform parent, float length = 1)
    {
        var a = Obj(name, parent).AddComponent<AudioSource>();
        a.clip = new AudioClip(name, length);
        return a;
    }

    static ParticleSystem Particles(string name, Transform parent, bool active = true) => Obj(name, parent, active: active).AddComponent<ParticleSystem>();

    static Tasks Goal(string name, float target) => new Tasks { taskName = name, taskTargetValue = target };

    // The five flip styles: the price and the level that unlocks each.
    static readonly (int price, int unlock)[] flipPrices = { (0, 0), (500, 2), (1000, 3), (1500, 4), (2000, 5) };

    // A button a flip style, with its price, unlock level and checkmark; wire adds the handler.
    static GameObject[] FlipButtons(string button, string label, Transform parent, Action<Button, int, GameObject, GameObject, GameObject> wire)
    {
        // For i = 2 this makes "ButtonFlip3" with price "1000", unlock "LEVEL 3" and a hidden
        // checkmark. wire gets the 0-based i, and callers store i + 1.
        var checkmarks = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // No handler here: the wire delegate adds it once its component exists.
            var b = Btn(button + (i + 1), parent, null);
            checkmarks[i] = Ui(label + "Checkmark" + (i + 1), b.transform, false).gameObject;
            wire(b, i, Text(label + "Price" + (i + 1), b.transform, "" + flipPrices[i].price).gameObject,
                Text(label + "Unlock" + (i + 1), b.transform, "LEVEL " + flipPrices[i].unlock).gameObject, checkmarks[i]);
        }
        return checkmarks;
    }

    // ---- s0: the game ----
    static void BuildGame()
    {
        // Every public field of ABTests is set to whether its name was passed with "--ab". The
        // fields shown are all bool, so the boxed bool fits each one.
        var ab = Obj("ABTests", tag: "abtests").AddComponent<ABTests>();
        foreach (var f in typeof(ABTests).GetFields()) f.SetValue(ab, abFlags.Contains(f.Name));
        var loc = Obj("Localization").AddComponent<Localization>();
        Obj("MyAds", tag: "MyAds").AddComponent<MyAds>();

        // Tagged "GM" because Cam and Duck find it with FindGameObjectWithTag("GM").
        var gm = Obj("GM", tag: "GM").AddComponent<GM>();
        gm.loc_cs = loc;
        gm.purple = new Color(0.6f, 0, 0.8f);
        gm.green = Color.green;
        gm.groundMat = groundMat;
        gm.groundColors = new[] { new Color(0.4f, 0.7f, 0.3f), new Color(0.5f, 0.5f, 0.5f), new Color(0.9f, 0.8f, 0.5f) };

        // World: pools, scenery, the stand with the diver, the camera.
        gm.pools = Enumerable.Range(0, 11).Select(i => BuildPool(i)).ToArray();
        // Only pool 4 gets fixed task sets; the other ten get none here.
        gm.pool4_cs = gm.pools[4].GetComponent<Pool>();
        gm.pool4_cs.tasks1 = new[] { Goal("depth", 2), Goal("flips", 0.5f) };
        gm.pool4_cs.tasks2 = new[] { Goal("flips", 1), Goal("entry", 5) };
        gm.pool4_cs.tasks3 = new[] { Goal("depth", 4), Goal("entry", 6) };
        gm.pool4_cs.tasks4 = new[] { Goal("duck", 1), Goal("depth", 3) };
        gm.pool4_cs.tasks5 = new[] { Goal("flips", 1.5f), Goal("entry", 6), Goal("depth", 5) };
        // The mixed levels' eight goal sets per sub-level; below level 13 only the last two are drawn.
        for (int s = 1; s <= 5; s++)
        {
            Tasks[][] sets =
            {
                new[] { Goal("depth", 2 * s), Goal("flips", 0.5f * s) },
                new[] { Goal("flips", 0.5f * s), Goal("entry", 5) },
                new[] { Goal("entry", 5), Goal("depth", 2 * s) },
                new[] { Goal("duck", 1), Goal("entry", 5) },
                new[] { Goal("depth", 2 * s), Goal("touchdown", 1) },
                new[] { Goal("flips", 0.5f * s), Goal("depth", 2 * s) },
                new[] { Goal("duck", 1), Goal("depth", 2 * s) },
                new[] { Goal("flips", 0.5f * s), Goal("entry", 6), Goal("depth", 2 * s) },
            };
            // Fills GM fields by name, so s = 2, i = 8 sets goals_2_8 to the eighth set. A missing
            // field gives a null FieldInfo, and SetValue then throws.
            for (int i = 1; i <= 8; i++) typeof(GM).GetField($"goals_{s}_{i}").SetValue(gm, sets[i - 1]);
        }

        gm.locations = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // All three locations start inactive. Each holds one "spect" spectator at z = 2, 3 and
            // 4.
            gm.locations[i] = Obj("Location" + i, active: false);
            Obj("Spectator" + i, gm.locations[i].transform, new Vector3(-6, 0, 2 + i), "spect");
        }
        // Only location 1 has a street.
        Obj("Street", gm.locations[1].transform);
        Obj("Clouds", position: new Vector3(0, 30, 20), tag: "clouds");
        // The other divers use the tag "spectator", which differs from the "spect" tag of the
        // location spectators.
        Obj("OtherDiver1", position: new Vector3(-3, 0, 0), tag: "spectator");
        Obj("OtherDiver2", position: new Vector3(3, 0, 0), tag: "spectator");
        var ground = Obj("GroundPlane").AddComponent<MeshRenderer>();
        ground.material = groundMat;
        // The cars are passed through Engine.MakePrefab, and GM keeps their transforms.
        gm.cars = new[] { Engine.MakePrefab(Obj("CarRed")).transform, Engine.MakePrefab(Obj("CarBlue")).transform };
        gm.rings = Enumerable.Range(0, 3).Select(i => BuildRing(i)).ToArray();

        gm.diver_cs = BuildDiver(gm);

        // Sounds.
        var audio = Obj("Audio").transform;
        gm.wind = Audio("wind", audio); gm.jump = Audio("jump", audio); gm.flip = Audio("flip", audio);
        gm.death = Audio("death", audio); gm.splashSmall = Audio("splashSmall", audio); gm.splashBig = Audio("splashBig", audio);
        gm.underwater = Audio("underwater", audio); gm.touchdown = Audio("touchdown", audio);
        gm.street = Audio("street", audio, 60); gm.levelUp = Audio("levelUp", audio);
        // Gathers every source created above, all ten of them.
        gm.allAudios = new[] { gm.wind, gm.jump, gm.flip, gm.death, gm.splashSmall, gm.splashBig, gm.underwater, gm.touchdown, gm.street, gm.levelUp };

        // Goals beside the pool, in the world.
        var goals = Obj("Goals", position: new Vector3(2, 1, 2)).transform;
        // Three slots each for goal text, current value, check and cross marks, all hidden at
        // start.
        gm.goalsText = Enumerable.Range(0, 3).Select(i => Text<TextMeshPro>("Goal" + i, goals, "", false)).ToArray();
        gm.currentValuesText = Enumerable.Range(0, 3).Select(i => Text<TextMeshPro>("GoalValue" + i, goals, "", false)).ToArray();
        gm.goalCheckMarks = Enumerable.Range(0, 3).Select(i => Obj("GoalCheck" + i, goals, active: false)).ToArray();
        gm.goalXMarks = Enumerable.Range(0, 3).Select(i => Obj("GoalCross" + i, goals, active: false)).ToArray();
        gm.goalsArrow = Obj("GoalsArrow", goals, active: false).transform;
        gm.psExceedGoal = Enumerable.Range(0, 3).Select(i => Particles("ExceedGoal" + i, goals, false)).ToArray();
        // The win particles start inactive with no parent; the new-level particles start active.
        gm.psWin = Particles("Win", null, false);
        gm.psNewLevel = Particles("NewLevel", null);
        var bg = Obj("BgStart").AddComponent<MeshRenderer>();
        bg.material = new Material("BgStart");
        gm.bgStart = bg;

        // Runs after every GM field above is set, because the canvas wiring reads gm fields such
        // as noadsButton.
        BuildCanvas(gm);
        BuildTestApp(gm);
    }

    static Transform BuildPool(int index)
    {
        // Every pool is built inactive at the same position, one unit below ground level.
        var pool = Obj("Pool" + index, position: new Vector3(0, -1, 1.5f), tag: "pool", active: false);
        pool.AddComponent<Pool>();
        // The water trigger is 25 tall and centred at -12.5, so it spans 0 to -25 below the pool
        // origin. The bottom, 1 thick at -25.5, sits directly under it.
        Box(Obj("Water", pool.transform, tag: "water"), new Vector3(4, 25, 6), new Vector3(0, -12.5f, 0), true);
        Box(Obj("PoolBottom", pool.transform, tag: "bottom"), new Vector3(4, 1, 6), new Vector3(0, -25.5f, 0));
        // The ground frames the 4 by 6 water opening. Left and right span x -22 to -2 and 2 to 22.
        // Far and near span z 3 to 30 and -30 to -3, leaving x -2..2, z -3..3 open.
        Box(Obj("GroundLeft", pool.transform, tag: "ground"), new Vector3(20, 1, 60), new Vector3(-12, -0.5f, 0));
        Box(Obj("GroundRight", pool.transform, tag: "ground"), new Vector3(20, 1, 60), new Vector3(12, -0.5f, 0));
        Box(Obj("GroundFar", pool.transform, tag: "ground"), new Vector3(4, 1, 27), new Vector3(0, -0.5f, 16.5f));
        Box(Obj("GroundNear", pool.transform, tag: "ground"), new Vector3(4, 1, 27), new Vector3(0, -0.5f, -16.5f));
        var duck = Obj("Duck", pool.transform, new Vector3(0, 0.1f, 1.2f), "duck");
        duck.AddComponent<Duck>();
        var rb = duck.AddComponent<Rigidbody>();
        // The duck floats without gravity, and drag 2 slows any push it gets.
        rb.useGravity = false; rb.mass = 1; rb.drag = 2;
        Box(duck, new Vector3(0.5f, 0.4f, 0.5f));
        return pool.transform;
    }

    // A ring to fall through: the hole is a trigger, the rim is solid; all are tagged "ring", and
    // the ring moves sideways to and fro.
    static GameObject BuildRing(int index)
    {
        // Each ring sits lower and further out than the last: index 1 is at y -0.8, z 1.3.
        var ring = Obj("Ring" + index, position: new Vector3(0, -0.3f - index * 0.5f, 1 + index * 0.3f), tag: "ring");
        ring.AddComponent<DG.Tweening.DOTweenAnimation>().moveX = 1;
        // The hole spans z -1.2 to 1.2, and the solid far rim at z 1.5, 0.6 deep, continues it
        // from 1.2 to 1.8.
        Box(Obj("Hole", ring.transform, tag: "ring"), new Vector3(3, 0.4f, 2.4f), default, true);
        Box(Obj("RimFar", ring.transform, tag: "ring"), new Vector3(3, 0.4f, 0.6f), new Vector3(0, 0, 1.5f));
        // The ring returned is the one Engine.MakePrefab gives back.
        return Engine.MakePrefab(ring);
    }

    static Diver BuildDiver(GM gm)
    {
        // The hierarchy is Stand > GirlPivot > Diver. The diver is 0.9 above the pivot, and with
        // its 1.8-tall collider its feet rest on the pivot.
        var stand = Obj("Stand");
        var pivot = Obj("GirlPivot", stand.transform);
        var go = Obj("Diver", pivot.transform, new Vector3(0, 0.9f, 0));
        var diver = go.AddComponent<Diver>();
        diver.GM = gm;
        diver.rb = go.AddComponent<Rigidbody>();
        // The rigidbody starts kinematic, so physics does not move the diver while it stands.
        diver.rb.isKinematic = true; diver.rb.mass = 30; diver.rb.angularDrag = 2;
        diver.rb.inertiaTensor = new Vector3(0.4f, 0.4f, 0.4f);
        diver.col = Box(go, new Vector3(0.4f, 1.8f, 0.4f));
        diver.girlPivot = pivot.transform;
        diver.diverBody = Obj("DiverBody", go.transform);
        diver.body_rd = diver.diverBody.AddComponent<MeshRenderer>();
        // These are the shared static materials that the shop also holds, so colours set there
        // reach this diver.
        diver.body_rd.materials = new[] { diverBody, diverSuite };
        diver.animator = go.AddComponent<Animator>();
        // Parameters are created by name only; the diver's scripts refer to them by these names.
        diver.animator.parameters = new[] { "sit", "sitHands", "jump", "jumpFront", "group", "ungroup", "idleHands" }
            .Select(n => new AnimatorControllerParameter { name = n }).ToArray();
        // Head and Feet mark the collider's top and bottom at ±0.9.
        diver.top = Obj("Head", go.transform, new Vector3(0, 0.9f, 0)).transform;
        diver.bottom = Obj("Feet", go.transform, new Vector3(0, -0.9f, 0)).transform;
        diver.trails = new[] { Obj("TrailLeft", go.transform).AddComponent<TrailRenderer>(), Obj("TrailRight", go.transform).AddComponent<TrailRenderer>() };
        diver.psBubbles = Particles("Bubbles", go.transform);
        diver.demolition = Obj("Demolition", go.transform, active: false);
        // Four pieces stack 0.4 apart at y -0.6, -0.2, 0.2 and 0.6, under the hidden Demolition
        // object.
        diver.rbs = Enumerable.Range(0, 4).Select(i =>
        {
            var piece = Obj("Piece" + i, diver.demolition.transform, new Vector3(0, -0.6f + i * 0.4f, 0));
            Box(piece, new Vector3(0.3f, 0.3f, 0.3f));
            return piece.AddComponent<Rigidbody>();
        }).ToArray();
        diver.arrows = Obj("Arrows", position: new Vector3(0, 0.05f, 1.5f), active: false).transform;
        // A thin trigger tagged "jumpOff" stands just in front of the stand.
        Box(Obj("JumpOff", position: new Vector3(0, 1, 1.4f), tag: "jumpOff"), new Vector3(2, 2, 0.2f), default, true);

        var camGo = Obj("Main Camera", position: new Vector3(10, 1, 0));
        camGo.AddComponent<Camera>();
        // deltaZ stays 0, so Cam keeps the camera beside the diver on the x axis.
        diver.cam_cs = camGo.AddComponent<Cam>();
        diver.cam_cs.deltaX = 10; diver.cam_cs.deltaY = 1;
        diver.cam_cs.underwaterLook = Obj("UnderwaterLook", camGo.transform, active: false);
        return diver;
    }

    static void BuildCanvas(GM gm)
    {
        var canvas = Ui("Canvas", null);
        gm.canvas = canvas;

        gm.levelText = Text("LevelText", canvas);
        gm.attemptsText = Text("AttemptsText", canvas);
        gm.statsContainer = Ui("Stats", canvas);
        string[] labels = { "FLIPS", "DUCK", "ENTRY", "DEPTH", "TOUCH\nDOWN", "DUCK\nDEPTH" };
        // Names drop the line break, so "TOUCH\nDOWN" becomes "StatTOUCHDOWN". The order is the
        // stat index: Duck.TrackDepth shows its depth as stat 5, "DUCK\nDEPTH".
        gm.stats = labels.Select(l => Text("Stat" + l.Replace("\n", ""), gm.statsContainer, l + "\n<size=36>0")).ToArray();
        gm.lastAttemptText = Text("LastAttemptText", canvas, "LAST ATTEMPT", false);
        // Alpha 0 makes the text invisible even once it is activated.
        gm.lastAttemptText.color = new Color(1, 1, 1, 0);
        gm.wellDoneText = Text("WellDoneText", canvas, "", false);
        // The award index is its position in this list, 0 to 6.
        gm.awardTexts = new[] { "LORD OF THE RINGS", "PERFECT ENTRY", "TOUCHDOWN", "DUCK HIT", "FIRST TRY", "GREAT ENTRY", "DUCK HUG" }
            .Select((a, i) => Text("Award" + i, canvas, a, false)).ToArray();
        gm.starBorders = Enumerable.Range(0, 3).Select(i => Ui("StarBorder" + i, canvas, false)).Cast<Transform>().ToArray();

        // Start screen.
        var scorePanel = Ui("ScorePanel", canvas);
        gm.scoreText = Text("ScoreText", scorePanel, "0");
        gm.levelUI = Ui("LevelCard", canvas);
        gm.levelUIIcon = gm.levelUI.gameObject.AddComponent<Image>();
        // Icons are indexed in this order, from "Mixed" at 0 to "DuckDepth" at 5.
        gm.levelUIIcons = new[] { "Mixed", "Depth", "Flips", "Duck", "Entry", "DuckDepth" }.Select(n => Sprite("Icon" + n)).ToArray();
        gm.levelUIText = Text("LevelCardText", gm.levelUI);
        gm.levelUIDescription = Text("LevelCardDescription", gm.levelUI);
        gm.bonusText = Text("BonusText", gm.levelUI, "BONUS LEVEL", false).gameObject;
        // The cast holds because Btn builds on Ui. The handler is added only after On_Play is
        // attached.
        gm.playButton = (RectTransform)Comp<On_Play>(Btn("ButtonPlay", canvas, null)).transform;
        gm.playButton.GetComponent<Button>().onClick.AddListener(gm.playButton.GetComponent<On_Play>().OnTouch);

        var bottom = Ui("BottomButtons", canvas);
        gm.bottomButtons = bottom;
        var settingsBg = Ui("SettingsBg", bottom);
        var settingsButton = Btn("ButtonSettings", bottom, null);
        var settings = Comp<On_Settings>(settingsButton);
        settingsButton.onClick.AddListener(settings.OnTouch);
        // expandSprite is the very sprite the button was created with, by the sprite cache.
        settings.bg = settingsBg; settings.settingsButton = settingsButton; settings.settingsImg = settingsButton.GetComponent<Image>();
        settings.expandSprite = Sprite("ButtonSettings"); settings.collapseSprite = Sprite("ButtonSettingsCollapse");
        gm.settings_cs = settings;
        var shop = Btn("ButtonShop", bottom, null, false);
        shop.onClick.AddListener(Comp<On_Shop>(shop).OnTouch);
        gm.buttonShop = shop.gameObject;
        // FlipSelect starts hidden and becomes the parent of the five flip buttons.
        gm.flipSelect = Ui("FlipSelect", bottom, false).gameObject;
        // Siblings 4 to 6 of the settings button: the ones its panel covers.
        gm.title = Ui("Title", bottom);
        // Children of bottom take sibling indices in creation order, 0 to 6 here. Adding a child
        // earlier shifts the indices the settings panel relies on. This button and the next get
        // empty handlers.
        gm.noadsButton = (RectTransform)Btn("ButtonNoAds", bottom, () => { }).transform;
        gm.highscoresButton = (RectTransform)Btn("ButtonHighScores", bottom, () => { }).transform;
        // The eight settings buttons go under SettingsBg, not bottom, so these sibling indices
        // stay as they are.
        settings.buttons = BuildSettingsButtons(settingsBg);

        // The empty label gives names such as "Checkmark1" and "Price1".
        gm.flipCheckmarks = FlipButtons("ButtonFlip", "", gm.flipSelect.transform, (b, i, price, unlock, checkmark) =>
        {
            var flip = Comp<On_SelectFlip>(b);
            b.onClick.AddListener(flip.OnTouch);
            flip.GM = gm; flip.flipIndex = i + 1; flip.price = flipPrices[i].price; flip.levelUnlock = flipPrices[i].unlock;
            flip.priceText = price; flip.unlockText = unlock; flip.checkmark = checkmark;
        });

        // Play.
        var pauseButton = Btn("ButtonPause", canvas, null, false);
        gm.pauseButton = pauseButton.gameObject;
        var pausePanel = Ui("PausePanel", canvas, false);
        var onPause = Comp<On_Pause>(pauseButton);
        onPause.pause = pausePanel;
        pauseButton.onClick.AddListener(onPause.OnTouch);
        // Child 0 is the dialog box that pausing hides.
        Ui("Dialog", pausePanel);
        Text("PauseHint", pausePanel, "PAUSED");
        var cont = Btn("ButtonContinue", pausePanel, null);
        var onContinue = Comp<On_Continue>(cont);
        cont.onClick.AddListener(onContinue.OnTouch);
        // Continue gets the pause panel and button, plus the bottom row as its settings, so it can
        // restore them.
        onContinue.GM = gm; onContinue.pause = pausePanel; onContinue.pauseButton = (RectTransform)pauseButton.transform;
        onContinue.settings = bottom; onContinue.noAds = gm.noadsButton;

        gm.tutorial = Ui("Tutorial", canvas, false);
        gm.tutHand = Ui("TutHand", gm.tutorial);
        gm.tutText = Text("TutText", gm.tutorial, "HOLD TO CROUCH");
        gm.tapDeeper = Ui("TapDeeper", canvas, false).gameObject;
        gm.tapProgress = Ui("TapProgress", gm.tapDeeper.transform);
        gm.tapHand = Ui("TapHand", gm.tapDeeper.transform);

        // Game over.
        gm.goUI = Ui("GameOverPanel", canvas);
        gm.goLabelText = Text("GoLabel", gm.goUI);
        gm.goScoreText = Text("GoScore", gm.goUI, "", false);
        // Level up, level down and try again, in this order. restartButtons follows the same
        // order, so index k in both arrays belongs to one outcome.
        gm.goButtons = new[] { "ButtonLevelUpOK", "ButtonLevelDownOK", "ButtonTryAgainOK" }
            .Select(n => { var b = Btn(n, gm.goUI, null, false); b.onClick.AddListener(Comp<On_DialogOK>(b).OnTouch); return b.gameObject; }).ToArray();
        gm.restartButtons = new[] { "ButtonRestartWin", "ButtonRestartDown", "ButtonRestartTry" }
            .Select(n => { var b = Btn(n, canvas, null, false); b.onClick.AddListener(Comp<On_Restart>(b).touch); return b.gameObject; }).ToArray();
        gm.bottomButtonsOnGO = Ui("GameOverBottom", canvas, false);
        var home = Btn("ButtonHome", gm.bottomButtonsOnGO, null);
        home.onClick.AddListener(Comp<On_Home>(home).OnTouch);
        var replay = Btn("ButtonReplayTutorial", gm.bottomButtonsOnGO, null, false);
        replay.onClick.AddListener(Comp<On_ReplayTutorial>(replay).OnTouch);
        gm.buttonReplayTutorial = replay.gameObject;
        var skip = Btn("ButtonSkipLevel", canvas, null, false);
        skip.onClick.AddListener(Comp<On_SkipLevel>(skip).OnTouch);
        gm.skipLevelButton = skip.gameObject;
        gm.skipLevelProgress = Ui("SkipProgress", skip.transform);
    }

    /// <summary>
    /// Each Add call appends its button in creation order, so the returned array runs Sound (0) to
    /// Restore (7). Every button starts hidden.
    /// </summary>
    static GameObject[] BuildSettingsButtons(Transform parent)
    {
        var list = new List<GameObject>();
        On_Button Add(string name, Action<On_Button> set)
        {
            var b = Btn(name, parent, null, false);
            var handler = Comp<On_Button>(b);
            set(handler);
            b.onClick.AddListener(handler.touch);
            list.Add(b.gameObject);
            return handler;
        }
        // Both toggles start showing their "on" sprite.
        Add("ButtonSound", h => { h.isSound = true; h.sound = h.GetComponent<Image>(); h.soundOn = Sprite("SoundOn"); h.soundOff = Sprite("SoundOff"); h.sound.sprite = h.soundOn; });
        Add("ButtonVibrate", h => { h.isVibrate = true; h.vibrate = h.GetComponent<Image>(); h.vibrateOn = Sprite("VibrateOn"); h.vibrateOff = Sprite("VibrateOff"); h.vibrate.sprite = h.vibrateOn; });
        Add("ButtonRate", h => h.isRate = true);
        Add("ButtonShare", h => h.isShare = true);
        Add("ButtonFacebook", h => h.isFB = true);
        Add("ButtonCredits", h => h.isCredits = true);
        Add("ButtonPrivacy", h => h.isPolicy = true);
        var restore = Add("ButtonRestore", h => h.isRestoreIAP = true);
        // Only the restore button gets an extra icon child.
        Ui("RestoreIcon", restore.transform).gameObject.AddComponent<Image>();
        return list.ToArray();
    }

    static void BuildTestApp(GM gm)
    {
        // The test app has its own root canvas, apart from the game's.
        var canvas = Ui("TestCanvas", null);
        var ta = Ui("TestApp", canvas).gameObject.AddComponent<TestApp>();
        gm.testApp_cs = ta;
        // ShowPanel is wired straight in, with no handler component, and the button starts hidden.
        var taButton = Btn("ButtonTestApp", canvas, ta.ShowPanel, false);
        gm.ta_button = (RectTransform)taButton.transform;
        Ui("Image", taButton.transform).gameObject.AddComponent<Image>();
        ta.panel = Ui("TestPanel", canvas, false).gameObject;
        // Each toggle passes its own index. The lambda captures the Select parameter i, so
        // "CheckUI" calls OnCheckBox(4).
        ta.checkBoxes = new[] { "CheckClouds", "CheckDiver", "CheckOtherDivers", "CheckSpectators", "CheckUI" }.Select((n, i) =>
        {
            var t = Ui(n, ta.panel.transform).gameObject.AddComponent<Toggle>();
            t.onValueChanged.AddListener(on => ta.OnCheckBox(i));
            return t;
        }).ToArray();
        // The camera sliders range over -20 to 20, and the field-of-view slider over 20 to 120;
        // their indices are 0 to 3.
        ta.sliders = new[] { ("SliderCamX", -20f, 20f), ("SliderCamY", -20f, 20f), ("SliderCamZ", -20f, 20f), ("SliderCamFov", 20f, 120f) }.Select((s, i) =>
        {
            var slider = Ui(s.Item1, ta.panel.transform).gameObject.AddComponent<Slider>();
            slider.minValue = s.Item2; slider.maxValue = s.Item3;
            slider.onValueChanged.AddListener(v => ta.OnSlider(i));
            return slider;
        }).ToArray();
        Btn("ButtonFloor", ta.panel.transform, ta.ChangeFloor);
    }

    // ---- sShop ----
    static void BuildShop()
    {
        var canvas = Ui("Canvas", null);
        var shop = Obj("GM_Shop").AddComponent<GM_Shop>();
        shop.scoreText = Text("ScoreText", canvas);
        // The shop holds the same material instances as the game diver, plus separate preview
        // materials.
        shop.diver = diverBody; shop.diverSuite = diverSuite;
        shop.diverBodyShop = diverBodyShop; shop.diverSuiteShop = diverSuiteShop;
        // The "Shop" label and "ShopFlip" prefix keep these names apart from the game's flip
        // buttons, e.g. "ShopCheckmark1".
        shop.flipCheckmarks = FlipButtons("ShopFlip", "Shop", canvas, (b, i, price, unlock, checkmark) =>
        {
            var flip = Comp<On_ShopSelectFlip>(b);
            b.onClick.AddListener(flip.OnTouch);
            flip.GM = shop; flip.flipIndex = i + 1; flip.price = flipPrices[i].price; flip.levelUnlock = flipPrices[i].unlock;
            flip.priceText = price; flip.unlockText = unlock; flip.checkmark = checkmark;
        });
        var back = Btn("ButtonBack", canvas, null);
        back.onClick.AddListener(Comp<On_ButtonFlipSelect>(back).OnTouch);

        // Two buttons are made, body first. Each sets exactly one of isBodyColor and isSuiteColor,
        // and its image is kept by the shop.
        foreach (bool body in new[] { true, false })
        {
            var b = Btn(body ? "ButtonChangeBody" : "ButtonChangeSuite", canvas, null);
            var change = Comp<On_ShopChangeColor>(b);
            b.onClick.AddListener(change.OnTouch);
            change.shop_cs = shop; change.img = b.GetComponent<Image>();
            change.isBodyColor = body; change.isSuiteColor = !body;
            if (body) shop.changeBody_img = change.img; else shop.changeSuite_img = change.img;
        }

        shop.colorPicker = Ui("ColorPicker", canvas, false).gameObject;
        var colors = new[] { ("ColorRed", new Color(1, 0, 0)), ("ColorBlue", new Color(0, 0, 1)), ("ColorYellow", new Color(1, 1, 0)) };
        // Each swatch calls PickColor with its own colour. The foreach variable is fresh on every
        // pass, so red, blue and yellow stay distinct.
        foreach (var (name, color) in colors) Btn(name, shop.colorPicker.transform, () => shop.PickColor(color));
        foreach (bool ok in new[] { true, false })
        {
            // OK and Close share one handler type, told apart by isOk and isClose.
            var b = Btn(ok ? "ButtonColorOK" : "ButtonColorClose", shop.colorPicker.transform, null);
            var picker = Comp<On_ColorPickerButton>(b);
            b.onClick.AddListener(picker.OnTouch);
            picker.isOk = ok; picker.isClose = !ok; picker.img = b.GetComponent<Image>();
        }
    }

    // ---- sCredits ----
    static void BuildCredits()
    {
        var canvas = Ui("Canvas", null);
        Text("CreditsText", canvas, "CREDITS");
        var back = Btn("ButtonBack", canvas, null);
        // Back in the credits uses the same OK handler as the game-over dialog buttons.
        back.onClick.AddListener(Comp<On_DialogOK>(back).OnTouch);
    }
}
