using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene in play: level start, tap and launch, paddle control, the ball against bricks,
/// walls and paddle, bonus drops; then the damage, score, speed and size rules they rest on.
/// </summary>
public class PlayTests : GameTest
{
    static Ball Ball => GM.list_balls.Single();

    // Chapter 1 level 2 (two rows: Brick_1 water over Brick_9 herbs, Brick_2 stone 30 HP over
    // Brick_10 color_red 15 HP), the ball launched.
    static void StartLevelTwo(int difficulty)
    {
        StartLevel(1, difficulty);
        Global.currentNumLevel = 2;
        Do("call GameMaster NextLevel", "wait 2.5");
        TapAndLaunch();
    }

    // Hits the brick with the ball until it breaks.
    static void Break(string name)
    {
        Brick b = Find<Brick>(name);
        while (b.health > 0)
            Do("hit Ball " + name);
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
    }

    static void Repeat(int n, string line)
    {
        for (int i = 0; i < n; i++)
            Do(line);
    }

    [Theory]
    [InlineData(1, 10)]
    [InlineData(2, 5)]
    public void LevelStartsWithIntroPaddleBallLivesSlotsAndMusic(int difficulty, int lives)
    {
        StartMenu();
        Global.firstRun = false;
        Global.lastFinishChapter = 2;
        Global.SetValueInvEffects(4, new SecureInt(3));
        Global.SetValueInvEffects(21, new SecureInt(2));
        Do("call Welcome Back", "call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose 3",
            "call SettingsGameParams ChooseDifficulty " + difficulty, "call SettingsGameParams OpenWindow 2", "wait 0.5",
            "call InventoryScroll/Shop_Item(Clone)#1/btn_buy onClick", "call InventoryScroll/Shop_Item(Clone)#0/btn_buy onClick",
            "call ChooseEffect UpdateCntItems");
        // The count refresh goes to the tile chosen last, with its own effect's count
        Assert.Equal("3/5", Find<InventoryEffects>("ChooseEffect").list_items[0].cnt.text);
        Do("call SettingsGameParams SaveSetEffects", "call SettingsGameParams Play", "wait 2.5");

        InfoUI ui = GM.infoUI;
        Assert.Equal(Global.langSystem.s_chapter + " 3\n" + Global.langSystem.s_level + " 1", ui.txt_Chapter_Level.text);
        Assert.True(ui.txt_Main.gameObject.activeInHierarchy);
        Assert.Equal(Global.langSystem.s_tapToStartGame, ui.txt_Main.text);
        Assert.Equal(Consts.ActivePage.GameTapToStart, Global.numActivePage);

        Assert.True(GM.paddle.gameObject.activeInHierarchy);
        Assert.Equal(GM.defaultPlayerPos, GM.paddleMove.transform.position);
        Assert.Same(GM.paddle.transform, Ball.transform.parent);
        Assert.False(Ball.ballInPlay);

        Assert.Equal(lives, GM.lives.GetValue());
        Assert.Equal("" + lives, ui.txt_Lives.text);

        // Slots in the order chosen, the third one empty
        Item_Effect[] slots = GM.list_Item_Effect.ToArray();
        Assert.Same(EffectMaster.instance.Get_Effect_Sprite(21), slots[0].img.sprite);
        Assert.Equal("2/5", slots[0].cnt.text);
        Assert.Same(EffectMaster.instance.Get_Effect_Sprite(4), slots[1].img.sprite);
        Assert.Equal("3/5", slots[1].cnt.text);
        Assert.Equal("0/0", slots[2].cnt.text);

        Assert.True(AudioMaster.instance.music.isPlaying);
        Assert.StartsWith("Music/Chapter_3/", AudioMaster.instance.music.clip.name);
    }

    [Fact]
    public void FirstTapStartsTheLevelAndTheNextTapLaunchesTheBall()
    {
        StartLevel(1);
        Do("down TouchArea 540 300", "wait 0.3", "up TouchArea 540 300");
        Assert.False(GM.infoUI.txt_Main.gameObject.activeSelf);
        Assert.Equal(Consts.ActivePage.GamePlaying, Global.numActivePage);
        Assert.False(Ball.ballInPlay);

        Do("down TouchArea 540 300", "up TouchArea 540 300");
        Assert.True(Ball.ballInPlay);
        Assert.Null(Ball.transform.parent);
        // Straight up at the normal speed: level 3 (10) x 0.93 on difficulty 1
        Assert.Equal(0f, Ball.rb.velocity.x, 3);
        Assert.Equal(9.3f, Ball.rb.velocity.z, 3);
    }

    [Theory]
    [InlineData(0, false, 5f)]      // one touch: the paddle follows the finger at screen x 270
    [InlineData(0, true, 15f)]      // mirrored around the middle
    [InlineData(1, false, 2.45f)]   // two touch: the left side moves left up to the bound
    [InlineData(1, true, 17.78f)]
    [InlineData(2, false, 17.78f)]  // joystick pushed right
    [InlineData(2, true, 2.45f)]
    [InlineData(3, false, 17.78f)]  // tilted right
    [InlineData(3, true, 2.45f)]
    [InlineData(0, false, 5f, true)] // the first finger up in the field, a second one below it steers
    public void PaddleFollowsEachControlAndItsInversion(int control, bool inverted, float x, bool twoFingers = false)
    {
        StartLevel(1);
        TapAndLaunch();
        Do("call GameMaster ChangeTypeControl " + control);
        GM.invControl = inverted;

        string[] input = { "down TouchArea 270 300", "down TouchArea 100 300", "down Joystick 640 250", "tilt 0.5" };
        Do(twoFingers ? "down TouchArea 810 1500" : input[control]);
        if (twoFingers)
            Host.SetTouches(new Touch { position = new Vector2(810, 1500) }, new Touch { position = new Vector2(270, 300) });
        Do("wait 1");

        Assert.Equal(x, GM.paddleMove.transform.position.x, 2);
    }

    [Fact]
    public void BallBreaksBricksScoresByComboAndBouncesOffPaddleAndWalls()
    {
        StartLevel(1);
        TapAndLaunch();
        float speed = GM.SpeedBall;

        // Two one-hit bricks (10 points each): the second counts double
        Do("hit Ball Brick_1", "hit Ball Brick_2", "wait 0.1");
        Assert.Equal(10 + 10 * 2, GM.score.GetValue());
        Assert.Equal("30", GM.infoUI.txt_Score.text);
        Assert.Equal("2", GM.infoUI.txt_Combo.text);
        Assert.Equal(6, GM.list_bricks.Count);

        // The paddle's left edge resets the combo and sends the ball up to the left
        Do("hit Ball Collider_Left_Edge");
        Assert.Equal(0, GM.combo.GetValue());
        Vector3 v = Ball.rb.velocity;
        AssertNear(new Vector3(-3, 0, 2).normalized * speed, v);

        // A wall pushes it further along its way, keeping the speed
        Do("hit Ball Wall_Left");
        AssertNear(new Vector3(v.x - 2, 0, v.z + 3).normalized * speed, Ball.rb.velocity);
    }

    [Fact]
    public void BrokenBrickDropsABonusThePaddleCatchesAndDeadZoneRemoves()
    {
        StartLevel(1);
        TapAndLaunch();

        Global.chapterEffects[0] = new[] { Consts.t_e_monet_silver };   // chapter 1 drops only its coin
        Do("hit Ball Brick_1");
        Effect drop = Find<Effect>("Effect");
        Assert.Equal(new[] { drop }, GM.list_effects);
        Assert.Equal(Consts.t_e_monet_silver, drop.type);
        Assert.Equal(3f, drop.transform.position.x, 3);
        Assert.Equal(16f, drop.transform.position.z, 3);

        drop.type = Consts.t_e_live;
        Do("hit Effect Collider_Center");
        Assert.Equal(11, GM.lives.GetValue());
        Assert.False(drop.gameObject.activeSelf);
        Assert.Empty(GM.list_effects);

        // No more than three fall at once: the fourth is discarded
        Do("hit Ball Brick_2", "hit Ball Brick_4", "hit Ball Brick_6", "hit Ball Brick_7");
        Assert.Equal(3, GM.list_effects.Count);

        // A drop that reaches the dead zone is gone and does nothing
        Do("hit Effect DeadZone");
        Assert.Equal(2, GM.list_effects.Count);
        Assert.Equal(11, GM.lives.GetValue());
    }

    [Fact]
    public void BrickShowsDamageStagesAndBreaksAtZero()
    {
        StartLevelTwo(2);   // 5 damage a hit against 30 HP
        Brick stone = Find<Brick>("Brick_2");
        Renderer shape = stone.emptyBrick.GetComponent<Renderer>();
        Material before = shape.material;
        Assert.Equal(Quaternion.identity, stone.emptyBrick.transform.rotation);

        string[] stages = { null, "mat_damage_easy", "mat_damage_hard", "mat_damage_hard", "mat_damage_very_hard" };
        foreach (string stage in stages)
        {
            Do("hit Ball Brick_2");
            Assert.Equal(stage ?? before?.name, shape.material?.name);
        }
        Assert.Contains(stone, GM.list_bricks);

        // A brick set on the stone after its shape falls free when the stone breaks
        Brick top = Find<Brick>("Brick_9");
        top.transform.parent = stone.transform;
        Do("hit Ball Brick_2", "wait 0.1");
        Assert.Equal(0f, stone.health);
        Assert.DoesNotContain(stone, GM.list_bricks);
        Assert.Contains(top, GM.list_bricks);
        Assert.Null(top.transform.parent);
    }

    [Theory]
    [InlineData(0, 0, 10f)]   // easy: double damage
    [InlineData(2, 0, 25f)]   // hard: half damage
    [InlineData(1, 2, 10f)]   // K_dmg doubled twice stays at 2
    [InlineData(1, -2, 25f)]  // halved twice stays at 0.5
    public void DamageFollowsDifficultyAndClampedKdmg(int difficulty, int steps, float health)
    {
        StartLevelTwo(difficulty);
        Repeat(System.Math.Abs(steps), "call GameMaster ChangeK_dmg " + (steps > 0 ? "true" : "false"));

        Do("hit Ball Brick_2");
        Assert.Equal(health, Find<Brick>("Brick_2").health, 3);
    }

    [Theory]
    [InlineData(0, 20f, 15f, 10f)]                 // plain ball: 10 damage to the brick hit
    [InlineData(Consts.t_e_ball_fire, 0f, 0f, 10f)] // fire: 30 damage in a box around it
    [InlineData(Consts.t_e_ball_ice, 0f, 15f, 10f)] // ice: the brick hit breaks at once
    [InlineData(Consts.t_e_ball_omega, 0f, 15f, 10f)] // omega passes through and breaks it
    public void BallTypesDamageTheStoneAndTheBrickBelow(int effect, float stone, float below, float aside)
    {
        StartLevelTwo(1);
        if (effect != 0)
            Do("call EffectMaster Start_Action_Effect " + effect);
        Brick[] bricks = { Find<Brick>("Brick_2"), Find<Brick>("Brick_10"), Find<Brick>("Brick_9") };

        Do("hit Ball Brick_2", "wait 0.1");
        Assert.Equal(new[] { stone, below, aside }, bricks.Select(b => b.health));
    }

    [Fact]
    public void WaterBrickSplashesItsNeighboursWithinItsRadius()
    {
        StartLevelTwo(1);
        Brick below = Find<Brick>("Brick_9"), aside = Find<Brick>("Brick_2");

        Do("hit Ball Brick_1", "wait 0.5");
        Assert.Equal(9f, below.health);    // 1.1 below: 1 damage
        Assert.Equal(30f, aside.health);   // 2 aside: out of the 1.5 radius
    }

    [Theory]
    [InlineData(0, 0, -3, 5.5f)]    // slowest: 6 x 0.8 raised to the 5.5 floor
    [InlineData(0, 1, -3, 4.4f)]    // the floor, then x 0.8 for a control other than one touch
    [InlineData(1, 0, 3, 15.81f)]   // fastest level is 5: 17 x 0.93
    [InlineData(2, 1, 3, 20.4f)]    // hard keeps its speed with any control: 17 x 1.2
    public void BallSpeedStepsWithinFiveLevelsAndScalesByDifficultyAndControl(int difficulty, int control, int steps, float speed)
    {
        StartLevel(1, difficulty);
        TapAndLaunch();
        Do("call GameMaster ChangeTypeControl " + control);
        Repeat(System.Math.Abs(steps), "call GameMaster ChangeSpeedBall " + (steps > 0 ? "true" : "false"));

        Assert.Equal(steps > 0 ? 5 : 1, GM.Speed);
        Assert.Equal(speed, GM.SpeedBall, 3);
        Assert.Equal(speed, Ball.rb.velocity.magnitude, 3);
    }

    [Theory]
    [InlineData(0, 20)]   // half points on easy
    [InlineData(2, 120)]  // triple on hard
    public void BrickScoreFollowsDifficultyAndCombo(int difficulty, int score)
    {
        StartLevel(1, difficulty);
        TapAndLaunch();
        // 10-point bricks: x1, x2, then x1 again after the paddle reset the combo
        Break("Brick_1");
        Break("Brick_2");
        Do("hit Ball Paddle");
        Break("Brick_4");
        Assert.Equal(score, GM.score.GetValue());
    }

    [Fact]
    public void PaddleSizeStepsWithinOneToFiveAndSetsItsBounds()
    {
        StartLevel(1);
        TapAndLaunch();
        Do("call GameMaster ChangeTypeControl 3", "tilt 0.5");

        Repeat(3, "call Paddle ChangeSize true");
        Do("wait 0.5");
        Assert.Equal(5, GM.paddle.Size);
        Assert.Equal(2f, GM.paddle.transform.localScale.x);
        Assert.Equal(16.73f, GM.paddleMove.transform.position.x, 2);

        Repeat(5, "call Paddle ChangeSize false");
        Do("wait 0.5");
        Assert.Equal(1, GM.paddle.Size);
        Assert.Equal(0.75f, GM.paddle.transform.localScale.x);
        Assert.Equal(18.58f, GM.paddleMove.transform.position.x, 2);

        Do("tilt -0.5", "wait 1");
        Assert.Equal(1.65f, GM.paddleMove.transform.position.x, 2);
    }
}
