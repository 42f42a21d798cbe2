/*
 * Holds the game's process-wide state as static fields, together with the operations on it: player
 * profile, inventory, progress, settings and leaderboard data. Settings move between these fields
 * and PlayerPrefs as UserGameSettings JSON. The player profile comes in as a UserApp through
 * RememberUser and goes out through SaveUserData, which writes it both to PlayerPrefs and to the
 * Firebase Realtime Database. Every Encrypt and Decrypt helper reads the single private keyPass,
 * so SetKeyPass must run before user fields are encrypted or decrypted. Leaderboard loads are
 * asynchronous and report completion only through the getInfoLeaderboard and errorInfoLeaderboard
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Firebase.Auth;
using Firebase.Database;
using Assets.Scripts.Common;

// Глобальные переменные
public class Global : MonoBehaviour
{	
    // Информация о игроке
    public static string u_id;
    /// <summary>
    /// Profile values are held in SecureString and SecureInt wrappers. RememberUser fills them with
    /// SetValueEncrypt, and SaveUserData reads them back with GetValue.
    /// </summary>
    public static SecureString nameUser = new SecureString();
    public static SecureInt money = new SecureInt();
    public static SecureInt dollar = new SecureInt();
    // Инвентарь
    public static Dictionary<int, SecureInt> invEffects = new(); // общий инвентарь
    /// <summary>
    /// Keyed by effect id like invEffects. RememberUser and SaveUserData rebuild this dictionary
    /// entry by entry.
    /// </summary>
    public static Dictionary<int, SecureInt> currentInvEffects = new(); // текущие эффекты

    // Прогресс игрока
    public static List<SecureInt> chapterScores = new(); // шахта (набранные очки за попытку игры)
    public static SecureInt currentScores = new SecureInt();
    /// <summary>
    /// Entries line up with chapterScores by index. SaveUserScoresToFirebase uses 999 for any
    /// chapter that has no time entry here.
    /// </summary>
    public static List<SecureFloat> chapterTime = new(); // запас времени для игры
    public static SecureFloat currentTime = new SecureFloat();
    public static SecureInt currentLives = new SecureInt();
    public static SecureInt currentMaxCombo = new SecureInt();
    public static int currentNumChapter = 1;
    public static int currentNumLevel = 1;
    /// <summary>
    /// Selects the difficulty case in the GetKoef_ methods: 0, 1 or 2. Any other value makes every
    /// coefficient 1.
    /// </summary>
    public static int currentDifficult = 1;
    public static int lastFinishChapter = 0;
    public static SecureString dateLastAd = new SecureString();
    /// <summary>
    /// Lifetime counters, each checked against fixed thresholds by the matching GetAchievment
    /// method.
    /// </summary>
    public static int cnt_breakingBricks = 0;
    public static int cnt_posBonus = 0;
    public static int cnt_negBonus = 0;
    public static int cnt_freeBonus = 0;

    /// <summary>
    /// The current key for every Encrypt and Decrypt helper below. SetKeyPass replaces it, either
    /// with a stored user key or with a new random one.
    /// </summary>
    private static string keyPass;

    public static int temp_cntLives = 0;

    public static System.Random rng = new System.Random();    
    public static int temp_NumChapter = 1;
    public static int temp_NumLevel = 1;

    public static int lastLoadedMusicChapter = 1;

    public static bool needOpenShop = false;

    public static bool firstRun = false;
    public static bool newPlayer = false;
    public static bool tutor = false;
    public static bool continueGame = false;

    public static Consts.ActivePage numActivePage = Consts.ActivePage.Default;
    static float timePressActivePage = 0;
    public static float TimePressActivePage {
        get {
            return timePressActivePage;
        }
        set {
            // Clamped so the stored time never goes below zero; for example, -3 becomes 0.
            timePressActivePage = Mathf.Max(0, value);
        }
    }

    // Основные настройки
    public static float lvl_music = 0.5f;
    public static float lvl_sound = 0.5f;
    public static int lvl_vibro = 1; // 0 - выкл, 1 - вкл
    public static int typeControl = 0; // 0 - по тачу, 1 - по гироскопу
    // Графические настройки
    public static int valueQuality;
    public static int valueTexture;
    public static int valueAntiAliasing;
    public static int valueVSync;
    public static int valueQualityShadow;
    public static int typeLang = 0; // 0 - en_US, 1 - ru_RU
    public static int screenListEffect = 0; // на каком экране списка эффектов остановились

    /// <summary>
    /// GetLeaderboard sets this to false when it starts and to true once its query finishes;
    /// errorInfoLeaderboard then tells failure from success.
    /// </summary>
    public static bool getInfoLeaderboard = false;
    public static bool errorInfoLeaderboard = false;
    public static List<UserLeaderboard> list_UserLeaderboard = new List<UserLeaderboard>();

    /// <summary>
    /// GetLeaderboard appends its new result list here on every call, before its query completes.
    /// </summary>
    public static List<List<UserLeaderboard>> list_Leaderboards = new List<List<UserLeaderboard>>();

    // Категории эффектов
    public static int[] num_effects_negative = new int[] { 5, 6, 12, 22, 23, 24, 2, 25, 31 };
    public static int[] num_effects_positive = new int[] { 1, 3, 21, 4, 7, 11, 13, 14, 26 };
    public static int[] num_effects_balls = new int[] { 15, 16, 17, 18 };
    public static int[] num_effects_monet = new int[] { 28, 29, 30 };
    public static int[] num_effects_shootBall = new int[] { 19, 20 };
    public static int[] num_effects_weapon = new int[] { 8, 9, 10, 27 };
    /// <summary>
    /// Each row of chapterEffects contains every id of the row before it, so the pool of effects
    /// only grows from row to row.
    /// </summary>
    public static int[][] chapterEffects = new int[][]{
        new int[]{1, 6, 7, 11, 12, 28, 29},
        new int[]{1, 2, 4, 5, 6, 7, 8, 11, 12, 13, 20, 21, 22, 28, 29, 30},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 17, 20, 21, 22, 23, 28, 29, 30, 31},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 14, 15, 17, 20, 21, 22, 23, 25, 26, 28, 29, 30, 31}
    };
    // Локализация
    public static LangSystem langSystem;

    /// <summary>
    /// Settings are saved first. On Android, the current activity is then finished and removed from
    /// the task list through the UnityPlayer Java bridge.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveUserSettings();

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("finishAndRemoveTask");
        }
    }

    public static void MyLog(string text)
    {
        // Both loggers write through Debug.Log; MyErrorLog differs only in its prefix.
        Debug.Log($"MyLog: {text}");
    }

    public static void MyErrorLog(string text)
    {
        Debug.Log($"MyLogError: {text}");
    }

    /// <summary>
    /// Uses a realtime wait, so the delay still elapses when Time.timeScale is 0. SetUserSettings
    /// yields it as a nested coroutine.
    /// </summary>
    public static IEnumerator Wait(float t)
    {
        yield return new WaitForSecondsRealtime(t);
    }

    #region ИГРОВОЙ СИСТЕМЫ

    /// <summary>
    /// Maps typeLang 0 to en_US and 1 to ru_RU, then parses the JSON text asset
    /// Languages/&lt;code&gt; from Resources into langSystem. SetUserSettings calls it in both
    /// branches, after typeLang is decided.
    /// </summary>
    public static void LoadLangSystem()
    {
        string typeLang_str = string.Empty;
        if (typeLang == 0)
        {
            typeLang_str = "en_US";
        }
        else if (typeLang == 1)
        {
            typeLang_str = "ru_RU";
        }
        TextAsset locale = Resources.Load<TextAsset>($"Languages/{typeLang_str}");
        langSystem = JsonUtility.FromJson<LangSystem>(locale.ToString());
    }
    #endregion

    #region КОЭФФИЦИЕНТЫ СЛОЖНОСТИ

    /// <summary>
    /// Multiplier for points from breaking bricks: difficulty 0 gives 0.5, 1 gives 1 and 2 gives 3.
    /// For example, a 100-point brick yields 50, 100 or 300.
    /// </summary>
    public static float GetKoef_BrickScore()
    {
        float koef = 1;
        switch (currentDifficult)
        {
            case 0: // Новичок - -50% к очкам с разрушения блоков
                koef = 0.5f;
                break;
            case 1: // Любитель - Баланс
                koef = 1;
                break;
            case 2: // Для элиты - x3 к очкам с разрушения блоков
                koef = 3;
                break;
        }
        return koef;
    }
    /// <summary>
    /// Runs opposite to the score rule: the easiest difficulty doubles ball damage and the hardest
    /// halves it, so a 10-damage hit becomes 20, 10 or 5.
    /// </summary>
    public static float GetKoef_BallDmg()
    {
        float koef = 1;
        switch (currentDifficult)
        {
            case 0: // Новичок - х2 к уроне мячей
                koef = 2;
                break;
            case 1: // Любитель - Баланс
                koef = 1;
                break;
            case 2: // Для элиты - x0.5 к урону мячей
                koef = 0.5f;
                break;
        }
        return koef;
    }
    /// <summary>
    /// Unlike the other two methods, the balanced case here is not 1. A base speed of 10 becomes 8,
    /// 9.3 or 12 for difficulty 0, 1 or 2.
    /// </summary>
    public static float GetKoef_BallSpeed()
    {
        float koef = 1;
        switch (currentDifficult)
        {
            case 0: // Новичок - х0.8 к скорости мячей
                koef = 0.8f;
                break;
            case 1: // Любитель - Баланс
                koef = 0.93f;
                break;
            case 2: // Для элиты - x1.2 к скорости мячей
                koef = 1.2f;
                break;
        }
        return koef;
    }
    #endregion

    #region Инвентарь

    /// <summary>
    /// Clamps the count to 0..5 before storing, then inserts a new entry or overwrites the existing
    /// one. For example, 7 is stored as 5 and -2 as 0.
    /// </summary>
    public static void SetValueInvEffects(int key, SecureInt value)
    {
        SecureInt secureValue = value;
        if (value.GetValue() > 5)
        {
            secureValue.SetValue(5);
        }
        else if (value.GetValue() < 0)
        {
            secureValue.SetValue(0);
        }

        if (!invEffects.ContainsKey(key))
        {
            invEffects.Add(key, secureValue);
        }
        else
        {
            invEffects[key] = secureValue;
        }
    }

    /// <summary>
    /// Never returns a missing entry: an unknown key is first inserted with a count of 0. Reading
    /// an unknown effect therefore also adds it to invEffects, and SaveUserData will save it.
    /// </summary>
    public static SecureInt GetValueInvEffects(int key)
    {
        if (invEffects.ContainsKey(key))
        {
            return invEffects[key];
        }
        else
        {
            invEffects.Add(key, new SecureInt(0));
            return invEffects[key];
        }
    }
    #endregion
    #region Ачивки
    // Ачивки - считаем статистику

    public static void GetAchievment(string id)
    {
        // Skips reporting entirely while offline. The report always sends full progress, 100.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        Social.ReportProgress(id, 100, (success) =>
        {
            if (success)
            {
                MyLog("Получена ачивка = " + id);
            }
        });
    }
    /// <summary>
    /// Thresholds are checked independently rather than as else-if. A count of 6000 therefore
    /// reports tiers 0 and 1 on every call. Consts.ach_breakingBricks needs an entry for every
    /// index the count can reach.
    /// </summary>
    public static void GetAchievmentBreakingBricks()
    {
        if (cnt_breakingBricks >= 1000)
        {
            GetAchievment(Consts.ach_breakingBricks[0]);
        }
        if (cnt_breakingBricks >= 5000)
        {
            GetAchievment(Consts.ach_breakingBricks[1]);
        }
        if (cnt_breakingBricks >= 10000)
        {
            GetAchievment(Consts.ach_breakingBricks[2]);
        }
        if (cnt_breakingBricks >= 25000)
        {
            GetAchievment(Consts.ach_breakingBricks[3]);
        }
        if (cnt_breakingBricks >= 50000)
        {
            GetAchievment(Consts.ach_breakingBricks[4]);
        }
        if (cnt_breakingBricks >= 100000)
        {
            GetAchievment(Consts.ach_breakingBricks[5]);
        }
    }
    // Получить полезных бонусов
    public static void GetAchievmentPosBonus()
    {
        // Same pattern, with five tiers at 10, 50, 100, 1000 and 10000 collected useful bonuses.
        if (cnt_posBonus >= 10)
        {
            GetAchievment(Consts.ach_posBonus[0]);
        }
        if (cnt_posBonus >= 50)
        {
            GetAchievment(Consts.ach_posBonus[1]);
        }
        if (cnt_posBonus >= 100)
        {
            GetAchievment(Consts.ach_posBonus[2]);
        }
        if (cnt_posBonus >= 1000)
        {
            GetAchievment(Consts.ach_posBonus[3]);
        }
        if (cnt_posBonus >= 10000)
        {
            GetAchievment(Consts.ach_posBonus[4]);
        }
    }
    // Получить вредных бонусов
    public static void GetAchievmentNegBonus()
    {
        // Same five thresholds as for useful bonuses, applied to cnt_negBonus and
        // Consts.ach_negBonus.
        if (cnt_negBonus >= 10)
        {
            GetAchievment(Consts.ach_negBonus[0]);
        }
        if (cnt_negBonus >= 50)
        {
            GetAchievment(Consts.ach_negBonus[1]);
        }
        if (cnt_negBonus >= 100)
        {
            GetAchievment(Consts.ach_negBonus[2]);
        }
        if (cnt_negBonus >= 1000)
        {
            GetAchievment(Consts.ach_negBonus[3]);
        }
        if (cnt_negBonus >= 10000)
        {
            GetAchievment(Consts.ach_negBonus[4]);
        }
    }
    // Получить бесполезных бонусов
    public static void GetAchievmentFreeBonus()
    {
        // The lowest tier starts at a single bonus, so the first collected one already reports
        // tier 0.
        if (cnt_freeBonus >= 1)
        {
            GetAchievment(Consts.ach_freeBonus[0]);
        }
        if (cnt_freeBonus >= 10)
        {
            GetAchievment(Consts.ach_freeBonus[1]);
        }
        if (cnt_freeBonus >= 25)
        {
            GetAchievment(Consts.ach_freeBonus[2]);
        }
        if (cnt_freeBonus >= 50)
        {
            GetAchievment(Consts.ach_freeBonus[3]);
        }
        if (cnt_freeBonus >= 100)
        {
            GetAchievment(Consts.ach_freeBonus[4]);
        }
    }
    // Получить комбо (попадания подряд без пропуска и касания пальцем)
    public static void GetAchievmentCombo()
    {
        // Reads the best combo of the current run from currentMaxCombo. A value of 25 reports the
        // 5, 10 and 20 tiers.
        if (currentMaxCombo.GetValue() >= 5)
        {
            GetAchievment(Consts.ach_combo[0]);
        }
        if (currentMaxCombo.GetValue() >= 10)
        {
            GetAchievment(Consts.ach_combo[1]);
        }
        if (currentMaxCombo.GetValue() >= 20)
        {
            GetAchievment(Consts.ach_combo[2]);
        }
        if (currentMaxCombo.GetValue() >= 50)
        {
            GetAchievment(Consts.ach_combo[3]);
        }
    }
    #endregion

    #region User Settings

    /// <summary>
    /// Coroutine that applies stored settings or, when none exist, picks the language. With saved
    /// settings, it restores the fields, applies graphics from them and loads the language. It then
    /// waits one realtime second while AudioMaster exists, checks AudioMaster again after the wait,
    /// and only then pushes the volumes.
    /// </summary>
    public static IEnumerator SetUserSettings()
    {
        MyLog("SetUserSettings 0");
        if (PlayerPrefs.HasKey("Settings"))
        {
            UserGameSettings set = JsonUtility.FromJson<UserGameSettings>(PlayerPrefs.GetString("Settings"));
            MyLog("SetUserSettings 1_1");
            // Устанавливаем сохраненные данные настроек
            RememberUserSettings(set);
            MyLog("SetUserSettings 1_2");
            // Graphics are built from the globals that RememberUserSettings has just filled, so
            // that call must come first.
            GraphicSettings gs = new GraphicSettings();
            gs.SetParams(valueQuality, valueTexture, valueAntiAliasing, valueVSync, valueQualityShadow);
            MyLog("SetUserSettings 1_3");
            gs.SetGraphicSettings();
            MyLog("SetUserSettings 1_4");
            LoadLangSystem();
            MyLog("SetUserSettings 1_5");

            if (AudioMaster.instance != null)
                yield return Wait(1f);
            MyLog("SetUserSettings 1_6");
            if (AudioMaster.instance != null)
            {
                MyLog("SetUserSettings 1_7");
                AudioMaster.instance.SetMusic_quietly(lvl_music);
                AudioMaster.instance.SetSound_quietly(lvl_sound);
                MyLog("SetUserSettings 1_8");
            }
        }
        else
        {
            MyLog("SetUserSettings 2_1");
            // No saved settings: a Ukrainian, Russian or Belarusian system language selects ru_RU
            // (1), and anything else selects en_US (0). All other settings keep their field
            // defaults.
            if (Application.systemLanguage == SystemLanguage.Ukrainian
                || Application.systemLanguage == SystemLanguage.Russian
                || Application.systemLanguage == SystemLanguage.Belarusian)
            {
                typeLang = 1;
            }
            else
            {
                typeLang = 0;
            }
            MyLog("SetUserSettings 2_2");
            LoadLangSystem();
        }
        MyLog("SetUserSettings end");
        yield return null;
    }

    /// <summary>
    /// Snapshots the current setting fields into a UserGameSettings and stores it through the same
    /// path that loading uses, so the saved JSON and the fields agree.
    /// </summary>
    public static void SaveUserSettings()
    {
        UserGameSettings gameSettings = new UserGameSettings()
        {
            lvl_music = lvl_music,
            lvl_sound = lvl_sound,
            lvl_vibro = lvl_vibro,
            typeControl = typeControl,
            valueQuality = valueQuality,
            valueTexture = valueTexture,
            valueAntiAliasing = valueAntiAliasing,
            valueVSync = valueVSync,
            valueQualityShadow = valueQualityShadow,
            typeLang = typeLang,
            screenListEffect = screenListEffect
        };
        RememberUserSettingsAndSave(gameSettings);
    }

    /// <summary>
    /// Запоминаем сохраненные настройки пользователя из внешней памяти
    /// </summary>
    /// <param name="set"></param>
    public static void RememberUserSettings(UserGameSettings set)
    {
        lvl_music = set.lvl_music;
        lvl_sound = set.lvl_sound;
        lvl_vibro = set.lvl_vibro;
        typeControl = set.typeControl;
        valueQuality = set.valueQuality;
        valueTexture = set.valueTexture;
        valueAntiAliasing = set.valueAntiAliasing;
        valueVSync = set.valueVSync;
        valueQualityShadow = set.valueQualityShadow;
        typeLang = set.typeLang;
        screenListEffect = set.screenListEffect;
    }
    /// <summary>
    /// Writes only to PlayerPrefs, under the Settings key that SetUserSettings reads back.
    /// </summary>
    public static void RememberUserSettingsAndSave(UserGameSettings set)
    {
        RememberUserSettings(set);
        // Сохраняем настройки экрана в PlayerPrefs
        PlayerPrefs.SetString("Settings", JsonUtility.ToJson(set));
    }

    #endregion

    #region Работа с User, Firebase
    /// <summary>
    /// Separate generator, used only by RandomString to pick key characters.
    /// </summary>
    static private System.Random random = new System.Random();

    /// <summary>
    /// Запоминаем user и устанавливаем данные в игре
    /// </summary>
    /// <param name="user"></param>
    public static void RememberUser(UserApp user)
    {
        // The key is set before any SetValueEncrypt call, so all of those calls run with this
        // user's stored key in keyPass.
        u_id = user.uid;
        SetKeyPass(user.key);
        nameUser.SetValueEncrypt(user.nameUser);
        money.SetValueEncrypt(user.money);
        dollar.SetValueEncrypt(user.dollar);

        // invEffects
        invEffects = new Dictionary<int, SecureInt>();
        // Keys and values arrive as parallel lists. Each value list must be at least as long as
        // its key list, and a repeated key makes Dictionary.Add throw.
        if (user.invEffects_Key != null)
        {
            for (int i = 0; i < user.invEffects_Key.Count; i++)
            {
                SecureInt value = new SecureInt();
                value.SetValueEncrypt(user.invEffects_Value[i]);
                invEffects.Add(user.invEffects_Key[i], value);
            }
        }

        // currentInvEffects
        currentInvEffects = new Dictionary<int, SecureInt>();
        if (user.currentInvEffects_Key != null)
        {
            for (int i = 0; i < user.currentInvEffects_Key.Count; i++)
            {
                SecureInt value = new SecureInt();
                value.SetValueEncrypt(user.currentInvEffects_Value[i]);
                currentInvEffects.Add(user.currentInvEffects_Key[i], value);
            }
        }

        // chapterScores
        chapterScores = new List<SecureInt>();
        // A null list in the stored user leaves an empty collection rather than a null field.
        if (user.chapterScores != null)
        {
            for (int i = 0; i < user.chapterScores.Count; i++)
            {
                SecureInt value = new SecureInt();
                value.SetValueEncrypt(user.chapterScores[i]);
                chapterScores.Add(value);
            }
        }

        currentScores.SetValueEncrypt(user.currentScores);

        // chapterTime
        chapterTime = new List<SecureFloat>();
        if (user.chapterTime != null)
        {
            for (int i = 0; i < user.chapterTime.Count; i++)
            {
                SecureFloat value = new SecureFloat();
                value.SetValueEncrypt(user.chapterTime[i]);
                chapterTime.Add(value);
            }
        }

        currentTime.SetValueEncrypt(user.currentTime);
        currentLives.SetValueEncrypt(user.currentLives);
        currentMaxCombo.SetValueEncrypt(user.currentMaxCombo);
        // Plain ints are copied as they are, without decryption.
        currentNumChapter = user.currentNumChapter;
        currentNumLevel = user.currentNumLevel;
        currentDifficult = user.currentDifficult;
        lastFinishChapter = user.lastFinishChapter;

        dateLastAd.SetValueEncrypt(user.dateLastAd);
        cnt_breakingBricks = user.cnt_breakingBricks;
        cnt_posBonus = user.cnt_posBonus;
        cnt_negBonus = user.cnt_negBonus;
        cnt_freeBonus = user.cnt_freeBonus;
    }

    /// <summary>
    /// Создаем нового User после регистрации
    /// </summary>
    public static UserApp CreateNewUser(string name, string id)
    {
        // A fresh random key is made first, so the starting values below are encrypted with it.
        // The same key is stored in the user's key field for later RememberUser calls.
        SetKeyPass();
        DateTime dateNow = DateTime.UtcNow;
        // New players start with 2500 money and 25 dollar. Progress fields not listed here keep
        // whatever defaults UserApp gives them.
        UserApp userApp = new UserApp()
        {
            uid = id,
            nameUser = Encrypt(name),
            money = Encrypt(2500),
            dollar = Encrypt(25),
            invEffects_Key = new List<int>(),
            invEffects_Value = new List<string>(),
            currentInvEffects_Key = new List<int>(),
            currentInvEffects_Value = new List<string>(),
            chapterScores = new List<string>(),
            currentScores = Encrypt(0),
            chapterTime = new List<string>(),
            currentTime = Encrypt(0),
            currentLives = Encrypt(0),
            currentMaxCombo = Encrypt(0),
            dateUpd = Encrypt(dateNow.ToString("dd-MM-yyyy HH:mm:ss")),
            key = GetKeyPass()
        };
        return userApp;
    }

    // Сохранить информацию о пользователе
    public static void SaveUserData()
    {
        MyLog("SaveUserData");
        // Every value is read out in plain form first, before the key changes.
        string name = nameUser.GetValue();
        // Money and dollar are limited to 0..9999 on save: 12000 is saved as 9999 and -5 as 0.
        int mon = Mathf.Clamp(money.GetValue(), 0, 9999);
        int dol = Mathf.Clamp(dollar.GetValue(), 0, 9999);

        Dictionary<int, int> d_invEffects = new();
        foreach (int key in invEffects.Keys)
        {
            d_invEffects.Add(key, invEffects[key].GetValue());
        }

        Dictionary<int, int> d_currentInvEffects = new();
        foreach (int key in currentInvEffects.Keys)
        {
            d_currentInvEffects.Add(key, currentInvEffects[key].GetValue());
        }

        List<int> l_chapterScores = new();
        for (int i = 0; i < chapterScores.Count; i++)
        {
            l_chapterScores.Add(chapterScores[i].GetValue());
        }
        int c_scores = currentScores.GetValue();

        List<float> l_chapterTime = new();
        for (int i = 0; i < chapterTime.Count; i++)
        {
            l_chapterTime.Add(chapterTime[i].GetValue());
        }
        float c_time = currentTime.GetValue();

        int c_lives = currentLives.GetValue();
        int c_combo = currentMaxCombo.GetValue();

        string dlAd = dateLastAd.GetValue();
        string d_upd = DateTime.UtcNow.ToString("dd-MM-yyyy HH:mm:ss");

        // Every save replaces keyPass with a new random key. After that, each secure field is set
        // again and the collections are rebuilt as new SecureInt and SecureFloat objects from the
        // plain copies. The UserApp is then built with this same keyPass.
        SetKeyPass();

        nameUser.SetValue(name);
        money.SetValue(mon);
        dollar.SetValue(dol);

        invEffects.Clear();
        foreach (int key in d_invEffects.Keys)
        {
            invEffects.Add(key, new SecureInt(d_invEffects[key]));
        }
        currentInvEffects.Clear();
        foreach (int key in d_currentInvEffects.Keys)
        {
            currentInvEffects.Add(key, new SecureInt(d_currentInvEffects[key]));
        }

        chapterScores.Clear();
        for (int i = 0; i < l_chapterScores.Count; i++)
        {
            chapterScores.Add(new SecureInt(l_chapterScores[i]));
        }
        currentScores.SetValue(c_scores);

        chapterTime.Clear();
        for (int i = 0; i < l_chapterTime.Count; i++)
        {
            chapterTime.Add(new SecureFloat(l_chapterTime[i]));
        }
        currentTime.SetValue(c_time);

        currentLives.SetValue(c_lives);
        currentMaxCombo.SetValue(c_combo);

        dateLastAd.SetValue(dlAd);

        // The UserApp carries keyPass, so a later load can restore the same key through
        // RememberUser.
        UserApp user = new UserApp(u_id,
                                nameUser, money, dollar,
                                invEffects, currentInvEffects,
                                chapterScores, currentScores,
                                chapterTime, currentTime,
                                currentLives, currentMaxCombo,
                                currentNumChapter, currentNumLevel, currentDifficult,
                                lastFinishChapter,
                                dateLastAd, new SecureString(d_upd),
                                cnt_breakingBricks,
                                cnt_posBonus,
                                cnt_negBonus,
                                cnt_freeBonus,
                                keyPass);
        // The data is saved locally first and then sent to Firebase; the Firebase write is not
        // awaited.
        SaveUserDataToPlayerPrefs(user);
        SaveUserDataToFirebase(user);
    }

    public static void SaveUserDataToPlayerPrefs(UserApp u)
    {
        MyLog("SaveUserDataToPlayerPrefs");
        // Written twice with the same JSON: once under the user id and once under LocalUser.
        PlayerPrefs.SetString(u.uid, JsonUtility.ToJson(u));
        PlayerPrefs.SetString("LocalUser", JsonUtility.ToJson(u));
    }

    public static void SaveUserDataToFirebase(UserApp user)
    {
        MyLog("SaveUserDataToFirebase");
        // keyPass is set from the user, so the decryption in SaveUserScoresToFirebase uses the key
        // the user was saved with.
        SetKeyPass(user.key);
        // отправляем данные
        DatabaseReference Databaseref = FirebaseDatabase.DefaultInstance.GetReference("users/" + user.uid);
        // конвертируем объект в json
        string json = JsonUtility.ToJson(user);
        MyLog("json = " + json);

        // The returned task is neither awaited nor checked, so this method returns before the
        // write completes.
        Databaseref.SetRawJsonValueAsync(json);
        SaveUserScoresToFirebase(user);
    }

    /// <summary>
    /// Writes one leaderboard row per entry in chapterScores. When that count equals
    /// Consts.cntChapters, it also writes a summary row with the totals. For example, scores 100,
    /// 200 and 300 with times 40 and 50 (third time missing) give totals of 600 and 40 + 50 + 999 =
    /// 1089. That summary is written only if Consts.cntChapters is 3.
    /// </summary>
    public static void SaveUserScoresToFirebase(UserApp user)
    {
        MyLog("SaveUserScoresToFirebase");
        if (user.chapterScores.Count > 0)
        {
            int cntFinishChapter = 0;
            int summScore = 0;
            float summTime = 0;
            for (int ch = 0; ch < user.chapterScores.Count; ch++)
            {
                float t = 999;
                if (ch < user.chapterTime.Count)
                {
                    t = DecryptFloat(user.chapterTime[ch]);
                }
                summScore = summScore + DecryptInt(user.chapterScores[ch]);
                summTime = summTime + t;
                // Counts every chapter in chapterScores, so it always ends equal to
                // chapterScores.Count.
                cntFinishChapter++;

                // отправляем данные
                DatabaseReference Databaseref = FirebaseDatabase.DefaultInstance.GetReference("scores/chapter" + (ch + 1) + "/" + user.uid);
                UserLeaderboard ul = new UserLeaderboard(Decrypt(user.nameUser), DecryptInt(user.chapterScores[ch]), t);
                // конвертируем объект в json
                string json = JsonUtility.ToJson(ul);
                Databaseref.SetRawJsonValueAsync(json);
            }
            MyLog("cntFinishChapter = " + cntFinishChapter);
            if (cntFinishChapter == Consts.cntChapters)
            {
                MyLog("cntFinishChapter == Consts.cntChapters)");
                // отправляем данные
                DatabaseReference Databaseref2 = FirebaseDatabase.DefaultInstance.GetReference("scores/summary/" + user.uid);
                UserLeaderboard ul2 = new UserLeaderboard(Decrypt(user.nameUser), summScore, summTime, cntFinishChapter);
                // конвертируем объект в json
                string json2 = JsonUtility.ToJson(ul2);
                Databaseref2.SetRawJsonValueAsync(json2);
            }
        }
    }

    /// <summary>
    /// Starts an asynchronous read of one board: num -1 reads scores/summary, and any other num
    /// reads scores/chapter&lt;num&gt;. The new list is published at once and filled later from the
    /// callback. Callers poll getInfoLeaderboard and then check errorInfoLeaderboard.
    /// </summary>
    public static void GetLeaderboard(int num)
    {
        list_UserLeaderboard = new List<UserLeaderboard>();
        getInfoLeaderboard = false;
        errorInfoLeaderboard = false;

        list_Leaderboards.Add(list_UserLeaderboard);

        string path = string.Empty;
        if (num == -1)
        {
            path = "scores/summary/";
        }
        else
        {
            path = "scores/chapter" + num + "/";
        }

        FirebaseDatabase.DefaultInstance
        .GetReference(path)
        .GetValueAsync().ContinueWith(task =>
        {
            MyLog($"получаем значение");
            // A failed read still sets getInfoLeaderboard, so pollers stop waiting, and
            // errorInfoLeaderboard marks the failure.
            if (task.IsFaulted)
            {
                // Handle the error...
                getInfoLeaderboard = true;
                errorInfoLeaderboard = true;
                MyLog($"какой-то косяк");
                MyLog(task.Exception.Message);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (num == -1)
                {
                    MyLog($"зашли в Firebase строку summary, cnt записей = " + snapshot.ChildrenCount);
                }
                else
                {
                    MyLog($"зашли в Firebase строку chapter" + num + ", cnt записей = " + snapshot.ChildrenCount);
                }

                foreach (var child in snapshot.Children)
                {
                    // Entries without child fields are skipped. Missing fields keep the
                    // UserLeaderboard defaults, and numbers that do not parse become 0 through
                    // ParseInt and ParseFloat.
                    if (child.ChildrenCount > 0)
                    {
                        UserLeaderboard ul = new UserLeaderboard();
                        if (child.Child("nameUser") != null && child.Child("nameUser").Value != null)
                        {
                            ul.nameUser = child.Child("nameUser").Value.ToString();
                        }
                        if (child.Child("score") != null && child.Child("score").Value != null)
                        {
                            ul.score = ParseInt(child.Child("score").Value.ToString());
                        }
                        if (child.Child("time") != null && child.Child("time").Value != null)
                        {
                            ul.time = ParseFloat(child.Child("time").Value.ToString());
                        }
                        if (child.Child("cntFinish") != null && child.Child("cntFinish").Value != null)
                        {
                            ul.cntFinish = ParseInt(child.Child("cntFinish").Value.ToString());
                        }
                        // The summary board keeps only players whose cntFinish equals
                        // Consts.cntChapters; chapter boards keep every entry.
                        if (num == -1)
                        {
                            if (child.Child("cntFinish") != null && child.Child("cntFinish").Value != null
                                && ParseInt(child.Child("cntFinish").Value.ToString()) == Consts.cntChapters)
                            {
                                list_UserLeaderboard.Add(ul);
                            }
                        }
                        else
                        {
                            list_UserLeaderboard.Add(ul);
                        }
                    }
                }

                // The flags are set after the loop, so a poller that sees getInfoLeaderboard true
                // finds the list already filled.
                getInfoLeaderboard = true;
                errorInfoLeaderboard = false;
            }
            else
            {
                getInfoLeaderboard = true;
                errorInfoLeaderboard = true;
                MyLog($"Не смог получить");
                MyLog(task.Exception.Message);
            }
        });
    }

    /// <summary>
    /// Returns 0 when the text is not an integer, because TryParse sets the out value to 0 on
    /// failure. For example, "12" gives 12 and "12a" gives 0.
    /// </summary>
    public static int ParseInt(string s)
    {
        int number_int = 0;
        int.TryParse(s, out number_int);
        return number_int;
    }

    public static float ParseFloat(string s)
    {
        float number_float = 0;
        float.TryParse(s, out number_float);
        return number_float;
    }

    #endregion

    #region Шифровка
    /// <summary>
    /// Makes a new key of 5 to 8 characters, because UnityEngine.Random.Range with int arguments
    /// excludes the upper bound 9.
    /// </summary>
    public static string SetKeyPass()
    {
        return keyPass = RandomString(UnityEngine.Random.Range(5, 9));
    }
    /// <summary>
    /// Stores the given key as is. RememberUser and SaveUserDataToFirebase use it to put a user's
    /// saved key back into keyPass.
    /// </summary>
    public static string SetKeyPass(string key)
    {
        return keyPass = key;
    }


    public static string GetKeyPass()
    {
        return keyPass;
    }

    /// <summary>
    /// Each of the length characters is drawn independently from the 36 uppercase letters and
    /// digits, using random.
    /// </summary>
    public static string RandomString(int length)
    {
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
      .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    /// <summary>
    /// All Encrypt and Decrypt overloads use B64X with whatever keyPass is current at the time of
    /// the call. A value must therefore be decrypted with the same key that encrypted it.
    /// </summary>
    public static string Encrypt(string word)
    {
        return B64X.Encrypt(word, keyPass);
    }
    /// <summary>
    /// Numbers are turned into text by string concatenation before encryption; DecryptInt and
    /// DecryptFloat parse them back.
    /// </summary>
    public static string Encrypt(int word)
    {
        return B64X.Encrypt("" + word, keyPass);
    }
    public static string Encrypt(float word)
    {
        return B64X.Encrypt("" + word, keyPass);
    }

    public static string Decrypt(string word)
    {
        return B64X.Decrypt(word, keyPass);
    }
    /// <summary>
    /// Decrypts, then parses; text that is not an integer yields 0.
    /// </summary>
    public static int DecryptInt(string word)
    {
        string s = B64X.Decrypt(word, keyPass);
        int number_int = 0;
        int.TryParse(s, out number_int);
        return number_int;
    }

    /// <summary>
    /// Same pattern for floats: decrypted text that does not parse yields 0.
    /// </summary>
    public static float DecryptFloat(string word)
    {
        string s = B64X.Decrypt(word, keyPass);
        float number_float = 0;
        float.TryParse(s, out number_float);
        return number_float;
    }

    /// <summary>
    /// Same key handling as Encrypt, but goes through AES.
    /// </summary>
    public static string EncryptHard(string word)
    {
        return AES.Encrypt(word, keyPass);
    }

    public static string EncryptHard(int word)
    {
        return AES.Encrypt("" + word, keyPass);
    }

    public static string DecryptHard(string word)
    {
        return AES.Decrypt(word, keyPass);
    }

    /// <summary>
    /// Like DecryptInt, falls back to 0 when the decrypted text is not an integer.
    /// </summary>
    public static int DecryptHardInt(string word)
    {
        string s = AES.Decrypt(word, keyPass);
        int number_int = 0;
        int.TryParse(s, out number_int);
        return number_int;
    }
    #endregion
}
