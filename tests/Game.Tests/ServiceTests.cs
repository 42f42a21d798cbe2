/*
 * Checks the game's services against the local prefs, the Firebase database and the recorded
 * platform calls. It covers encrypted saving and loading of user data, chapter and summary
 * leaderboards, achievement reports, settings saved on quit, vibration, shadow quality, ball
 * trails, sounds and music. The helpers read the saved local user, read a database path
 * synchronously and list the one-shot sounds played. Restarts go through NewProcess, after which a
 * test either loads the saved user directly or starts the menu again.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>
/// The services: saved user data, leaderboards, achievements, settings and language, vibration,
/// shadows and trails, sounds and music.
/// </summary>
public class ServiceTests : GameTest
{
    /// <summary>
    /// Parses the local save stored under LocalUser and reads it again on each use, so calls before
    /// and after a save see different data.
    /// </summary>
    static UserApp LocalUser => JsonUtility.FromJson<UserApp>(PlayerPrefs.GetString("LocalUser"));

    /// <summary>
    /// Blocks on Result so the test can assert on the database value right away.
    /// </summary>
    static DataSnapshot Server(string path) => FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result;

    /// <summary>
    /// Lists the clip names of the one-shots played so far, in play order.
    /// </summary>
    static List<string> Sounds => AudioMaster.instance.sound.oneShots.Select(s => s.clip.name).ToList();

    [Fact]
    public void SavedUserDataIsEncryptedUnderANewKeyEachSaveAndLoadsBackInANewProcess()
    {
        StartMenu();
        string uid = Global.u_id, name = Global.nameUser.GetValue();
        // Each saved field gets a distinct value, so any field that is lost or mixed up in the
        // round trip shows up.
        Global.money = new SecureInt(4321);
        Global.dollar = new SecureInt(12345);
        Global.invEffects = new Dictionary<int, SecureInt> { { 3, new SecureInt(4) }, { 8, new SecureInt(1) } };
        Global.currentInvEffects = new Dictionary<int, SecureInt> { { 8, new SecureInt(2) } };
        Global.chapterScores = new List<SecureInt> { new SecureInt(700), new SecureInt(900) };
        Global.chapterTime = new List<SecureFloat> { new SecureFloat(55.5f), new SecureFloat(61.25f) };
        Global.currentScores = new SecureInt(1500);
        Global.currentTime = new SecureFloat(12.75f);
        Global.currentLives = new SecureInt(7);
        Global.currentMaxCombo = new SecureInt(9);
        Global.dateLastAd = new SecureString("01-02-2024 10:00:00");
        (Global.currentNumChapter, Global.currentNumLevel, Global.currentDifficult, Global.lastFinishChapter) = (3, 4, 2, 2);
        (Global.cnt_breakingBricks, Global.cnt_posBonus, Global.cnt_negBonus, Global.cnt_freeBonus) = (1200, 11, 12, 13);

        // Saving twice checks that each save uses a new key, so the encrypted money differs even
        // though the value is the same. Neither the plain coin count nor the user name may appear
        // in the JSON.
        Global.SaveUserData();
        UserApp first = LocalUser;
        Global.SaveUserData();
        string json = PlayerPrefs.GetString("LocalUser");
        UserApp saved = LocalUser;

        Assert.NotEqual(first.key, saved.key);
        Assert.NotEqual(first.money, saved.money);
        Assert.DoesNotContain("4321", json);
        Assert.DoesNotContain(name, json);
        // The server copy holds the same encrypted money text as the local save.
        Assert.Equal(saved.money, Server("users/" + uid).Child("money").Value);

        NewProcess();
        // Loading from the local save alone, without the menu, must restore every value. Dollars
        // set to 12345 come back as 9999.
        Global.RememberUser(LocalUser);

        Assert.Equal(uid, Global.u_id);
        Assert.Equal(name, Global.nameUser.GetValue());
        Assert.Equal(4321, Global.money.GetValue());
        Assert.Equal(9999, Global.dollar.GetValue()); // kept within 0..9999
        Assert.Equal(new[] { 3, 8 }, Global.invEffects.Keys);
        Assert.Equal(new[] { 4, 1 }, Global.invEffects.Values.Select(v => v.GetValue()));
        Assert.Equal(2, Global.currentInvEffects[8].GetValue());
        Assert.Equal(new[] { 700, 900 }, Global.chapterScores.Select(v => v.GetValue()));
        Assert.Equal(new[] { 55.5f, 61.25f }, Global.chapterTime.Select(v => v.GetValue()));
        Assert.Equal((1500, 12.75f, 7, 9), (Global.currentScores.GetValue(), Global.currentTime.GetValue(), Global.currentLives.GetValue(), Global.currentMaxCombo.GetValue()));
        Assert.Equal("01-02-2024 10:00:00", Global.dateLastAd.GetValue());
        Assert.Equal((3, 4, 2, 2), (Global.currentNumChapter, Global.currentNumLevel, Global.currentDifficult, Global.lastFinishChapter));
        Assert.Equal((1200, 11, 12, 13), (Global.cnt_breakingBricks, Global.cnt_posBonus, Global.cnt_negBonus, Global.cnt_freeBonus));
    }

    [Theory]
    [InlineData(8)]
    [InlineData(9)]
    public void LeaderboardsHoldEachChapterAndTheSummaryOnlyForNineFinishedChapters(int chapters)
    {
        StartMenu();
        string name = Global.nameUser.GetValue();
        // Chapter c scores 100·c points in 10·c seconds. The summary entry is written only when
        // nine chapters are finished.
        Global.chapterScores = Enumerable.Range(1, chapters).Select(c => new SecureInt(100 * c)).ToList();
        Global.chapterTime = Enumerable.Range(1, chapters).Select(c => new SecureFloat(10 * c)).ToList();
        Global.SaveUserData();
        Assert.Equal(chapters == 9, Server("scores/summary/" + Global.u_id).ChildrenCount > 0);
        // A rival summary entry with a higher score but only 8 chapters shows that the summary
        // list skips users who have not finished nine chapters.
        FirebaseDatabase.DefaultInstance.GetReference("scores/summary/other")
            .SetRawJsonValueAsync("{\"nameUser\":\"Other\",\"score\":99999,\"time\":1,\"cntFinish\":8}");

        // A chapter leaderboard holds the player's entry for that chapter, for example 900 points
        // in 90 seconds for chapter 9.
        Global.GetLeaderboard(chapters);
        UserLeaderboard entry = Assert.Single(Global.list_UserLeaderboard);
        Assert.Equal((name, 100 * chapters, 10f * chapters), (entry.nameUser, entry.score, entry.time));

        // -1 requests the summary. With nine chapters it totals 100 × 45 = 4500 points and 450
        // seconds.
        Global.GetLeaderboard(-1);
        Assert.True(Global.getInfoLeaderboard);
        if (chapters < 9)
            Assert.Empty(Global.list_UserLeaderboard);
        else
        {
            entry = Assert.Single(Global.list_UserLeaderboard);
            Assert.Equal((name, 4500, 450f, 9), (entry.nameUser, entry.score, entry.time, entry.cntFinish));
        }
    }

    [Fact]
    public void WinningALevelReportsTheBrickAchievementOnceTheCountPassesItsThreshold()
    {
        StartLevel(1);
        // 995 plus the 8 bricks hit below makes 1003, which passes the first brick threshold but
        // not the second.
        Global.cnt_breakingBricks = 995;
        TapAndLaunch();
        Do(Enumerable.Range(1, 8).Select(i => "hit Ball Brick_" + i).Append("wait 1").ToArray());

        Assert.True(GM.levelFinished);
        Assert.Contains(Consts.ach_breakingBricks[0], Social.Progress.Keys);
        Assert.DoesNotContain(Consts.ach_breakingBricks[1], Social.Progress.Keys);
    }

    static void ReportAll()
    {
        Global.GetAchievmentBreakingBricks();
        Global.GetAchievmentPosBonus();
        Global.GetAchievmentNegBonus();
        Global.GetAchievmentFreeBonus();
        Global.GetAchievmentCombo();
    }

    [Fact]
    public void AchievementsReportOnlyTheReachedThresholdsAndNothingOffline()
    {
        (Global.cnt_breakingBricks, Global.cnt_posBonus, Global.cnt_negBonus, Global.cnt_freeBonus) = (5000, 49, 100, 1);
        // These counts reach two brick, one positive, three negative, one free and two combo
        // thresholds, and no others.
        Global.currentMaxCombo = new SecureInt(10);
        ReportAll();
        var expected = new[] { Consts.ach_breakingBricks[0], Consts.ach_breakingBricks[1], Consts.ach_posBonus[0],
            Consts.ach_negBonus[0], Consts.ach_negBonus[1], Consts.ach_negBonus[2], Consts.ach_freeBonus[0],
            Consts.ach_combo[0], Consts.ach_combo[1] };
        Assert.Equal(expected.OrderBy(s => s), Social.Progress.Keys.OrderBy(s => s));

        Social.Progress.Clear();
        // Offline, nothing is reported, even though the counts still reach the same thresholds.
        Application.internetReachability = NetworkReachability.NotReachable;
        ReportAll();
        Assert.Empty(Social.Progress);
    }

    [Fact]
    public void SettingsSavedOnQuitAreAppliedWithTheirLanguageAtTheNextStart()
    {
        StartMenu();
        Assert.Equal("New Game", Global.langSystem.s_newGame);
        (Global.lvl_music, Global.lvl_sound, Global.lvl_vibro, Global.typeControl) = (0.2f, 0.7f, 0, 1);
        (Global.valueQuality, Global.valueQualityShadow, Global.typeLang) = (5, 3, 1);
        // Quitting saves the settings. The next start must apply them: quality level 5, the
        // Russian texts for typeLang 1, and both audio volumes.
        Host.Quit();

        NewProcess();
        StartMenu();

        Assert.Equal((0.2f, 0.7f, 0, 1), (Global.lvl_music, Global.lvl_sound, Global.lvl_vibro, Global.typeControl));
        Assert.Equal((5, 3, 1), (Global.valueQuality, Global.valueQualityShadow, Global.typeLang));
        Assert.Equal(5, QualitySettings.qualityLevel);
        Assert.Equal("Новая игра", Global.langSystem.s_newGame);
        Assert.Equal((0.2f, 0.7f), (AudioMaster.instance.music.volume, AudioMaster.instance.sound.volume));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void LosingALifeVibratesOnlyWhenVibrationIsOn(int vibro, bool vibrates)
    {
        StartLevel(1);
        // The vibration level is set after the level starts, so its value at the moment a life is
        // lost is what counts.
        Global.lvl_vibro = vibro;
        TapAndLaunch();
        Do("hit Ball DeadZone", "wait 1.5");

        Assert.Equal(9, GM.lives.GetValue());
        // Vibration shows up only as a vibrate(500) call among the recorded platform calls.
        Assert.Equal(vibrates, AndroidJavaObject.Calls.Any(c => c.EndsWith("getSystemService(vibrator).vibrate(500)")));
    }

    [Theory]
    [InlineData(0, LightShadows.None, UnityEngine.Rendering.ShadowCastingMode.Off)]
    [InlineData(1, LightShadows.Hard, UnityEngine.Rendering.ShadowCastingMode.On)]
    [InlineData(3, LightShadows.Soft, UnityEngine.Rendering.ShadowCastingMode.On)]
    public void ShadowQualitySetsTheLightAndTheShadowsOfBallAndBricks(int quality, LightShadows light, UnityEngine.Rendering.ShadowCastingMode cast)
    {
        // This is set before the level loads. Quality 0 turns shadows off, 1 gives hard shadows
        // and 3 soft ones, with the ball and bricks casting shadows when they are on.
        Global.valueQualityShadow = quality;
        StartLevel(1);

        Assert.Equal(light, Find<Light>("Directional Light").shadows);
        Assert.Equal(cast, Find<MeshRenderer>("Ball").shadowCastingMode);
        Assert.Equal(cast, Find<MeshRenderer>("Brick_1").shadowCastingMode);
        Assert.Equal(DepthTextureMode.Depth, Find<Camera>("Main Camera").depthTextureMode);
    }

    [Fact]
    public void BallTrailsScaleFromTheirOriginalsWithTheBallSize()
    {
        StartLevel(1);
        TapAndLaunch();
        TrailRenderer trail = Find<Ball>("Ball").trail_default.GetComponentsInChildren<TrailRenderer>()[0];
        // Trail time and width are kept from the unscaled trail. Each size change rescales them as
        // the new size divided by the base 0.9.
        float time = trail.time, width = trail.widthMultiplier;

        // One size-up gives 1.2, so the time becomes time × 1.2 / 0.9. The two size-downs then
        // leave 0.7.
        EffectMaster.instance.Start_Action_Effect(Consts.t_e_sizeBall_up);
        Assert.Equal(time * 1.2f / 0.9f, trail.time, 4);
        EffectMaster.instance.Start_Action_Effect(Consts.t_e_sizeBall_low);
        EffectMaster.instance.Start_Action_Effect(Consts.t_e_sizeBall_low);
        Assert.Equal(time * 0.7f / 0.9f, trail.time, 4);
        Assert.Equal(width * 0.7f / 0.9f, trail.widthMultiplier, 4);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelPlaysSoundsAtTheSoundLevelAndChapterMusicUntilWinOrGameOver(bool win)
    {
        Global.lvl_music = 0.4f;
        // The music level is set before the level and the sound level after it, which shows that
        // sounds use the level current when they play.
        StartLevel(2, win ? 1 : 2);
        Global.lvl_sound = 0.3f;
        AudioSource music = AudioMaster.instance.music;
        Assert.True(music.isPlaying && music.loop);
        Assert.StartsWith("Music/Chapter_2/", music.clip.name);
        Assert.Equal(0.4f, music.volume);

        TapAndLaunch();
        // Clears the sounds played at launch, so only the following hits are listed.
        AudioMaster.instance.sound.oneShots.Clear();
        // A brick, the left wall, the paddle centre and the pause click each play in that order.
        // Brick clips vary, so only their folder is compared.
        Do("hit Ball Brick_1", "hit Ball Wall_Left", "hit Ball Collider_Center", "call GameMaster Pause");
        Assert.False(music.isPlaying);
        Assert.Equal(new[] { "Sounds/Brick/", "Sounds/wall", "Sounds/paddle_bit", "Sounds/click" },
            Sounds.Take(4).Select(s => s.StartsWith("Sounds/Brick/") ? "Sounds/Brick/" : s));
        Assert.All(AudioMaster.instance.sound.oneShots, s => Assert.Equal(0.3f, s.volume));
        Do("call GameMaster Pause", "wait 4");
        Assert.True(music.isPlaying);

        // A win hits every brick and a loss drops the ball five times. Either ending must stop the
        // music and play its own sound.
        if (win)
            Do(GM.list_bricks.Select(b => "hit Ball " + b.name).Append("wait 1").ToArray());
        else
            Do(Enumerable.Repeat(new[] { "hit Ball DeadZone", "wait 1.5" }, 5).SelectMany(l => l).ToArray());
        Assert.False(music.isPlaying);
        Assert.Contains(win ? "Sounds/win" : "Sounds/game_over", Sounds);
    }
}
