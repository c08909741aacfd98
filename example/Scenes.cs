// Does Unity's part for the scenes: builds, when a scene loads, the objects its scripts look up
// by name or hold in public fields, with blank placeholder sprites, clips and materials.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;
using TMPro.Examples;

/// <summary>
/// Both dictionaries are filled while a scene is built and read by Game when a click or a choose
/// command arrives.
/// </summary>
public static class Scenes
{
    // Each button's On Click target: the script whose method a click calls.
    public static Dictionary<GameObject, MonoBehaviour> clickTargets = new Dictionary<GameObject, MonoBehaviour>();
    // What each dropdown's On Value Changed runs.
    public static Dictionary<Dropdown, Action> dropdownHandlers = new Dictionary<Dropdown, Action>();

    /// <summary>
    /// typeNames and tierCounts are parallel: Hull 6, Drill 8, Engine 6, Battery 4, Booster 7,
    /// making 31 research items in all.
    /// </summary>
    static readonly string[] typeNames = { "Hull", "Drill", "Engine", "Battery", "Booster" };
    static readonly int[] tierCounts = { 6, 8, 6, 4, 7 };
    // The scenes in the build, 0 to count - 1.
    public const int count = 4;

    public static void build(int index)
    {
        // Clearing on every build stops entries for the previous scene's objects from staying in
        // the lookups.
        clickTargets.Clear();
        dropdownHandlers.Clear();
        // Every scene holds these two; a second copy removes itself.
        new GameObject("Properties").AddComponent<Properties>();
        new GameObject("AdManager").AddComponent<AdManager>();
        // Any other index builds just those two objects; Game rejects indexes outside 0 to count -
        // 1 before loading.
        if (index == 0) menu();
        else if (index == 1) dig();
        else if (index == 2) upgrade();
        else if (index == 3) benchmark();
    }

    static GameObject obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local transform as it is; a null parent puts the object at the
        // root.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    // A UI rect stretched between the given anchors of its parent.
    static RectTransform ui(string name, Transform parent, float x0 = 0, float y0 = 0, float x1 = 1, float y1 = 1, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.anchorMin = new Vector2(x0, y0);
        rect.anchorMax = new Vector2(x1, y1);
        // With zero offsets the rect exactly fills its anchors. For example, x0 0.1 and x1 0.9
        // span the middle 80% of the parent's width, while equal y anchors give zero height until
        // offsets are set.
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        go.SetActive(active);
        return rect;
    }

    static Text text(string name, Transform parent, string value = "")
    {
        Text t = ui(name, parent).gameObject.AddComponent<Text>();
        t.text = value;
        return t;
    }

    static Button button(string name, Transform parent, MonoBehaviour target)
    {
        // Children are added in order, so the label is child 0, which upgrade and researchItem
        // read through GetChild(0); the target is registered before the Button is added and
        // returned.
        RectTransform rect = ui(name, parent);
        rect.gameObject.AddComponent<Image>();
        text(name + "Label", rect);
        clickTargets[rect.gameObject] = target;
        return rect.gameObject.AddComponent<Button>();
    }

    static T[] many<T>(int count, Func<int, T> make)
    {
        T[] array = new T[count];
        // make receives each index from 0 to count - 1; a count of 0 gives an empty array.
        for (int i = 0; i < count; i++)
        {
            array[i] = make(i);
        }
        return array;
    }

    /// <summary>
    /// Each call makes count new blank sprites or clips, one per slot the script expects.
    /// </summary>
    static Sprite[] sprites(int count) => many(count, i => new Sprite());
    static AudioClip[] clips(int count) => many(count, i => new AudioClip());

    static RectTransform canvas()
    {
        GameObject go = new GameObject("Canvas", typeof(RectTransform));
        go.AddComponent<Canvas>();
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        // The canvas is anchored at half the screen size, (540, 960) for 1080 x 1920, so it is
        // centred on the screen.
        rect.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
        return rect;
    }

    // The popup holder with a blank panel for each id; a click on a panel closes it.
    static ErrorPopup popups(Transform parent, params int[] ids)
    {
        ErrorPopup holder = ui("Popups", parent).gameObject.AddComponent<ErrorPopup>();
        // A fixed 16 slots let any id from 0 to 15 index directly; ids not passed in stay null.
        holder.popups = new GameObject[16];
        foreach (int id in ids)
        {
            // Each panel starts inactive, so a click only reaches it once the popup is shown; its
            // click target is the holder.
            GameObject panel = ui("Popup" + id, holder.transform, active: false).gameObject;
            text("Popup" + id + "Text", panel.transform, "Popup " + id);
            clickTargets[panel] = holder;
            holder.popups[id] = panel;
        }
        return holder;
    }

    static void menu()
    {
        RectTransform c = canvas();
        ErrorPopup popup = popups(c, 3);
        UIManager manager = obj("UIManager").AddComponent<UIManager>();
        manager.loading = ui("Loading", c, active: false).gameObject;
        manager.deleteButtons = new Button[3];
        manager.texts = new GameObject[3];
        manager.alternateTexts = new GameObject[3];
        manager.day = new Text[3];
        manager.money = new Text[3];
        // Three save slots, each a button holding an "Empty" label and a Saved group with Day and
        // Money, with its Delete button inside the slot.
        for (int i = 0; i < 3; i++)
        {
            RectTransform slot = button("Slot" + i, c, manager).GetComponent<RectTransform>();
            manager.texts[i] = text("Empty" + i, slot, "Empty").gameObject;
            manager.alternateTexts[i] = ui("Saved" + i, slot).gameObject;
            manager.day[i] = text("Day" + i, manager.alternateTexts[i].transform);
            manager.money[i] = text("Money" + i, manager.alternateTexts[i].transform);
            manager.deleteButtons[i] = button("Delete" + i, slot, manager);
        }
        button("Privacy", c, manager);
        // PrivacyLink sits inside popup 3's panel, so it can only be clicked while that popup is
        // active.
        button("PrivacyLink", popup.popups[3].transform, manager);
    }

    static void upgrade()
    {
        RectTransform c = canvas();
        GameObject mainCamera = obj("Main Camera");
        Camera camera = mainCamera.AddComponent<Camera>();
        AudioSource mainAudio = mainCamera.AddComponent<AudioSource>();
        // Popup panels are built for these ids only; the buttons below go into popup 11.
        ErrorPopup popup = popups(c, 0, 1, 6, 7, 10, 11, 13, 14, 15);

        // The tab order matters: 0 is parts, 1 research, 2 fabricate and 3 stats, and the code
        // below uses these indexes.
        GameObject[] mainSubMenus = { ui("PartsTab", c).gameObject, ui("ResearchTab", c).gameObject, ui("FabricateTab", c).gameObject, ui("Stats", c).gameObject };
        Text money = text("Money", c);
        money.gameObject.AddComponent<MoneyTextUpdater>().text = money;
        // manager is declared here so the dropdown handler can capture it; the lambda reads the
        // variable when it runs, which is after it is assigned further down.
        UIManagerUpgrade manager = null;

        // The hull grid: a square 80% of the screen wide.
        Transform parts = mainSubMenus[0].transform;
        GridBoxGenerator boxes = ui("GridBoxes", parts, 0.1f, 0.55f, 0.9f, 0.55f).gameObject.AddComponent<GridBoxGenerator>();
        boxes.gridBoxPrefab = Runtime.Prefab("GridBox", typeof(RectTransform), typeof(Image));
        RectTransform gridRect = ui("Grid", parts, 0.1f, 0.55f, 0.9f, 0.55f);
        foreach (RectTransform square in new[] { (RectTransform)boxes.transform, gridRect })
        {
            // Both rects sit on the 0.55 line with zero height; offsets of ±0.4 * 1080 = ±432 make
            // them 864 high, matching their 864 width.
            square.offsetMin = new Vector2(0, -Screen.width * 0.4f);
            square.offsetMax = new Vector2(0, Screen.width * 0.4f);
        }
        // One GridItem prefab is shared by the inventory and the grid.
        GameObject gridItem = Runtime.Prefab("GridItem", typeof(RectTransform), typeof(Image), typeof(Canvas), typeof(GridItem), typeof(GridItemStartWidth));
        InventoryScrollManager inventory = ui("Inventory", parts, 0.05f, 0.05f, 0.95f, 0.25f).gameObject.AddComponent<InventoryScrollManager>();
        inventory.gridItemPrefab = gridItem;
        Dropdown dropdown = ui("HullDropdown", parts, 0.1f, 0.9f, 0.9f, 0.95f).gameObject.AddComponent<Dropdown>();
        dropdownHandlers[dropdown] = () => manager.dropdownValueChanged();
        GridPlacedLoader grid = gridRect.gameObject.AddComponent<GridPlacedLoader>();
        grid.gridItemPrefab = gridItem;
        grid.inventory = inventory;
        grid.popup = popup;
        grid.dropdown = dropdown;
        button("ClearGrid", parts, grid);

        FabricateScrollManager fabricate = obj("Fabricator").AddComponent<FabricateScrollManager>();
        fabricate.fabricateItemPrefab = Runtime.Prefab("FabricateItem", typeof(RectTransform), typeof(Text), typeof(Button));
        fabricate.inventoryScrollManager = inventory;
        // i + 1 skips Hull, so the four fabricate menus are Drill, Engine, Battery and Booster.
        GameObject[] fabricateSubMenus = many(4, i => ui("Fabricate" + typeNames[i + 1] + "s", mainSubMenus[2].transform).gameObject);
        fabricate.scrollContents = Array.ConvertAll(fabricateSubMenus, g => g.transform);

        GameObject[] researchSubMenus = many(5, i => ui("Research" + typeNames[i] + "s", mainSubMenus[1].transform).gameObject);
        GameObject windowParent = ui("UpgradeWindowMainParent", c).gameObject;
        ResearchUpgradeWindow window = upgradeWindow(windowParent.transform, c, mainAudio, camera);

        manager = obj("UIManager").AddComponent<UIManagerUpgrade>();
        // Each type gets one sprite per tier, e.g. Drill gets 8.
        manager.itemSprites = many(5, i => new UIManagerUpgrade.ItemType { tier = sprites(tierCounts[i]) });
        manager.statsTexts = many(8, i => text("Stat" + i, mainSubMenus[3].transform));
        manager.mainSubMenus = mainSubMenus;
        Button[] mainTabs = many(3, i => button("MainTab" + i, c, manager));
        manager.mainImages = Array.ConvertAll(mainTabs, b => b.GetComponent<Image>());
        // Each tab's label is the Text child that button() added first.
        manager.mainTexts = Array.ConvertAll(mainTabs, b => b.transform.GetChild(0).GetComponent<Text>());
        manager.researchImages = many(5, i => button("ResearchTab" + i, mainSubMenus[1].transform, manager).GetComponent<Image>());
        manager.researchSubMenus = researchSubMenus;
        manager.fabricateImages = many(4, i => button("FabricateTab" + i, mainSubMenus[2].transform, manager).GetComponent<Image>());
        manager.fabricateSubMenus = fabricateSubMenus;
        manager.placedItems = gridRect.gameObject;
        // The blocker uses the same anchors as HullDropdown, so it covers it exactly; Game.choose
        // refuses while it is active.
        manager.dropdownBlocker = ui("DropdownBlocker", parts, 0.1f, 0.9f, 0.9f, 0.95f).gameObject;
        manager.dropdown = dropdown;
        manager.dropdownContent = ui("DropdownContent", dropdown.transform).gameObject;
        manager.gridBoxGenerator = boxes;
        manager.fabricateScrollManager = fabricate;
        manager.inventoryScrollManager = inventory;
        manager.loading = ui("Loading", c, active: false).gameObject;
        manager.audioSource = mainAudio;
        manager.audioClips = clips(1);
        manager.currentDay = text("Day", c);
        button("NextDay", c, manager);
        button("StatsInfo", mainSubMenus[3].transform, manager);
        button("Menu", c, manager);
        // WatchVideo is inside popup 11's panel and can be clicked only while that popup is shown.
        button("WatchVideo", popup.popups[11].transform, manager);

        for (int type = 0; type < 5; type++)
        {
            for (int tier = 0; tier < tierCounts[type]; tier++)
            {
                // One item for each type and tier pair, 6 + 8 + 6 + 4 + 7 = 31.
                researchItem(type, tier, researchSubMenus[type].transform, window);
            }
        }
    }

    static void researchItem(int type, int tier, Transform parent, ResearchUpgradeWindow window)
    {
        // For example, type 1 tier 3 gives "1-3", so its objects are named "Research1-3",
        // "Unlock1-3" and so on.
        string id = type + "-" + tier;
        ResearchItem item = ui("Research" + id, parent).gameObject.AddComponent<ResearchItem>();
        item.gameObject.AddComponent<ShopScrollStartSize>();
        item.sound = new AudioClip();
        item.itemType = type;
        item.tier = tier;
        item.itemImage = ui("Image" + id, item.transform).gameObject.AddComponent<Image>();
        // The unlock and upgrade buttons call their methods on the item itself.
        item.unlockButton = button("Unlock" + id, item.transform, item);
        item.unlockImage = item.unlockButton.GetComponent<Image>();
        item.unlockText = item.unlockButton.transform.GetChild(0).GetComponent<Text>();
        item.upgradeButton = button("Upgrade" + id, item.transform, item);
        // The upgrade button starts not interactable, so Game.click refuses it until some code
        // enables it.
        item.upgradeButton.interactable = false;
        item.upgradeImage = item.upgradeButton.GetComponent<Image>();
        item.upgardeText = item.upgradeButton.transform.GetChild(0).GetComponent<Text>();
        item.texts = many(6, i => text("Info" + id + "-" + i, item.transform));
        item.unlockPartText = text("UnlockPart" + id, item.transform);
    }

    static ResearchUpgradeWindow upgradeWindow(Transform parent, Transform c, AudioSource mainAudio, Camera camera)
    {
        ResearchUpgradeWindow w = ui("UpgradeWindow", parent).gameObject.AddComponent<ResearchUpgradeWindow>();
        w.mainAudio = mainAudio;
        w.upgradeSound = new AudioClip();
        // One window per type in typeNames order, so panels[type] is the parent for that type's
        // texts.
        w.windows = many(5, i => ui(typeNames[i] + "Window", w.transform).gameObject);
        w.titleText = text("UpgradeTitle", w.transform);
        Transform[] panels = Array.ConvertAll(w.windows, g => g.transform);
        // Names join type, kind and index, e.g. "HullCost2" under HullWindow. Hull gets 4 steps,
        // Booster 3, and the others 1 each.
        Func<int, string, int, Text[]> texts = (type, kind, count) => many(count, i => text(typeNames[type] + kind + i, panels[type]));
        Func<int, int, UpgradeIndicator[]> indicators = (type, count) => many(count, i => indicator(typeNames[type] + "Indicator" + i, panels[type]));
        w.hullItemImage = ui("HullImage", panels[0]).gameObject.AddComponent<Image>();
        w.hullInfoTexts = texts(0, "Info", 5);
        w.hullButtonBoxTexts = texts(0, "Box", 4);
        w.hullCostTexts = texts(0, "Cost", 4);
        w.hullButtonTexts = texts(0, "Step", 4);
        w.hullUpgradeIndicators = indicators(0, 4);
        w.drillItemImage = ui("DrillImage", panels[1]).gameObject.AddComponent<Image>();
        w.drillInfoTexts = texts(1, "Info", 2);
        w.drillButtonBoxTexts = texts(1, "Box", 1);
        w.drillCostTexts = texts(1, "Cost", 1);
        w.drillButtonTexts = texts(1, "Step", 1);
        w.drillUpgradeIndicators = indicators(1, 1);
        w.engineItemImage = ui("EngineImage", panels[2]).gameObject.AddComponent<Image>();
        w.engineInfoTexts = texts(2, "Info", 2);
        w.engineButtonBoxTexts = texts(2, "Box", 1);
        w.engineCostTexts = texts(2, "Cost", 1);
        w.engineButtonTexts = texts(2, "Step", 1);
        w.engineUpgradeIndicators = indicators(2, 1);
        w.batteryItemImage = ui("BatteryImage", panels[3]).gameObject.AddComponent<Image>();
        w.batteryInfoTexts = texts(3, "Info", 2);
        w.batteryButtonBoxTexts = texts(3, "Box", 1);
        w.batteryCostTexts = texts(3, "Cost", 1);
        w.batteryButtonTexts = texts(3, "Step", 1);
        w.batteryUpgradeIndicators = indicators(3, 1);
        w.boosterItemImage = ui("BoosterImage", panels[4]).gameObject.AddComponent<Image>();
        w.boosterInfoTexts = texts(4, "Info", 4);
        w.boosterButtonBoxTexts = texts(4, "Box", 3);
        w.boosterCostTexts = texts(4, "Cost", 3);
        w.boosterButtonTexts = texts(4, "Step", 3);
        w.boosterUpgradeIndicators = indicators(4, 3);

        // The cost popup's main text is its own Text component, and text2 is a child
        // "CostPopupShadow" label.
        w.moneyPopup = Runtime.Prefab("CostPopup", typeof(RectTransform), typeof(Text), typeof(MoneyPopupUI));
        MoneyPopupUI popupUI = w.moneyPopup.GetComponent<MoneyPopupUI>();
        popupUI.text = w.moneyPopup.GetComponent<Text>();
        popupUI.text2 = text("CostPopupShadow", w.moneyPopup.transform);
        w.trash = ui("Trash", c).gameObject;
        w.moneyLocation = ui("MoneyLocation", c).gameObject;
        w.gameCamera = camera;
        return w;
    }

    static UpgradeIndicator indicator(string name, Transform parent)
    {
        UpgradeIndicator indicator = ui(name, parent).gameObject.AddComponent<UpgradeIndicator>();
        // Each holder stands inside the one before, so hiding one hides the rest after it.
        indicator.dotHolders = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Holder 0 hangs under the indicator and holder i under holder i - 1.
            indicator.dotHolders[i] = ui(name + "Holder" + i, i == 0 ? indicator.transform : indicator.dotHolders[i - 1].transform).gameObject;
        }
        // Dot i is placed inside holder i.
        indicator.dots = many(5, i => ui(name + "Dot" + i, indicator.dotHolders[i].transform).gameObject);
        return indicator;
    }

    static void dig()
    {
        AudioSource music = obj("Music").AddComponent<AudioSource>();
        // The music is already playing when the scene's scripts start.
        music.Play();
        AudioSource engineSound = obj("EngineSound").AddComponent<AudioSource>();
        AudioSource mainAudio = obj("MainAudio").AddComponent<AudioSource>();
        WorldGen worldGen = obj("WorldGen").AddComponent<WorldGen>();
        obj("Background").AddComponent<ScreenQuadSizer>();
        RectTransform c = canvas();

        UIMangerGame game = obj("UIManagerGame").AddComponent<UIMangerGame>();
        game.canvas = c.gameObject;
        game.loading = ui("Loading", c, active: false).gameObject;
        game.pauseButton = button("Pause", c, game).gameObject;
        game.pauseMenu = ui("PauseMenu", c, active: false).gameObject;
        button("Resume", game.pauseMenu.transform, game);
        button("Leave", game.pauseMenu.transform, game);
        game.soundButtons = new[] { button("MuteSound", game.pauseMenu.transform, game).GetComponent<Image>(), button("MuteMusic", game.pauseMenu.transform, game).GetComponent<Image>() };
        game.soundSprites = sprites(4);
        button("ToggleFPS", game.pauseMenu.transform, game);
        game.fps = text("FPS", c, "50 FPS").gameObject;
        // The FPS label is built with a value and then hidden until it is toggled.
        game.fps.SetActive(false);
        game.deathMenu = ui("DeathMenu", c, active: false).gameObject;
        game.gameOverText = text("GameOver", game.deathMenu.transform);
        game.daysCompleteText = text("DaysComplete", game.deathMenu.transform);
        game.depthReachedText = text("DepthReached", game.deathMenu.transform);
        game.moneyText = text("EndMoney", game.deathMenu.transform);
        button("Continue", game.deathMenu.transform, game);
        game.engine = engineSound;
        game.music = music;
        game.mainAudio = mainAudio;

        // The ship: child 0 holds the drill, child 1 the hull, and the camera follows it.
        GameObject ship = obj("Ship");
        // The ship starts at (100, 8) in world units.
        ship.transform.position = new Vector3(100, 8, 0);
        ship.AddComponent<Rigidbody2D>();
        // DrillConnection is added first so it becomes child 0, sitting 0.6 below the ship;
        // HullConnection becomes child 1.
        obj("DrillConnection", ship.transform).transform.localPosition = new Vector3(0, -0.6f, 0);
        obj("HullConnection", ship.transform);
        GameObject cameraObject = obj("Camera", ship.transform);
        // The camera is a child of the ship at z -10, so it moves with the ship and looks at the z
        // = 0 plane.
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        // An orthographic size of 8 shows 16 units of height.
        camera.orthographicSize = 8;
        cameraObject.AddComponent<CameraShaker>();

        WorldLoader loader = obj("WorldLoader").AddComponent<WorldLoader>();
        loader.worldGen = worldGen;
        loader.cam = camera;
        Material dirt = new Material(), block = new Material();
        // The array index is the block id. Ids 0 and 9 share the dirt material and every other id
        // uses the block material; the hero gets both below.
        loader.blockPrefabs = many(27, id => blockPrefab(id, id == 0 || id == 9 ? dirt : block));

        HeroManager hero = ship.AddComponent<HeroManager>();
        hero.audioClips = clips(15);
        // 6 hulls, 8 drills and 7 boosters match tierCounts for Hull, Drill and Booster.
        hero.hulls = many(6, i =>
        {
            GameObject hull = Runtime.Prefab("Hull" + i, typeof(PolygonCollider2D), typeof(SpriteRenderer));
            // Each hull holds Body, and Body holds BoosterConnection.
            obj("BoosterConnection", obj("Body", hull.transform).transform);
            return hull;
        });
        hero.drills = many(8, i =>
        {
            GameObject drill = Runtime.Prefab("Drill" + i, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(DrillHit));
            drill.GetComponent<BoxCollider2D>().isTrigger = true;
            drill.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            return drill;
        });
        hero.boosters = many(7, i =>
        {
            GameObject booster = Runtime.Prefab("Booster" + i, typeof(BoosterController));
            // Flame starts inactive.
            obj("Flame", booster.transform, false);
            obj("Sprite", booster.transform).AddComponent<SpriteRenderer>();
            return booster;
        });
        hero.worldLoader = loader;
        hero.cam = camera;
        hero.healthBar = ui("HealthBar", c);
        hero.energyBar = ui("EnergyBar", c);
        hero.lightMaterial = new Material();
        hero.lightMaterialSmooth = new Material();
        hero.moneyText = text("MoneyText", c, "0");
        hero.uiManager = game;
        hero.worldGen = worldGen;
        hero.depthText = text("Depth", c, "0");
        hero.speedText = text("Speed", c, "0.0");
        hero.boostText = text("Boosts", c);
        hero.defaultDirtMaterial = dirt;
        hero.defaultBlockMaterial = block;
        // HardFloor is an inactive root object with a 200 x 1 collider.
        hero.hardFloor = obj("HardFloor", null, false);
        hero.hardFloor.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);
        hero.boostButton = button("Boost", c, hero);
        hero.boostButtonObject = hero.boostButton.gameObject;
        // The Boost button starts hidden, and both the hero and the game UI hold the same object.
        hero.boostButtonObject.SetActive(false);
        game.boostButton = hero.boostButtonObject;
        hero.depthMeter = ui("DepthMeter", c);
        hero.moneyPopupPrefab = Runtime.Prefab("MoneyPopup", typeof(TextMesh), typeof(MoneyPopupAnimator));
        // The animator's mesh is wired to the prefab's own TextMesh.
        hero.moneyPopupPrefab.GetComponent<MoneyPopupAnimator>().mesh = hero.moneyPopupPrefab.GetComponent<TextMesh>();
        hero.healthPopupPrefab = Runtime.Prefab("HealthPopup", typeof(TextMesh));
        hero.trash = obj("Trash");
        hero.audioSource = mainAudio;
        hero.shipMaterial = new Material();
        // The hero shares the game UI's loading panel and pause button rather than having its own.
        hero.loading = game.loading;
        hero.engineAudioSource = engineSound;
        hero.boosterAudioSource = obj("BoosterSound").AddComponent<AudioSource>();
        hero.pauseButton = game.pauseButton;
        hero.fireworkPrefabs = new[] { Runtime.Prefab("Firework", typeof(SpriteRenderer)) };
        hero.fireworkHolder = obj("Fireworks");

        CloudGen clouds = obj("CloudGen").AddComponent<CloudGen>();
        clouds.cloudParent = obj("Clouds");
        clouds.clouds = many(3, i => Runtime.Prefab("Cloud" + i, typeof(SpriteRenderer), typeof(Cloud)));
    }

    // A block named by its id, standing on a 1 x 1 trigger box.
    static GameObject blockPrefab(int id, Material material)
    {
        // The prefab is named by its id as text, e.g. "16".
        GameObject block = Runtime.Prefab(id + string.Empty, typeof(SpriteRenderer));
        block.GetComponent<SpriteRenderer>().sharedMaterial = material;
        block.AddComponent<BoxCollider2D>().isTrigger = true;
        if (id == 19 || id == 20)
        {
            // Id 19 is worth 2500 and id 20 is worth 10000.
            block.AddComponent<Gem>().value = id == 19 ? 2500 : 10000;
        }
        else if (id == 16)
        {
            // The mine gets a second, circle trigger, a hidden Explosion child, 4 state sprites
            // and 3 clips.
            block.AddComponent<CircleCollider2D>().isTrigger = true;
            obj("Explosion", block.transform, false);
            Mine mine = block.AddComponent<Mine>();
            mine.rend = block.GetComponent<SpriteRenderer>();
            mine.mineState = sprites(4);
            mine.audioClips = clips(3);
        }
        else if (id == 8)
        {
            GameObject laser = obj("Laser", block.transform);
            laser.tag = "laser";
            BoxCollider2D beam = laser.AddComponent<BoxCollider2D>();
            beam.isTrigger = true;
            // The beam is 0.2 wide and 5 long, offset 2.5 upward, so it runs from the block's
            // centre to 5 units above it.
            beam.offset = new Vector2(0, 2.5f);
            beam.size = new Vector2(0.2f, 5);
            // The turret's sound comes from its own LaserSound child.
            block.AddComponent<TurretRotater>().audioSource = obj("LaserSound", block.transform).AddComponent<AudioSource>();
        }
        return block;
    }

    static void benchmark()
    {
        Benchmark03 benchmark = obj("Benchmark03").AddComponent<Benchmark03>();
        // The font gets a blank material.
        benchmark.TheFont = new Font { material = new Material() };
    }
}
