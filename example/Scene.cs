// The example's scene: what a Unity scene of the mini-game holds (objects, components, wiring,
// level prefabs, blank placeholder sprites), built in code, and the player's commands, which do
// Unity's part (frames, mouse, NGUI's clicks, the physics' moves, the editor's menu). The tests
// build this same scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Pet;

/// <summary>
/// Build fills these handles so that Run, Click, Move, Menu and Show can reach the scene's parts
/// later. The buttons map links each button object's name to the action Click runs for it.
/// </summary>
public class Scene
{
    public HG_Controller controller;
    public HG_Draw draw;
    public HG_Shop shop;
    public GameObject debug;
    public GameObject[] levelPrefabs;
    /// <summary>
    /// Keyed by object name, so a second Button call with the same name replaces the first action.
    /// Click and Show find buttons only by this name, which makes the name the link between a
    /// command's word and its action.
    /// </summary>
    readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    /// <summary>
    /// Build gives the segment prefab's HG_Mel one SpriteRenderer child per name, in this order,
    /// with the sprite "mel_" plus the name. Show reads parts[0], the "head" part, as the last
    /// segment's colour, so the first entry must stay first.
    /// </summary>
    static readonly string[] melParts = { "head", "eyesLeft", "eyesRight", "handLeft1", "handLeft2", "handRight1",
        "handRight2", "footLeft1", "footLeft2", "footRight1", "footRight2", "mouth", "outline" };

    /// <summary>
    /// Sets only the object's own active flag. Under an inactive ancestor, such as root during
    /// Build or Prefabs at any time, an object made with the default true still is not active in
    /// the hierarchy.
    /// </summary>
    static GameObject Go(string _name, GameObject _parent, bool _active = true)
    {
        GameObject g = new GameObject(_name);
        g.transform.SetParent(_parent.transform);
        g.SetActive(_active);
        return g;
    }

    /// <summary>
    /// Each component gets its own child object named _name. This is why Shown, Click and Show can
    /// find a component by its object's name.
    /// </summary>
    static T Add<T>(string _name, GameObject _parent, bool _active = true) where T : Component, new()
    {
        return Go(_name, _parent, _active).AddComponent<T>();
    }

    static UILabel Label(string _name, GameObject _parent)
    {
        return Add<UILabel>(_name, _parent);
    }

    /// <summary>A level piece on layer 8: a sprite with a box, and a body when it can move.</summary>
    static void Piece(GameObject _level, string _name, Sprite _sprite, float _x, float _y, float _w, float _h, bool _body)
    {
        // Layer 8 is one of the two layers in HG_Draw's raycastMask, so Physics2D raycasts see the
        // pieces.
        GameObject g = Go(_name, _level);
        g.layer = 8;
        g.transform.position = new Vector3(_x, _y, 0);
        // The box keeps its default size of one, so this scale is its world extent. For example,
        // Plat_Left covers x from -2.1 to -0.9 and y from 0.3 to 0.5.
        g.transform.localScale = new Vector3(_w, _h, 1);
        g.AddComponent<SpriteRenderer>().sprite = _sprite;
        g.AddComponent<BoxCollider2D>();
        // Only Cube_1 and Circle are built with a body. Platforms and the triangle are bare
        // colliders.
        if (_body)
            g.AddComponent<Rigidbody2D>();
    }

    HG_Ball Ball(string _name, GameObject _root)
    {
        // Each ball's love particles sit on a child named after it, "BallLove" or "Ball2Love", and
        // the three ball sprites are fresh for each ball.
        HG_Ball b = Add<HG_Ball>(_name, _root);
        b.rb = b.gameObject.AddComponent<Rigidbody2D>();
        b.spriteRendererBall = b.gameObject.AddComponent<SpriteRenderer>();
        b.spritesBalls = new[] { new Sprite("ball_0"), new Sprite("ball_1"), new Sprite("ball_2") };
        b.border = new Vector2(4, 7);
        b.particleLove = Add<ParticleSystem>(_name + "Love", b.gameObject);
        return b;
    }

    GameObject Button(string _name, GameObject _parent, Action _click, bool _active = true)
    {
        // Button only records the action; the object gets no collider. Click treats a button
        // without a BoxCollider as always clickable, and only Next gets one.
        GameObject g = Go(_name, _parent, _active);
        buttons[_name] = _click;
        return g;
    }

    /// <summary>Builds the scene inactive, wires it, then activates it and runs its first frame.
    /// A debugLevel above 0 makes the Debug object active with that LEVEL, as a designer would.</summary>
    public static Scene Build(int _debugLevel = 0)
    {
        Engine.Reset(1080, 1920);
        Scene s = new Scene();
        // Root stays inactive until every field below is wired, so no component's start-up code
        // runs against half-built references. The root.SetActive(true) call near the end releases
        // them all at once.
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        GameObject ui = Go("UI", root);
        // Prefabs stays inactive even after root is activated. Its level templates and prefabs are
        // never active in the hierarchy, and RaycastAll, Shown and Show all skip them.
        GameObject prefabs = Go("Prefabs", root, false);

        // The Basic and Neon sprite sets, listed in the same order.
        string[] art = { "cube", "plat", "circle", "triangle" };
        // Both arrays follow art's order: 0 cube, 1 platform, 2 circle, 3 triangle. The Piece
        // calls below index basic the same way.
        Sprite[] basic = art.Select(a => new Sprite(a + "_basic")).ToArray();
        Sprite[] neon = art.Select(a => new Sprite(a + "_neon")).ToArray();

        s.levelPrefabs = new GameObject[4];
        for (int n = 1; n <= 4; n++)
        {
            HG_Level level = Add<HG_Level>("HG_Level_" + n, prefabs);
            GameObject g = level.gameObject;
            level.levelSize = n == 3 ? 6 : 5;
            level.shadow_Cube = new Sprite("shadow_cube");
            level.shadow_Circle = new Sprite("shadow_circle");
            level.shadow_Triangle = new Sprite("shadow_triangle");
            level.shadowColor = new Color(0, 0, 0, 0.3f);
            Piece(g, "Plat_Left", basic[1], -1.5f, 0.4f, 1.2f, 0.2f, false);
            Piece(g, "Plat_Right", basic[1], 1.5f, 0.4f, 1.2f, 0.2f, false);
            // The cube moves 0.3 per level. Its x is -0.3 for level 1, 0 for level 2, 0.3 for
            // level 3 and 0.6 for level 4.
            Piece(g, "Cube_1", basic[0], 0.3f * (n - 2), -2, 0.6f, 0.6f, true);
            Piece(g, "Circle", basic[2], 0, 2.5f, 0.5f, 0.5f, true);
            Piece(g, "Triangle", basic[3], -2, -3.5f, 0.8f, 0.8f, false);
            level.ball = Go("BallStart", g).transform;
            level.ball.position = new Vector3(-1.5f, 0.8f, 0);
            level.ball2 = Go("Ball2Start", g).transform;
            level.ball2.position = new Vector3(1.5f, 0.8f, 0);
            level.hintObject = Add<SpriteRenderer>("HintLine", g).gameObject;
            level.hintObject.GetComponent<SpriteRenderer>().sprite = new Sprite("hint_" + n);
            s.levelPrefabs[n - 1] = g;
            // Each template is registered under its object name, "HG_Level_1" to "HG_Level_4", the
            // same objects that levelPrefabs holds.
            Engine.AddResource(g.name, g);
        }

        HG_Controller c = s.controller = Add<HG_Controller>("Controller", root);
        c.ball = s.Ball("Ball", root);
        c.ball2 = s.Ball("Ball2", root);
        c.ballSqrRadius = 0.36f;
        c.maxLevel = 4;
        c.currentLevelLabelUI = Label("LevelLabel", ui);
        c.timeGame = 20;
        c.timer = Go("Timer", ui, false);
        c.timerUI = Label("TimerLabel", c.timer);
        c.blackScreen = Add<SpriteRenderer>("BlackScreen", root);
        c.blackScreen.color = new Color(0, 0, 0, 0);
        c.bsSpeed = 4;
        c.fireworksParticles = new[] { Add<ParticleSystem>("Fireworks_1", root), Add<ParticleSystem>("Fireworks_2", root) };
        c.fireworksSound = Add<AudioSource>("FireworksSound", root);
        c.particleLove2Balls = Add<ParticleSystem>("LoveParticles", root);
        c.containerWin = Go("Win", ui, false);
        c.levelPassedlUI = Label("LevelPassed", c.containerWin);
        c.rewardMoneyUI = Label("Money", c.containerWin);
        c.rewardCrytsalUI = Label("Crystals", c.containerWin);
        c.btnIncreaseReward = s.Button("X3", c.containerWin, c.IncreaseReward_x3);
        c.rewardIncreaseMoneyUI = Label("MoneyX3", c.btnIncreaseReward);
        c.rewardIncreaseCrystalsUI = Label("CrystalsX3", c.btnIncreaseReward);
        // The Next button is the only one with a BoxCollider. Click refuses it with "not clickable
        // now" while that collider is disabled.
        c.btnNExtLevel = s.Button("Next", c.containerWin, c.BtnNextLevelAfterWin).AddComponent<BoxCollider>();
        // Hint starts inactive, so "click Hint" reports "no button shown" until something
        // activates it.
        c.btnHint = s.Button("Hint", ui, c.ShowHint, false);
        c.countHintsUI = Label("HintsLabel", ui);
        c.camerasForResize = new[] { Add<Camera>("Main Camera", root), Add<Camera>("Draw Camera", root) };
        c.soundCollision = Add<AudioSource>("CollisionSound", root);
        // Index 0 holds the basic sprites and index 1 the neon ones, each in art's order.
        c.typeSprites = new[] { new HG_Controller_Sprites { sprites = basic }, new HG_Controller_Sprites { sprites = neon } };
        c.gameBackground = Add<SpriteRenderer>("Background", root);
        c.backGroundsNames = new[] { "bg_0", "bg_1", "bg_2" };
        // Each background name is registered as a Sprite resource under the same string.
        foreach (string name in c.backGroundsNames)
            Engine.AddResource(name, new Sprite(name));
        s.Button("Play", ui, c.BtnGame);
        s.Button("Reset", ui, c.BtnReset);

        HG_Draw d = s.draw = Add<HG_Draw>("Draw", root);
        GameObject curve = Go("Curve", prefabs);
        curve.tag = "HG_Curve";
        curve.layer = 9;
        // Curve objects are tagged, on layer 9 and carry a kinematic body. Their composite is a
        // trigger, so RaycastAll skips any box that resolves to it through usedByComposite.
        // GenerateGeometry still counts those boxes for the body's centre of mass.
        curve.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        curve.AddComponent<CompositeCollider2D>().isTrigger = true;
        d.colliderPrefab = curve;
        GameObject segment = Go("Segment", prefabs);
        segment.layer = 9;
        // Segments also use layer 9 and have a plain box, so a segment not merged into a trigger
        // composite is a raycast target.
        segment.AddComponent<BoxCollider2D>();
        HG_Mel mel = segment.AddComponent<HG_Mel>();
        mel.parts = melParts.Select(p => Add<SpriteRenderer>(p, segment)).ToArray();
        foreach (SpriteRenderer part in mel.parts)
            part.sprite = new Sprite("mel_" + part.name);
        d.boxcColliderPrefab = segment;
        d.maxDistance = 20;
        d.distanceBar = Add<UI2DSprite>("InkBar", ui);
        d.percentLabel = Label("InkLabel", ui);
        d.pen = Add<SpriteRenderer>("Pen", root, false).transform;
        d.grayLine = Add<SpriteRenderer>("GrayLine", root, false).transform;
        // Layers 8 and 9 give 256 + 512 = 768. RaycastAll keeps a body only when this mask has the
        // bit for that body's layer.
        d.raycastMask = (1 << 8) | (1 << 9);
        // Three presets, holding three, two and two colours in that order.
        d.colorsPresets = new[]
        {
            new HG_Colors { colors = new[] { new Color(1, 0.2f, 0.2f), new Color(1, 0.6f, 0.2f), new Color(1, 0.9f, 0.3f) } },
            new HG_Colors { colors = new[] { new Color(0.2f, 0.4f, 1), new Color(0.3f, 0.8f, 1) } },
            new HG_Colors { colors = new[] { new Color(0.2f, 0.8f, 0.3f), new Color(0.6f, 1, 0.4f) } }
        };
        d.soundMel = Add<AudioSource>("MelSound", root);

        HG_Shop shop = s.shop = Add<HG_Shop>("Shop", root);
        shop.shopContainer = Go("ShopWindow", ui, false);
        s.Button("Close", shop.shopContainer, shop.CloseShop);
        shop.shopScrollView = Add<UIScrollView>("ScrollView", shop.shopContainer);
        shop.shopsInfos = new HG_Shop_Info[3];
        for (int t = 0; t < 3; t++)
        {
            // Casting t gives each tab and page the enum's name. AchieveManager indexes shopsInfos
            // by (int)HG_SelectItem_Type.Balls, so slot t must hold the type whose value is t,
            // which this loop keeps.
            string kind = ((HG_SelectItem_Type)t).ToString();
            HG_Shop_Tab tab = Add<HG_Shop_Tab>("Tab_" + kind, shop.shopContainer);
            tab.shopIndex = t;
            tab.spriteOn = new Sprite("tab_" + kind + "_on");
            tab.spriteOff = new Sprite("tab_" + kind + "_off");
            tab.gameObject.AddComponent<UI2DSprite>();
            tab.gameObject.AddComponent<UIButton>();
            // Pages start inactive. Show lists a page's items only while that page is active in
            // the hierarchy.
            GameObject page = Go("Page_" + kind, shop.shopScrollView.gameObject, false);
            HG_SelectItem[] items = new HG_SelectItem[3];
            for (int i = 0; i < 3; i++)
            {
                HG_SelectItem item = items[i] = Add<HG_SelectItem>("HG_" + kind + "_" + i, page);
                item.itemType = (HG_SelectItem_Type)t;
                item.itemIndex = i;
                item.colorUnlocked = Color.white;
                // Show tags an item "(locked)" when its spriteBall colour equals exactly this
                // grey.
                item.colorLocked = new Color(0.5f, 0.5f, 0.5f);
                item.spriteBall = item.gameObject.AddComponent<UI2DSprite>();
                item.selectedObj = Go("Selected", item.gameObject, false);
            }
            shop.shopsInfos[t] = new HG_Shop_Info { name = kind, objectShop = page, tab = tab, items = items };
        }
        // In the first shop, item 1 is tied to the Neon type, and item 2 is locked until the
        // level-reached value 3.
        shop.shopsInfos[0].items[1].hg_Controller_Type = HG_Controller_Type.Neon;
        shop.shopsInfos[0].items[2].type = HG_SelectItem_LockType.LevelReached;
        shop.shopsInfos[0].items[2].unlockValue = 3;
        HG_BtnShop btnShop = Add<HG_BtnShop>("ShopButton", ui);
        // The clickable "Shop" entry is a separate object from ShopButton, which holds HG_BtnShop.
        // The click reaches the component only through this registered action.
        s.Button("Shop", ui, btnShop.BtnClick);

        HG_Tutorial tutorial = Add<HG_Tutorial>("Tutorial", ui);
        tutorial.tween = tutorial.gameObject.AddComponent<TweenAlpha>();
        tutorial.tween.duration = 0.5f;
        LanguageChanger language = Add<LanguageChanger>("Language", root);
        language.labelsLanguageInfo = new[]
        {
            new LabelLanguageInfo { uiLabel = Label("TutorialText", tutorial.gameObject), russian = "Соедини шарики линией", english = "Draw a line to bring the balls together" }
        };
        language.spritesLanguageInfo = new[]
        {
            new SpriteLanguageInfo { ui2dSprite = Add<UI2DSprite>("Logo", ui), russian = new Sprite("logo_ru"), english = new Sprite("logo_en") }
        };

        // The Debug object is active only for a level above 0, but its components are added in
        // every case. Menu reaches them even while it is inactive.
        s.debug = Go("Debug", root, _debugLevel > 0);
        HG_Debug hgDebug = s.debug.AddComponent<HG_Debug>();
        hgDebug.LEVEL = _debugLevel;
        hgDebug.levels = prefabs;
        hgDebug.spriteDinamicTriangle = new Sprite("triangle_dynamic");
        hgDebug.spriteStaticTriangle = new Sprite("triangle_static");
        hgDebug.spriteDefault = new Sprite("default");
        hgDebug.colorHint = new Color(1, 1, 1, 0.5f);
        hgDebug.spriteDinamicCube = new Sprite("cube_dynamic");
        hgDebug.spriteStaticCube = new Sprite("cube_static");
        hgDebug.spriteDinamicCircle = new Sprite("circle_dynamic");
        hgDebug.spriteStaticCircle = new Sprite("circle_static");
        hgDebug.spriteStaticPlatform = new Sprite("platform_static");
        // HG_Debug2 gets the same array object as levelPrefabs, not a copy.
        s.debug.AddComponent<HG_Debug2>().objects = s.levelPrefabs;

        Add<AchieveManager>("AchieveManager", root);
        Add<RateDialog>("RateDialog", root);
        Add<LanguageTexts>("LanguageTexts", root);
        Add<RewardedVideoController>("RewardedVideoController", root);
        Add<CustomCurrencyData>("CustomCurrencyData", root);
        Add<AdMob>("AdMob", root);

        root.SetActive(true);
        // One frame runs right after activation, so the scene returned to callers has already run
        // its first frame.
        Engine.Frame();
        return s;
    }

    /// <summary>One command of the player's, or of the editor's.</summary>
    public void Run(string _line)
    {
        // Dropping empty entries turns a blank or all-space line into no words. The switch then
        // sends it to "#", the same case as a line whose first word is exactly "#".
        string[] w = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "#" : w[0])
            {
                case "#":
                    break;
                case "down":
                case "drag":
                case "up":
                    // The third argument is true for down and drag and false for up. For example,
                    // "drag 0.5 1" moves with the button held.
                    Engine.Mouse(Number(w[1]), Number(w[2]), w[0] != "up");
                    break;
                case "wait":
                    // Runs N frames; an N of zero or less runs none.
                    for (int i = int.Parse(w[1]); i > 0; i--)
                        Engine.Frame();
                    break;
                case "click":
                    Click(w[1]);
                    // Click and move both advance one frame, so their effects show before the next
                    // command.
                    Engine.Frame();
                    break;
                case "move":
                    Move(w[1], new Vector3(Number(w[2]), Number(w[3]), 0));
                    Engine.Frame();
                    break;
                case "menu":
                    // Takes the rest of the line after the first space, keeping inner spaces,
                    // because menu items can contain them. A bare "menu" has no space, so IndexOf
                    // gives -1 and the item becomes "menu" itself.
                    Menu(_line.Substring(_line.IndexOf(' ') + 1).Trim());
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("unknown command: " + _line);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("bad command: " + _line);
        }
    }

    static float Number(string _word)
    {
        // The invariant culture makes "0.5" parse the same on every system culture.
        return float.Parse(_word, CultureInfo.InvariantCulture);
    }

    static GameObject Shown(string _name)
    {
        // Returns the first object with the name that is active in the hierarchy. Inactive objects
        // with the same name, such as those under Prefabs, are passed over.
        return Engine.Live<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == _name && g.activeInHierarchy);
    }

    /// <summary>NGUI's click: only on a shown button whose collider, if any, is enabled.</summary>
    void Click(string _name)
    {
        // The checks run in this order: is the object shown, is its collider disabled, is there a
        // registered action, is it a shop item, and otherwise send OnClick.
        GameObject g = Shown(_name);
        Action click;
        if (g == null)
            Console.WriteLine("no button shown: " + _name);
        else if (g.GetComponent<BoxCollider>() is BoxCollider box && !box.enabled)
            Console.WriteLine("not clickable now: " + _name);
        else if (buttons.TryGetValue(_name, out click))
            click();
        else if (g.GetComponent<HG_SelectItem>() is HG_SelectItem item)
            item.SelectThis();
        else
            Engine.SendMessage(g, "OnClick");
    }

    /// <summary>The physics engine's part: puts a ball, or the oldest curve, at a world point.</summary>
    void Move(string _name, Vector3 _to)
    {
        // Only the first entry of draw.curves can be moved; later curves cannot be reached by
        // name.
        if (_name == "ball")
            controller.ball.transform.position = _to;
        else if (_name == "ball2")
            controller.ball2.transform.position = _to;
        else if (_name == "curve" && draw.curves.Count > 0)
            draw.curves[0].transform.position = _to;
        else
            Console.WriteLine("nothing to move: " + _name);
    }

    /// <summary>The editor's context menu, on the scene's shown objects and the Debug object.</summary>
    void Menu(string _item)
    {
        // The first matching method wins, in the order Engine.Live and GetMethods give. Objects
        // that are not active in the hierarchy are skipped, except the Debug object.
        foreach (MonoBehaviour m in Engine.Live<MonoBehaviour>().Where(m => m.gameObject.activeInHierarchy || m.gameObject == debug))
            foreach (MethodInfo method in m.GetType().GetMethods())
                if (method.GetCustomAttribute<ContextMenu>()?.menuItem == _item)
                {
                    method.Invoke(m, null);
                    return;
                }
        Console.WriteLine("no menu item: " + _item);
    }

    /// <summary>What the screen shows, a short line each.</summary>
    public string Show()
    {
        List<string> lines = new List<string>();
        foreach (UILabel label in Engine.Live<UILabel>().Where(l => l.gameObject.activeInHierarchy))
            lines.Add("label " + label.name + ": " + label.text);
        // Shop item sprites are left out here because the shop page line reports them. A fill is
        // shown only below 1, with two decimals, so 0.4 prints " fill 0.40".
        foreach (UI2DSprite sprite in Engine.Live<UI2DSprite>().Where(u => u.gameObject.activeInHierarchy && u.GetComponent<HG_SelectItem>() == null))
            lines.Add("sprite " + sprite.name + ": " + sprite.sprite2D + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.00") : ""));
        lines.Add("buttons: " + string.Join(", ", buttons.Keys.Where(b => Shown(b) != null)));
        if (controller.containerWin.activeSelf)
            lines.Add("win panel open");
        // The hint is reported only when a current level exists, has a hint object, and that
        // object's own flag is on.
        if (controller.curLevel != null && controller.curLevel.hintObject != null && controller.curLevel.hintObject.activeSelf)
            lines.Add("hint shown");
        foreach (HG_Shop_Info info in shop.shopsInfos.Where(i => i.objectShop.activeInHierarchy))
            lines.Add("shop page " + info.name + ": " + string.Join(", ", info.items.Select(i => i.name
                + (i.selectedObj.activeSelf ? " (selected)" : "") + (i.spriteBall.color == i.colorLocked ? " (locked)" : ""))));
        foreach (HG_Ball ball in new[] { controller.ball, controller.ball2 })
            lines.Add(ball.name + " at " + (Vector2)ball.transform.position + ", " + ball.spriteRendererBall.sprite + ", " + ball.rb.bodyType);
        lines.Add("background " + controller.gameBackground.sprite + ", camera size " + controller.camerasForResize[0].orthographicSize + ", draw area " + draw.worldSize);
        // The filter uses Unity's object-to-bool test to drop destroyed curves, so the counts
        // cover live curves only.
        List<GameObject> curves = draw.curves.Where(k => k).ToList();
        HG_Mel[] segments = curves.SelectMany(k => k.GetComponentsInChildren<HG_Mel>()).ToArray();
        // The colour shown is parts[0] of the last segment found, following curve order and then
        // child order.
        lines.Add("curves " + curves.Count + ", segments " + segments.Length + (segments.Length > 0 ? ", last colour " + segments.Last().parts[0].color : ""));
        if (draw.grayLine.gameObject.activeSelf)
            lines.Add("gray line at " + (Vector2)draw.grayLine.position);
        if (draw.pen.gameObject.activeSelf)
            lines.Add("pen at " + (Vector2)draw.pen.position);
        if (HG_Tutorial.Instance != null)
            lines.Add("tutorial alpha " + HG_Tutorial.Instance.tween.value.ToString("0.00"));
        // Audio sources come first, then particle systems, each by its object name.
        lines.Add("playing: " + string.Join(", ", Engine.Live<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)
            .Concat(Engine.Live<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name))));
        // The trailing newline lets Run print the result with Console.Write and still end the
        // line.
        return string.Join("\n", lines) + "\n";
    }
}
