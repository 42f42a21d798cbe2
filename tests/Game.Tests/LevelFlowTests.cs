/*
 * Each test starts a level from a fresh run through the GameTest helpers, drives it with command
 * lines that each advance one frame, then checks Global, the GameMaster and the UI texts. Compound
 * inputs such as Tap and LoseAll are '|'-joined strings that are split before they reach Do, so
 * they can be joined into InlineData constants. Several tests write Global fields directly between
 * steps to skip saved progress or seed records before play goes on. One test calls NewProcess in
 * the middle to check that first-run choices survive a restart, since the data folder is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene around a level: winning it (time bonus, chapter records, achievements, next
/// level, chapter end), the pause menu and Escape, the tutorial, the first-run panel and the
/// debug panel.
/// </summary>
public class LevelFlowTests : GameTest
{
    /// <summary>
    /// Kept as one '|'-joined constant so it can be concatenated into attribute arguments; callers
    /// split it on '|' before Do.
    /// </summary>
    const string Tap = "down TouchArea 540 300|wait 0.3|up TouchArea 540 300";

    // All lives of a hard level (5) lost, then the slow-motion loss: the last-chance page
    const string LoseAll = Tap + "|hit Ball DeadZone|wait 1.5|hit Ball DeadZone|wait 1.5|hit Ball DeadZone|wait 1.5"
        + "|hit Ball DeadZone|wait 1.5|hit Ball DeadZone|wait 4";

    /// <summary>
    /// Looked up on every access, so it always follows the current GameMaster instance after a
    /// scene reload.
    /// </summary>
    static PauseMenuGame PauseMenu => GM.infoUI.pause_BG.GetComponent<PauseMenuGame>();

    // The debug "destroy all bricks", then time for every brick to go and the win to show
    static void BreakAll() => Do("call GameMaster Test2", "wait 3");

    // From a new player's welcome panel into the tutorial level, first-run panel saved
    static void StartTutorial()
    {
        StartMenu();
        // The first-run panel has two steps, control then screen
        // (FirstRunPanelChoosesControlAndScreenBeforeTapsAreRead shows the screen prompt after the
        // first Save), so Save is called twice to close it.
        Do("call Welcome Play", "wait 2.5", "call FirstRun Save", "call FirstRun Save", "wait 1");
    }

    // Breaks the tutorial's bricks one by one, closing each tutorial page as it shows, until done; the pages shown
    static List<int> TutorialPages(System.Func<bool> done)
    {
        // The first page number is read only after the launch, when the tutorial has shown its
        // opening page.
        TapAndLaunch();
        var pages = new List<int> { GM.pageTutorial };
        Do("call Tutorial Continue");
        // Bricks Brick_1 to Brick_64 are hit in order, and done() is checked before each one, so
        // the loop can stop well before the last brick.
        for (int i = 1; i <= 64 && !done(); i++)
        {
            Do("hit Ball Brick_" + i, "wait 0.6");
            // Only a hit that opened a tutorial page records a number and closes it; other hits
            // just move on to the next brick.
            if (Global.numActivePage == Consts.ActivePage.Tutorial)
            {
                pages.Add(GM.pageTutorial);
                Do("call Tutorial Continue");
            }
        }
        return pages;
    }

    // Level 5 of a chapter, as if levels 1-4 were won; the level is ready for the tap
    static void StartLastLevel(int chapter)
    {
        StartLevel(chapter);
        Global.currentNumLevel = 5;
        // NextLevel loads the level held in currentNumLevel, so setting it to 5 first jumps
        // straight to a chapter's last level; the 2.5 s wait matches StartLevel's loading time.
        Do("call GameMaster NextLevel", "wait 2.5");
    }

    [Fact]
    public void LevelWonShowsTheWinPanelAndNextLevelStartsTheFollowingOne()
    {
        StartLevel(1);
        TapAndLaunch();
        BreakAll();

        Assert.Equal(Consts.ActivePage.Win, Global.numActivePage);
        Assert.Equal(Global.langSystem.s_win, PauseMenu.txt_Main.text);
        Assert.Equal(GM.score.GetValue(), Global.currentScores.GetValue());
        // The level counter has already moved on at the win, before Next level is pressed.
        Assert.Equal(2, Global.currentNumLevel);

        Do("call PauseMenu Nextlevel", "wait 2.5");
        Assert.Equal("Chapter 1\nLevel 2", GM.infoUI.txt_Chapter_Level.text);
        Assert.Equal(Consts.ActivePage.GameTapToStart, Global.numActivePage);
    }

    [Fact]
    public void PauseResumesAfterTheCountdownRestartsTheChapterAndQuitsToTheMenu()
    {
        StartLevel(1);
        TapAndLaunch();
        BreakAll();
        Do("call PauseMenu Nextlevel", "wait 2.5");
        TapAndLaunch();
        // One dead-zone hit on level 2 costs a life, which the check at 370 (9 of 10) relies on.
        Do("hit Ball DeadZone", "wait 1.5", "call GameMaster Pause");
        // Pausing stops game time entirely.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Consts.ActivePage.Pause, Global.numActivePage);
        Assert.Equal(Global.langSystem.s_pause, PauseMenu.txt_Main.text);
        Assert.Equal(Global.langSystem.s_level + " 2", PauseMenu.txt_Level.text);

        // Resuming starts a countdown that keeps time stopped: still counting after 2 s, playing
        // and back to scale 1 after 3.5 s in all.
        Do("call PauseMenu Play", "wait 2");
        Assert.Equal(Consts.ActivePage.Counting, Global.numActivePage);
        Assert.Equal(0f, Time.timeScale);
        Do("wait 1.5");
        Assert.Equal(Consts.ActivePage.GamePlaying, Global.numActivePage);
        Assert.Equal(1f, Time.timeScale);

        Assert.Equal("9", GM.infoUI.txt_Lives.text);
        // Restarting the chapter goes back to level 1 with the full 10 lives of difficulty 1.
        Do("call GameMaster Pause", "call PauseMenu RestartChapter", "wait 2.5");
        Assert.Equal("Chapter 1\nLevel 1", GM.infoUI.txt_Chapter_Level.text);
        Assert.Equal("10", GM.infoUI.txt_Lives.text);
        Assert.Equal(1f, Time.timeScale);

        Do("call GameMaster Pause", "call PauseMenu Quit", "wait 1");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Equal(Consts.ActivePage.MainMenu, Global.numActivePage);
    }

    [Fact]
    public void TutorialPagesAdvanceAndItsWinEndsTheTutorial()
    {
        StartTutorial();
        Assert.True(Global.tutor);
        Assert.Equal(Global.langSystem.s_tutorial, GM.infoUI.txt_Chapter_Level.text);

        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, TutorialPages(() => GM.pageTutorial == 6));

        // Page 6 starts the timed random drops
        EffectMaster.instance.ToDestroyAll_Effects(0);
        Do("call Tutorial Continue", "wait 9");
        Assert.NotEmpty(GM.list_effects);

        BreakAll();
        Assert.Equal(Consts.ActivePage.Win, Global.numActivePage);
        Assert.Equal(Global.langSystem.s_winTutor, PauseMenu.txt_Main.text);
        Assert.False(Global.tutor);
    }

    [Fact]
    public void FirstRunPanelChoosesControlAndScreenBeforeTapsAreRead()
    {
        StartMenu();
        Do("call Welcome Back", "call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose 1",
            "call SettingsGameParams Play", "wait 2.5");
        Do(Tap.Split('|'));
        Assert.Equal(Consts.ActivePage.FirstRun, Global.numActivePage);
        Assert.True(GM.infoUI.txt_Main.gameObject.activeSelf);

        var panel = Find<FirstRunGame>("FirstRun");
        Do("call FirstRun ChangeTypeControl 2", "call FirstRun Save");
        Assert.Equal(Global.langSystem.s_chooseScreen, panel.txt_Main.text);
        Do("call FirstRun ChangeScreenListEffect 1", "call FirstRun Save", "wait 1");
        Assert.False(GM.infoUI.firstRun.activeSelf);
        Assert.True(GM.infoUI.joystick.activeSelf);
        Assert.Equal(Consts.ActivePage.GameTapToStart, Global.numActivePage);
        Do(Tap.Split('|'));
        Assert.Equal(Consts.ActivePage.GamePlaying, Global.numActivePage);

        NewProcess();
        StartMenu();
        Assert.Equal(2, Global.typeControl);
        Assert.Equal(1, Global.screenListEffect);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DebugButtonsShowOnlyForIdsInTheBladeList(bool listed)
    {
        StartLevel(1);
        string id = listed ? Global.u_id : "another-player";
        FirebaseDatabase.DefaultInstance.GetReference("blade").SetRawJsonValueAsync("{\"" + id + "\": true}");
        Do("call GameMaster Pause", "call PauseMenu OpenWindow 1");

        Assert.Equal(listed, GM.btn_test1.activeSelf);
        Assert.Equal(listed, GM.btn_test2.activeSelf);
        Assert.Equal(listed, GM.btn_test3.activeSelf);
        Assert.Equal(listed, GM.btn_Lives.GetComponent<UnityEngine.UI.Button>().enabled);
    }

    // Each whole second under the difficulty's threshold (100, 180, 320 s) is worth 100 points
    [Theory]
    [InlineData(0, 95, 100)]
    [InlineData(0, 100, 100)]
    [InlineData(1, 95, 180)]
    [InlineData(2, 95, 320)]
    public void TimeBonusThresholdDependsOnDifficulty(int difficulty, int wait, int threshold)
    {
        StartLevel(1, difficulty);
        TapAndLaunch();
        Do("wait " + wait, "call GameMaster Test2");
        // Frames are stepped one by one until the bricks are gone (at most 500), so beforeWin
        // holds the score before the win adds the time bonus.
        for (int i = 0; i < 500 && GM.list_bricks.Count > 0; i++)
            Host.Step();
        int beforeWin = GM.score.GetValue();
        Do("wait 1");

        float time = Global.currentTime.GetValue();
        Assert.InRange(time, wait, wait + 3);
        // Example: difficulty 0, wait 95, time 95.4 gives (int)(100 - 95.4) = 4, so 400 points;
        // with wait 100 the time passes 100 and Math.Max makes the bonus 0.
        Assert.Equal(System.Math.Max(0, (int)(threshold - time)) * 100, GM.score.GetValue() - beforeWin);
    }

    // At a chapter's end the best score is kept and the first or a shorter time is recorded
    [Theory]
    [InlineData(null, null, false, false)]
    [InlineData(999999, 9999f, true, false)]
    [InlineData(1, 0.5f, false, true)]
    public void ChapterRecordsKeepTheBestScoreAndTheShortestTime(int? storedScore, float? storedTime, bool scoreKept, bool timeKept)
    {
        StartLastLevel(2);
        // Fresh lists; index 0 is chapter 1 and index 1 chapter 2. With no stored records the
        // asserts expect the win to fill both entries, chapter 1's time as -1.
        Global.chapterScores = new List<SecureInt>();
        Global.chapterTime = new List<SecureFloat>();
        if (storedScore != null)
        {
            Global.chapterScores.AddRange(new[] { new SecureInt(0), new SecureInt(storedScore.Value) });
            Global.chapterTime.AddRange(new[] { new SecureFloat(-1f), new SecureFloat(storedTime.Value) });
        }
        TapAndLaunch();
        BreakAll();

        Assert.Equal(2, Global.chapterScores.Count);
        Assert.Equal(-1f, Global.chapterTime[0].GetValue());
        // Guarantees the run beats the stored 1 point and 0.5 s in one direction only, so the
        // third case must keep the old time and replace the score.
        Assert.True(Global.currentScores.GetValue() > 1 && Global.currentTime.GetValue() > 0.5f);
        // Second case: 999999 points beat the run and stay, while the run's shorter time replaces
        // 9999; first case: the run's values are stored as they are.
        Assert.Equal(scoreKept ? storedScore.Value : Global.currentScores.GetValue(), Global.chapterScores[1].GetValue());
        Assert.Equal(timeKept ? storedTime.Value : Global.currentTime.GetValue(), Global.chapterTime[1].GetValue());
    }

    // Finishing level 5 records the chapter finished, grants the achievements of chapters 1..c and
    // rolls to the next chapter (Choose panel: play it, or go to the menu's shop); past chapter 9
    // the game goes back to the menu
    [Theory]
    [InlineData(3, 2, 4, 3, Consts.ActivePage.Choose, "ToNextChapter")]
    [InlineData(4, 7, 5, 7, Consts.ActivePage.Choose, "ToShop")]
    [InlineData(9, 8, -1, 9, Consts.ActivePage.MainMenu, null)]
    public void ChapterEndRollsToTheNextChapter(int chapter, int lastFinished, int nextChapter, int lastFinishedAfter, Consts.ActivePage pageAfterNext, string choice)
    {
        StartLastLevel(chapter);
        // Set after StartLastLevel because StartLevel raises lastFinishChapter to chapter - 1.
        Global.lastFinishChapter = lastFinished;
        TapAndLaunch();
        BreakAll();

        Assert.Equal(nextChapter, Global.currentNumChapter);
        Assert.Equal(1, Global.currentNumLevel);
        // lastFinishChapter takes the larger value: finishing chapter 4 with 7 recorded leaves 7,
        // finishing 3 with 2 recorded makes it 3.
        Assert.Equal(lastFinishedAfter, Global.lastFinishChapter);
        // Index n of the nine chapter achievements stands for chapter n + 1 and must be granted
        // exactly when n < chapter, so earlier chapters are granted too.
        Assert.Equal(Enumerable.Range(0, 9).Select(n => n < chapter), Consts.ach_chapter.Select(Social.Progress.ContainsKey));

        // After chapter 9 the next chapter is -1, and Next level leads to the main menu instead of
        // the Choose panel.
        Do("call PauseMenu Nextlevel", "wait 1");
        Assert.Equal(pageAfterNext, Global.numActivePage);
        if (choice == "ToNextChapter")
        {
            Do("call Choose ToNextChapter", "wait 2.5");
            Assert.Equal("Chapter " + nextChapter + "\nLevel 1", GM.infoUI.txt_Chapter_Level.text);
        }
        if (choice == "ToShop")
        {
            Do("call Choose ToShop", "wait 2.5");
            Assert.Equal(Consts.ActivePage.Shop, Global.numActivePage);
            Assert.True(Find<MainMenu>("MainMenu").shop.activeInHierarchy);
        }
    }

    // Lost after page 6 lent 5 of bonus 8 (one used): tutorFail, and the player's own stock of 8 stays
    [Fact]
    public void LosingTheTutorialGivesTutorFailAndChargesNoInventory()
    {
        StartTutorial();
        // The player owns 3 of bonus 8 before the tutorial lends its own 5.
        Global.SetValueInvEffects(8, new SecureInt(3));
        TutorialPages(() => GM.pageTutorial == 6);
        // Uses the first slot once, the lent bonus, which must not be charged to the player's
        // stock.
        Do("call Item_Effect_0 onClick");
        // Lives are lost one at a time until the last-chance page shows, at most 20 tries.
        for (int i = 0; i < 20 && Global.numActivePage != Consts.ActivePage.LastChance; i++)
            Do("hit Ball DeadZone", "wait 1.5");
        // Declining the last chance ends the tutorial run as a game over.
        Do("call LastChance Back");

        Assert.Equal(Consts.ActivePage.GameOver, Global.numActivePage);
        Assert.Contains(Consts.ach_tutorFail, Social.Progress.Keys);
        Assert.Equal(3, Global.GetValueInvEffects(8).GetValue());
    }

    // Escape on each game page (hard level: 5 lives); paused, time stands still, yet Escape resumes
    [Theory]
    [InlineData("", Consts.ActivePage.GamePlaying)]
    [InlineData(Tap, Consts.ActivePage.Pause)]
    [InlineData(Tap + "|call GameMaster OnApplicationPause false", Consts.ActivePage.Pause)]  // resumed, the app plays on: Escape pauses
    [InlineData(Tap + "|key escape|wait 0.6", Consts.ActivePage.Counting)]
    [InlineData(Tap + "|key escape|wait 0.6|call PauseMenu OpenWindow 1", Consts.ActivePage.Pause)]
    [InlineData(Tap + "|call GameMaster Test2|wait 3", Consts.ActivePage.MainMenu)]
    [InlineData(LoseAll, Consts.ActivePage.GameOver)]
    [InlineData(LoseAll + "|key escape|wait 0.3", Consts.ActivePage.MainMenu)]
    public void EscapeActsPerPage(string before, Consts.ActivePage after)
    {
        // Difficulty 2 gives 5 lives, which LoseAll counts on.
        StartLevel(1, 2);
        // Empty entries are dropped so the "" case sends no commands and Escape acts on the
        // tap-to-start page.
        Do(before.Split('|', System.StringSplitOptions.RemoveEmptyEntries));
        Do("key escape", "wait 0.3");

        Assert.Equal(after, Global.numActivePage);
        if (after == Consts.ActivePage.Pause)
            Assert.Equal(0f, Time.timeScale);
        if (after == Consts.ActivePage.GamePlaying)
        {
            Assert.False(GM.infoUI.txt_Main.gameObject.activeSelf);
            // Escape on the tap-to-start page starts play like the first tap, so one more tap
            // launches the ball.
            Do("down TouchArea 540 300", "up TouchArea 540 300");
            Assert.True(GM.list_balls[0].ballInPlay);
        }
    }
}
