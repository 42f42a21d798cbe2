/*
 * Each test reaches a level through StartLevel and TapAndLaunch, or through the menu script in
 * PlayWithBoughtLives, then drives it with Do commands (hit, call, shot, wait) and reads the
 * outcome through GM and Global. Catch delivers one drop to the paddle and LoseLastLife brings up
 * LastChance. Waits place the checks just before and just after a timed effect's end. Snapshot and
 * State flatten the state into one dictionary or string, so a single equality assert proves that
 * an effect changed only what it names, or that its end restored exactly what it found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Bonus effects caught in a level, inventory effects and their charge, lost balls and lives,
/// the last chance and game over.
/// </summary>
public class EffectTests : GameTest
{
    // A drop of that type, the only one falling, caught by the paddle's centre
    static void Catch(int type)
    {
        // Clearing first leaves the drop made next as the only one, so the centre hit catches just
        // that type.
        EffectMaster.instance.ToDestroyAll_Effects(0);
        EffectMaster.instance.Get_Effect_GO(type);
        Do("hit Effect Collider_Center");
    }

    // Lives run out: the last ball falls, the slow-motion loss plays and the last chance shows
    static void LoseLastLife()
    {
        // With one life left, the next lost ball is the last. The 3.5 s wait lets the loss finish
        // before callers look for LastChance.
        GM.lives.SetValue(1);
        Do("hit Ball DeadZone", "wait 3.5");
    }

    // From the menu: a life bonus bought twice in the shop, chosen for chapter 1, Play and the launch
    static void PlayWithBoughtLives()
    {
        StartMenu();
        Global.firstRun = false;
        // ValueUp before Buy_for_monets buys two lives, which gives the "2/5" label and the owned
        // count of 2 that the inventory tests start from.
        Do("call Welcome Back", "call MainMenu OpenPage Shop", "call Shop OpenWindow 1", "wait 1", "call Shop OpenWindowBuy 0",
            "call Shop ValueUp", "call Shop Buy_for_monets", "call Shop Back", "call Shop Back",
            "call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose 1", "call SettingsGameParams OpenWindow 2",
            "wait 0.5", "call InventoryScroll/Shop_Item(Clone)/btn_buy onClick", "call SettingsGameParams SaveSetEffects",
            "call SettingsGameParams Play", "wait 2.5");
        TapAndLaunch();
    }

    [Fact]
    public void TimedEffectShowsItsIconRestartsWhenCaughtAgainAndIsUndoneWhenTheIconEnds()
    {
        StartLevel(1);
        TapAndLaunch();

        Catch(Consts.t_e_power_up);
        EffectActive icon = Assert.Single(GM.list_effects_active);
        Assert.Equal(Consts.t_e_power_up, icon.type);
        Assert.Equal("ListEffect_Content", icon.transform.parent.name);
        Assert.Same(EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_power_up), icon.img.sprite);
        Assert.Equal(2f, GM.K_dmg);

        Do("wait 10");
        // Caught again at 10 s. At 15.5 s the same lone icon and a K_dmg of 2 show that the catch
        // restarted the run rather than adding or stacking one.
        Catch(Consts.t_e_power_up);
        Do("wait 5.5");
        Assert.Same(icon, Assert.Single(GM.list_effects_active));
        Assert.Equal(2f, GM.K_dmg);

        // The icon is gone at 25.5 s, so counted from the restart the effect lasts between 5.5 and
        // 15.5 seconds, and its end returns K_dmg to 1.
        Do("wait 10");
        Assert.Empty(GM.list_effects_active);
        Assert.Equal(1f, GM.K_dmg);
    }

    [Fact]
    public void WeaponFiresWhileItLastsAndItsShotDamagesABrick()
    {
        StartLevel(1);
        TapAndLaunch();

        Catch(Consts.t_e_pistol);
        Do("wait 1");
        Shoot gun = GM.paddle.go_Pistol_1.GetComponent<Shoot>();
        Assert.True(GM.paddle.point_Left.activeSelf);
        Assert.True(gun.particle.emitCount >= 2);

        Brick brick = Find<Brick>("Brick_1");
        float health = brick.Health;
        // Damage, step by step: this pistol shot takes 1, the pistol shot after ChangeK_dmg true
        // takes 2 (health - 3 in all), and the plasma shot takes 2 more (health - 5).
        Do("shot go_Pistol_1 Brick_1");
        Assert.Equal(health - 1, brick.Health);
        Do("call GameMaster ChangeK_dmg true", "shot go_Pistol_1 Brick_1");
        Assert.Equal(health - 3, brick.Health);
        Catch(Consts.t_e_plasmagun);
        Do("wait 1", "shot go_PlasmaGun_1 Brick_1");
        Assert.Equal(health - 5, brick.Health);
    }

    [Fact]
    public void BallShotFliesForwardDamagesBricksOnItsWayAndEndsAtAWall()
    {
        StartLevel(1);
        TapAndLaunch();

        Catch(Consts.t_e_shoot_omega);
        ShootByBall shot = Find<ShootByBall>("shootBall_omega(Clone)");
        Assert.Equal(new Vector3(0, 0, GM.SpeedBall), shot.rb.velocity);

        int bricks = GM.list_bricks.Count;
        // Each hit must remove a brick within 0.2 s, and the first hit does not stop the shot, so
        // the count falls by 2.
        Do("hit shootBall_omega(Clone) Brick_1", "hit shootBall_omega(Clone) Brick_2", "wait 0.2");
        Assert.Equal(bricks - 2, GM.list_bricks.Count);
        Do("hit shootBall_omega(Clone) Wall_Top");
        Assert.Null(GameObject.Find("shootBall_omega(Clone)"));
    }

    /// <summary>
    /// Strings let one dictionary comparison name every entry that differs. Bricks sums health, so
    /// damage shows even when no brick is removed.
    /// </summary>
    static Dictionary<string, string> Snapshot() => new Dictionary<string, string> {
        ["lives"] = GM.lives.GetValue() + "",
        ["coins"] = GM.monet.GetValue() + "",
        ["balls"] = string.Join(",", GM.list_balls.Select(b => b.Size)),
        ["paddle"] = GM.paddle.Size + "",
        ["k_dmg"] = GM.K_dmg + "",
        ["speed"] = GM.Speed + "",
        ["icons"] = GM.list_effects_active.Count + "",
        ["bricks"] = GM.list_bricks.Sum(b => b.Health) + "",
    };

    [Theory]
    [InlineData(Consts.t_e_monet_silver, "coins", "50")]
    [InlineData(Consts.t_e_sizeBall_up, "balls", "4")]
    [InlineData(Consts.t_e_balls_3_norm, "balls", "3,3,3")]
    [InlineData(Consts.t_e_balls_5_small, "balls", "1,1,1,1,1")]
    [InlineData(Consts.t_e_sizePaddle_low, "paddle", "2")]
    [InlineData(Consts.t_e_sizePaddle_up, "paddle", "4")]
    [InlineData(Consts.t_e_death, "lives", "9")]
    [InlineData(Consts.t_e_explosion_balls, "balls", "", "lives", "9")]
    [InlineData(Consts.t_e_explosion_bricks, "bricks", "46")]
    [InlineData(Consts.t_e_random, "lives", "11")]
    public void InstantEffectChangesExactlyWhatItNames(int type, params string[] changes)
    {
        StartLevel(1);
        TapAndLaunch();
        // The ball among the bricks; random (31) draws from chapter 1's list, here the life alone
        GM.list_balls[0].transform.position = Find<Brick>("Brick_1").transform.position;
        // With chapter 1's list cut to the life bonus, t_e_random must raise lives from 10 to 11.
        Global.chapterEffects[0] = new[] { Consts.t_e_live };
        var expected = Snapshot();
        // Changes holds name/value pairs, hence the step of 2. For example, t_e_explosion_balls
        // empties balls to "" and takes lives from 10 to 9.
        for (int i = 0; i < changes.Length; i += 2)
            expected[changes[i]] = changes[i + 1];

        Catch(type);
        Do("wait 0.3");

        Assert.Equal(expected, Snapshot());
    }

    /// <summary>
    /// Lists what a timed effect may switch, including the ball collider's trigger flag, the
    /// running Shoot objects and the paddle's shown point_ children.
    /// </summary>
    static string State()
    {
        Ball b = GM.list_balls[0];
        return $"magnet {GM.magnet}, speed {GM.Speed}, paddle speed {GM.SpeedPaddle}, inversion {GM.invControl}, ball {b.type} "
            + $"{b.GetComponent<SphereCollider>().isTrigger}, shooting {string.Join(",", Object.FindObjectsOfType<Shoot>().Where(s => s.run).Select(s => s.name))}, "
            + $"points {string.Join(",", GM.paddle.transform.Cast<Transform>().Where(t => t.name.StartsWith("point_") && t.gameObject.activeSelf).Select(t => t.name))}";
    }

    [Theory]
    [InlineData(Consts.t_e_magnet, 15)]
    [InlineData(Consts.t_e_speed_low, 15)]
    [InlineData(Consts.t_e_pistol, 10)]
    [InlineData(Consts.t_e_ball_omega, 15)]
    [InlineData(Consts.t_e_speedPaddle_low, 10)]
    [InlineData(Consts.t_e_inversion, 10)]
    [InlineData(Consts.t_e_rocket, 10)]
    [InlineData(Consts.t_e_plasmagun, 10)]
    [InlineData(Consts.t_e_shoot_spiral_blue, 10)]
    public void TimedEffectEndsWithExactlyTheStateItFound(int type, float duration)
    {
        StartLevel(1);
        TapAndLaunch();
        string before = State();

        Catch(type);
        // For a 10 s effect, the state must differ at 9.5 s and must equal the state before the
        // catch at 10.5 s.
        Do("wait " + (duration - 0.5f));
        Assert.NotEqual(before, State());

        Do("wait 1");
        Assert.Equal(before, State());
    }

    // Ball types exclude each other: the running one ends (and is undone) before the new one starts
    [Fact]
    public void FireBallCaughtWhileOmegaRunsEndsOmegaFirst()
    {
        StartLevel(1);
        TapAndLaunch();
        Catch(Consts.t_e_ball_omega);
        Do("wait 5");

        // Caught 5 s into omega, fire must leave a single icon, its own, with the ball already of
        // fire type.
        Catch(Consts.t_e_ball_fire);
        Assert.Equal(Consts.t_e_ball_fire, Assert.Single(GM.list_effects_active).type);
        Assert.Equal(Consts.Balls.fire, GM.list_balls[0].type);

        // 15.5 s later both fire and omega (15 s from its own catch) are over, and the ball is the
        // default type, not omega.
        Do("wait 15.5");
        Assert.Empty(GM.list_effects_active);
        Assert.Equal(Consts.Balls.ball_default, GM.list_balls[0].type);
    }

    // The pistol's mount points are the automatic's outer two: they stay shown while it runs
    [Fact]
    public void PistolEndingWhileTheAutomaticRunsKeepsTheSharedMountPoints()
    {
        StartLevel(1);
        TapAndLaunch();
        Catch(Consts.t_e_pistol);
        Do("wait 5");
        Catch(Consts.t_e_automatic);

        // At 10.5 s the pistol's 10 s run has ended while the automatic's goes on, so the pistol's
        // ending must not hide point_Left and point_Right.
        Do("wait 5.5");
        Assert.Equal(Consts.t_e_automatic, Assert.Single(GM.list_effects_active).type);
        Assert.EndsWith("shooting go_Automatic_1,go_Automatic_2,go_Automatic_3,go_Automatic_4, "
            + "points point_Left,point_Right,point_Center_Left,point_Center_Right", State());
    }

    [Fact]
    public void InventorySlotStartsItsEffectAndTheLevelEndChargesTheUse()
    {
        PlayWithBoughtLives();
        Assert.Equal("2/5", Find<Item_Effect>("Item_Effect_0").cnt.text);

        // Using the slot takes lives from 10 to 11 and the label to "1/5", yet invEffects keeps 2
        // until the level ends.
        Do("call Item_Effect_0 onClick");
        Assert.Equal(11, GM.lives.GetValue());
        Assert.Equal("1/5", Find<Item_Effect>("Item_Effect_0").cnt.text);
        Assert.Equal(2, Global.invEffects[Consts.t_e_live].GetValue());

        // Ball hits on Brick_1 to Brick_8 plus one second finish the level, and only then is the
        // owned count charged, from 2 to 1.
        Do(Enumerable.Range(1, 8).Select(i => "hit Ball Brick_" + i).Append("wait 1").ToArray());
        Assert.True(GM.levelFinished);
        Assert.Equal(1, Global.invEffects[Consts.t_e_live].GetValue());
        Assert.Equal(1, Global.currentInvEffects[Consts.t_e_live].GetValue());
    }

    // The use is taken from the owned and the chosen count alike, neither going below zero
    [Theory]
    [InlineData(2, 1)]
    [InlineData(0, 0)]
    public void GameOverChargesTheUseFromBothCountsFlooredAtZero(int owned, int ownedAfter)
    {
        PlayWithBoughtLives();
        Do("call Item_Effect_0 onClick");
        // Set after the slot use, so the game-over charge runs from this value: 2 becomes 1, and 0
        // stays 0 rather than -1.
        Global.invEffects[Consts.t_e_live] = new SecureInt(owned);

        LoseLastLife();
        Do("call LastChance Back");

        Assert.Equal(ownedAfter, Global.invEffects[Consts.t_e_live].GetValue());
        Assert.Equal(1, Global.currentInvEffects[Consts.t_e_live].GetValue());
    }

    [Fact]
    public void LostBallCostsALifeAPaddleRespawnsAndTheLastChanceVideoContinues()
    {
        StartLevel(1);
        TapAndLaunch();

        Do("hit Ball DeadZone");
        Assert.Equal(9, GM.lives.GetValue());
        // The loss takes lives from 10 to 9 and hides the paddle. 1.1 s later one new ball sits on
        // the paddle as its child, not yet in play.
        Assert.False(GM.paddle.gameObject.activeSelf);
        Do("wait 1.1");
        Ball ball = Assert.Single(GM.list_balls);
        Assert.Same(GM.paddle.transform, ball.transform.parent);
        Assert.False(ball.ballInPlay);

        Do("down TouchArea 540 300", "up TouchArea 540 300");
        LoseLastLife();
        Assert.NotNull(GameObject.Find("LastChance"));
        Assert.Empty(GM.list_balls);
        Assert.Equal(0f, Time.timeScale);

        // A failed load shows no video unasked; a video closed early gives the window back
        LastChance window = Find<LastChance>("LastChance");
        Do("call LastChance onRewardedVideoFailedToLoad", "wait 3.5");
        Assert.NotNull(GameObject.Find("LastChance"));
        // With no callbacks registered, the close is delivered by hand, and a close with false
        // gives back the button and the prompt text.
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(null);
        Do("call LastChance PlayVideo", "wait 1.5", "call LastChance onRewardedVideoClosed false", "wait 1");
        Assert.True(window.btn_AdMobVideo.interactable);
        Assert.Equal(Global.langSystem.s_lookAdvReceiveBonus, window.txt_main.text);

        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(window);
        // Once the window is registered again, playing the video alone closes the window within
        // 3.5 s and resumes play with 1 life, one ball, normal time and music.
        Do("call LastChance PlayVideo", "wait 3.5");
        Assert.Null(GameObject.Find("LastChance"));
        Assert.Equal(1, GM.lives.GetValue());
        Assert.Single(GM.list_balls);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(AudioMaster.instance.music.isPlaying);
    }

    [Fact]
    public void DecliningTheLastChanceEndsTheGameResetsTheChapterRunAndSaves()
    {
        StartLevel(1);
        TapAndLaunch();
        Catch(Consts.t_e_monet_gold);
        // Level 3 and 1200 points make the reset to level 1 and 0 points visible.
        Global.currentNumLevel = 3;
        Global.currentScores.SetValue(1200);

        LoseLastLife();
        string shown = Do("call LastChance Back", "show");

        Assert.Contains("\"" + Global.langSystem.s_gameOver + "\"", shown);
        Assert.Null(GameObject.Find("LastChance"));
        Assert.Equal(1, Global.currentNumLevel);
        Assert.Equal(0, Global.currentScores.GetValue());
        Assert.Equal(0, Global.currentLives.GetValue());
        // The money and level 1 survive NewProcess and StartMenu, so game over saved them.
        NewProcess();
        StartMenu();
        Assert.Equal(2600, Global.money.GetValue());
        Assert.Equal(1, Global.currentNumLevel);
    }
}
