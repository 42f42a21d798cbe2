/*
 * Builds the host's two scenes as object trees made in code. Program calls Install before loading
 * scene 1, so both builders are registered with the Host by then. Each builder makes objects
 * through Obj and Add, assigns the scripts' references by hand, hides the panels that start
 * closed, and then calls Fill so that GameObject and UI references still empty get blank children.
 * Where a helper reparents filled objects with Move, it runs after Fill, because Fill is what
 * creates those objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's scenes: the main menu (scene 1) and the game (scene 2), built with the objects,
/// components and references the Unity scenes hold for the game's scripts.
/// </summary>
public static class Scenes
{
    public static void Install()
    {
        Host.RegisterScene(1, BuildMenu);
        Host.RegisterScene(2, BuildGame);
        Host.PrefabProvider = Prefabs.Load;
    }

    // BUILDING BLOCKS // BUILDING BLOCKS // BUILDING BLOCKS // BUILDING BLOCKS // BUILDING BLOCKS //

    /// <summary>
    /// A new object under parent (local position zero) with these components; a UI object (UI
    /// components or a UI parent) gets a RectTransform.
    /// </summary>
    internal static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        // An object counts as UI when its parent has a RectTransform or one of its component types
        // is in UnityEngine.UI; e.g. Obj("Inventory", canvas) lists no components but still gets a
        // RectTransform from the Canvas parent.
        bool ui = (parent && parent.transform is RectTransform) || Array.Exists(components, t => t.Namespace == "UnityEngine.UI");
        var types = new List<Type>(components);
        // RectTransform is put first and only once; the Canvas objects pass it themselves and get
        // no second copy.
        if (ui && !types.Contains(typeof(RectTransform)))
            types.Insert(0, typeof(RectTransform));
        GameObject go = new GameObject(name, types.ToArray());
        // worldPositionStays false keeps the new object at local position zero under its parent.
        if (parent)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Deactivates and returns the same object so it can wrap a builder call inline, e.g.
    /// Hidden(Fill(...).gameObject).
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Fills the unset serialized fields of a component that hold a GameObject or a UI component
    /// (Text, Image, Button, Slider...), and the empty slots of such arrays, with blank children
    /// named after the fields. Fields named in skip are left alone.
    /// </summary>
    internal static T Fill<T>(T c, params string[] skip) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            // Only fields Unity would serialize are filled: public ones, or ones marked
            // SerializeField.
            if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || Array.IndexOf(skip, f.Name) >= 0)
                continue;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Other field types, such as Material or AudioClip, are left for the caller to set.
            if (t != typeof(GameObject) && t.Namespace != "UnityEngine.UI")
                continue;
            if (f.FieldType.IsArray)
            {
                // Arrays are never created or resized: a null array is passed over and only
                // existing slots are filled; e.g. a two-slot field named btns with both slots
                // empty gets children btns_0 and btns_1.
                Array arr = (Array)f.GetValue(c);
                for (int i = 0; arr != null && i < arr.Length; i++)
                    if (arr.GetValue(i) as Object == null)
                        arr.SetValue(Blank(t, f.Name + "_" + i, c.gameObject), i);
            }
            else if (f.GetValue(c) as Object == null)
                f.SetValue(c, Blank(t, f.Name, c.gameObject));
        }
        return c;
    }

    static object Blank(Type t, string name, GameObject parent)
    {
        // A GameObject field gets an object with no components (plus a RectTransform under a UI
        // parent); a component field gets an object holding only that component, and the component
        // is what is stored.
        GameObject go = Obj(name, parent, t == typeof(GameObject) ? Type.EmptyTypes : new[] { t });
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
    }

    static void Move(GameObject parent, params Component[] items)
    {
        // Local values are kept, so each moved object sits at local zero in its new parent.
        foreach (Component c in items)
            c.transform.SetParent(parent.transform, false);
    }

    // A prefab of the host's own (menu records), loaded like the game's.
    static GameObject Prefab(string path)
    {
        // Gives null when nothing is at that Resources path or the asset is not a GameObject.
        return Resources.Load(path) as GameObject;
    }

    // A scroll area with its up and down buttons.
    static ScrollUI Scroll(string name, GameObject parent)
    {
        // The up and down buttons are siblings of the scroll area under the same parent, not its
        // children.
        ScrollUI s = Add<ScrollUI>(name, parent);
        s.btnUp = Add<ScrollButton>("btnUp", parent);
        s.btnDown = Add<ScrollButton>("btnDown", parent);
        return s;
    }

    static LevelCharger Charger()
    {
        // The fader gets its own root object, outside the scene's main Canvas.
        LevelCharger lc = Add<LevelCharger>("LevelCharger", Obj("CanvasFade", null, typeof(RectTransform)));
        // An Animator is added only when the LevelCharger has none set.
        if (lc.animator == null)
            lc.animator = lc.gameObject.AddComponent<Animator>();
        return lc;
    }

    static void Camera()
    {
        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(EnableCameraDepthInForward));
        // The MainCamera tag is what Camera.main looks up.
        cam.tag = "MainCamera";
        // x 10 is the middle of the field's 0..20.
        cam.transform.position = new Vector3(10, 25, 8);
        Obj("Directional Light", null, typeof(Light), typeof(DirectiLight));
    }

    // GAME SCENE // GAME SCENE // GAME SCENE // GAME SCENE // GAME SCENE // GAME SCENE //

    /// <summary>
    /// The field (x 0..20, z from the paddle at 0.3 up to the top wall at 17): walls, dead zone and
    /// limits, terrain, pool, effects, the HUD canvas with its panels, and GameMaster last.
    /// </summary>
    static void BuildGame()
    {
        Camera();

        // global:: names the game's own Terrain type in the global namespace, not
        // UnityEngine.Terrain.
        Obj("Plane", Obj("TerrainNew"), typeof(MeshRenderer), typeof(global::Terrain));

        // The side walls stand at x 0.5 and 19.5 and the top wall at z 17; the death wall at z -3
        // lies below the dead zone at z -1.5.
        Wall("Wall_Left", 0.5f, 8f);
        Wall("Wall_Right", 19.5f, 8f);
        Wall("Wall_Top", 10f, 17f);
        Wall("Wall_Death (Down)", 10f, -3f);
        // These three are triggers, so the hit and leave commands send them
        // OnTriggerEnter/OnTriggerExit instead of collision messages.
        Trigger<DeadZone>("DeadZone", -1.5f);
        Trigger<WallMiddle>("WallMiddle", 3f);
        Trigger<WallMainLimit>("WallMainLimit", 8f);

        Obj("PoolManager", null, typeof(PoolManager));
        Obj("EffectMaster", null, typeof(EffectMaster));
        LevelCharger levelCharger = Charger();

        GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
        Obj("TouchArea", canvas, typeof(Image), typeof(Touch_UI));
        InfoUI info = InfoUI(canvas);

        var slots = new List<Item_Effect>();
        GameObject inventory = Obj("Inventory", canvas);
        for (int i = 0; i < 3; i++)
        {
            Item_Effect slot = Fill(Obj("Item_Effect_" + i, inventory, typeof(Image), typeof(Button), typeof(Item_Effect)).GetComponent<Item_Effect>());
            // Each pass makes its own copy for the lambda to capture; capturing i would give every
            // slot the loop's final value, 3.
            int n = i;
            // slot is declared inside the loop, so each listener calls UseEffect on its own slot.
            slot.GetComponent<Button>().onClick.AddListener(() => slot.UseEffect(n));
            slots.Add(slot);
        }

        // The debug panel (shown for ids in the "blade" list)
        GameObject bgEffects = Hidden(Obj("BG_Effects", canvas));
        Text txtNumEffect = Add<Text>("text_numEffect", bgEffects);
        txtNumEffect.text = "1";

        GameMaster gm = Obj("GameMaster", null, typeof(GameMaster)).GetComponent<GameMaster>();
        gm.levelCharger = levelCharger;
        gm.infoUI = info;
        gm.list_Item_Effect = slots;
        gm.bg_effects = bgEffects;
        gm.text_numEffect = txtNumEffect;
        gm.backBG = Obj("BackBG", canvas, typeof(Image));
        gm.btn_test1 = Hidden(Obj("btn_test1", canvas, typeof(Button)));
        gm.btn_test2 = Hidden(Obj("btn_test2", canvas, typeof(Button)));
        gm.btn_test3 = Hidden(Obj("btn_test3", canvas, typeof(Button)));
        gm.btn_Lives = Obj("btn_Lives", info.lives, typeof(Button));
        // Only the Button component is turned off; the btn_Lives object stays active.
        gm.btn_Lives.GetComponent<Button>().enabled = false;
        gm.img = Add<Image>("img", bgEffects);
        // GetFields() without flags returns public fields only; each public Material field gets a
        // new empty Material named after that field.
        foreach (FieldInfo f in typeof(GameMaster).GetFields())
            if (f.FieldType == typeof(Material))
                f.SetValue(gm, new Material { name = f.Name });
    }

    static void Wall(string name, float x, float z)
    {
        GameObject go = Obj(name, null, typeof(BoxCollider), typeof(Wall));
        go.transform.position = new Vector3(x, 0, z);
    }

    static void Trigger<T>(string name, float z) where T : Component
    {
        GameObject go = Obj(name, null, typeof(BoxCollider), typeof(T));
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.transform.position = new Vector3(10, 0, z);
    }

    static InfoUI InfoUI(GameObject canvas)
    {
        InfoUI info = Add<InfoUI>("InfoUI", canvas);
        GameObject go = info.gameObject;
        info.blackScreen = Obj("BlackScreen", go, typeof(Image), typeof(Animation));
        info.darkColor = Obj("DarkColor", go, typeof(Image), typeof(Animator)).GetComponent<Image>();
        info.txt_Counting = Obj("txt_Counting", go, typeof(Text), typeof(Animator)).GetComponent<Text>();
        info.lives = Obj("Lives", go, typeof(Animation));
        info.txt_Lives = Add<Text>("txt_Lives", info.lives);
        info.combo = Obj("Combo", go, typeof(Animation));
        info.txt_Combo = Add<Text>("txt_Combo", info.combo);
        info.txt_X = Add<Text>("txt_X", info.combo);
        info.btn_pause = Obj("btn_pause", go, typeof(Button));
        info.clipsLives = new[] { new AnimationClip { name = "LiveLost" }, new AnimationClip { name = "LiveGain" } };
        info.listEffect_main = Obj("ListEffect", go);
        info.listEffect_content = Add<GridLayoutGroup>("ListEffect_Content", info.listEffect_main);
        info.joystick = Joystick(go);
        info.pause_BG = PauseMenu(go);
        // firstRun stores the object while tutorial stores the component, so the tutorial is
        // filled and then hidden in a separate step.
        info.firstRun = Hidden(Fill(Add<FirstRunGame>("FirstRun", go)).gameObject);
        info.tutorial = Fill(Add<Tutorial>("Tutorial", go));
        Hidden(info.tutorial.gameObject);
        // Filling last leaves every reference assigned above untouched and creates only the ones
        // still empty.
        return Fill(info);
    }

    // A 200 px pad centred at screen (540, 250).
    static GameObject Joystick(GameObject parent)
    {
        MobileJoystick j = Add<MobileJoystick>("Joystick", parent);
        j.joystickBG = Add<Image>("JoystickBG", j.gameObject);
        j.joystickBG.rectTransform.localPosition = new Vector3(540, 250, 0);
        j.joystickBG.rectTransform.sizeDelta = new Vector2(200, 200);
        // The knob is a child of the background image, so it moves with the pad.
        j.joystick = Add<Image>("JoystickKnob", j.joystickBG.gameObject);
        return j.gameObject;
    }

    // The pause/win/game over/last chance/choose panel; its settings window holds GraphicSettings.
    static GameObject PauseMenu(GameObject parent)
    {
        PauseMenuGame p = Add<PauseMenuGame>("PauseMenu", parent);
        p.settings = Obj("Settings", p.gameObject);
        Fill(Add<GraphicSettings>("GraphicSettings", p.settings));
        p.lastChance = Fill(Add<LastChance>("LastChance", p.gameObject)).gameObject;
        p.choose = Fill(Add<Choose>("Choose", p.gameObject)).gameObject;
        p.main = Obj("Main", p.gameObject);
        Fill(p);
        // Fill(p) has just created these texts as children of PauseMenu, and Move then places them
        // inside Main; before Fill these fields are still null.
        Move(p.main, p.txt_Main, p.txt_Chapter, p.txt_chapterScore, p.txt_chapterTime, p.txt_Level, p.txt_levelScore, p.txt_levelTime, p.txt_monet);
        return Hidden(p.gameObject);
    }

    // MENU SCENE // MENU SCENE // MENU SCENE // MENU SCENE // MENU SCENE // MENU SCENE //

    /// <summary>
    /// The main menu: AudioMaster, Global, MainMenu (with PurchaseMaster) and its currency texts, and each
    /// panel inside its own window: Welcome, Shop, Help, Gift, Credits, the chapter select (with
    /// SettingsGameParams and its InventoryEffects beside it) and GraphicSettings.
    /// </summary>
    static void BuildMenu()
    {
        Camera();
        // AudioMaster's Awake keeps the first instance across scenes, so a copy made when this
        // scene is built again destroys itself.
        Obj("AudioMaster", null, typeof(AudioMaster));
        Obj("Global", null, typeof(Global));
        LevelCharger levelCharger = Charger();

        GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
        MainMenu menu = Obj("MainMenu", canvas, typeof(MainMenu), typeof(PurchaseMaster)).GetComponent<MainMenu>();
        menu.levelCharger = levelCharger;
        menu.txt_money = Add<Text>("txt_money", menu.gameObject);
        menu.txt_dollar = Add<Text>("txt_dollar", menu.gameObject);

        menu.welcome = Hidden(Fill(Add<Welcome>("Welcome", canvas)).gameObject);
        menu.shop = Shop(Window("Window_Shop", canvas));
        menu.help = Help(Window("Window_Help", canvas));
        Gift gift = Fill(Add<Gift>("Gift", Window("Window_Gift", canvas)));
        // btn_AdMobVideo is created by Fill on the line above, so the listener can be added only
        // after it.
        gift.btn_AdMobVideo.onClick.AddListener(gift.PlayAdVideo);
        menu.gift = Hidden(gift.gameObject);
        menu.credits = Hidden(Fill(Add<Credits>("Credits", Window("Window_Credits", canvas))).gameObject);
        menu.newGame = NewGame(Window("Window_NewGame", canvas));
        menu.graphicSettings = Hidden(Fill(Add<GraphicSettings>("GraphicSettings", Window("Window_Graphics", canvas))).gameObject);
    }

    /// <summary>
    /// Every menu window starts hidden, and the panels placed in them are hidden too, so showing
    /// one takes both the window and the panel active.
    /// </summary>
    static GameObject Window(string name, GameObject canvas)
    {
        return Hidden(Obj(name, canvas));
    }

    static GameObject Shop(GameObject window)
    {
        Shop shop = Add<Shop>("Shop", window);
        GameObject go = shop.gameObject;
        shop.buttons = Obj("Buttons", go);
        shop.txt_bonuses = Add<Text>("txt_bonuses", shop.buttons);
        shop.txt_currency = Add<Text>("txt_currency", shop.buttons);
        // Both shop pages start hidden, and the scrolls and the buy window are built inside them.
        shop.shopBonuses = Hidden(Obj("ShopBonuses", go));
        shop.shopCurrency = Hidden(Obj("ShopCurrency", go));
        shop.scroll = Scroll("ShopScroll", shop.shopBonuses).gameObject;
        shop.scrollCurrency = Scroll("CurrencyScroll", shop.shopCurrency).gameObject;
        shop.windowBuy = Hidden(Obj("WindowBuy", shop.shopBonuses));
        shop.prefab_item_buy = Prefab("UI/Shop_Item");
        shop.prefab_item_currency = Prefab("UI/Shop_Item_Currency");
        Fill(shop);
        // Fill has just created the buy window's image, buttons and texts under Shop; Move puts
        // them inside WindowBuy.
        Move(shop.windowBuy, shop.img_Item_Buy, shop.btn_buyMonet, shop.btn_buyDollar, shop.txt_costMonet, shop.txt_costDollar, shop.txt_count, shop.txt_valueCount);
        return Hidden(go);
    }

    // Help_Effects.Back closes its parent and grandparent: the Help panel and its window.
    static GameObject Help(GameObject window)
    {
        GameObject panel = Obj("Help", window);
        Help_Effects help = Add<Help_Effects>("Help_Effects", panel);
        help.prefab = Prefab("UI/Help_Record").GetComponent<Help_Effects_Record>();
        help.scroll = Scroll("HelpScroll", help.gameObject);
        foreach (string group in new[] { "negative", "positive", "balls", "monet", "shootBall", "weapon" })
            typeof(Help_Effects).GetField(group).SetValue(help, Obj(group, help.scroll.gameObject));
        Fill(help);
        return Hidden(panel);
    }

    static GameObject NewGame(GameObject window)
    {
        // The chapter select and SettingsGameParams are siblings in the window, and
        // InventoryEffects sits under SettingsGameParams.
        SnapScrolling snap = Add<SnapScrolling>("ChapterSelect", window);
        snap.prefab_panel = Prefab("UI/PanelLevel").GetComponent<PanelLevel>();
        snap.content = Obj("Content", snap.gameObject).transform;
        snap.txt_score = Add<Text>("txt_score", snap.gameObject);
        snap.txt_time = Add<Text>("txt_time", snap.gameObject);

        SettingsGameParams sgp = Add<SettingsGameParams>("SettingsGameParams", window);
        sgp.setParams = Obj("SetParams", sgp.gameObject);
        InventoryEffects inv = Add<InventoryEffects>("ChooseEffect", sgp.gameObject);
        sgp.chooseEffect = inv.gameObject;
        inv.prefab_item_effect = Prefab("UI/Shop_Item");
        inv.scroll = Scroll("InventoryScroll", inv.gameObject).gameObject;
        Fill(inv);
        // chooseEffect is set before this call, so Fill keeps the inventory object there.
        Fill(sgp);
        snap.settingsGameParams = Hidden(sgp.gameObject);
        return Hidden(snap.gameObject);
    }
}
