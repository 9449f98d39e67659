/*
 * Builds in code the object tree that the game's scripts look up and point at. Program.Main calls
 * Build once, before any frame runs. Build sets the screen size, then makes the camera, the
 * controller, the backgrounds, the interfaces, the windows and the prefabs, in an order where each
 * object exists before a field is set to it. Public fields are assigned directly, and private
 * serialized fields through reflection. The helpers at the end make objects at local positions and
 * add renderers, skeletons and colliders; Movement fills movement settings by field name.
 */
using System.Reflection;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Builds the scene that the scripts' fields and look-ups describe, in place of the engine's
/// editor: camera, game controller, sounds, fader, backgrounds, windows, interfaces and the prefabs
/// under an inactive holder. Screens start inactive; GameState switches them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The screen is a portrait 720 by 1280. With an orthographic half height of CameraSize, the
    /// half width is 4 * 720 / 1280 = 2.25 world units, so WorldBorders.f_Init yields borders of
    /// (2.25, 4) for this camera at the origin.
    /// </summary>
    public const int ScreenWidth = 720, ScreenHeight = 1280;
    public const float CameraSize = 4;
    /// <summary>
    /// The stars get the names SelectStar_1 to SelectStar_25, counted from 1, so a line such as
    /// "tap SelectStar_3" can find one.
    /// </summary>
    public const string StarPrefix = "SelectStar_";

    /// <summary>
    /// One fish prefab is made per name here, in the order GetNames returns them.
    /// </summary>
    private static readonly string[] fishNames = System.Enum.GetNames(typeof(Fish.SceneFishType));
    /// <summary>
    /// SpawnSecondary puts each of its prefabs once, so a level gets one creature of each value
    /// listed here.
    /// </summary>
    private static readonly SecondaryFishes.SceneSecondaryFishType[] secondaryTypes = (SecondaryFishes.SceneSecondaryFishType[])System.Enum.GetValues(typeof(SecondaryFishes.SceneSecondaryFishType));

    public static void Build()
    {
        // This comes first because it sets the pixel size that Screen.width and Screen.height
        // report, and ToScreen and WorldBorders read both.
        Engine.SetScreen(ScreenWidth, ScreenHeight);
        GameObject cameraObj = Obj("Main Camera", null, 0, 0);
        // The tag is how Camera.main finds this camera.
        cameraObj.tag = "MainCamera";
        // The camera sits at x and y zero, so its view is centred on the origin as WorldBorders
        // assumes. Being at z -10 puts it in front of everything built at z 0.
        cameraObj.transform.position = new Vector3(0, 0, -10);
        cameraObj.AddComponent<Camera>().orthographicSize = CameraSize;
        // The same listener is handed to MainMenuButtons further down.
        AudioListener listener = cameraObj.AddComponent<AudioListener>();

        GameObject controller = Obj("GameController", null, 0, 0);
        GameState gs = controller.AddComponent<GameState>();
        // Set writes these because the GameState fields are private.
        Set(gs, "mc_worldBorders", controller.AddComponent<WorldBorders>());
        Set(gs, "mc_cameraSwipe", controller.AddComponent<CameraSwipe>());
        Set(gs, "mc_audio", controller.AddComponent<C_Audio>());
        foreach (string source in new[] { "au_sound", "au_music1", "au_music2", "au_soundLoop" })
        {
            Obj(source, null, 0, 0).AddComponent<AudioSource>();
        }
        GameObject fader = Obj("Fader", null, 0, 0, false);
        C_Fader c_fader = fader.AddComponent<C_Fader>();
        c_fader.m_spRen = Sprite(fader);
        // The fader starts fully transparent black, with alpha 0.
        c_fader.m_spRen.color = new Color(0, 0, 0, 0);
        Set(gs, "mc_fader", c_fader);

        // Backgrounds.
        gs.backgroundObj = Obj("Background", null, 0, 0);
        gs.backMainMenu = Obj("BackMainMenu", gs.backgroundObj.transform, 0, 0, false);
        Scrolling strip = Obj("MenuStrip", gs.backMainMenu.transform, 0, 2.6f).AddComponent<Scrolling>();
        strip.scrollSpeed = 0.25f;
        // A tile of 4.5 is twice the 2.25 half width, which is one screen width.
        strip.tileSizeX = 4.5f;
        strip.moveDirection = Scrolling.Direction.Left;
        Sprite(strip.gameObject);
        Sprite(Obj("MenuEdgeLeft", gs.backMainMenu.transform, 0, -2)).gameObject.AddComponent<C_BorderAuto>().me_position = TextAnchor.MiddleLeft;
        Sprite(Obj("MenuEdgeRight", gs.backMainMenu.transform, 0, -2)).gameObject.AddComponent<C_BorderAuto>().me_position = TextAnchor.MiddleRight;

        gs.backSelectLevel = Obj("BackSelectLevel", gs.backgroundObj.transform, 0, 0, false);
        gs.bgPicture = Obj("bgPicture", gs.backSelectLevel.transform, 0, 0).transform;
        Sprite(gs.bgPicture.gameObject);
        SelectLevelStars stars = Obj("Stars", gs.bgPicture, 0, 0).AddComponent<SelectLevelStars>();
        stars.stars = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            // Five columns of five, walked up the first column, down the next, and so on.
            int column = i / 5, row = column % 2 == 0 ? i % 5 : 4 - i % 5;
            GameObject star = Obj(StarPrefix + (i + 1), stars.transform, 0.55f + column * 1.05f, -2.4f + row * 1.2f);
            Sprite(star);
            SelectStar selectStar = star.AddComponent<SelectStar>();
            selectStar.controller = controller;
            selectStar.collider = Circle(star, 0.22f);
            star.AddComponent<SelectLevelStarIdle>();
            stars.stars[i] = star;
        }
        // The scenery x values of 1.07, 2.12, 3.17 and 4.22 lie about halfway between the star
        // columns at 0.55, 1.6, 2.65, 3.7 and 4.75.
        Scenery("Monument", gs.bgPicture, 1.07f, 1.8f, InteractableObjects.ObjectType.Monument, "idle");
        Scenery("Ship", gs.bgPicture, 2.12f, -1.8f, InteractableObjects.ObjectType.Ship, "idle");
        Scenery("TurtlePalms", gs.bgPicture, 3.17f, 1.8f, InteractableObjects.ObjectType.TurtlePalms, "idle");
        Scenery("WindPalms", gs.bgPicture, 4.22f, -1.8f, InteractableObjects.ObjectType.WindPalms, "idle");
        Scenery("Volcano", gs.bgPicture, 2.12f, 3.0f, InteractableObjects.ObjectType.Volcano, "idle");
        Scenery("MapCrab", gs.bgPicture, 3.17f, -3.0f, InteractableObjects.ObjectType.Crab, "walk");
        // Both map bears start inactive, and they share the controller and the stars holder.
        gs.selectLevelBBear = MapBear("MapBBear", gs.bgPicture, controller, stars.gameObject);
        gs.selectLevelLBear = MapBear("MapLBear", gs.bgPicture, controller, stars.gameObject);

        gs.backGame = Obj("BackGame", gs.backgroundObj.transform, 0, 0, false);
        Scenery("SeaStar", gs.backGame.transform, -1.2f, -3.75f, InteractableObjects.ObjectType.Star, "idle");
        Scenery("SeaShell", gs.backGame.transform, 1.2f, -3.8f, InteractableObjects.ObjectType.Shell, "idle");

        // Interfaces, made before the windows that point at them.
        gs.UIObj = Obj("UI", null, 0, 0);
        gs.uiMainMenu = Obj("UIMainMenu", gs.UIObj.transform, 0, 0, false);
        MainMenuButtons buttons = gs.uiMainMenu.AddComponent<MainMenuButtons>();
        buttons.controller = controller;
        buttons.listener = listener;
        // The chained assignments store one button object both in the menu script and in
        // GameState, and the circle goes on that same object. The SoundOn and SoundOff buttons
        // share a single spot.
        buttons.colliderOn = Circle(buttons.soundOn = gs.mainMenuSoundOn = Button("SoundOn", gs.uiMainMenu.transform, 1.75f, 3.4f), 0.3f);
        buttons.colliderOff = Circle(buttons.soundOff = gs.mainMenuSoundOff = Button("SoundOff", gs.uiMainMenu.transform, 1.75f, 3.4f), 0.3f);
        buttons.colliderRate = Circle(buttons.rateGame = Button("Rate", gs.uiMainMenu.transform, -1.4f, -3.3f), 0.3f);
        buttons.colliderDradetec = Circle(buttons.dradetec = Button("Site", gs.uiMainMenu.transform, 0, -3.3f), 0.3f);
        buttons.colliderQuit = Circle(buttons.butQuit = Button("Quit", gs.uiMainMenu.transform, 1.4f, -3.3f), 0.3f);

        gs.uiSelectLevel = Obj("UISelectLevel", gs.UIObj.transform, 0, 0, false);
        ReturnButton returnButton = gs.uiSelectLevel.AddComponent<ReturnButton>();
        returnButton.controller = controller;
        returnButton.colliderReturn = Circle(returnButton.returnButton = Button("Return", gs.uiSelectLevel.transform, -1.75f, 3.4f), 0.3f);

        gs.uiGame = Obj("UIGame", gs.UIObj.transform, 0, 0, false);
        gs.uiPauseMenu = Obj("UIPauseMenu", gs.UIObj.transform, 0, 0, false);
        // The Pause button hangs under uiGame, while Play and the menu button hang under
        // uiPauseMenu. One PauseMenu script holds the colliders of both screens.
        GameObject pause = Button("Pause", gs.uiGame.transform, 1.75f, 3.4f);
        PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
        pauseMenu.controller = controller;
        pauseMenu.colliderPause = Circle(pause, 0.3f);
        pauseMenu.colliderPlay = Circle(pauseMenu.playButton = Button("Play", gs.uiPauseMenu.transform, 0, 0.6f), 0.35f);
        pauseMenu.colliderMenu = Circle(pauseMenu.mainMenuButton = Button("PauseMenuButton", gs.uiPauseMenu.transform, 0, -0.6f), 0.35f);

        gs.uiLevelEnd = Obj("UILevelEnd", gs.UIObj.transform, 0, 0, false);
        Sprite(gs.uiLevelEnd);
        BearUIWinLose winLose = gs.uiLevelEnd.AddComponent<BearUIWinLose>();
        GameResult result = gs.uiLevelEnd.AddComponent<GameResult>();
        result.controller = controller;
        // NextLevel and Replay share a spot. Each of these objects is kept by GameResult,
        // BearUIWinLose and GameState at once.
        result.colliderNextLevel = Circle(result.nextLevelButton = winLose.nextLevel = gs.uiNextLevel = Button("NextLevel", gs.uiLevelEnd.transform, 0.8f, -1.2f), 0.35f);
        result.colliderReplay = Circle(result.replayButton = winLose.replay = gs.uiReplay = Button("Replay", gs.uiLevelEnd.transform, 0.8f, -1.2f), 0.35f);
        result.colliderMenu = Circle(result.mainMenuButton = Button("EndMenuButton", gs.uiLevelEnd.transform, -0.8f, -1.2f), 0.35f);
        winLose.rewardStar = Button("RewardStar", gs.uiLevelEnd.transform, 0, 0.8f);
        gs.uiBBear = Obj("UIBBear", gs.UIObj.transform, 0, 2.4f, false);
        Skeleton(gs.uiBBear, "idle");
        gs.uiLBear = Obj("UILBear", gs.UIObj.transform, 0, 2.4f, false);
        Skeleton(gs.uiLBear, "idle");

        gs.uiProgressBar = Obj("UIProgressBar", gs.UIObj.transform, -1.9f, 3.55f, false);
        GameProgressBar progressBar = gs.uiProgressBar.AddComponent<GameProgressBar>();
        gs.uiStar = Obj("UIStar", gs.uiProgressBar.transform, 0, 0);
        Sprite(gs.uiStar);
        gs.uiFishLine = Obj("UIFishLine", gs.uiProgressBar.transform, 0.2f, 0);
        Sprite(gs.uiFishLine);
        gs.uiProgressLine = Obj("UIProgressLine", gs.uiProgressBar.transform, 0.2f, 0);
        Sprite(gs.uiProgressLine);
        // An x scale of 0 makes the progress line start empty.
        gs.uiProgressLine.transform.localScale = new Vector3(0, 1, 1);
        Set(progressBar, "mhTransform", gs.uiProgressLine.transform);
        // The node is a child of the progress line, so its local x of 0.02 is scaled along with
        // the line. At scale 0 it sits at the line's origin.
        Set(progressBar, "nodeTransform", Obj("ProgressNode", gs.uiProgressLine.transform, 0.02f, 0).transform);
        Set(progressBar, "valueEdgeTransform", Sprite(Obj("ProgressEdge", gs.uiProgressBar.transform, 0.2f, 0)).transform);

        gs.uiTimeBar = Obj("UITimeBar", gs.UIObj.transform, -1.7f, 3.15f, false);
        GameTimeBar timeBar = gs.uiTimeBar.AddComponent<GameTimeBar>();
        timeBar.controller = controller;
        // The fill starts at full scale; GameTimeBar then shrinks its x scale to the share of time
        // left.
        Set(timeBar, "mhTransform", Sprite(Obj("UITimeFill", gs.uiTimeBar.transform, 0, 0)).transform);

        // Windows.
        GameObject windows = Obj("Windows", null, 0, 0);
        gs.mainMenuObj = Obj("MainMenuWindow", windows.transform, 0, 0, false);
        gs.mainMenuBBear = MenuBear("BBear", gs.mainMenuObj.transform, -0.8f, controller);
        gs.mainMenuLbear = MenuBear("LBear", gs.mainMenuObj.transform, 0.8f, controller);
        MainMenuFRod menuRod = gs.mainMenuBBear.AddComponent<MainMenuFRod>();
        menuRod.skeletonAnimation = gs.mainMenuBBear.GetComponent<SkeletonAnimation>();
        menuRod.rope = Obj("MenuRope", gs.mainMenuObj.transform, 0, 0);
        Sprite(menuRod.rope);
        // With a y scale of 5, the end node's local y of -1/3.75 lands about 5 / 3.75 ≈ 1.33 world
        // units below the menu rope.
        menuRod.rope.transform.localScale = new Vector3(1, 5, 1);
        menuRod.endNode = Obj("MenuRopeEnd", menuRod.rope.transform, 0, -1 / 3.75f);
        menuRod.hook = Obj("MenuHook", gs.mainMenuObj.transform, 0, 0);
        Sprite(menuRod.hook);

        gs.selectLevelObj = Obj("SelectLevelWindow", windows.transform, 0, 0, false);
        BearTip bearTip = Obj("BearTip", gs.selectLevelObj.transform, 0, 0).AddComponent<BearTip>();
        bearTip.hand = Sprite(Obj("Hand", bearTip.transform, 0, 0, false)).gameObject;
        bearTip.arrow = Sprite(Obj("Arrow", bearTip.transform, 0, 0, false)).gameObject;
        bearTip.bBear = gs.selectLevelBBear;
        bearTip.lBear = gs.selectLevelLBear;

        gs.GameObj = Obj("GameWindow", windows.transform, 0, 0, false);
        gs.gameRope = Obj("GameRope", gs.GameObj.transform, 0, 0);
        Sprite(gs.gameRope);
        // The game rope starts collapsed at scale (1, 0, 0), so its end node sits at the rope's
        // own position until the rope is scaled.
        gs.gameRope.transform.localScale = new Vector3(1, 0, 0);
        // The end node sits at 1/3.75 of the rope's unit length, the factor FRod scales by.
        GameObject endNode = Obj("GameRopeEnd", gs.gameRope.transform, 0, -1 / 3.75f);
        gs.gameHook = Obj("Hook", gs.GameObj.transform, 0, 2.2f);
        gs.gameHook.tag = "Hook";
        // Off until FRod lets the hook catch on its way down.
        Box(gs.gameHook, 0.2f, 0.2f).enabled = false;
        // GameBear reads this Rigidbody2D, the box collider above, the hook's SpriteRenderer and
        // gs.uiStar with GetComponent and field reads. The bears must therefore be built after all
        // of these.
        gs.gameHook.AddComponent<Rigidbody2D>();
        // Sorting order 2 draws the hook over sprites left at the default order.
        Sprite(gs.gameHook).sortingOrder = 2;
        // Both game bears share one hook, one rope and one end node, and both start inactive.
        gs.gameBBear = GameBear("GameBBear", gs, endNode, controller);
        gs.gameLBear = GameBear("GameLBear", gs, endNode, controller);

        // Prefabs: kept under an inactive holder, so only their clones run.
        Transform prefabs = Obj("Prefabs", null, 0, 0, false).transform;
        GameObject[] fishes = new GameObject[fishNames.Length];
        for (int i = 0; i < fishes.Length; i++)
        {
            fishes[i] = FishPrefab(prefabs, i);
        }
        GameObject[] secondary = new GameObject[secondaryTypes.Length];
        for (int i = 0; i < secondary.Length; i++)
        {
            secondary[i] = SecondaryPrefab(prefabs, secondaryTypes[i]);
        }
        gs.fishesPoolPref = Obj("FishesPoolPref", prefabs, 0, 0);
        // SpawnSecondary sits beside SpawnFishes in the pool, so the spots it fills in Awake are
        // ready when SpawnFishes takes four.
        SpawnFishes spawnFishes = Obj("SpawnFishes", gs.fishesPoolPref.transform, 0, 0).AddComponent<SpawnFishes>();
        spawnFishes.Fishes = fishes;
        spawnFishes.quantity = 64;
        spawnFishes.respawnPeriod = 3;
        spawnFishes.speedPerLevelMultiplier = 10;
        Obj("SpawnSecondary", gs.fishesPoolPref.transform, 0, 0).AddComponent<SpawnSecondary>().Secondary = secondary;
        GameObject crab = Obj("Crab", gs.fishesPoolPref.transform, 0, -3.6f);
        SandFishes sand = crab.AddComponent<SandFishes>();
        sand.animation = Skeleton(crab, "walk");
        sand.rigidBody = crab.AddComponent<Rigidbody2D>();
        Circle(crab, 0.3f);
        // The borders are fractions of WorldBorders.borders. With borders.y = 4, the crab walks
        // between y -3.6 and -3.28, so its start at -3.6 is the lower edge.
        Movement(sand, -0.9f, -0.82f, -0.8f, 0.8f, 0.02f, 0.05f, 0.2f, 0.4f, 3);
        sand.speedPerLevelMultiplier = 10;
        GameObject obstacle = Obj("RopeObstacle", gs.fishesPoolPref.transform, 1.6f, -2.8f);
        // The obstacle is a tall, thin box of 0.15 by 1 with a swimming skeleton.
        obstacle.AddComponent<CutRope>().skeleton = Skeleton(obstacle, "swim");
        Box(obstacle, 0.15f, 1f);

        MainMenuSpawnFishes menuFishes = Obj("MenuFishes", gs.mainMenuObj.transform, 0, 0).AddComponent<MainMenuSpawnFishes>();
        // Six menu fish prefabs, MenuFish1 to MenuFish6, all share one setup.
        menuFishes.Fishes = new GameObject[6];
        for (int i = 0; i < menuFishes.Fishes.Length; i++)
        {
            menuFishes.Fishes[i] = MenuFishPrefab("MenuFish" + (i + 1), prefabs);
        }
        MainMenuSpawnSecondaryFishes menuCreatures = Obj("MenuCreatures", gs.mainMenuObj.transform, 0, 0).AddComponent<MainMenuSpawnSecondaryFishes>();
        menuCreatures.Secondary = new[] { MenuFishPrefab("MenuTurtle", prefabs), MenuFishPrefab("MenuJellyfish", prefabs), MenuFishPrefab("MenuShark", prefabs) };
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent. A child made
    /// active under an inactive parent stays inactive in the hierarchy, and Look skips it.
    /// </summary>
    private static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    private static SpriteRenderer Sprite(GameObject go) => go.AddComponent<SpriteRenderer>();

    /// <summary>
    /// The MeshRenderer is what makes Look list skeleton objects, since Look filters on Renderer.
    /// Setting AnimationName starts track 0 with the component's loop setting, which is true by
    /// default.
    /// </summary>
    private static SkeletonAnimation Skeleton(GameObject go, string animation)
    {
        go.AddComponent<MeshRenderer>();
        SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.AnimationName = animation;
        return skeleton;
    }

    private static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        return c;
    }

    private static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, height);
        return c;
    }

    /// <summary>
    /// The sprite gives buttons a Renderer, so Look lists them.
    /// </summary>
    private static GameObject Button(string name, Transform parent, float x, float y)
    {
        GameObject go = Obj(name, parent, x, y);
        Sprite(go);
        return go;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the engine's editor does.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // The lookup only searches private and protected instance fields on the object's runtime
        // type. A public field, a field declared in a base class or a misspelt name makes GetField
        // return null, and then the SetValue call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static void Scenery(string name, Transform parent, float x, float y, InteractableObjects.ObjectType type, string animation)
    {
        GameObject go = Obj(name, parent, x, y);
        InteractableObjects interactable = go.AddComponent<InteractableObjects>();
        interactable.animation = Skeleton(go, animation);
        interactable.collider = Circle(go, 0.3f);
        interactable.objType = type;
    }

    private static GameObject MapBear(string name, Transform parent, GameObject controller, GameObject stars)
    {
        // The map bear starts inactive and carries a 0.5 by 0.6 box.
        GameObject go = Obj(name, parent, 0, 0, false);
        Skeleton(go, "idle");
        SelectLevelBear bear = go.AddComponent<SelectLevelBear>();
        bear.controller = controller;
        bear.stars = stars;
        bear.collider = Box(go, 0.5f, 0.6f);
        return go;
    }

    private static GameObject MenuBear(string tag, Transform parent, float x, GameObject controller)
    {
        // The name doubles as the tag, so BBear and LBear can be found either way.
        GameObject go = Obj(tag, parent, x, 2.1f);
        go.tag = tag;
        MainMenuBears bear = go.AddComponent<MainMenuBears>();
        bear.controller = controller;
        bear.skeletonAnimation = Skeleton(go, "idle");
        bear.collider = Circle(go, 0.45f);
        return go;
    }

    private static GameObject GameBear(string name, GameState gs, GameObject endNode, GameObject controller)
    {
        // The bear's local y of 2.2 matches the hook's, so both start at the same height in the
        // game window.
        GameObject go = Obj(name, gs.GameObj.transform, 0, 2.2f, false);
        SkeletonAnimation skeleton = Skeleton(go, "idle");
        Bear bear = go.AddComponent<Bear>();
        bear.controller = controller;
        bear.hook = gs.gameHook.GetComponent<SpriteRenderer>();
        // boatSpeed is a step per frame; the whale drag is boatSpeed times the multiplier per second.
        bear.boatSpeed = 0.004f;
        bear.speedMultiplierWhale = 50;
        bear.minHorBorder = -0.6f;
        // As fractions of borders.x = 2.25, the boat moves between x -1.35 and 1.35.
        bear.maxHorBorder = 0.6f;
        bear.changeHorTimer = 4;
        FRod rod = go.AddComponent<FRod>();
        rod.skeletonAnimation = skeleton;
        rod.hook = gs.gameHook;
        rod.rope = gs.gameRope;
        rod.endNode = endNode;
        rod.hookRigidBody = gs.gameHook.GetComponent<Rigidbody2D>();
        rod.collider = gs.gameHook.GetComponent<BoxCollider2D>();
        rod.spriteRenderer = gs.gameHook.GetComponent<SpriteRenderer>();
        rod.StarPosition = gs.uiStar.transform;
        rod.fishingSpeed = 50;
        // Rope and FRod share the one hook Rigidbody2D, taken from rod.hookRigidBody.
        Rope rope = go.AddComponent<Rope>();
        rope.skAnimation = skeleton;
        rope.rope = gs.gameRope;
        rope.hook = gs.gameHook;
        rope.node = endNode;
        rope.rigidBodyHook = rod.hookRigidBody;
        return go;
    }

    private static void Movement(IMovement m, float minVert, float maxVert, float minHor, float maxHor, float vertMin, float vertMax, float horMin, float horMax, float timer)
    {
        // Ten fields are set by name through the default public instance lookup. Both direction
        // timers receive the same value. A name that isn't a public field of m's type makes
        // GetField return null, and the call throws.
        foreach ((string field, float value) in new[] { ("minVertBorder", minVert), ("maxVertBorder", maxVert), ("minHorBorder", minHor), ("maxHorBorder", maxHor), ("vertMinSpeed", vertMin), ("vertMaxSpeed", vertMax), ("horMinSpeed", horMin), ("horMaxSpeed", horMax), ("changeVertTimer", timer), ("changeHorTimer", timer) })
        {
            m.GetType().GetField(field).SetValue(m, value);
        }
    }

    private static GameObject FishPrefab(Transform prefabs, int index)
    {
        GameObject go = Obj("Fish_" + fishNames[index], prefabs, 0, 0);
        Fish fish = go.AddComponent<Fish>();
        // The prefab built from name index i gets the enum value i + 1, so index 0 is cast to 1.
        fish.fishType = (Fish.SceneFishType)(index + 1);
        fish.animation = Skeleton(go, "swim");
        fish.rigidBody = go.AddComponent<Rigidbody2D>();
        Box(go, 0.5f, 0.3f);
        fish.star = Obj("Star", go.transform, 0, 0, false);
        fish.starSprite = Sprite(fish.star);
        // With borders (2.25, 4), the fish swim between y -2 and 0.5, the same band SpawnSecondary
        // draws spots from. Their horizontal range of ±1.1 reaches 2.475, past the 2.25 screen
        // edge.
        Movement(fish, -0.5f, 0.125f, -1.1f, 1.1f, 0.05f, 0.15f, 0.3f, 0.6f, 2);
        fish.speedPerLevelMultiplier = 20;
        return go;
    }

    private static GameObject SecondaryPrefab(Transform prefabs, SecondaryFishes.SceneSecondaryFishType type)
    {
        GameObject go = Obj(type.ToString(), prefabs, 0, 0);
        SecondaryFishes secondary = go.AddComponent<SecondaryFishes>();
        secondary.secondaryFishType = type;
        secondary.animation = Skeleton(go, "swim");
        secondary.rigidBody = go.AddComponent<Rigidbody2D>();
        Box(go, 0.5f, 0.35f);
        // Secondary creatures keep the fish band vertically, but their horizontal range is only ±1
        // of borders.x.
        Movement(secondary, -0.5f, 0.125f, -1, 1, 0.05f, 0.1f, 0.2f, 0.4f, 3);
        secondary.speedPerLevelMultiplier = 20;
        return go;
    }

    private static GameObject MenuFishPrefab(string name, Transform prefabs)
    {
        GameObject go = Obj(name, prefabs, 0, 0);
        MainMenuFish fish = go.AddComponent<MainMenuFish>();
        fish.animation = Skeleton(go, "swim");
        // Menu fish stay between y -2.5 and -1.5 for borders.y = 4.
        Movement(fish, -0.625f, -0.375f, -1, 1, 0.05f, 0.1f, 0.3f, 0.6f, 2);
        return go;
    }
}
