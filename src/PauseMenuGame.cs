/*
 * Drives the in-game overlay. OpenWindow hides every panel group, then shows one page (pause,
 * settings, win, game over, last chance or choose), records it in Global.numActivePage and fills
 * the pause page's texts. The Escape key is read each frame and acts according to that page, and
 * the buttons call Play, Quit, Nextlevel, RestartChapter and Back, which hand off to GameMaster. A
 * looping coroutine keeps lowering Global.TimePressActivePage, the timestamp that decides how soon
 * Escape may act again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuGame : MonoBehaviour
{
    public GameObject main;
    public GameObject settings;

    public GameObject buttons_Pause;
    public GameObject buttons_Win;
    public GameObject buttons_GameOver;

    public GameObject btn_Back;

    public GameObject lastChance;
    public GameObject choose;

    public Text txt_Main;

    public Text txt_Chapter;
    public Text txt_chapterScore;
    public Text txt_chapterTime;

    public Text txt_Level;
    public Text txt_levelScore;
    public Text txt_levelTime;

    public Text txt_monet;

    private void Update()
    {
        GetKeyCode();
    }

    void GetKeyCode()
    {
        // GetKey is true on every frame the key is held, so the time since TimePressActivePage
        // must exceed Consts.timePressBtnBack before another action.
        if(Input.GetKey(KeyCode.Escape) && Time.time - Global.TimePressActivePage > Consts.timePressBtnBack)
        {
            switch (Global.numActivePage)
            {
                case Consts.ActivePage.Pause:
                    // Leaving pause stores a time half a second ahead, which adds that much to the
                    // next wait.
                    Global.TimePressActivePage = Time.time + 0.5f;
                    Play();
                    break;

                case Consts.ActivePage.Settings:
                    Global.TimePressActivePage = Time.time;
                    Back();
                    break;

                case Consts.ActivePage.Win:
                    // Win and game over both send Escape to Quit.
                    Global.TimePressActivePage = Time.time;
                    Quit();
                    break;

                case Consts.ActivePage.GameOver:
                    Global.TimePressActivePage = Time.time;
                    Quit();
                    break;
            }
        }
    }

    IEnumerator updateTimePressActivePage;

    /// <summary>
    /// After each Global.Wait(0.5f) the stored time drops by 0.5, so the gap checked in GetKeyCode
    /// grows faster than real time and a lockout ends sooner.
    /// </summary>
    public IEnumerator UpdateTimePressActivePage()
    {
        while(true){
            yield return StartCoroutine(Global.Wait(0.5f));
            Global.TimePressActivePage -= 0.5f;
            yield return null;
        }
    }

    void OnEnable()
    {
        OpenWindow(0);
        if (GameMaster.instance)
        {
            // The pause button stays hidden while the overlay is up; Play and Nextlevel show it
            // again.
            GameMaster.instance.infoUI.btn_pause.gameObject.SetActive(false);
        }
        
        GameMaster.instance.infoUI.joystick.SetActive(false);

        // Stops the copy that OpenWindow(0) started above, so one runs.
        StopCoroutine(updateTimePressActivePage);
        StartCoroutine(updateTimePressActivePage = UpdateTimePressActivePage());
    }

    public void Quit()
    {
        // Only on the win page after level 1, and with lives saved in temp_cntLives, does the
        // lives total become the difficulty's base plus those saved lives: a base of 3 with 2
        // saved gives 5. The page must still read Win, so this check runs before the page is reset
        // below.
        if (Global.numActivePage == Consts.ActivePage.Win && Global.currentNumLevel == 1 && Global.temp_cntLives > 0)
        {
            Global.currentLives.SetValue(GameMaster.instance.GetLivesByDifficult() + Global.temp_cntLives);
        }
            
        Global.numActivePage = Consts.ActivePage.Default;

        if (AudioMaster.instance)
        {
            AudioMaster.instance.PlaySoundClick();
        }

        GameMaster.instance.Quit();
    }

    public void Play()
    {
        // Reapplies Global.typeControl through GameMaster and shows the pause button before
        // calling GameMaster.instance.Pause.
        GameMaster.instance.ChangeTypeControl(Global.typeControl);
        GameMaster.instance.infoUI.btn_pause.gameObject.SetActive(true);
        GameMaster.instance.Pause();
    }

    public void Nextlevel()
    {
        Global.numActivePage = Consts.ActivePage.Default;
        GameMaster.instance.infoUI.btn_pause.gameObject.SetActive(true);

        Global.MyLog("Global.currentNumChapter = " + Global.currentNumChapter);

        // Chapter 0 or below, such as the tutorial, goes through Quit. In a chapter, level 1 opens
        // the choose page and any other level resets the level through GameMaster.
        if (Global.currentNumChapter <= 0)
        {
            Quit();
        }
        else
        {
            Global.MyLog("Global.currentNumLevel = " + Global.currentNumLevel);
            if (Global.currentNumLevel == 1)
            {
                OpenWindow(5);
            }
            else
            {
                GameMaster.instance.ResetLevel();
            }
        }
    }

    public void RestartChapter()
    {
        Global.numActivePage = Consts.ActivePage.Default;
        GameMaster.instance.infoUI.btn_pause.gameObject.SetActive(true);
        GameMaster.instance.RestartChapter();
    }

    public void Back()
    {
        OpenWindow(0);
    }

    public void OpenWindow(int t)
    {
        // All eight groups are hidden first so only the chosen page shows; a t outside 0 to 5
        // leaves everything hidden and the page value unchanged.
        main.SetActive(false);
        buttons_Pause.SetActive(false);
        buttons_Win.SetActive(false);
        buttons_GameOver.SetActive(false);
        settings.SetActive(false);
        btn_Back.SetActive(false);
        lastChance.SetActive(false);
        choose.SetActive(false);

        switch (t)
        {
            case 0:
                Global.numActivePage = Consts.ActivePage.Pause;
                // Restarts the timing coroutine, so one runs however often the page opens.
                if (updateTimePressActivePage != null)
                    StopCoroutine(updateTimePressActivePage);
                StartCoroutine(updateTimePressActivePage = UpdateTimePressActivePage());
                if (AudioMaster.instance)
                {
                    AudioMaster.instance.PlaySoundClick();
                }
                main.SetActive(true);
                buttons_Pause.SetActive(true);

                txt_Main.text = Global.langSystem.s_pause;

                string difficulty = string.Empty;
                // Difficulty 2 is hard, 1 is normal and any other value is easy.
                if (Global.currentDifficult == 2)
                {
                    difficulty = Global.langSystem.s_hard;
                }
                else if (Global.currentDifficult == 1)
                {
                    difficulty = Global.langSystem.s_normal;
                }
                else
                {
                    difficulty = Global.langSystem.s_easy;
                }

                // Chapter 0 shows the tutorial title, and below it the level label without a
                // number.
                if (Global.currentNumChapter == 0)
                {
                    txt_Chapter.text = Global.langSystem.s_tutorial;
                }
                else
                {
                    txt_Chapter.text = Global.langSystem.s_chapter + " " + Global.currentNumChapter + " (" + difficulty + ")";
                }

                txt_chapterScore.text = Global.langSystem.s_score + ": " + Global.currentScores.GetValue();
                txt_chapterTime.text = Global.langSystem.s_time + ": " + Global.currentTime.GetValue();

                if (Global.currentNumChapter == 0)
                {
                    txt_Level.text = Global.langSystem.s_level;
                }
                else
                {
                    txt_Level.text = Global.langSystem.s_level + " " + Global.currentNumLevel;
                }

                txt_levelScore.text = Global.langSystem.s_score + ": " + GameMaster.instance.score.GetValue();
                // Level time since GameMaster's start mark, cut (not rounded) to two decimals:
                // 12.3456 becomes 1234 / 100 = 12.34.
                float time = Time.time - GameMaster.instance.Time_StartGame;
                txt_levelTime.text = Global.langSystem.s_time + ": " + (((int)(time * 100)) / 100f);

                txt_monet.text = string.Empty + (GameMaster.instance.monet.GetValue());
                break;

            case 1:
                // Settings only shows its panel and Back; Escape there returns to the pause page.
                Global.numActivePage = Consts.ActivePage.Settings;
                settings.SetActive(true);
                btn_Back.SetActive(true);
                break;

            case 2:
                Global.numActivePage = Consts.ActivePage.Win;
                if (AudioMaster.instance)
                {
                    AudioMaster.instance.PlaySoundClick();
                }
                main.SetActive(true);
                buttons_Win.SetActive(true);
                if (Global.currentNumChapter == 0)
                {
                    txt_Main.text = Global.langSystem.s_winTutor;
                }
                else
                {
                    txt_Main.text = Global.langSystem.s_win;
                }
                break;

            case 3:
                Global.numActivePage = Consts.ActivePage.GameOver;
                if (AudioMaster.instance)
                {
                    AudioMaster.instance.PlaySoundClick();
                }
                main.SetActive(true);
                buttons_GameOver.SetActive(true);
                txt_Main.text = Global.langSystem.s_gameOver;
                break;

            case 4:
                Global.numActivePage = Consts.ActivePage.LastChance;
                if (AudioMaster.instance)
                {
                    AudioMaster.instance.PlaySoundClick();
                }
                // The last-chance and choose pages replace the main panel rather than sitting
                // inside it.
                main.SetActive(false);
                lastChance.SetActive(true);
                break;

            case 5:
                Global.numActivePage = Consts.ActivePage.Choose;
                if (AudioMaster.instance)
                {
                    AudioMaster.instance.PlaySoundClick();
                }
                main.SetActive(false);
                choose.SetActive(true);
                break;
        }
    }

}
