/*
 * Persistent controller that switches the game between the main menu, level select and a running
 * level. Awake keeps the first instance across scene loads and destroys any later copy. Start
 * initialises the fader, camera swipe, borders and audio helpers, loads or creates the saved
 * progress string and opens the main menu. Each load method sets the static uiState first and then
 * calls setWindow, setBackground and setUI, which disable every object in their group and enable
 * only those matching uiState. Much shared state lives in static fields that other scripts read
 * and write directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

public class GameState : MonoBehaviour
{
    public enum UIStates
    {
        MainMenu,
        SelectLevel,
        Game,
        Pause,
        Lose,
        Win,
        NextLevel,
        Replay
    }

    public enum PlayerStates
    {
        BBear,
        LBear
    }
    
    public static GameState gameState;
    public static UIStates uiState;
    public static PlayerStates playerState;
    /// <summary>
    /// Saved progress, read by setLevelNumber as fixed three-digit fields: characters 1-3 and 4-6
    /// for BBear, 8-10 and 11-13 for LBear.
    /// </summary>
    public static string gameData = string.Empty;
    
    [Header("Background controller")]
    public GameObject backgroundObj;
    public GameObject backMainMenu;
    public GameObject backSelectLevel;
    public Transform bgPicture;
    public GameObject backGame;

    [Header("MenuWindow")]
    public GameObject mainMenuObj;
    public GameObject mainMenuBBear;
    public GameObject mainMenuLbear;
    public GameObject mainMenuSoundOn;
    public GameObject mainMenuSoundOff;
    public GameObject selectLevelObj;
    public GameObject selectLevelBBear;
    public GameObject selectLevelLBear;

    [Header("GameWindow")]
    public GameObject GameObj;
    public GameObject gameBBear;
    public GameObject gameLBear;
    public GameObject gameRope;
    public GameObject gameHook;

    [Header("Interfaces")]
    public GameObject UIObj;
    public GameObject uiMainMenu;
    public GameObject uiGame;
    public GameObject uiSelectLevel;
    public GameObject uiPauseMenu;
    public GameObject uiLevelEnd;
    public GameObject uiNextLevel;
    public GameObject uiReplay;
    public GameObject uiBBear;
    public GameObject uiLBear;

    public GameObject uiProgressBar;

    public GameObject uiStar;
    public GameObject uiFishLine;
    public GameObject uiProgressLine;

    public GameObject uiTimeBar;
    
    [Header("GameParameters")]
    public static int currentLevel;
    public static int maxLevel;
    public static float gameTime;
    public static float maxGameTime;
    public static bool isRunningTime;
    public static int fishesCurrent;
    public static int fishesMax;
    /// <summary>
    /// Cleared to request one progress bar redraw from GameProgressBar, which sets it back to true.
    /// </summary>
    public static bool isCounterUpdated = true;
    [SerializeField]
    public static int activeFishes;
    
    [Header("FishesPool")]
    public GameObject fishesPoolPref;
    
    /// <summary>
    /// Set to false in the Game state and to true in Lose and Win; the Pause branch of setUI leaves
    /// it unchanged.
    /// </summary>
    public static bool isPaused;

    [SerializeField]
    private C_Fader mc_fader;

    [SerializeField]
    private CameraSwipe mc_cameraSwipe;

    [SerializeField]
    private WorldBorders mc_worldBorders;

    [SerializeField]
    private C_Audio mc_audio;

    /// <summary>
    /// Shared click lock: button handlers set it, and every load method and setUI clear it, so one
    /// click cannot start two actions.
    /// </summary>
    public static bool isAnyButtonPressed;

    private void Awake() {
        if(gameState == null)
        {
            DontDestroyOnLoad(gameObject);
            gameState = this;
        }
        else if(gameState != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        mc_fader.f_Init();
        mc_cameraSwipe.f_Init();
        mc_worldBorders.f_Init();
        mc_audio.f_Init();
        // Aligns the level select background's x with the left edge of the screen in world space,
        // keeping its y and z.
        backSelectLevel.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x, backSelectLevel.transform.position.y, backSelectLevel.transform.position.z);
        
        if(PlayerPrefs.HasKey("gameData"))
        { 
            gameData = PlayerPrefs.GetString("gameData");
        }
        else
        {
            // On first run a default string is written and saved at once, so setLevelNumber always
            // has fields to parse.
            PlayerPrefs.SetString("gameData", "b001001l001001s1");
            PlayerPrefs.Save();
            gameData = PlayerPrefs.GetString("gameData");
        }

        
        loadMainMenu();
    }

    public void loadMainMenu()
    {
        uiState = UIStates.MainMenu;
        MainMenuBears.isSelected = false;
        setWindow();
        setBackground();
        setUI();
        C_Audio.f_PlayMusic1();
        isAnyButtonPressed = false;
    }

    public void loadSelectLevel()
    {
        uiState = UIStates.SelectLevel;
        // Must run before the screen is shown so currentLevel and maxLevel match the chosen bear.
        // Clearing sounds lets InteractableObjects' music ducking start from zero.
        setLevelNumber();
        SelectLevelStars.isLevelUpdated = true;
        setWindow();
        setBackground();
        setUI();
        C_Audio.f_PlayMusic1();
        C_Audio.f_Music1Volume(1f, false, true);
        isAnyButtonPressed = false;
        InteractableObjects.sounds.Clear();
    }

    public void loadLevel()
    {
        uiState = UIStates.Game;
        setWindow();
        setBackground();
        // Runs after setWindow has activated GameObj, the pool's new parent.
        instantiateFishesPool();
        setUI();
        setLevelParameters();
        gameTime = 0;
        C_Audio.f_PlayMusic2();
        isAnyButtonPressed = false;
        InteractableObjects.sounds.Clear();
    }

    private void setWindow()
    {
        mainMenuObj.SetActive(false);
        selectLevelObj.SetActive(false);
        GameObj.SetActive(false);

        switch (uiState)
        {
            case UIStates.MainMenu:
                mainMenuObj.SetActive(true);
            break;

            case UIStates.SelectLevel:
                selectLevelObj.SetActive(true);
                switch (playerState)
                {
                    case PlayerStates.BBear:
                        selectLevelBBear.SetActive(true);
                        selectLevelLBear.SetActive(false);
                    break;

                    case PlayerStates.LBear:
                        selectLevelBBear.SetActive(false);
                        selectLevelLBear.SetActive(true);
                    break;
                }
            break;
            
            case UIStates.Game:
                GameObj.SetActive(true);
            break;
        }
    }

    /// <summary>
    /// fishesMax rises by one every three levels through integer division: levels 0-2 need 7, level
    /// 5 needs 8 and level 20 needs 13. maxGameTime is 70 below level 20 and 110 from level 20 on.
    /// Clearing isCounterUpdated makes the bar draw empty once.
    /// </summary>
    private void setLevelParameters()
    {
        switch (playerState)
        {
            case PlayerStates.BBear:
                gameBBear.SetActive(true);
                gameLBear.SetActive(false);
            break;

            case PlayerStates.LBear:
                gameLBear.SetActive(true);
                gameBBear.SetActive(false);
            break;
        }
        fishesCurrent = 0;
        fishesMax = 7 + currentLevel / 3;
        if(currentLevel < 20)
        {
            maxGameTime = 70;
        }else if(currentLevel >= 20)
        {
            maxGameTime = 110;
        }
        isCounterUpdated = false;
        activeFishes = 0;
    }

    private void setBackground()
    {
        backMainMenu.SetActive(false);
        backSelectLevel.SetActive(false);
        backGame.SetActive(false);

        switch (uiState)
        {
            case UIStates.MainMenu:
                backMainMenu.SetActive(true);
            break;
            
            case UIStates.SelectLevel:
                backSelectLevel.SetActive(true);
            break;

            case UIStates.Game:
                backGame.SetActive(true);
            break;
        }
    }

    /// <summary>
    /// Destroys any existing object named FishesPool, then instantiates a fresh pool under GameObj
    /// with that name so the next load finds it. Destroy takes effect at the end of the frame, so
    /// the old pool still exists briefly alongside the new one.
    /// </summary>
    private void instantiateFishesPool()
    {
        if(GameObject.Find("FishesPool"))
        {
            Destroy(GameObject.Find("FishesPool"),0);
        }
        GameObject fishesPool = Instantiate(fishesPoolPref, Vector3.zero, Quaternion.identity);
        fishesPool.transform.SetParent(GameObj.transform);
        fishesPool.name = "FishesPool";
    }

    public void setUI()
    {
        uiMainMenu.SetActive(false);
        uiSelectLevel.SetActive(false);
        uiGame.SetActive(false);
        uiLevelEnd.SetActive(false);
        uiLBear.SetActive(false);
        uiBBear.SetActive(false);
        uiPauseMenu.SetActive(false);
        uiTimeBar.SetActive(false);
        uiProgressBar.SetActive(false);

        switch (uiState)
        {
            case UIStates.MainMenu:
                uiMainMenu.SetActive(true);
                // The sound icons follow AudioListener.volume: any positive volume shows "on", and
                // exactly 0 shows "off".
                if(AudioListener.volume > 0)
                {
                    mainMenuSoundOff.SetActive(false);
                    mainMenuSoundOn.SetActive(true);
                }
                else if(AudioListener.volume == 0)
                {
                    mainMenuSoundOff.SetActive(true);
                    mainMenuSoundOn.SetActive(false);
                }
            break;
            
            case UIStates.SelectLevel:
                uiSelectLevel.SetActive(true);
            break;

            case UIStates.Game:
                isPaused = false;
                uiGame.SetActive(true);
                uiTimeBar.SetActive(true);
                uiProgressBar.SetActive(true);
            break;

            case UIStates.Pause:
                uiGame.SetActive(true);
                uiTimeBar.SetActive(true);
                uiProgressBar.SetActive(true);
                uiPauseMenu.SetActive(true);
            break;

            // Lose and Win freeze play through isPaused, stop the timer via isRunningTime and loop
            // the chosen bear's lose or win animation over the game UI.
            case UIStates.Lose:
                isPaused = true;
                uiGame.SetActive(true);
                uiTimeBar.SetActive(true);
                uiProgressBar.SetActive(true);
                uiLevelEnd.SetActive(true);
                switch (playerState)
                {
                    case PlayerStates.BBear:
                        uiBBear.SetActive(true);
                        uiBBear.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "lose", true);
                    break;

                    case PlayerStates.LBear:
                        uiLBear.SetActive(true);
                        uiLBear.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "lose", true);
                    break;
                }
                isRunningTime = false;
            break;

            case UIStates.Win:
                isPaused = true;
                uiGame.SetActive(true);
                uiTimeBar.SetActive(true);
                uiProgressBar.SetActive(true);
                uiLevelEnd.SetActive(true);
                switch (playerState)
                {
                    case PlayerStates.BBear:
                        uiBBear.SetActive(true);
                        uiBBear.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "win", true);
                    break;

                    case PlayerStates.LBear:
                        uiLBear.SetActive(true);
                        uiLBear.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "win", true);
                    break;
                }
                isRunningTime = false;
            break;
        }
        isAnyButtonPressed = false;
    }
    
    /// <summary>
    /// Parses the selected bear's fields from gameData. With the default string, Substring(1, 3) is
    /// "001", so currentLevel becomes 1. A shorter or non-numeric string makes Substring or
    /// int.Parse throw.
    /// </summary>
    private void setLevelNumber()
    {
        switch (playerState)
        {
            case PlayerStates.BBear:
                currentLevel = int.Parse(gameData.Substring(1, 3));
                maxLevel = int.Parse(gameData.Substring(4, 3));
            break;

            case PlayerStates.LBear:
                currentLevel = int.Parse(gameData.Substring(8, 3));
                maxLevel = int.Parse(gameData.Substring(11, 3));
            break;
        }
    }

    /// <summary>
    /// Mirrors the end of FRod.hookUp: the rope gets zero length, and hook and rope are rotated
    /// back by FRod.angle before it is zeroed. The bear animation reset is skipped while
    /// Bear.bearAnimation is null.
    /// </summary>
    public void resetBearAndRod()
    {
        FRod.isHook = true;
        FRod.fishType = 0;
        Bear.bearState = Bear.bearStates.Waiting;
        FRod.rodState = FRod.FRodStates.Waiting;
        if(Bear.bearAnimation != null)
        {
            Bear.bearAnimation.skeleton.SetToSetupPose();
            Bear.bearAnimation.state.SetAnimation(0, "idle", true);
        }
        gameRope.transform.localScale = new Vector3(1, 0, 0);
        gameRope.transform.Rotate(0, 0, -FRod.angle);
        gameHook.transform.Rotate(0, 0, -FRod.angle);
        FRod.angle = 0;
        FRod.hasFish = false;
    }
}
