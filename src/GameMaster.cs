/*
 * Runs one ball-and-paddle level from loading to result as a scene singleton. Awake claims the
 * static instance, loads prefabs from Resources and starts Setup. Setup resets per-level state,
 * restores lives from Global, builds the paddle and first ball, instantiates the level prefab,
 * groups its bricks into kinematic columns and waits for a tap in Reading_Tap. RunBalls launches
 * waiting balls and starts GenerateRandomEffect, which drops an effect every eight seconds until
 * the shared genRandEffect counter moves on. Losing a life or a brick leads to CheckGameOver,
 * which shows the last-chance screen, records a win once per level and advances Global's chapter
 * and level, or frees brick physics when fewer than 21 bricks remain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class GameMaster : MonoBehaviour
{

    /// <summary>
    /// Panel that Test3 switches on and off.
    /// </summary>
    public GameObject
        bg_effects;

    /// <summary>
    /// Activated in Start, restarted in Setup by toggling its object while its animator is enabled,
    /// and asked to fade to scene 1 by Quit.
    /// </summary>
    public LevelCharger levelCharger;

    public GameObject
        backBG,
        btn_test1,
        btn_test2,
        btn_test3,
        btn_Lives;

    /// <summary>
    /// Singleton set in Awake; many methods read state through instance rather than this, so they
    /// expect the two to be the same object.
    /// </summary>
    public static GameMaster instance = null;

    /// <summary>
    /// levelFinished is cleared by Setup and set once the last brick is gone; paused is set by
    /// Pause, PauseInvis, LastChance and OnApplicationPause. GenerateRandomEffect spawns nothing
    /// while either flag holds.
    /// </summary>
    public bool
        levelFinished,
        paused;

    public int
        test1 = 3,
        test2 = 1;

    public float test3 = 11.5f;

    public Text 
        text_numEffect;

    /// <summary>
    /// Clamped to 1..Consts.t_e_cnt_all, so Effect_minus at 1 stays at 1. Writing numEffect
    /// directly skips the clamp.
    /// </summary>
    public int
        NumEffect
    {
        get
        {
            return numEffect;
        }
        set
        {
            numEffect = Mathf.Clamp(value, 1, Consts.t_e_cnt_all);
        }
    }

    public int
        numEffect = 1;

    /// <summary>
    /// Set true by the first tap or by Escape on the tap-to-start page, and set false when the
    /// level is won.
    /// </summary>
    public bool
        startedGame = false;

    public float
        time_btnPress;

    /// <summary>
    /// Time.time at the moment the player started the level; CheckGameOver subtracts it from
    /// Time.time to get the time bonus and the recorded level time.
    /// </summary>
    float
        time_StartGame;

    public float
        Time_StartGame
    {
        get
        {
            return time_StartGame;
        }
    }

    [Header("Списки игровых объектов")]
    public List<Ball>
        list_balls = new List<Ball> { };

    public List<Brick>
        list_bricks = new List<Brick> { };

    public List<Effect>
        list_effects = new List<Effect> { };

    public List<EffectActive>
        list_effects_active = new List<EffectActive> { };

    public List<Item_Effect>
        list_Item_Effect = new List<Item_Effect> { };

    /// <summary>
    /// Copy of Global.currentInvEffects taken by LoadCurInvToTemp at level start. CorrectValInv
    /// compares it with the live values to find how much of each effect changed during the level.
    /// </summary>
    public Dictionary<int, SecureInt>
        temp_currentInvEffects = new Dictionary<int, SecureInt> { };

    [Header("Фон")]
    public GameObject
        terrain;

    [Header("Невидимые фигуры повреждений")]
    public GameObject
        emptyCube,
        emptyTriangle,
        emptyTriangle_2,
        emptyTriangle_3,
        emptyRomb,
        emptyPyramide,
        emptySixgran;

    /// <summary>
    /// ChangeTypeBall picks mat_default, mat_fire, mat_omega, mat_electro or mat_ice by ball type.
    /// </summary>
    [Header("Параметры для шара")]
    public Material
        mat_default,
        mat_fire,
        mat_omega,
        mat_electro,
        mat_ice,
        mat_damage_easy,
        mat_damage_hard,
        mat_damage_very_hard;

    /// <summary>
    /// CreateBall instantiates one copy of each trail, each aura and the lightning shot as a child
    /// of every ball. Only the default trail and the lightning shot start active; ChangeTypeBall
    /// turns on the trail and aura that match the type.
    /// </summary>
    public GameObject
        trail_default,
        trail_fire,
        trail_omega,
        trail_electro,
        trail_ice,

        aura_fire,
        aura_omega,
        aura_electro,
        aura_ice,

        shootBall_lightning,
        shootBall_omega,
        shootBall_spiral_blue;

    /// <summary>
    /// checkForBricks is a one-shot latch. Each destroyed brick starts another CheckGameOver, and
    /// the latch keeps the win handling to one run per level until Setup clears it. destroing is
    /// set by DestroyBricks and cleared by Setup.
    /// </summary>
    [Header("Характеристики игрового процесса")]

    public bool
        invControl,
        destroing,
        checkForBricks;

    /// <summary>
    /// Backing fields for K_dmg and SpeedBall; their setters clamp and scale every assigned value.
    /// </summary>
    private float
        k_dmg = 1.0f,
        speedBall = 10.0f;

    /// <summary>
    /// Speed level, kept within 1..5 by the Speed property and mapped to a ball speed by
    /// SetCorrectSpeedBall.
    /// </summary>
    [SerializeField]
    private int
        speed = 3;

    /// <summary>
    /// Written only through SpeedPaddle, with values chosen in ChangeSpeedPaddle.
    /// </summary>
    [SerializeField]
    private float
        speedPaddle = 0.5f;

    public float
        posSide_Left = 1.7f,
        posSide_Right = 18.4f;

    /// <summary>
    /// Generation counter for GenerateRandomEffect. Each increment makes any running generator loop
    /// exit at its next check, so raising it stops effect drops. new_genRandEffect is true only for
    /// the frame in which a drop is attempted.
    /// </summary>
    public int 
        genRandEffect;
    public bool new_genRandEffect;

    /// <summary>
    /// Both are reset by Setup. cnt_breakingBricks is added into Global.cnt_breakingBricks on a win
    /// or a game over.
    /// </summary>
    public int 
        pageTutorial,
        cnt_breakingBricks;

    /// <summary>
    /// Filled from Global.currentLives in Setup. AddLife caps it at 99, and SetupPaddle only spawns
    /// a ball while it is above zero.
    /// </summary>
    public SecureInt 
        lives = new SecureInt();

    /// <summary>
    /// Replaced with a fresh zero in each Setup and added into Global.currentScores when the level
    /// is won.
    /// </summary>
    [SerializeField]
    public SecureInt
        score = new SecureInt();

    /// <summary>
    /// monet collects the coins of the current level and is added to Global.money on a win or a
    /// game over.
    /// </summary>
    public SecureInt
        combo = new SecureInt(),
        monet = new SecureInt();

    /// <summary>
    /// Clamped to 0.5..2. ChangeK_dmg doubles or halves it, so from 1 one step reaches a bound and
    /// further steps in that direction have no effect.
    /// </summary>
    public float
        K_dmg
    {
        get
        {
            return k_dmg;
        }
        set
        {
            k_dmg = Mathf.Clamp(value, 0.5f, 2.0f);
        }
    }

    public float
        SpeedBall
    {
        get
        {
            return speedBall;
        }
        set
        {
            // The input is scaled by Global.GetKoef_BallSpeed and clamped to 5.5..21. The result
            // is then multiplied by 1 for one-touch control or difficulty 2, and by 0.8 otherwise.
            // Example: value 10, factor 1, joystick control on difficulty 0 gives 10 * 0.8 = 8.
            // Because the 0.8 comes after the clamp, the stored speed can drop to 5.5 * 0.8 = 4.4.
            speedBall = Mathf.Clamp(value* Global.GetKoef_BallSpeed(), 5.5f, 21f)* ((Global.typeControl == (int)Consts.ControlPaddle.one_touch)? 1 : ((Global.currentDifficult == 2)? 1 : 0.8f));
        }
    }

    public int
        Speed
    {
        get
        {
            return speed;
        }
        set
        {
            // The clamp runs before SetCorrectSpeedBall, so every change of Speed also recomputes
            // SpeedBall from the speed table.
            speed = Mathf.Clamp(value, 1, 5);
            SetCorrectSpeedBall(Speed);
        }
    }

    public float
        SpeedPaddle
    {
        get
        {
            return speedPaddle;
        }
        set
        {
            speedPaddle = value;
        }
    }

    /// <summary>
    /// Created once in Setup when null and kept across levels; the paddle is a child of paddleMove
    /// and is linked back through paddleMove.p.
    /// </summary>
    public PaddleMove paddleMove;
    public Paddle paddle;

    /// <summary>
    /// Position that SetupPaddle returns paddleMove to on every respawn.
    /// </summary>
    public Vector3
        defaultPlayerPos = new Vector3(10f, 0, 0.3f);

    /// <summary>
    /// Highest combo of the current level. AddCombo raises it, Setup resets it, and a level win
    /// copies it to Global.currentMaxCombo.
    /// </summary>
    SecureInt
        maxCombo;

    public bool
        magnet;

    public InfoUI
        infoUI;

    [Header("Префабы игровых элементов")]
    public GameObject
        prefabBricks,
        prefabPaddleMove,
        prefabPaddle,
        prefabBall;

    /// <summary>
    /// Names of assets rather than loaded objects; Awake fills them in.
    /// </summary>
    public string
        s_effectPrefab,
        s_effectActivePrefab;

    public GameObject
        particle_SparksFromPaddle,
        particle_Death,
        particle_Pistol,
        particle_Automatic,
        particle_Rocket,
        particle_PlasmaGun,
        explosion_fire;

        public string
        s_explosion_fire,
        s_explosion_balls,
        s_explosion_ice_brick,
        s_explosion_plasma_brick;

    public Image img;
    public Sprite spr;

    void Start() {
        // Makes sure the level transition object is active before Setup starts toggling it.
        levelCharger.gameObject.SetActive(true);

    }

    void Update() {

        // checkPressBtnBack is false while Setup runs and becomes true at its end, so Escape is
        // ignored during loading.
        if (checkPressBtnBack) {
            GetKeyCode();
        }
    }

    private void GetKeyCode() {
        // GetKey stays true while Escape is held. Comparing against Global.TimePressActivePage and
        // Consts.timePressBtnBack keeps a held key from toggling pause every frame; each handled
        // press stores the current time.
        if (Input.GetKey(KeyCode.Escape) && Time.time - Global.TimePressActivePage > Consts.timePressBtnBack) {
            switch (Global.numActivePage) {
                case Consts.ActivePage.GamePlaying:
                    Global.TimePressActivePage = Time.time;
                    // During play, Escape toggles pause the same way the pause button does.
                    Pause();
                    break;
                case Consts.ActivePage.GameTapToStart:
                    Global.TimePressActivePage = Time.time;
                    // On the tap-to-start page, Escape starts the level the same way a tap in
                    // Reading_Tap does, including the first tutorial page.
                    startedGame = true;
                    time_StartGame = Time.time;
                    infoUI.Hide_ShowStartLevel();
                    if (Global.tutor) {
                        infoUI.ShowTutorial(1);
                    }
                    break;
                default:
                    break;
            }
        }
    }
  
    void OnApplicationPause(bool pause) {
        // Only reacts when the app goes to the background during an unpaused, unfinished level. It
        // freezes time and shows the pause overlay. Coming back does nothing here, so the player
        // resumes through Pause.
        if (pause && !instance.paused && !instance.levelFinished) {
            Time.timeScale = 0f;
            paused = true;
            if (AudioMaster.instance) { AudioMaster.instance.PauseMusic(); }
            Global.numActivePage = Consts.ActivePage.Pause;
            infoUI.SetVisiblePause_BG(paused);
        }
    }

    // AWAKE // AWAKE // AWAKE // AWAKE // AWAKE // AWAKE // 
    // AWAKE // AWAKE // AWAKE // AWAKE // AWAKE // AWAKE // 

    void Awake () {
        // Keeps the first GameMaster as instance and destroys the game object of any later copy.
        if(instance == null) {
            instance = this;
        }
        else if(instance != this) {
            Destroy(gameObject);
        }

        // The scene needs an object named TerrainNew with a child Plane; otherwise the chained
        // lookup throws a null reference. LoadMaterialTerrain paints this plane.
        terrain = GameObject.Find("TerrainNew").transform.Find("Plane").gameObject;

        // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS //
        // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS // LOAD PREFABS //

        prefabBall = Resources.Load("Ball") as GameObject;
        // Resources.Load with "as GameObject" yields null for a missing path, and the failure only
        // shows later when Instantiate or Create_GO receives that null.
        prefabPaddleMove = Resources.Load("paddleMove") as GameObject;
        prefabPaddle = Resources.Load("Paddle") as GameObject;

        // Only the names of these prefabs are kept, not loaded objects.
        s_effectPrefab = "Effect_go";
        s_effectActivePrefab = "Effect_active_ui";

        particle_SparksFromPaddle = Resources.Load("SparksFromPaddle") as GameObject;
        particle_Death = Resources.Load("DeathPaddle") as GameObject;
        particle_Pistol = Resources.Load("particle_Pistol") as GameObject;
        particle_Automatic = Resources.Load("particle_Automatic") as GameObject;
        particle_Rocket = Resources.Load("particle_Rocket") as GameObject;
        particle_PlasmaGun = Resources.Load("particle_PlasmaGun") as GameObject;

        emptyCube = Resources.Load("EmptyCube") as GameObject;
        emptyTriangle = Resources.Load("EmptyTriangle") as GameObject;
        emptyTriangle_2 = Resources.Load("EmptyTriangle_2") as GameObject;
        emptyTriangle_3 = Resources.Load("EmptyTriangle_3") as GameObject;
        emptyRomb = Resources.Load("EmptyRomb") as GameObject;
        emptyPyramide = Resources.Load("EmptyPyramide") as GameObject;
        emptySixgran = Resources.Load("EmptySixgran") as GameObject;

        trail_default = Resources.Load("trail_default") as GameObject;
        trail_fire = Resources.Load("trail_fire") as GameObject;
        trail_omega = Resources.Load("trail_omega") as GameObject;
        trail_electro = Resources.Load("trail_electro") as GameObject;
        trail_ice = Resources.Load("trail_ice") as GameObject;
        aura_fire = Resources.Load("aura_fire") as GameObject;
        aura_omega = Resources.Load("aura_omega") as GameObject;
        aura_electro = Resources.Load("aura_electro") as GameObject;
        aura_ice = Resources.Load("aura_ice") as GameObject;

        shootBall_lightning = Resources.Load("shootBall_lightning") as GameObject;
        shootBall_omega = Resources.Load("shootBall_omega") as GameObject;
        shootBall_spiral_blue = Resources.Load("shootBall_spiral_blue") as GameObject;

        // The fire explosion is kept both as a loaded prefab and, a line below, as a name.
        explosion_fire = Resources.Load("explosion_fire") as GameObject;
        s_explosion_fire = "explosion_fire";
        s_explosion_balls = "explosion_balls";
        s_explosion_ice_brick = "explosion_ice_brick";
        s_explosion_plasma_brick = "explosion_plasma_brick";

        // Setup is a coroutine because it waits on frames and timed delays between steps;
        // ResetLevel is the other place that starts it.
        StartCoroutine(Setup());

    }

    IEnumerator Reading_Tap() {
        // Runs each frame while the main start text is visible. It stops when that text is hidden
        // or when readingTapBreak is set, and the flag is only checked after the yield.
        while (infoUI.txt_Main.gameObject.activeSelf) {

            // During the first-run screen, taps are ignored here so they cannot start the level
            // behind it.
            if (Global.firstRun == false) {
                if (
                    Input.touchCount > 0 ||

                    Input.GetMouseButton(0) ||
                    Input.GetMouseButtonDown(0) ||
                    Input.GetMouseButtonUp(0) ||

                    Input.GetMouseButton(1) ||
                    Input.GetMouseButtonDown(1) ||
                    Input.GetMouseButtonUp(1)

                    ) {
                    startedGame = true;
                    time_StartGame = Time.time;
                    infoUI.Hide_ShowStartLevel();
                    if (Global.tutor) {
                        infoUI.ShowTutorial(1);
                    }
                }
            }

            yield return null;

            if (readingTapBreak) {
                yield break;
            }
        }
    }

    /// <summary>
    /// Setup waits on this before the one-second pause and before lifting the black screen.
    /// </summary>
    public IEnumerator StartGame()
    {

        yield return StartCoroutine(AdditingToPoll());
    }

    public IEnumerator Setup()
    {

        // Blocks Escape handling in Update until the end of Setup.
        checkPressBtnBack = false;

        destroing = false;
        cnt_breakingBricks = 0;
        pageTutorial = 0;

        // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // 
        // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // SETUP LEVEL // 

        if (levelCharger.animator.enabled) {
            // When the animator already ran in an earlier Setup, the object is switched off and on
            // across two frames so it starts again; Setup enables the animator further down.
            levelCharger.gameObject.SetActive(false);
            yield return null;
            levelCharger.gameObject.SetActive(true);
            yield return null;
        }


        // The black screen hides the level while it is built and is lifted only after StartGame
        // and the one-second wait.
        infoUI.ShowBlackScreen(true);
        infoUI.ShowStartLevel(string.Empty, string.Empty);
        infoUI.btn_pause.gameObject.SetActive(true);

        levelFinished = false;
        paused = false;

        score = new SecureInt(0);
        infoUI.Score(score.GetValue());

        Global.MyLog("1");

        // Lives are set only on the first level of a chapter. A new game gets the difficulty
        // default; a continued game is raised to that default but keeps a higher count. Example:
        // on difficulty 2 the default is 5, so 3 lives become 5 and 8 lives stay 8.
        if (Global.currentNumLevel == 1) {
            if (!Global.continueGame)
            {
                Global.currentLives.SetValue(GetLivesByDifficult());
            }
            else
            {
                int lives_by_difficult = GetLivesByDifficult();
                if (Global.currentLives.GetValue() < lives_by_difficult)
                {
                    Global.currentLives.SetValue(lives_by_difficult);
                }
            }

            // Chapter time and max combo start from zero on level 1 only, so later levels keep
            // adding to the chapter totals.
            Global.currentTime.SetValue(0f);

            Global.currentMaxCombo.SetValue(0);
        }

        // The continue flag applies to one Setup only.
        Global.continueGame = false;

        Global.MyLog("2");

        // Lives carried in Global are copied into this level's counter and shown.
        lives.SetValue(Global.currentLives.GetValue());
        infoUI.Lives(lives.GetValue());
        combo = new SecureInt(0);
        SetCombo(0);
        maxCombo = new SecureInt(0);
        monet = new SecureInt(0);

        Global.MyLog("4");

        if (paddleMove == null)
        {
            paddleMove = Instantiate(prefabPaddleMove).GetComponent<PaddleMove>();
        }
        if(paddle == null)
        {
            // The paddle is placed at the origin of paddleMove so moving paddleMove moves the
            // paddle.
            paddle = Instantiate(prefabPaddle, paddleMove.transform).GetComponent<Paddle>();
            paddle.transform.localPosition = new Vector3(0.0f, 0.0f);
            paddleMove.p = paddle;
        }

        // Places the paddle, clears old balls and spawns a ball on the paddle if lives remain.
        yield return StartCoroutine(SetupPaddle());

        // Bricks of the previous level are destroyed and the list emptied before the new level
        // prefab adds its own.
        DestroyAllBricks();

        Global.MyLog("5");
        // Chapters 1..Consts.cntChapters load normally; chapter 0 level 1 is the tutorial. Any
        // other pair, such as the chapter -1 set after the last chapter is won, ends in Quit.
        if (Global.currentNumLevel > 0 && Global.currentNumChapter > 0 && Global.currentNumChapter <= Consts.cntChapters) {
            Global.MyLog("51");
            LoadLevel(Global.currentNumLevel);
            infoUI.ShowStartLevel(Global.currentNumChapter, Global.currentNumLevel);
            Global.MyLog("52");
        } else if (Global.currentNumChapter == 0 && Global.currentNumLevel == 1) {
            Global.MyLog("53");
            LoadLevel(Global.currentNumLevel);
            infoUI.ShowTutorialLevel();
            Global.MyLog("54");
        } else {
            Quit();
        }

        Global.MyLog("6");
        // Must run after LoadLevel, because it sorts and re-parents the bricks the new level
        // prefab has placed in list_bricks.
        yield return StartCoroutine(SettingBricks());
        LoadMaterialTerrain();

        // RESET INVISION // RESET INVISION // RESET INVISION // RESET INVISION // RESET INVISION // 
        // RESET INVISION // RESET INVISION // RESET INVISION // RESET INVISION // RESET INVISION // 

        Global.MyLog("7");

        invControl = false;
        checkForBricks = false;

        // Raising the counter makes any effect generator left from the previous level exit at its
        // next check.
        genRandEffect++;

        StopCoroutine(GenerateRandomEffect());

        // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE 
        // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE // REMOVE GARBAGE  

        Global.MyLog("8");

        // Runs after SettingBricks, which moved the bricks under the Columns_Bricks object, so
        // destroying GameMaster's children removes the instantiated level container while those
        // moved bricks remain.
        DestroyGarbage();

        // Reapplies joystick visibility and the paddle speed for the stored control type.
        ChangeTypeControl(Global.typeControl);

        SetCorrectSpeedBall(3);

        Global.MyLog("9");

        yield return null;
        yield return StartCoroutine(StartGame());
        yield return StartCoroutine(Global.Wait(1));

        Global.MyLog("3");

        // The inventory snapshot is taken once the level is ready, before play can use effects.
        LoadCurInvToTemp();

        infoUI.ShowBlackScreen(false);

        Global.MyLog("10");

        levelCharger.animator.enabled = true;


        // The music list is reloaded only when it is empty or belongs to another chapter.
        if (AudioMaster.instance) {

            if (AudioMaster.instance.list_music.Count < 1 || Global.lastLoadedMusicChapter != Global.currentNumChapter) {
                AudioMaster.instance.LoadListMusic(Global.currentNumChapter);
                Global.lastLoadedMusicChapter = Global.currentNumChapter;
            }

            AudioMaster.instance.PlayRandomMusic();
        }

        // Clears a leftover time scale of 0 from pause or the last-chance screen.
        Time.timeScale = 1f;

        Global.MyLog("11");

        if (Global.firstRun) {

            // Makes a still-running Reading_Tap stop, and waits until the first-run panel is
            // closed before the level can be started.
            readingTapBreak = true;

            infoUI.ShowFirstRun(true);

            while(infoUI.firstRun.activeSelf) {
                yield return StartCoroutine(Global.Wait(0.5f));
                yield return null;
            }
        }

        // Cleared before the new Reading_Tap starts, or that loop would exit after its first
        // frame.
        readingTapBreak = false;

        Global.MyLog("12");
        ChangeScreenListEffect(Global.screenListEffect);

        yield return StartCoroutine(Global.Wait(0.5f));

        // From here a tap or Escape starts the level, and Escape handling in Update is switched on
        // again.
        StartCoroutine(Reading_Tap());

        Global.numActivePage = Consts.ActivePage.GameTapToStart;

        checkPressBtnBack = true;
    }

    bool checkPressBtnBack = false, readingTapBreak;

    public void LoadMaterialTerrain() {
        // The chapter material is applied first and a level-specific one overrides it. Example:
        // chapter 2 level 3 tries MaterialTerrain/Chapter_2, then
        // MaterialTerrain/Chapter_2_level_3. When neither exists, the terrain keeps its current
        // material.
        Material mat_terrain = Resources.Load("MaterialTerrain/Chapter_" + Global.currentNumChapter) as Material;
        if(mat_terrain != null) {
            terrain.GetComponent<MeshRenderer>().material = mat_terrain;
        }

        Material mat_terrain_new_level = Resources.Load("MaterialTerrain/Chapter_" + Global.currentNumChapter + "_level_" + Global.currentNumLevel) as Material;
        if (mat_terrain_new_level != null) {
            terrain.GetComponent<MeshRenderer>().material = mat_terrain_new_level;
        }
    }

    public void DestroyGarbage() {
        // Deletes every child of GameMaster, including level prefabs that LoadLevel attached here.
        foreach (Transform child in gameObject.transform) {
            Destroy(child.gameObject);
        }
    }

    public void ResetLevel() {
        // Time is restored first because Setup's timed waits start right away. StopAllCoroutines
        // ends Reading_Tap, effect generators and pending CheckGameOver runs from the old level.
        Time.timeScale = 1f;

        EffectMaster.instance.ToDestroyAll_ActiveEffects(0);
        EffectMaster.instance.ToDestroyAll_Effects(0);
        StopAllCoroutines();
        infoUI.SetVisiblePause_BG(false);
        StartCoroutine(Setup());
    }

    public void RestartChapter() {
        // Restarts the chapter at once, with no delay.
        StartCoroutine(RestartChapter(0));
    }

    public IEnumerator RestartChapter(float time_wait) {
        if (time_wait > 0) {
            yield return StartCoroutine(Global.Wait(time_wait));
        }

        // Setup sees level 1 and resets the chapter's lives, time and combo.
        Global.currentNumLevel = 1;
        ResetLevel();

        yield return null;
    }

    public void LoadLevel(int num) {
        // Level 1 clears the chapter's score and time. A number above 5 rolls over to level 1 of
        // the next chapter; for example, chapter 2 level 6 becomes chapter 3 level 1. The prefab
        // path becomes Levels/Chapter_3_level_1, and a missing prefab leads to Quit.
        Global.currentNumLevel = num;

        if (Global.currentNumLevel == 1) {
            Global.currentScores = new SecureInt(0);
            Global.currentTime = new SecureFloat(0f);
        }

        if (Global.currentNumLevel > 5) {
            Global.currentNumChapter++;
            Global.currentNumLevel = 1;
        }

        string str_Resources_Levels_Chapter = "Levels/" + "Chapter_" + Global.currentNumChapter + "_level_" + Global.currentNumLevel;

        GameObject _loadedLevel = Resources.Load(str_Resources_Levels_Chapter) as GameObject;

        if (_loadedLevel != null) {
            GameObject lvl = Instantiate(_loadedLevel);
             // Parented under GameMaster so DestroyGarbage can remove the level container later.
             lvl.transform.parent = transform;
        }
        else {
            Quit();
        }
    }

    public void NextLevel() {
        // Setup reads the level number that CheckGameOver already advanced, so a full reset is all
        // that is needed here.
        ResetLevel();
    }

    // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // 
    // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // SETUP PADDLE // 

    public IEnumerator SetupPaddle(float time_wait) {
        // The delay is used after losing a life so the death effect plays before the respawn.
        if (time_wait > 0) {
            yield return StartCoroutine(Global.Wait(time_wait));
        }

        yield return StartCoroutine(SetupPaddle());

    }

    IEnumerator SetupPaddle() {
        // Every respawn returns the paddle to the default position and scale and removes all
        // balls.
        paddleMove.transform.position = instance.defaultPlayerPos;

        DestroyAllBalls();

        paddle.transform.localScale = new Vector3(1f, 1f, 1f);

        // With no lives left, the paddle stays hidden (LoseLife hid it) and no ball is created.
        if (lives.GetValue() > 0) {
            paddle.gameObject.SetActive(true);
            paddle.Size = 3;
            CreateBall(paddle.transform, paddle.ballPos);
        }

        SetCorrectSpeedBall(3);
        yield return null;
    }

    public void LoadCurInvToTemp() {
        Global.MyLog("LoadCurInvToTemp");

        // A new dictionary is built and each value is wrapped in a new SecureInt, so later changes
        // to Global.currentInvEffects entries do not change the snapshot.
        temp_currentInvEffects = new Dictionary<int, SecureInt> { };

        Global.MyLog("Global.currentInvEffects.Count = " + Global.currentInvEffects.Count);

        foreach (int item in Global.currentInvEffects.Keys) {
            Global.MyLog("item = " + item);
            temp_currentInvEffects.Add(item, new SecureInt(Global.currentInvEffects[item].GetValue()));
        }

        LoadSpriteChoosedEffects();

        Global.MyLog("LoadCurInvToTemp finish");
    }

    public void LoadSpriteChoosedEffects() {

        Global.MyLog("LoadSpriteChoosedEffects 1");

        // Every slot is cleared with LoadEffect(0) first, then filled in dictionary order from
        // slot 0. list_Item_Effect must hold at least as many slots as there are snapshot keys.
        foreach (Item_Effect item in list_Item_Effect) {
            Global.MyLog("item.LoadEffect(0)");
            item.LoadEffect(0);
        }

        Global.MyLog("LoadSpriteChoosedEffects 2");
        int n = 0;
        foreach (int item in temp_currentInvEffects.Keys) {
            Global.MyLog("item = " + item);
            list_Item_Effect[n].LoadEffect(item, temp_currentInvEffects[item].GetValue());
            n++;
        }

        Global.MyLog("LoadSpriteChoosedEffects 3");
    }

    // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS 
    // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS // DESTROY BRICKS 

    public void DestroyAllBalls () {
        // Destroy is deferred to the end of the frame, so the objects still exist when the list is
        // cleared.
        foreach (var item in list_balls) {
            Destroy(item.gameObject);
        }
        list_balls.Clear();
    }

    public void DestroyAllBricks () {
        // Only bricks in list_bricks are destroyed; the list is emptied so a new level starts with
        // no stale entries.
        foreach (var item in list_bricks) {
            Destroy(item.gameObject);
        }
        list_bricks.Clear();
    }

    // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS 
    // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS // SETTING BRICKS 

    public IEnumerator SettingBricks() {
        // Reuses an existing Columns_Bricks root or makes one. The 0.2 second wait gives the new
        // level's bricks time to register before they are sorted.
        GameObject parentBricks = GameObject.Find("Columns_Bricks");

        if (parentBricks == null) {
            parentBricks = new GameObject();
        }

        parentBricks.name = "Columns_Bricks";

        yield return StartCoroutine(Global.Wait(0.2f));

        // Bricks are ordered by truncated x, then z, then y, so bricks of one column come together
        // from bottom to top.
        var targets = from s in instance.list_bricks
                      let o = s.transform
                      orderby (int)o.transform.position.x,
                      (int)o.transform.position.z,
                      (int)o.transform.position.y
                      select o;


        foreach (Transform o in targets) {
            // A brick whose parent is another brick stays with that brick. Every other brick goes
            // under a pooled empty named by its truncated x and z; a brick at (3.7, 0.5, 12.2)
            // uses column_bricks_3_12.
            if (!o.transform.parent.GetComponent<Brick>()) {

                GameObject empty_GO = PoolManager.instance.GetObject_Empty("column_bricks_" + (int)o.position.x + "_" + (int)o.position.z);
                o.transform.parent = empty_GO.transform;
                empty_GO.transform.parent = parentBricks.transform;
            }

            // All bricks start kinematic so they do not fall until EnableRigibodyBricks frees
            // them.
            o.GetComponent<Rigidbody>().isKinematic = true;
        }

        yield return null;
    }

    public IEnumerator EnableRigibodyBricks(Transform parent_Brick) {

        // Brick children are collected before any are detached, because changing parents during
        // the child enumeration would disturb it.
        List<Transform> list_Transform = new List<Transform> { };

        IEnumerator e = parent_Brick.GetEnumerator();
        while (e.MoveNext()) {
            Transform t = (Transform)e.Current;

            if (t.GetComponent<Brick>()) {
                t.GetComponent<Rigidbody>().isKinematic = false;

                list_Transform.Add(t);
            }
        }

        foreach (Transform t in list_Transform) {
            t.parent = null;
            // With x, z and every rotation frozen, a freed brick can only move up or down, so it
            // drops straight in its column.
            t.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX
                                                            | RigidbodyConstraints.FreezePositionZ
                                                            | RigidbodyConstraints.FreezeRotationX
                                                            | RigidbodyConstraints.FreezeRotationY
                                                            | RigidbodyConstraints.FreezeRotationZ;
        }

        yield return null;
    }

    public void EnableRigibodyBricks() {

        int numBricks = 0;

        // The index advances only when no element is removed, so the entry that slides into a
        // removed slot is still checked.
        while(numBricks < list_bricks.Count) {
            // A brick below -0.5 or above 10 on y is given zero health.
            if (list_bricks[numBricks].transform.position.y < -0.5f || list_bricks[numBricks].transform.position.y > 10f) {
                list_bricks[numBricks].Health = 0;
            }

            // Unity's overloaded bool test is false for destroyed bricks, so their entries are
            // removed here.
            if (!list_bricks[numBricks]) {
                    list_bricks.RemoveAt(numBricks);
            } else {

                // Remaining bricks become dynamic and leave their column parents.
                list_bricks[numBricks].GetComponent<Rigidbody>().isKinematic = false;
                list_bricks[numBricks].transform.parent = null;

                numBricks++;
            }

        }

    }

    public IEnumerator GenerateRandomEffect() {

        // Raising the counter first ends any older generator. The value is captured after a frame,
        // and the loop lasts only while nothing else raises it.
        genRandEffect++;
        yield return null;
        new_genRandEffect = false;
        int generation = genRandEffect;
        while(generation == genRandEffect) {
            yield return StartCoroutine(Global.Wait(8));

            // Checked again after the eight-second wait, so a generator stopped during the wait
            // drops nothing.
            if (generation != genRandEffect) {
                yield break;
            }

            if (!instance.paused && !instance.levelFinished) {

                new_genRandEffect = true;

                int 
                    type = EffectMaster.instance.Get_Random_Type_Effect(Consts.t_e_cnt_all);

                // When the rolled type is in Global.num_effects_monet, it is rolled again with 21
                // as the argument.
                if(Global.num_effects_monet.Where(w => w == type).Count() > 0) {
                    type = EffectMaster.instance.Get_Random_Type_Effect(21);
                }

            GameObject
            GO_new_effect = EffectMaster.instance.Get_Effect_GO(type);

            if (GO_new_effect != null) {
                System.Random r = new System.Random();

                    // Random.Range with ints returns 1..18; adding a 0..1 fraction and 0.1 puts x
                    // in 1.1 to below 19.1 at the far end, z 17.1, just above the floor at y 0.2.
                    GO_new_effect.transform.position = new Vector3(Random.Range(1, 19) + (float)r.NextDouble() + 0.1f, 0.2f, 17.1f);

            }

            }
            yield return null;
            new_genRandEffect = false;
        }

        yield return null;

    }

    public void CorrectValInv() {

        // The tutorial chapter leaves the inventory untouched.
        if (Global.currentNumChapter == 0) {
            return;
        }

        foreach (int item in temp_currentInvEffects.Keys) {

            // Every snapshot key must also exist in Global.currentInvEffects. Example: snapshot 5,
            // live 3 gives _result -2. The stored inventory from GetValueInvEffects rises by 2,
            // and the live value is set to 3 + 2 = 5. Negative results are clamped to zero.
            int
                    _prevTemp = temp_currentInvEffects[item].GetValue(),
                    _prevCur = Global.currentInvEffects[item].GetValue(),
                    _result = _prevCur - _prevTemp,
                    _finalInvValue = Global.GetValueInvEffects(item).GetValue() - _result;

            if (_finalInvValue < 0) {
                _finalInvValue = 0;
            }

            _prevCur -= _result;

            if (_prevCur < 0) {
                _prevCur = 0;
            }


            Global.currentInvEffects[item] = new SecureInt( _prevCur);

            Global.SetValueInvEffects(item, new SecureInt(_finalInvValue));
        }

    }

    public void ContinueGame_f() {

        StartCoroutine(ContinueGame());
    }


	public IEnumerator ContinueGame() {

        // The page is Default while continuing, so Escape does nothing until play resumes.
        Global.numActivePage = Consts.ActivePage.Default;

        infoUI.btn_pause.gameObject.SetActive(true);
        // Hides the last-chance screen and sets the time scale back to 1.
        LastChance(false);

        AddLife(1);

        yield return null;
        // A fresh check after the extra life, so bricks left below the threshold are freed again.
        StartCoroutine(CheckGameOver());

        // The paddle and a new ball return after one second, since lives are now above zero.
        yield return StartCoroutine(SetupPaddle(1));

        infoUI.ShowBlackScreen(false);

        // The old generator was stopped when lives ran out, so effect drops restart here.
        StartCoroutine(GenerateRandomEffect());

        Global.numActivePage = Consts.ActivePage.GamePlaying;

        yield return null;
    }

    public void GameOver_f() {

        // Time and pause are reset first because the last-chance screen left time frozen.
        Time.timeScale = 1f;

        paused = false;

        StartCoroutine(GameOver());
    }



    public IEnumerator GameOver() {

        infoUI.ShowGameOver_BG(true);

        // Failing in the tutorial chapter grants the Consts.ach_tutorFail achievement.
        if (Global.currentNumChapter == 0) {
            Global.GetAchievment(Consts.ach_tutorFail);
        }




        // The chapter restarts from level 1 with zero score, time, lives and max combo.
        Global.currentNumLevel = 1;

        Global.currentScores.SetValue(0);
        Global.currentTime.SetValue(0f);
        Global.currentLives.SetValue(0);
        Global.currentMaxCombo.SetValue(0);

        // Coins and broken bricks of this level are kept even after a loss, then the inventory is
        // corrected and the data saved.
        Global.money += monet;

        Global.cnt_breakingBricks += cnt_breakingBricks;

        CorrectValInv();

        Global.SaveUserData();


        Global.GetAchievmentBreakingBricks();
        Global.GetAchievmentPosBonus();
        Global.GetAchievmentNegBonus();



        yield break;
    }

    public IEnumerator CheckGameOver () {

        // The short wait lets a brick or ball destroyed this frame leave its list before the
        // counts are read.
        yield return StartCoroutine(Global.Wait(0.1f));

        // Out of lives: the pause button is hidden, the effect generator is stopped, the game runs
        // in slow motion at 0.3 for three seconds and then freezes on the last-chance screen.
        if (lives.GetValue() < 1) {
            Global.numActivePage = Consts.ActivePage.Default;
            infoUI.btn_pause.gameObject.SetActive(false);
            if (AudioMaster.instance) {
                AudioMaster.instance.StopMusic();
                AudioMaster.instance.PlaySound(AudioMaster.instance.sound_game_over);
            }

            genRandEffect++;

            StopCoroutine(GenerateRandomEffect());

            Time.timeScale = 0.3f;
            yield return StartCoroutine(Global.Wait(3));
            Time.timeScale = 1f;

            LastChance(true);
            yield break;
        }

        // All bricks gone: the latch lets only the first check of the level run the win steps.
        if(list_bricks.Count < 1) {
            if (checkForBricks) {
                yield break;
            }
            else {
                checkForBricks = true;
            }

            if (AudioMaster.instance) {
                AudioMaster.instance.StopMusic();
                AudioMaster.instance.PlaySound(AudioMaster.instance.sound_win);
            }

            startedGame = false;
            levelFinished = true;

            genRandEffect++;

            StopCoroutine(GenerateRandomEffect());

            // Balls are frozen so they stop moving on the win screen.
            foreach (Ball ball in list_balls) {
                ball.rb.isKinematic = true;
                ball.ballInPlay = false;
            }

            float
                time_pass = Time.time - time_StartGame;

            // The time limit is 100, 180 or 320 seconds for difficulty 0, 1 or higher. Example:
            // difficulty 1 won in 95.6 seconds gives (int)84.4 = 84, for a bonus of 8400 points.
            float
                time_control = Global.currentDifficult == 0 ? 100 : (Global.currentDifficult == 1 ? 180 : 320);

            if (time_pass < time_control) {
                AddScore((int)(time_control - time_pass) * 100);
            }

            EffectMaster.instance.ToDestroyAll_ActiveEffects(0);
            EffectMaster.instance.ToDestroyAll_Effects(0);

            // The level time is truncated to hundredths before it is added: 95.678 becomes 9567 /
            // 100 = 95.67.
            Global.currentTime += new SecureFloat((int)(time_pass * 100f) / 100f);
            Global.currentScores += score;

            infoUI.ShowWinner_BG(true);



            if (Global.currentNumChapter > 0) {


                // Chapter records are kept only after level 5. Both lists are padded so index
                // chapter - 1 exists; chapter 3 with one entry adds two.
                if (Global.currentNumLevel == 5) {

                    if (Global.chapterScores == null) {
                        Global.chapterScores = new List<SecureInt> { };
                    }

                    if (Global.chapterTime == null) {
                        Global.chapterTime = new List<SecureFloat> { };
                    }


                    if (Global.chapterScores.Count < Global.currentNumChapter) {

                        int missing = Mathf.Abs(Global.chapterScores.Count - Global.currentNumChapter);

                        for (int i = 0; i < missing; i++) {
                            Global.chapterScores.Add(new SecureInt(0));
                        }
                    }

                    // The chapter score record keeps the higher total.
                    if (Global.chapterScores[Global.currentNumChapter - 1].GetValue() < Global.currentScores.GetValue()) {
                        Global.chapterScores[Global.currentNumChapter - 1] = Global.currentScores;
                    }


                    if (Global.chapterTime.Count < Global.currentNumChapter) {

                        int missing = Mathf.Abs(Global.chapterTime.Count - Global.currentNumChapter);

                        for (int i = 0; i < missing; i++) {
                            Global.chapterTime.Add(new SecureFloat(-1f));
                        }
                    }

                    // Time entries padded with -1 count as empty and are always replaced;
                    // otherwise the shorter time wins.
                    if (Global.chapterTime[Global.currentNumChapter - 1].GetValue() > Global.currentTime.GetValue() || Global.chapterTime[Global.currentNumChapter - 1].GetValue() < 0) {
                        Global.chapterTime[Global.currentNumChapter - 1] = Global.currentTime;
                    }
                }

                // Lives and max combo carry over to the next level through Global.
                Global.currentLives = lives;
                Global.currentMaxCombo = maxCombo;
                Global.GetAchievmentCombo();


                Global.currentNumLevel++;

                // After level 5 the chapter counts as finished: the record is updated,
                // achievements are granted for chapters 1..current, and play moves to the next
                // chapter's first level.
                if (Global.currentNumLevel > 5) {

                    if (Global.lastFinishChapter < Global.currentNumChapter) {
                        Global.lastFinishChapter = Global.currentNumChapter;
                    }

                    for (int n = 0; n < Global.currentNumChapter; n++) {
                        Global.GetAchievment(Consts.ach_chapter[n]);
                    }
                    

                    Global.currentNumChapter++;
                    Global.currentNumLevel = 1;

                    Global.temp_cntLives = Global.currentLives.GetValue();
                }

                // Past the last chapter the number becomes -1, which Setup answers with Quit.
                if (Global.currentNumChapter > Consts.cntChapters) {
                    Global.currentNumChapter = -1;
                }

                CorrectValInv();
            }
            else {
                // Winning the tutorial switches tutorial mode off.
                Global.tutor = false;
            }

            Global.money += monet;

            Global.cnt_breakingBricks += cnt_breakingBricks;

            Global.SaveUserData();


            Global.GetAchievmentBreakingBricks();
            Global.GetAchievmentPosBonus();
            Global.GetAchievmentNegBonus();

            // Local counters are reloaded from Global so they match what the next Setup will read.
            lives = Global.currentLives;
            maxCombo = Global.currentMaxCombo;
        }
        else if(list_bricks.Count < 21) {
            EnableRigibodyBricks();
        }

        yield return null;
    }

    // GAME DATA // GAME DATA // GAME DATA // GAME DATA // GAME DATA // GAME DATA // 
    // GAME DATA // GAME DATA // GAME DATA // GAME DATA // GAME DATA // GAME DATA // 

    public void AddScore(int value) {
        // Score changes always refresh the UI counter.
        score += value;
        infoUI.Score(score.GetValue());
    }

    public void AddCombo(int value) {
        combo += value;

        // maxCombo follows the highest combo reached; SetCombo can lower combo without touching
        // it.
        if (maxCombo.GetValue() < combo.GetValue()) {
            maxCombo.SetValue(combo.GetValue());
        }

        infoUI.Combo(combo.GetValue());
    }

    public void SetCombo(int value) {
        combo.SetValue(value);
        infoUI.Combo(combo.GetValue());
    }

    public void AddLife(int value) {
        lives += value;
        // Lives are capped at 99 and have no lower bound here.
        if(lives.GetValue() > 99) {
            lives.SetValue(99);
        }
        infoUI.Lives(lives.GetValue());
        // A negative change plays animation 0; zero or a gain plays animation 1.
        if (value < 0) {
            infoUI.LivesAnim(0);
        }
        else {
            infoUI.LivesAnim(1);
        }
    }

    public void LoseLife() {

        if (AudioMaster.instance) { AudioMaster.instance.PlaySound(AudioMaster.instance.sound_paddle_death); }

        // Active and falling effects are cleared before the life is taken, so none carry over to
        // the respawn.
        EffectMaster.instance.ToDestroyAll_ActiveEffects(0);
        EffectMaster.instance.ToDestroyAll_Effects(0);

        AddLife(-1);
        SetCombo(0);
        Instantiate(particle_Death, paddle.transform.position, Quaternion.identity);
        paddle.gameObject.SetActive(false);
        // The game-over check runs alongside the delayed respawn; with no lives left, SetupPaddle
        // keeps the paddle hidden.
        StartCoroutine(CheckGameOver());
        StartCoroutine(SetupPaddle(1));

        VibratorWrapper.Vibrate(500);
    }

    public int GetLivesByDifficult()
    {
        // Difficulty 2 starts with 5 lives; every other difficulty starts with 10.
        return (Global.currentDifficult == 2 ? 5 : 10);
    }

    public void DestroyBall(Ball ball) {
        if(ball != null) {
            ball.Death();

            // A life is lost only when list_balls is empty after this ball's Death.
            if (list_balls.Count > 0) {
                return;
            }

            int i = 0;
            // Always removes index 0, so the loop ends only if ToDestroy takes its effect out of
            // list_effects.
            while (i < instance.list_effects.Count) {
                instance.list_effects[0].ToDestroy();
            }

            LoseLife();
        }
    }
    
    public void DestroyBrick() {
        // Each brick removal starts a check; the checkForBricks latch keeps repeated wins from
        // being handled twice.
        StartCoroutine(CheckGameOver());
	}

    // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // 
    // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // PADDLE STATUS // 

    public void ChangeSpeedPaddle (bool normalSpeed) {

        // normalSpeed false gives the slow speed. Control types 1 and 2 use 0.5 and 0.2, type 3
        // uses 1.5 and 0.5, and type 0 or any other value uses 0.5 and 0.06.
        switch (Global.typeControl) {
            case 0:
                SpeedPaddle = normalSpeed ? 0.5f : 0.06f;
                break;
                case 1:
                SpeedPaddle = normalSpeed ? 0.5f : 0.2f;
                break;
            case 2:                                              
                SpeedPaddle = normalSpeed ? 0.5f : 0.2f;

                break;
            case 3:
                SpeedPaddle = normalSpeed ? 1.5f : 0.5f;

                break;
            default:
                SpeedPaddle = normalSpeed ? 0.5f : 0.06f;
                break;
        }
    }

    // GENERATE PREF // GENERATE PREF // GENERATE PREF // GENERATE PREF // GENERATE PREF // 
    // GENERATE PREF // GENERATE PREF // GENERATE PREF // GENERATE PREF // GENERATE PREF // 

    public GameObject Create_GO(GameObject newGO, Transform newParent, bool visible) {

        GameObject go = Instantiate(newGO);
        // Setting parent keeps the world position; the next line then puts the object at the
        // parent's origin.
        go.transform.parent = newParent;
        go.transform.localPosition = new Vector3(0f, 0f);
        go.SetActive(visible);

        return go;
    }

    public GameObject Create_GO(GameObject newGO, Transform newParent, bool visible, Vector3 pos) {

        GameObject go = Instantiate(newGO);
        go.transform.parent = newParent;
        // Same as the overload above, except the object is placed at the given local offset.
        go.transform.localPosition = pos;
        go.SetActive(visible);

        return go;
    }

    public Ball CreateBall(Transform newParent, Vector3 pos) {
        Ball ball = Instantiate(prefabBall).GetComponent<Ball>();
        // With a parent, pos is a local offset, as with the paddle's ballPos; with no parent, pos
        // is a world position.
        if(newParent != null) {
            ball.transform.parent = newParent;
            ball.transform.localPosition = pos;
        }
        else {
            ball.transform.position = pos;
        }

        ball.trail_default = Create_GO(trail_default, ball.transform, true);
        ball.trail_fire = Create_GO(trail_fire, ball.transform, false);
        ball.trail_omega = Create_GO(trail_omega, ball.transform, false);
        ball.trail_electro = Create_GO(trail_electro, ball.transform, false);
        ball.trail_ice = Create_GO(trail_ice, ball.transform, false);
        
        ball.aura_fire = Create_GO(aura_fire, ball.transform, false);
        ball.aura_omega = Create_GO(aura_omega, ball.transform, false);
        ball.aura_electro = Create_GO(aura_electro, ball.transform, false);
        ball.aura_ice = Create_GO(aura_ice, ball.transform, false);

        ball.shootBall_lightning = Create_GO(shootBall_lightning, ball.transform, true);

        // Sparks sit half a unit behind the ball on z and start hidden.
        ball.sparksFromPaddle =
            Create_GO(
                particle_SparksFromPaddle, 
                ball.transform, 
                false,
                new Vector3(0f, 0f, -0.5f));

        ball.GetComponent<Renderer>().material = mat_default;

        return ball;
    }

    public Ball CreateBall(Transform newParent, Vector3 pos, int newSize) {
        Ball ball = CreateBall(newParent, pos);
        // The size is applied 0.15 seconds later by CheckCorrectParamsBall, not at once.
        StartCoroutine(CheckCorrectParamsBall(ball, newSize));

        return ball;
    }

    public IEnumerator CheckCorrectParamsBall(Ball b, int newSize) {
        yield return StartCoroutine(Global.Wait(0.15f));

        if (b) {
            // The ball's current size and coefficient are reapplied first, then the new size is
            // set a frame later.
            b.SetCorrectSize(b.Size);
            b.SetCorrectKoeff(b.Size);
        }
        yield return null;
        b.Size = newSize;
        yield return null;
    }

    public Ball CreateBall(Transform newParent, Vector3 pos, int newSize, Consts.Balls typeBall) {
        Ball ball = CreateBall(newParent, pos, newSize);
        // The type is applied right away; the delayed size change still follows 0.15 seconds
        // later.
        ChangeTypeBall(ball, typeBall);

        return ball;
    }

    public void ChangeTypeBall(Ball ball, Consts.Balls typeBall) {
        ball.type = typeBall;

        // All trails and auras are hidden first so only the new type's pair is visible.
        ball.HideTrails();
        ball.HideAuras();

        switch (typeBall) {
            case Consts.Balls.fire:
                // Fire is the only type with a non-zero Radius, 1.55.
                ball.Radius = 1.55f;
                ball.GetComponent<SphereCollider>().isTrigger = false;
                ball.GetComponent<Renderer>().material = mat_fire;
                ball.trail_fire.SetActive(true);
                ball.aura_fire.SetActive(true);
                break;
            case Consts.Balls.omega:
                ball.Radius = 0;
                // Omega makes its collider a trigger, which in Unity gives no physical bounce on
                // contact.
                ball.GetComponent<SphereCollider>().isTrigger = true;
                ball.GetComponent<Renderer>().material = mat_omega;
                ball.trail_omega.SetActive(true);
                ball.aura_omega.SetActive(true);
                break;
            case Consts.Balls.electro:
                ball.Radius = 0;
                ball.GetComponent<SphereCollider>().isTrigger = false;
                ball.GetComponent<Renderer>().material = mat_electro;
                ball.trail_electro.SetActive(true);
                ball.aura_electro.SetActive(true);
                break;
            case Consts.Balls.ice:
                ball.Radius = 0;
                ball.GetComponent<SphereCollider>().isTrigger = false;
                ball.GetComponent<Renderer>().material = mat_ice;
                ball.trail_ice.SetActive(true);
                ball.aura_ice.SetActive(true);
                break;
            default:
                ball.Radius = 0;
                ball.GetComponent<SphereCollider>().isTrigger = false;
                ball.GetComponent<Renderer>().material = mat_default;
                ball.trail_default.SetActive(true);
                break;
        }

        // Size is reapplied after the type change.
        ball.SetCorrectSize();
    }

    public void ChangeSpeedBall(bool increase) {
        // Goes through Speed, so the clamp holds; speed 5 plus one stays 5.
        Speed += increase ? 1 : -1;
    }

    public void SetCorrectSpeedBall(int s) {
        float s_ball = 1.0f;
        // Levels 1..5 map to Consts.speedBall_1..5. Any other value passes 1.0, which the
        // SpeedBall setter raises so that value times the factor is at least 5.5, before the
        // control multiplier.
        switch (s) {
            case 1:
                s_ball = Consts.speedBall_1;
                break;
            case 2:
                s_ball = Consts.speedBall_2;
                break;
            case 3:
                s_ball = Consts.speedBall_3;
                break;
            case 4:
                s_ball = Consts.speedBall_4;
                break;
            case 5:
                s_ball = Consts.speedBall_5;
                break;
            default:
                break;

        }

        SpeedBall = s_ball;
    }

    // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // 
    // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // GAME FUNCTIONS // 

    public void ChangeK_dmg (bool increase) {
        // Doubling or halving goes through K_dmg, so it stays within 0.5..2.
        K_dmg *= increase ? 2f : 0.5f;
    }

    public void RunBalls() {
        // Acts only during play and only when at least one ball is not yet in play.
        if (Global.numActivePage == Consts.ActivePage.GamePlaying) {
            if (list_balls.Where(w => !w.ballInPlay).Count() > 0) {

                // Outside the tutorial each launch starts a new generator, which ends the older
                // one through genRandEffect.
                if (Global.currentNumChapter != 0) {
                    StartCoroutine(GenerateRandomEffect());
                }

				foreach (Ball ball in list_balls) {
					if (!ball.ballInPlay) {
                        ball.Move_On();
                        ball.Force();
                    }
                }
            }
        }
	}

    // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // 
    // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // DAMAGE BRICK // 

    public IEnumerator Dmg_Radius(Vector3 pos, float radius, float dmg, AudioClip expl_sound) {
        // Unity runs the yielded enumerator as a nested coroutine; equal radii make the damage
        // area a cube.
        yield return Dmg_Radius(pos, radius, radius, radius, dmg, expl_sound);
    }

    public IEnumerator Dmg_Radius(Vector3 pos, float radius, float dmg) {
        yield return StartCoroutine(Dmg_Radius(pos, radius, dmg, null));
    }

    public IEnumerator Dmg_Radius(Vector3 pos, float radiusX, float radiusY, float radiusZ, float dmg, AudioClip expl_sound) {

        if (AudioMaster.instance) {
            AudioMaster.instance.PlaySound(expl_sound);
        }

        yield return null;
        // After one frame, nothing is damaged if no balls are left.
        if (list_balls.Count < 1) yield break;

        // The box test includes its edges: a brick exactly radiusX from pos on x is still hit.
        var targets = from s in instance.list_bricks
                      where s != null &&
                              (s.transform.position.x <= pos.x + radiusX &&
                              s.transform.position.y <= pos.y + radiusY &&
                              s.transform.position.z <= pos.z + radiusZ &&
                              s.transform.position.x >= pos.x - radiusX &&
                              s.transform.position.y >= pos.y - radiusY &&
                              s.transform.position.z >= pos.z - radiusZ)
                      select s;


        // Each ToList reruns the deferred query. Every matching brick loses its particle name
        // before any takes damage, and the damage pass loops over a copied list.
        targets.ToList().ForEach(c => c.brickParticle = string.Empty);
        targets.ToList().ForEach(c => c.Health -= dmg);

        yield return null;
    }

    public IEnumerator Dmg_Radius(Brick b, float radius, float dmg) {
        // The ball check runs only once, before the 0.3 second wait.
        if (list_balls.Count < 1) yield break;

        // The position is stored before the wait, so the source brick's later movement does not
        // shift the area.
        Vector3 pos = b.transform.position;

        yield return StartCoroutine(Global.Wait(0.3f));

        var targets = from s in instance.list_bricks
                      where s != b && s != null &&
                              (s.transform.position.x <= pos.x + radius &&
                              s.transform.position.y <= pos.y + radius &&
                              s.transform.position.z <= pos.z + radius &&
                              s.transform.position.x >= pos.x - radius &&
                              s.transform.position.y >= pos.y - radius &&
                              s.transform.position.z >= pos.z - radius)
                      select s;

        targets.ToList().ForEach(c => c.Health -= dmg);

        yield return null;
    }

    // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // 
    // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // USER CONTROL // 

    public void Pause() {
        // The click sound plays for both pausing and resuming.
        if (AudioMaster.instance) { AudioMaster.instance.PlaySoundClick(); }

        // Pausing freezes time and sets the Pause page. Resuming leaves Time.timeScale as it is
        // and starts infoUI.ShowCounting.
        if (!paused) {
            Time.timeScale = 0f;
            paused = true;
            if (AudioMaster.instance) { AudioMaster.instance.PauseMusic(); }
            Global.numActivePage = Consts.ActivePage.Pause;
        }
        else {
            paused = false;
            if (AudioMaster.instance) { AudioMaster.instance.PlayMusic(); }
            StartCoroutine(infoUI.ShowCounting());
        }

        infoUI.SetVisiblePause_BG(paused);
    }

    public void PauseInvis() {
        if (AudioMaster.instance) { AudioMaster.instance.PlaySoundClick(); }

        // Hides three buttons and toggles pause without changing the active page or the pause
        // overlay; resuming sets time back to 1 at once.
        instance.btn_test1.gameObject.SetActive(false);
        instance.btn_test2.gameObject.SetActive(false);
        instance.btn_test3.gameObject.SetActive(false);

        if (!paused) {
            Time.timeScale = 0f;
            paused = true;
            if (AudioMaster.instance) { AudioMaster.instance.PauseMusic(); }
        }
        else {
            Time.timeScale = 1f;
            paused = false;
            if (AudioMaster.instance) { AudioMaster.instance.PlayMusic(); }
        }
    }

    public void LastChance(bool show) {
        if (AudioMaster.instance) { AudioMaster.instance.PlaySoundClick(); }

        // Showing the screen freezes time and music; hiding it restores both.
        if (show) {
            Time.timeScale = 0f;
            paused = true;
            if (AudioMaster.instance) { AudioMaster.instance.PauseMusic(); }
        }
        else {
            Time.timeScale = 1f;
            paused = false;
            if (AudioMaster.instance) { AudioMaster.instance.PlayMusic(); }
        }

        infoUI.ShowLastChance_BG(show);

    }

    public void Quit()
    {
        Time.timeScale = 1f;

        EffectMaster.instance.ToDestroyAll_ActiveEffects(0);
        EffectMaster.instance.ToDestroyAll_Effects(0);

        foreach (Ball ball in list_balls) {
            ball.rb.isKinematic = true;
        }

        if (AudioMaster.instance) {
            AudioMaster.instance.StopMusic();
        }

        // Leaving the tutorial chapter saves first run and new player as done.
        if (Global.currentNumChapter == 0) {
            Global.firstRun = false;
            Global.newPlayer = false;
            Global.SaveUserSettings();
        }

        // Fades to scene 1 once effects, ball motion and music are stopped.
        levelCharger.FadeToLevel(1);
    }

    // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // 
    // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // CONTROL // 

    public void ChangeTypeControl(int t) {

        Global.typeControl = t;

        // The joystick UI is shown only for joystick control.
        if (Global.typeControl == (int)Consts.ControlPaddle.joystick) {
            infoUI.joystick.SetActive(true);
        }
        else {
            infoUI.joystick.SetActive(false);
        }

        var targets = from s in instance.list_effects_active
                        where s.type == Consts.t_e_speedPaddle_low
                        select s;

        // The slow paddle speed is kept while a Consts.t_e_speedPaddle_low effect is active.
        if(targets.Count() > 0) {
            ChangeSpeedPaddle(false);
        }
        else {
            ChangeSpeedPaddle(true);
        }
    }

    public void ChangeScreenListEffect(int t) {
        Global.screenListEffect = t;
        
        // Layout 0 anchors the effect list lower left at y -305; any other value centres it at y
        // 210.
        if (t == 0) {
            infoUI.listEffect_content.childAlignment = TextAnchor.LowerLeft;
            infoUI.listEffect_content.transform.localPosition = new Vector3(5, -305, 0);
        }
        else {
            infoUI.listEffect_content.childAlignment = TextAnchor.LowerCenter;
            infoUI.listEffect_content.transform.localPosition = new Vector3(5, +210, 0);
        }
    }


    // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // 
    // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // TEST FUNCTIONS // 

    public void Test() {
        // Flips the trigger state of the collider on the Wall_Death (Down) object.
        BoxCollider o = GameObject.Find("Wall_Death (Down)").gameObject.GetComponent<BoxCollider>();

        o.isTrigger = !o.isTrigger;
    }

    public void Test2() {

        StartCoroutine(DestroyBricks());
        
    }

    public IEnumerator DestroyBricks() {
        // Setup clears this flag again.
        destroing = true;

        int i = 0;
        while (i < list_bricks.Count) {
            if (list_bricks[i] != null) {
                list_bricks[i].Health = 0;
            }
            yield return null;
        }

        yield return null;
    }

    public void Test3() {
        // Flips the active state of bg_effects.
        bg_effects.gameObject.SetActive(!bg_effects.gameObject.active);
    }

    public void Effect_plus() {
        NumEffect = NumEffect + 1;
        // The label shows the value after the clamp.
        text_numEffect.text = "" + NumEffect;
    }

    public void Effect_minus() {
        NumEffect = NumEffect - 1;
        text_numEffect.text = "" + NumEffect;
    }

    public void StartEffect() {
        // Starts the effect numbered by NumEffect through EffectMaster.
        EffectMaster.instance.Start_Action_Effect(NumEffect);
    }
}
