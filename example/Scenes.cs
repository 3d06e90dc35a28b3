/*
 * Builds every scene in code when the host loads it. Register maps each scene name to a builder;
 * all level names share BuildLevel, which tells levels apart by Host.ActiveScene. Builders make
 * objects with Obj, dress them through Widget, SpriteWidget, Button, MenuButton and Wired, and
 * place them in the UI Root's pixel units. Each MenuButton made during a build is collected in the
 * static list, which the builder resets at its start and walks at its end to hand every Menu the
 * windows built in between. Enemies, towers, the tower info window, the coin and the death
 * animation are built without a parent and passed to Host.MakePrefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes Unity would load, built in code with blank placeholder art: "Menu", "LoadingScene" and the
/// levels, one builder serving every level name. Objects carry the names, tags and fields the scripts look up;
/// a button that a scene wires to a public method calls it through its UIButton. Screen coordinates match the
/// scene's own: (0, 0) is the screen's middle, one unit a pixel.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One atlas is shared by every sprite widget in every scene; its name list only grows, and
    /// SpriteWidget and Frames skip names already present, so rebuilding a scene adds no
    /// duplicates.
    /// </summary>
    static readonly UIAtlas atlas = new UIAtlas();
    /// <summary>
    /// Filled by MenuButton during the current build. Each of BuildMenu and BuildLevel assigns a
    /// new list before any MenuButton call, so a button never receives windows from an earlier
    /// scene.
    /// </summary>
    static List<Menu> buttons;

    /// <summary>
    /// Must run before the first Host.Load, which is why Main calls it first.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Menu", BuildMenu);
        // The loading scene is a single object carrying the LoadingScene component, with no UI
        // Root.
        Host.AddScene("LoadingScene", () => new GameObject("Loading").AddComponent<LoadingScene>());
        foreach (string level in Menu.LevelNames)
            Host.AddScene(level, BuildLevel);
    }

    /// <summary>
    /// Order matters here: every window is created before the closing loop over buttons, because
    /// that loop copies the window references into each Menu.
    /// </summary>
    static void BuildMenu()
    {
        buttons = new List<Menu>();
        // The menu's _GM gets Navigation but no GameVars, so Player.Show prints only the shared
        // lines here and adds the level lines only in a level.
        Obj("_GM", null).AddComponent<Navigation>();
        // The ad script lives on this object, and Ads() reaches it through DontDestroy.Instance
        // when a click happens rather than holding this reference.
        GameObject keeper = Obj("DontDestroy", null);
        keeper.AddComponent<DontDestroy>();
        keeper.AddComponent<WordsSelectLanguage>();
        keeper.AddComponent<GoogleMobileAdsDemoScript>();
        GameObject root = UIRoot();

        // BackWindow is the only window active at start; the shop, levels, options and tutorial
        // windows are all created inactive.
        GameObject back = Obj("BackWindow", root);
        Menu play = MenuButton("Play", back, 0, 100);
        MenuButton("Options", back, 0, 0);
        MenuButton("Help", back, 0, -100);
        Menu purchase = MenuButton("PurchaseButton", back, 380, -300);
        // WatchVideo is wired straight to the ad call through UIButton and is not a Menu, so it
        // gets no window references.
        Wired("WatchVideo", back, -380, -300, () => Ads().ShowRewardBasedVideo(), 5);
        Obj("ShopBackground", back, 0, 0, false);
        GameObject shop = Obj("ShopWindow", root, 0, 0, false);
        // One label per pack, 200 units apart from -300: three packs sit at -300, -100 and 100.
        // BuyInfo.price is indexed in step with valueMoney, so it needs at least as many entries.
        for (int i = 0; i < BuyInfo.valueMoney.Length; i++)
            Label("Pack" + (i + 1), shop, -300 + 200 * i, 0).text = BuyInfo.valueMoney[i] + " " + BuyInfo.price[i];
        // Only the Play button's Menu receives the shop labels, and only the purchase button's
        // Menu receives ShopWindow.
        play.shopLabel = Label("ShopLabel", shop, 0, 200);
        play.buyLabel2 = Label("BuyLabel", shop, 0, 150);
        purchase.ShopWindow = shop;

        GameObject levels = Obj("LevelsWindow", root, 0, 0, false);
        GameObject options = Obj("OptionsWindow", root, 0, 0, false);
        GameObject help = Obj("TutorialWindow", root, 0, 0, false);
        // Both windows get a button named Back; Player's Find goes by name among active objects,
        // so a path such as "OptionsWindow/Back" picks one when both could match.
        MenuButton("Back", levels, -450, 320);
        MenuButton("Back", options, -450, 320);
        // Index 0 is the on art and index 1 the off art; both toggles share this array.
        Sprite[] onOff = { Art("on"), Art("off") };
        foreach (string name in new[] { "Sound", "Music" })
        {
            // Sound sits at x -80 and Music at x 80.
            Menu m = MenuButton(name, options, name == "Sound" ? -80 : 80, 0);
            // Unlike other menu buttons these two also get a UIButton and an AudioSource that does
            // not play on awake, with one tap clip.
            m.gameObject.AddComponent<UIButton>();
            m.gameObject.AddComponent<AudioSource>().playOnAwake = false;
            m.Taps = new[] { Clip("tap") };
            m.MusicSoundButtons = onOff;
        }

        // Three help pages, of which only the first is created active.
        Hints hints = help.AddComponent<Hints>();
        hints.pages = new GameObject[3];
        for (int i = 0; i < 3; i++)
            hints.pages[i] = Obj("Page" + (i + 1), help, 0, 0, i == 0);
        MenuButton("NextPage", help, 100, -250, 50);
        MenuButton("PrevPage", help, -100, -250, 50);
        MenuButton("Close", help, 400, 300, 50);

        // Seven level items in a row, 130 apart from -390: item 1 at (-390, 100), item 4 at (0,
        // 100), item 7 at (390, 100).
        ChangeLevel change = Obj("ChangeLevel", levels).AddComponent<ChangeLevel>();
        GameObject[] firstItem = null;
        for (int n = 1; n <= 7; n++)
        {
            // Each item is a 100 by 100 sprite with a matching collider and a ChangeLevelItem
            // holding its number, plus a number image, a shadow and three stars at x -30, 0 and
            // 30.
            GameObject item = Obj("LevelItem" + n, levels, -390 + (n - 1) * 130, 100);
            Widget<UI2DSprite>(item, 100, 100, 5).sprite2D = Art("levelItem");
            item.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
            item.AddComponent<ChangeLevelItem>().level = n;
            GameObject num = Obj("num", item, 0, 10);
            Widget<UI2DSprite>(num, 40, 40, 6);
            num.AddComponent<AnimationLevelNum>();
            GameObject shadow = Obj("shadow", item, 0, -60);
            Widget<UI2DSprite>(shadow, 80, 10, 4);
            GameObject[] stars = new GameObject[3];
            for (int s = 0; s < 3; s++)
                Widget<UI2DSprite>(stars[s] = Obj("star" + (s + 1), item, -30 + 30 * s, -40), 20, 20, 6);
            // Level 1's parts are kept for the tutorial below; the loop starts at 1, so firstItem
            // is always filled.
            if (n == 1)
                firstItem = new[] { item, num, stars[0], stars[1], stars[2], shadow };
            // Each level's picture is 60 high and 40 + n wide, so level 3 gets a 43 by 60 sprite.
            change.levels.Add(Art("level" + n, 40 + n, 60));
        }
        // One button per entry in Menu.LevelNames, 120 apart from x -420, each tagged levelbutton.
        for (int i = 0; i < Menu.LevelNames.Length; i++)
            MenuButton(Menu.LevelNames[i], levels, -420 + 120 * i, -150).gameObject.tag = "levelbutton";
        // The info panel hangs under the ChangeLevel object and starts inactive; its stars and
        // start and close buttons are children of it.
        GameObject info = Obj("LevelInfoPanel", change.gameObject, 0, 0, false);
        change.levelInfoPanel = info;
        change.levelInfoLevelNum = Widget<UI2DSprite>(Obj("LevelNum", info, 0, 80), 40, 60, 41);
        change.star1 = Obj("star1", info, -40, 20);
        change.star2 = Obj("star2", info, 0, 20);
        change.star3 = Obj("star3", info, 40, 20);
        // An interstitial ad comes before the level.
        Wired("StartButton", info, 80, -100, () => Ads().ShowInterstitial(), 40).GetComponent<UIButton>().onClick.Add(change.StartLevel);
        // Close calls ChangeLevel's CloseLevelInfoPanel directly through UIButton.
        Wired("CloseButton", info, -80, -100, change.CloseLevelInfoPanel, 40);

        // The arrows sit at (-390, 250), straight above level item 1 at (-390, 100).
        Tutorial tutorial = Obj("Tutorial", root).AddComponent<Tutorial>();
        tutorial.arrow = Obj("Arrow", levels, -390, 250);
        tutorial.arrowIpad = Obj("ArrowIpad", levels, -390, 250);
        tutorial.TutWindow = Obj("TutWindow", levels, 0, 0, false);
        tutorial.TutWindowIpad = Obj("TutWindowIpad", levels, 0, 0, false);
        // The normal and Ipad fields point at the same objects, so both variants drive level 1's
        // item.
        tutorial.firstLeveliconBTN = tutorial.firstLeveliconBTNIpad = firstItem[0];
        tutorial.firstLevellevelNumImage = tutorial.firstLevellevelNumImageIpad = firstItem[1];
        tutorial.firstLevelstar1 = tutorial.firstLevelstar1Ipad = firstItem[2];
        tutorial.firstLevelstar2 = tutorial.firstLevelstar2Ipad = firstItem[3];
        tutorial.firstLevelstar3 = tutorial.firstLevelstar3Ipad = firstItem[4];
        tutorial.firstLevelshadow = tutorial.firstLevelshadowIpad = firstItem[5];

        StartScene start = Obj("StartScene", root).AddComponent<StartScene>();
        start.LevelsWindow = levels;
        start.BackWindow = back;
        // Every Menu made in this build, including the ones inside the levels, options and help
        // windows, gets the same window references.
        foreach (Menu m in buttons)
        {
            m.LevelsWindow = levels;
            m.OptionsWindow = options;
            m.BackWindow = back;
            m.TutorialWindow = help;
            m.TutorialPages = hints.pages;
        }
    }

    /// <summary>
    /// Looked up on each click.
    /// </summary>
    static GoogleMobileAdsDemoScript Ads()
    {
        return DontDestroy.Instance.GetComponent<GoogleMobileAdsDemoScript>();
    }

    /// <summary>
    /// Serves every level name; Host.ActiveScene is read only to add the Level 1, Level 2 and Level
    /// 3 tutorials near the end.
    /// </summary>
    static void BuildLevel()
    {
        string level = Host.ActiveScene;
        buttons = new List<Menu>();
        GameObject gm = Obj("_GM", null);
        Navigation navigation = gm.AddComponent<Navigation>();
        GameVars vars = gm.AddComponent<GameVars>();
        GameObject root = UIRoot();
        // UIRoot always creates a child named Camera, which MoveMap receives below.
        GameObject cam = root.transform.FindChild("Camera").gameObject;

        // A 4000 by 4000 button at depth -1, so its collider spans far beyond the screen and its
        // sprite draws below the other widgets.
        GameObject map = Button("Map", root, 0, 0, -1, 4000, 4000);
        MoveMap moveMap = map.AddComponent<MoveMap>();
        // The Ipad road starts active and the Iphone road inactive; ChangeDeviceInGame receives
        // both.
        GameObject road = Obj("RoadIpad", root);
        GameObject roadIphone = Obj("RoadIphone", root, 0, 0, false);
        Widget<UI2DSprite>(road, 1024, 768, -1);
        Widget<UI2DSprite>(roadIphone, 1136, 640, -1);

        // Coordinates come in x, y pairs, one pair per facing. The first path's last point,
        // Finish, lands at (350, -150), the Base's position; the second path's Finish2 lands at
        // (-420, -250), Base2's position.
        vars.Path = Path(root, "Point1_", "Finish", new[] { -350f, 250, 300, 250, 300, 50, -300, 50, -300, -150, 350, -150 },
            new[] { "down", "right", "down", "left", "down", "right" });
        vars.Path2 = Path(root, "Point2_", "Finish2", new[] { 420f, 150, 420, -250, -420, -250 }, new[] { "left", "down", "left" });
        // FlyPath is the same array object as Path, not a copy.
        vars.FlyPath = vars.Path;
        // Each spawn point sits just before its path's first point: (-350, 420) above Point1_1 at
        // (-350, 250), and (560, 150) right of Point2_1 at (420, 150).
        Obj("spawnPoint1", root, -350, 420).tag = "spawn";
        Obj("spawnPoint2", root, 560, 150).tag = "spawn";
        GameObject baseObject = Obj("Base", root, 350, -150);
        Widget<UI2DSprite>(baseObject, 80, 80, 1);
        Obj("Base1", root, 350, -150);
        Obj("Base2", root, -420, -250);
        GameObject life = Obj("Life", root, -450, 345);
        AnimationLife lifeAnimation = life.AddComponent<AnimationLife>();
        lifeAnimation.yourPersonageImage = Widget<UI2DSprite>(life, 50, 50, 10);

        // Six tower places as x, y pairs: (-150, 150), (150, 150), (-150, -50), (150, -50), (0,
        // -250) and (-450, 150).
        float[] places = { -150, 150, 150, 150, -150, -50, 150, -50, 0, -250, -450, 150 };
        for (int i = 0; i < places.Length / 2; i++)
        {
            // The tagged TowerPlace is a child at its parent's origin; the Place object carries
            // the position.
            GameObject place = Obj("TowerPlace", Obj("Place" + (i + 1), root, places[2 * i], places[2 * i + 1]));
            place.tag = "towerplace";
            SpriteWidget(place, "towerSpot", 60, 60, 0);
            place.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
            place.AddComponent<AudioSource>().clip = Clip("place");
            Obj("place", place, 0, 10);
        }

        Sprite spot = Art("towerSpot");
        Sprite[] greenRed = { Art("spotGreen"), Art("spotRed") };
        // One info window prefab is shared by all six towers.
        GameObject info = InfoWindow(spot);
        vars.Towers = new GameObject[6];
        for (int n = 1; n <= 6; n++)
        {
            vars.Towers[n - 1] = Tower(n, info, spot, greenRed);
            // Tower buttons run 70 apart from x -480 on the bottom row: Tower1 at -480, Tower6 at
            // -130.
            GameObject button = Button("Tower" + n, root, -480 + 70 * (n - 1), -345);
            button.tag = "towerbutton";
            button.AddComponent<TurretMenu>();
            BoosterAndTowerBTN state = button.AddComponent<BoosterAndTowerBTN>();
            state.activeSprite = Art("tower" + n + "On");
            state.noActiveSprite = Art("tower" + n + "Off");
            Widget<UI2DSprite>(Obj("weaponIcon", button), 40, 40, 6);
        }

        // One inactive bomb radius object is shared by the bonus buttons and MoveMap.
        GameObject bombRadius = Obj("BombRadius", root, 0, 0, false);
        GameObject sounds = Obj("BonusSounds", root);
        Obj("FreezeSound", sounds).AddComponent<AudioSource>().clip = Clip("freeze");
        Obj("AuraSound", sounds).AddComponent<AudioSource>().clip = Clip("aura");
        List<GameObject> powerUps = new List<GameObject>();
        string[] bonuses = { "BonusBomb", "BonusIce", "BonusAura" };
        // Bonus buttons sit at x 60, 130 and 200; only bomb and freeze get a BoosterAndTowerBTN
        // and an icon and go into powerUps, so ResetCooldowns receives those two and not the aura
        // button.
        for (int i = 0; i < bonuses.Length; i++)
        {
            Menu bonus = MenuButton(bonuses[i], root, 60 + 70 * i, -345);
            Widget<UI2DSprite>(bonus.gameObject, 60, 50, 5);
            bonus.ReloadImage = Obj("reload", bonus.gameObject);
            Widget<UI2DSprite>(bonus.ReloadImage, 60, 50, 6).fillAmount = 0;
            bonus.BonusSoundGameObject = sounds;
            bonus.BombRadius = bombRadius;
            if (i < 2)
            {
                powerUps.Add(bonus.gameObject);
                BoosterAndTowerBTN state = bonus.gameObject.AddComponent<BoosterAndTowerBTN>();
                state.type = i == 0 ? "bomb" : "freeze";
                state.activeSprite = Art(state.type + "On");
                state.noActiveSprite = Art(state.type + "Off");
                Widget<UI2DSprite>(Obj("icon", bonus.gameObject), 40, 40, 7);
            }
        }
        MenuButton("ResetCooldowns", root, 270, -345).PowerUpButtons = powerUps.ToArray();
        Menu nextWave = MenuButton("NextWave", root, 440, -345);
        Widget<UI2DSprite>(nextWave.gameObject, 60, 50, 5);
        nextWave.gameObject.AddComponent<AnimationPlayBTNInGame>();

        GameObject infoPanel = Obj("InfoPanel", root, 300, 345);
        MenuButton("Shop", infoPanel, 0, 0);
        MenuButton("PanelButton", infoPanel, 80, 0).HelpArrow = Obj("HelpArrow", root, 300, 280);
        MenuButton("SmallPanelButton", Obj("SmallInfoPanel", root, -250, 345), 0, 0);
        MenuButton("Pause", root, 470, 280);
        // Fast and Slow differ only in timeOffset, +1 and -1.
        MenuButton("Fast", root, -470, 280).timeOffset = 1;
        MenuButton("Slow", root, -400, 280).timeOffset = -1;

        // In the level the shop is a popup with a gems panel, active at start, and a boosters
        // panel that starts inactive; its two tabs are wired to the popup's switching methods.
        GameObject shop = Obj("ShopWindow", root, 0, 0, false);
        Widget<UI2DSprite>(Obj("Texture", shop), 600, 400, 25).gameObject.AddComponent<TweenColor>().enabled = false;
        ShopPopup popup = Obj("shopPopup", shop).AddComponent<ShopPopup>();
        popup.moneyPanel = Obj("MoneyPanel", popup.gameObject);
        for (int i = 0; i < BuyInfo.valueMoney.Length; i++)
            Label("Pack" + (i + 1), popup.moneyPanel, -300 + 200 * i, 0).text = BuyInfo.valueMoney[i] + " " + BuyInfo.price[i];
        popup.boosterPanel = Obj("BoosterPanel", popup.gameObject, 0, 0, false);
        Wired("GemsTab", popup.gameObject, -100, 150, popup.ChangeMoneyPanel, 30);
        Wired("BoostersTab", popup.gameObject, 100, 150, popup.ChangeBoosterPanel, 30);
        foreach (string name in new[] { "BombButton", "IceButton", "DamageButton" })
            MenuButton(name, popup.boosterPanel, name == "BombButton" ? -100 : name == "IceButton" ? 0 : 100, 0, 30).gameObject.tag = "bonusbutton";

        // Pause, win and lose windows all start inactive and repeat the names Restart and Menu.
        // Player.Show reports a won game by finding an active WinWindow, which GameObject.Find
        // returns only while it is active.
        navigation.pauseWindow = Obj("PauseWindow", root, 0, 0, false);
        navigation.pauseWindow.AddComponent<UIAnimations>();
        MenuButton("Resume", navigation.pauseWindow, 0, 60, 30);
        MenuButton("Restart", navigation.pauseWindow, 0, 0, 30);
        MenuButton("Menu", navigation.pauseWindow, 0, -60, 30);
        vars.WinWindow = Obj("WinWindow", root, 0, 0, false);
        MenuButton("Next", vars.WinWindow, 0, 60, 30);
        MenuButton("Restart", vars.WinWindow, 0, 0, 30);
        MenuButton("Menu", vars.WinWindow, 0, -60, 30);
        vars.LoseWindow = Obj("LoseWindow", root, 0, 0, false);
        MenuButton("Restart", vars.LoseWindow, 0, 0, 30);
        MenuButton("Menu", vars.LoseWindow, 0, -60, 30);

        Obj("deathSound", root).AddComponent<AudioSource>().playOnAwake = false;
        GameObject radar = Obj("Radar", root, -450, -250);
        Widget<UI2DSprite>(radar, 60, 60, 1);
        radar.AddComponent<AudioSource>().clip = Clip("beep");
        // The radar's animation gets four frames, radar1 to radar4.
        AnimationRadar sweep = radar.AddComponent<AnimationRadar>();
        for (int i = 1; i <= 4; i++)
            sweep.radar.Add(Art("radar" + i));
        GameObject platform = Obj("Platform", root, 450, 200);
        Widget<UI2DSprite>(platform, 80, 40, 1);
        platform.AddComponent<AnimationPlatform>();
        ChangeDeviceInGame device = Obj("Device", root).AddComponent<ChangeDeviceInGame>();
        device.roadIpad = road;
        device.roadIphone = roadIphone;
        device.radarLevel6 = radar;
        device.baseObject = baseObject;

        moveMap.cam = cam.GetComponent<Camera>();
        // The bomb starts inactive at (60, -345), the same spot as the BonusBomb button.
        moveMap.Bomb = Obj("Bomb", root, 60, -345, false);
        SpriteWidget(moveMap.Bomb, "bomb", 30, 30, 8);
        moveMap.BombRadius = bombRadius;
        moveMap.BombAnimation = Obj("BombAnimation", root, 0, 0, false);
        SpriteWidget(moveMap.BombAnimation, "bombAnim_1", 120, 120, 8);
        moveMap.BombAnimation.AddComponent<UISpriteAnimation>();
        // Registers the bomb and freeze animation frames in the atlas: bombAnim_1 to bombAnim_4
        // and freezeAnim_1 to freezeAnim_4.
        Frames("bombAnim_", 4);
        Frames("freezeAnim_", 4);
        moveMap.BombSound = Obj("BombSound", root).AddComponent<AudioSource>();
        moveMap.pricel = Obj("pricel", root, 0, 0, false);
        // MoveMap starts from the first point of the main path.
        moveMap.wayPoint = vars.Path[0];

        // A separate scene camera with no parent and the MainCamera tag, apart from the UI Root's
        // camera.
        GameObject main = Obj("Main Camera", null);
        main.tag = "MainCamera";
        main.AddComponent<Camera>().orthographicSize = 1;
        GameObject viewport = Obj("ViewportCamera", null);
        viewport.AddComponent<Camera>();
        UIViewport fit = viewport.AddComponent<UIViewport>();
        // The viewport's corners are points under the UI Root, from (250, 330) to (500, 180).
        fit.topLeft = Obj("ViewTopLeft", root, 250, 330).transform;
        fit.bottomRight = Obj("ViewBottomRight", root, 500, 180).transform;

        // The death animation prefab is shared by all enemies and plays a 0.4 second clip.
        GameObject boom = Prefab("DeathAnimation", 40, 40);
        AudioSource boomSound = boom.AddComponent<AudioSource>();
        boomSound.clip = Clip("boom", 0.4f);
        boom.AddComponent<DeathSoundScript>();
        GameObject ice = Prefab("IceColb", 40, 40);
        SpawnerAI spawner = Obj("Spawner", root).AddComponent<SpawnerAI>();
        spawner.Enemies = new GameObject[14];
        // Fourteen enemy prefabs, enemy1 to enemy14, in spawner order.
        for (int n = 1; n <= 14; n++)
            spawner.Enemies[n - 1] = Enemy(n, boom, ice);
        // Level 7 and HardLevel take their waves from the scene.
        spawner.waveAmount = new[] { 24, 10, 14, 26, 10, 10, 44, 10, 8, 6 };
        // GameVars holds the spawner, and the coin prefab below.
        vars.Spawner = spawner;
        vars.Coin = Coin();

        if (level == "Level 1")
            Level1Tutorial(root, nextWave.gameObject);
        if (level == "Level 2")
        {
            TutorialLevel2 tutorial = Obj("TutorialLevel2", root).AddComponent<TutorialLevel2>();
            tutorial.tutWindow = Obj("TutorialWindow", root, 0, 0, false);
            tutorial.tutLabel = Label("Title", tutorial.tutWindow, 0, 100);
            tutorial.tutDiscriptionLabel = Label("Text", tutorial.tutWindow);
            Wired("CloseTutorial", tutorial.tutWindow, 0, -100, tutorial.CloseTtorialLevel2, 30);
        }
        if (level == "Level 3")
        {
            Obj("SwitchPanel", root).AddComponent<SwitchPanel>().btn1 = Obj("BoosterSwitch", root, 0, -280, false);
            BoostPanel boost = Obj("BoostPanel", root).AddComponent<BoostPanel>();
            boost.panel = Obj("BoostWindow", root, 0, 0, false);
            boost.openBoostLabel = Label("Title", boost.panel, 0, 100);
            boost.infoLabel = Label("Text", boost.panel);
            boost.arrow = Obj("BoostArrow", boost.panel, 130, -250);
            Wired("CloseBoost", boost.panel, 0, -100, boost.CloseBoostPanel, 30);
        }

        // In a level every Menu shares one shop window and the UI Root.
        foreach (Menu m in buttons)
        {
            m.ShopWindow = shop;
            m.uiRoots = root;
        }
    }

    /// <summary>Level 1's four tutorial steps, on the UI Root where the tower buttons look for them.</summary>
    static void Level1Tutorial(GameObject root, GameObject nextWave)
    {
        // TutorialInGame sits on the UI Root itself; each step is an inactive child of the root
        // with its labels and arrow.
        TutorialInGame t = root.AddComponent<TutorialInGame>();
        t.firstStep = Obj("firstStep", root, 0, 0, false);
        t.tutorMain = Label("Title", t.firstStep, 0, 100);
        t.tapToStartLabel = Label("Text", t.firstStep);
        t.arrow = Obj("arrow", t.firstStep, -480, -250);
        t.secondStep = Obj("secondStep", root, 0, 0, false);
        t.tutorMain1 = Label("Title", t.secondStep, 0, 100);
        t.tutor2Label = Label("Text", t.secondStep);
        t.arrowSecondStep = Obj("arrow", t.secondStep, 440, -250);
        t.thirdStep = Obj("thirdStep", root, 0, 0, false);
        t.windowThirdStep = Obj("window", t.thirdStep);
        t.tutorMain2 = Label("Title", t.windowThirdStep, 0, 100);
        t.tutorThirdMainLabel = Label("Title2", t.windowThirdStep, 0, 60);
        t.tutorThirdLabel = Label("Text", t.windowThirdStep);
        Wired("CloseThirdWindow", t.windowThirdStep, 0, -100, t.CloseThirdStepTutorialWindow, 30);
        // Step three's arrow starts inactive inside its step, unlike the other steps' arrows.
        t.arrowThirdStep = Obj("arrow", t.thirdStep, 0, 0, false);
        t.tapYourUnitLabel = Label("Text", t.arrowThirdStep);
        t.fourStep = Obj("fourStep", root, 0, 0, false);
        t.tutorMain3 = Label("Title", t.fourStep, 0, 100);
        t.tutorFourLabel = Label("Text", t.fourStep);
        t.arrowFourStep = Obj("arrow", t.fourStep);
        t.playBtnMain = nextWave;
        // NextWave2 sits on the NextWave button's spot at (440, -345) and starts inactive; the
        // tutorial gets it alongside the real button.
        Menu second = MenuButton("NextWave2", root, 440, -345);
        second.gameObject.SetActive(false);
        t.playBtnTMP = second.gameObject;
    }

    /// <summary>
    /// The number of points follows facing.Length; xy needs two entries per point. Points are named
    /// prefix plus 1, 2 and so on, except the last, which takes the finish name and the finish tag.
    /// </summary>
    static GameObject[] Path(GameObject root, string prefix, string finish, float[] xy, string[] facing)
    {
        GameObject[] path = new GameObject[facing.Length];
        for (int i = 0; i < path.Length; i++)
        {
            bool last = i == path.Length - 1;
            path[i] = Obj(last ? finish : prefix + (i + 1), root, xy[2 * i], xy[2 * i + 1]);
            path[i].AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
            path[i].AddComponent<targetPoint>().distanation = facing[i];
            if (last)
                path[i].tag = "finish";
        }
        return path;
    }

    /// <summary>
    /// Stats are derived from n. For n = 7: price 10 + 7 = 17, speed 2 + 7 % 3 = 3, damage 1 + 7 /
    /// 5 = 2, HP 10 + 35 = 45.
    /// </summary>
    static GameObject Enemy(int n, GameObject boom, GameObject ice)
    {
        string kind = "enemy" + n;
        GameObject go = Obj(kind, null);
        go.tag = "enemy";
        SpriteWidget(go, kind + "_down_1", 40, 40, 2);
        // Registers three walking frames per facing, such as enemy7_down_1 to enemy7_down_3.
        foreach (string facing in new[] { "_down_", "_left_", "_right_" })
            Frames(kind + facing, 3);
        go.AddComponent<UISpriteAnimation>().namePrefix = kind + "_down_";
        go.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        EnemyAI ai = go.AddComponent<EnemyAI>();
        ai.spriteName = kind + "_down_";
        ai.spriteNameLeft = kind + "_left_";
        ai.spriteNameRight = kind + "_right_";
        ai.spriteNameDeath = kind + "_death";
        ai.spriteNameDeathLeft = kind + "_deathLeft";
        ai.EnemyPrice = 10 + n;
        // Speed cycles through 3, 4 and 2 as n goes 1, 2, 3; integer division makes damage 1 for n
        // 1 to 4, 2 for 5 to 9 and 3 for 10 to 14.
        ai.CurrentSpeed = 2 + n % 3;
        ai.Damage = 1 + n / 5;
        ai.BoomAnimation = boom;
        ai.IceColb = ice;
        // Each enemy gets its own two-second clip named after its kind.
        ai.enemySound = Clip(kind, 2);
        EnemyHP hp = go.AddComponent<EnemyHP>();
        hp.maxHP = 10 + 5 * n;
        hp.hpBar = Obj("hpBar", go, 0, 25);
        SpriteWidget(hp.hpBar, "hpBar", 40, 5, 3);
        hp.deathSounds = new[] { Clip("death") };
        return Host.MakePrefab(go);
    }

    /// <summary>
    /// Sprite names embed "_n_", so tower 3's first frame is tower_3_1_1; four facings times three
    /// levels times two frames register 24 names per tower.
    /// </summary>
    static GameObject Tower(int n, GameObject info, Sprite spot, Sprite[] greenRed)
    {
        GameObject go = Obj("Tower" + n, null);
        string type = "_" + n + "_";
        SpriteWidget(go, "tower" + type + "1_1", 60, 60, 4);
        foreach (string facing in new[] { "tower", "towerBack", "towerLeft", "towerRight" })
            for (int level = 1; level <= 3; level++)
                Frames(facing + type + level + "_", 2);
        go.AddComponent<UISpriteAnimation>().namePrefix = "tower" + type + "1";
        go.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
        // Two AudioSources: the first carries the shot clip, the second has no clip and does not
        // play on awake.
        go.AddComponent<AudioSource>().clip = Clip("shot");
        go.AddComponent<AudioSource>().playOnAwake = false;
        TurretAI ai = go.AddComponent<TurretAI>();
        // The price the tower buttons read before a tower exists; TurretHP's first level sets the same.
        ai.TowerPrice = 50;
        TurretHP hp = go.AddComponent<TurretHP>();
        hp.towerType = n;
        TurretMenu menu = go.AddComponent<TurretMenu>();
        menu.InfoWindow = info;
        menu.TowerSpot = spot;
        menu.GreenRedSpots = greenRed;
        SpriteWidget(Obj("spot", go, 0, -30), "spotGreen", 60, 20, 1);
        // Muzzles sit 20 units out in their direction: Down (0, -20), Left (-20, 0), Right (20,
        // 0), Back (0, 20). Tower 2 gets two per direction, shifted 8 left and right, such as
        // posBulletDown1 at (-8, -20) and posBulletDown2 at (8, -20).
        foreach (string muzzle in new[] { "Down", "Left", "Right", "Back" })
            foreach (string set in n == 2 ? new[] { "1", "2" } : new[] { "" })
                Obj("posBullet" + muzzle + set, go, (muzzle == "Left" ? -20 : muzzle == "Right" ? 20 : 0) + (set == "1" ? -8 : set == "2" ? 8 : 0),
                    muzzle == "Down" ? -20 : muzzle == "Back" ? 20 : 0);
        GameObject fire = Obj("Fire", go, 0, 0, false);
        SpriteWidget(fire, "fire" + n, 20, 20, 5);
        GameObject bullet = Obj("Bullet", go, 0, 0, false);
        SpriteWidget(bullet, "bullet" + n, 10, 10, 5);
        bullet.AddComponent<BulletAI>().tower = go;
        GameObject reload = Obj("reloadBar", go, 0, 40);
        SpriteWidget(reload, "reload", 40, 5, 5);
        GameObject aura = Obj("BonusAura", go, 0, 0, false);
        Widget<UI2DSprite>(aura, 80, 80, 2);
        // Only tower 2 gets a boom sound source.
        if (n == 2)
            Obj("boomSource", go).AddComponent<AudioSource>().clip = Clip("boom");
        ai.Fire = fire;
        ai.Bullet = bullet;
        ai.reloadBar = reload;
        ai.BonusAura = aura;
        hp.LevelUpSounds = new[] { Clip("levelUp1"), Clip("levelUp2"), Clip("levelUp3") };
        hp.TurretImages = new[] { Art("tower" + type + "1"), Art("tower" + type + "2"), Art("tower" + type + "3") };
        // The normal images are the same array object as TurretImages.
        hp.TurretNormalImages = hp.TurretImages;
        hp.BulletImages = new[] { Art("bullet" + type + "1"), Art("bullet" + type + "2"), Art("bullet" + type + "3") };
        hp.FireImages = new[] { Art("fire" + type + "1"), Art("fire" + type + "2"), Art("fire" + type + "3") };
        // One fire position per level, 20, 22 and 24 units below the tower.
        hp.FirePositions = new[] { new Vector2(0, -20), new Vector2(0, -22), new Vector2(0, -24) };
        hp.CurrentFire = fire;
        hp.CurrentBullet = bullet;
        return Host.MakePrefab(go);
    }

    /// <summary>The tower's info window: its level, and the sell and upgrade buttons with their prices.</summary>
    static GameObject InfoWindow(Sprite spot)
    {
        // Sell sits at (-60, 80) and upgrade at (60, 80); both carry a TurretMenu, but only the
        // sell button gets the tower spot art.
        GameObject info = Obj("InfoWindow", null);
        Label("LvlText", info, 0, 140);
        GameObject sell = Button("BackDestroy", info, -60, 80, 20);
        sell.AddComponent<TurretMenu>().TowerSpot = spot;
        Label("DestroyText", sell);
        GameObject upgrade = Button("BackUpdate", info, 60, 80, 20);
        upgrade.AddComponent<TurretMenu>();
        Label("UpgradeText", upgrade);
        return Host.MakePrefab(info);
    }

    /// <summary>
    /// The coin prefab plays one of two coin clips through AddMoney and shows its price on a label.
    /// </summary>
    static GameObject Coin()
    {
        GameObject coin = Obj("Coin", null);
        SpriteWidget(coin, "coin", 30, 30, 9);
        coin.AddComponent<AudioSource>().playOnAwake = false;
        coin.AddComponent<AddMoney>().CoinSounds = new[] { Clip("coin1"), Clip("coin2") };
        Label("price", coin);
        return Host.MakePrefab(coin);
    }

    /// <summary>
    /// A plain sprite prefab at depth 3.
    /// </summary>
    static GameObject Prefab(string name, int width, int height)
    {
        GameObject go = Obj(name, null);
        Widget<UI2DSprite>(go, width, height, 3);
        return Host.MakePrefab(go);
    }

    /// <summary>The UI Root as NGUI sets it (scale 2 / screen height, so a unit is a pixel) and its camera,
    /// which plays the music.</summary>
    static GameObject UIRoot()
    {
        GameObject root = Obj("UI Root", null);
        // With a screen 768 high the scale is 2 / 768, and a camera of orthographic size 1 spans 2
        // world units, so 768 local units fill the screen's height.
        float scale = 2f / Screen.height;
        root.transform.localScale = new Vector3(scale, scale, scale);
        GameObject cam = Obj("Camera", root);
        cam.AddComponent<Camera>().orthographicSize = 1;
        cam.AddComponent<UICamera>();
        AudioSource music = cam.AddComponent<AudioSource>();
        // Music is a 120 second looping clip on the UI camera.
        music.clip = Clip("music", 120);
        music.loop = true;
        cam.AddComponent<MusicScript>();
        return root;
    }

    /// <summary>
    /// Setting transform.parent keeps the world scale, so the scale is reset to one after parenting
    /// or children would shrink by the UI Root's scale. The position is set after parenting so that
    /// it is local to the parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localScale = Vector3.one;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds the widget and sets its size and draw depth.
    /// </summary>
    static T Widget<T>(GameObject go, int width, int height, int depth) where T : UIWidget, new()
    {
        T widget = go.AddComponent<T>();
        widget.width = width;
        widget.height = height;
        widget.depth = depth;
        return widget;
    }

    /// <summary>
    /// The sprite name is added to the shared atlas once, however many widgets use it.
    /// </summary>
    static UISprite SpriteWidget(GameObject go, string spriteName, int width, int height, int depth)
    {
        UISprite sprite = Widget<UISprite>(go, width, height, depth);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        if (!atlas.spriteNames.Contains(spriteName))
            atlas.spriteNames.Add(spriteName);
        return sprite;
    }

    /// <summary>
    /// Adds prefix1 to prefix-count, so Frames("bombAnim_", 4) adds bombAnim_1 to bombAnim_4,
    /// skipping names already there.
    /// </summary>
    static void Frames(string prefix, int count)
    {
        for (int i = 1; i <= count; i++)
            if (!atlas.spriteNames.Contains(prefix + i))
                atlas.spriteNames.Add(prefix + i);
    }

    /// <summary>
    /// The sprite takes the object's name, and the collider matches the widget's size, 60 by 50 by
    /// default, so taps hit the drawn area.
    /// </summary>
    static GameObject Button(string name, GameObject parent, float x, float y, int depth = 5, int width = 60, int height = 50)
    {
        GameObject go = Obj(name, parent, x, y);
        SpriteWidget(go, name, width, height, depth);
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return go;
    }

    /// <summary>
    /// Needs buttons to have been reset by the current builder, since every Menu made here is
    /// queued for the closing window wiring.
    /// </summary>
    static Menu MenuButton(string name, GameObject parent, float x, float y, int depth = 5)
    {
        Menu menu = Button(name, parent, x, y, depth).AddComponent<Menu>();
        buttons.Add(menu);
        return menu;
    }

    /// <summary>
    /// The click action goes straight onto the UIButton; wired buttons are not Menus and are not
    /// queued.
    /// </summary>
    static GameObject Wired(string name, GameObject parent, float x, float y, Action click, int depth)
    {
        GameObject go = Button(name, parent, x, y, depth);
        go.AddComponent<UIButton>().onClick.Add(click);
        return go;
    }

    /// <summary>
    /// Every label is 200 by 30 at depth 50.
    /// </summary>
    static UILabel Label(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Widget<UILabel>(Obj(name, parent, x, y), 200, 30, 50);
    }

    /// <summary>Blank placeholder art.</summary>
    static Sprite Art(string name, int width = 64, int height = 64)
    {
        // The pivot is the sprite's centre.
        Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // One channel at 44100 samples a second: the default half second gives 22050 samples, the
        // 120 second music 5292000.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
