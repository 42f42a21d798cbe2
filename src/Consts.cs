/*
 * Gathers the game's shared enums and constants in one place: scene and UI page ids, ball, brick
 * and brick-mesh kinds, per-material health values, paddle control modes, difficulty levels, shop
 * currency packs and their prices, physics layer numbers, pickup effect codes, five-step tables
 * for ball size, ball speed, paddle size and side wall bounds, and achievement id strings. The
 * class has no methods or instance state, and every member is const, static or a nested enum, so
 * callers read it without an instance.
 */
using UnityEngine;

public class Consts : MonoBehaviour
{
    /// <summary>
    /// Values follow declaration order from 0 (PreloadScene 0, MainScene 1, GameScene 2), so
    /// reordering changes what any stored or cast integer means.
    /// </summary>
    public enum Scenes
    {
        PreloadScene, MainScene, GameScene
    }
    /// <summary>
    /// Numbered implicitly by position. The Settings_ pages are indented for reading only and are
    /// ordinary members, so inserting a page in the middle renumbers every page after it.
    /// </summary>
    public enum ActivePage
    {
        Default,
        MainMenu,
        NewGame_OptionLevel,
        NewGame_SetParams,
        NewGame_ChooseEffects,
        Settings,
            Settings_Language, Settings_Audio, Settings_Graphics, Settings_Control, Settings_Screen,
        Credits,
        Leaderboard,
        Leaderboard_Record,
        Help,
        Shop,
        Shop_Bonuses,
        Shop_Currency,
        Gift,
        GamePlaying,
        GameTapToStart,
        Pause,
        Win,
        GameOver,
        FirstRun,
        Counting,
        Welcome,
        Tutorial,
        LastChance,
        Choose
    }
    /// <summary>
    /// ball_default is 0 and ice is 4. These numbers are separate from the ball effect codes 15 to
    /// 18 below.
    /// </summary>
    public enum Balls
    {
        ball_default, fire, omega, electro, ice
    }
    /// <summary>
    /// Each kind's integer is its position, for example brick_default 0, herbs_1 1 and bricks_1 21.
    /// Kinds added at the end keep existing numbers, while an insertion shifts every later one.
    /// </summary>
    public enum Bricks
    {
        brick_default,
        herbs_1, water_1, pollen_yellow_1, list_white_1, plant_1, stone_1, berry_pink_1, ground_3, list_pink_1,
        pollen_white_1, pollen_blue_1, pollen_violet_1, pollen_orange_1, pollen_pink_1, list_violet_1, pollen_red_1, list_red_1,
        wood_1, wood_2, wood_tile_1_dark,
        bricks_1, bricks_2, bricks_3, bricks_4, bricks_5, bricks_6, bricks_7, bricks_8, bricks_9,
        metal_1, metal_2, metal_3, metal_4, metal_5,
        color_red, color_blue, color_black, color_gray, color_brown, color_orange, color_pink, color_light_blue,
        asphalt, sand_1,
        herbs_2, herbs_3, herbs_4, herbs_5, herbs_6, herbs_7,
        wood_3, wood_4, wood_tile_2, wood_tile_3, wood_tile_4, wood_tile_5, wood_tile_6,
        plant_2, wood_tile_1_light,
        floor_1, floor_2, floor_3,
        crate_1, crate_2, crate_3, crate_4, crate_2_dark_1, crate_2_dark_2,
        stone_2, stone_3, stone_4, stone_5,
        bricks_10, bricks_11, bricks_12, bricks_13,
        floor_3_yellow, wood_tile_6_yellow,
        crate_2_light_1, crate_2_light_2, crate_3_light_1, crate_4_light_1, crate_4_dark_1,
        road_1, road_2, road_3,
        bricks_14, bricks_15,
        bricks_13_light_yellow, bricks_13_light_blue, bricks_13_light_green, bricks_13_light_red, bricks_13_light_grey,
        wood_tile_5_orange, wood_tile_5_blue, wood_tile_5_red, wood_tile_5_green, wood_tile_5_yellow,
        bricks_12_yellow, bricks_12_orange, bricks_12_red, bricks_12_blue, bricks_12_green,
        bricks_16, bricks_16_red, bricks_16_green,
        crate_1_light_1, crate_1_light_2, crate_1_dark_1, crate_1_dark_2,
        water_2, water_3, sand_2,
        floor_3_pink, bricks_13_yellow, pattern_1_red, pattern_1_yellow, wood_tile_5_brown,
        bricks_4_light_yellow, stone_5_yellow, floor_2_light_green, bricks_4_black, stone_5_dark_red,
        wood_5, crate_1_dark_3, wood_tile_1_black, plant_3, wood_5_dark, wood_tile_3_dark, road_1_dark,
        bricks_10_yellow, ground_4, bricks_4_light_blue, crate_3_white, ground_5, wood_tile_1_dark_2,
        bricks_10_light_green, ground_1, ground_2, bricks_11_light_yellow, wood_tile_6_red,
        floor_2_light_yellow, bricks_15_light_yellow, crate_1_blue, crate_1_green, rocky_1,
        wood_tile_5_brown_light, color_brown_3, pattern_1_blue, plant_4,
        crate_3_light_yellow, crate_3_light_orange, floor_2_light_orange, floor_2_yellow, herbs_8,
        floor_2_light_green_2, crate_3_light_green, bricks_11_light_green
    }
    /// <summary>
    /// Values are explicit and some are shared: herb, ground, woodTile, crate and road are all 10,
    /// so converting 10 back to a name cannot tell which group it came from.
    /// </summary>
    public enum BricksHealth
    {
        herb = 10,
        brick = 20,
        metal = 30,
        ground = 10,
        wood = 15,
        woodTile = 10,
        plant = 15,
        crate = 10,
        water = 1,
        pollen = 25,
        stone = 30,
        berry = 20,
        sand = 5,
        road = 10,
        color = 15,
        floor = 15,
        pattern = 15,
        rocky = 20
    }
    public enum ControlPaddle
    {
        one_touch, two_touch, joystick, tilt
    }
    /// <summary>
    /// Matches PriceCurrencyDollar by name: small gives 150 for 15 and veryBig gives 1250 for 100,
    /// so the amount per price unit rises from 10 to 12.5 with pack size.
    /// </summary>
    public enum CountCurrencyDollar
    {
        small = 150,
        medium = 350,
        big = 600,
        veryBig = 1250
    }
    public enum Difficulty
    {
        easy, normal, hard
    }
    /// <summary>
    /// Explicit numbers in Unity's 0 to 31 layer range. A mask for one layer is 1 &lt;&lt; value,
    /// so ball gives 1 &lt;&lt; 11 = 2048.
    /// </summary>
    public enum Layers
    {
        wall = 9,
        brick = 10,
        ball = 11,
        paddle = 12
    }
    public enum MeshBricks
    {
        cube, triangle, triangle_2, triangle_3, romb, pyramide, sixgran, sphere
    }
    public enum PriceCurrencyDollar
    {
        small = 15,
        medium = 30,
        big = 50,
        veryBig = 100
    }
    public enum TutorPage
    {
        p0, p1, p2, p3, p4, p5, p6
    }
    public const float timePressBtnBack = 0.2f;
    /// <summary>
    /// Equals the nine entries in ach_chapter, so indexing that array from 0 to cntChapters - 1
    /// stays in range.
    /// </summary>
    public const int cntChapters = 9;
    public const int timeBetweenRewardAds = 30;
    public const string APP_KEY = "YOUR_APP_KEY";
    public const string ads_page = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public const string ads_reward = "YOUR_REWARDED_AD_UNIT_ID";

    /// <summary>
    /// Effect codes run from 1 to 31 without gaps. t_e_cnt_all equals t_e_random, so a count of all
    /// codes includes the random one. t_e_monet_dollar, at 111, lies outside that range, and a loop
    /// from 1 to t_e_cnt_all never reaches it.
    /// </summary>
    [Header("Типы эффектов")]
    public const int t_e_live = 1;
    public const int t_e_death = 2;
    public const int t_e_magnet = 3;
    public const int t_e_power_up = 4;
    public const int t_e_power_low = 5;
    public const int t_e_speed_up = 6;
    public const int t_e_speed_low = 7;
    public const int t_e_pistol = 8;
    public const int t_e_automatic = 9;
    public const int t_e_rocket = 10;
    public const int t_e_sizeBall_up = 11;
    public const int t_e_sizeBall_low = 12;
    public const int t_e_balls_3_norm = 13;
    public const int t_e_balls_5_small = 14;
    public const int t_e_ball_fire = 15;
    public const int t_e_ball_omega = 16;
    public const int t_e_ball_electro = 17;
    public const int t_e_ball_ice = 18;
    public const int t_e_shoot_omega = 19;
    public const int t_e_shoot_spiral_blue = 20;
    public const int t_e_sizePaddle_up = 21;
    public const int t_e_sizePaddle_low = 22;
    public const int t_e_speedPaddle_low = 23;
    public const int t_e_explosion_balls = 24;
    public const int t_e_inversion = 25;
    public const int t_e_explosion_bricks = 26;
    public const int t_e_plasmagun = 27;
    public const int t_e_monet_bronze = 28;
    public const int t_e_monet_silver = 29;
    public const int t_e_monet_gold = 30;
    public const int t_e_random = 31;
    public const int t_e_cnt_all = 31;
    public const int t_e_monet_dollar = 111;

    /// <summary>
    /// This table and the next two each climb in five steps from _1 to _5; ball speed, for example,
    /// goes 6, 8, 10, 13, 17.
    /// </summary>
    [Header("Размеры шара")]
    public const float sizeBall_1 = 0.55f;
    public const float sizeBall_2 = 0.7f;
    public const float sizeBall_3 = 0.9f;
    public const float sizeBall_4 = 1.2f;
    public const float sizeBall_5 = 1.4f;

    [Header("Скорость шара")]
    public const float speedBall_1 = 6f;
    public const float speedBall_2 = 8f;
    public const float speedBall_3 = 10f;
    public const float speedBall_4 = 13f;
    public const float speedBall_5 = 17f;

    [Header("Размеры paddle")]
    public const float sizePaddle_1 = 0.75f;
    public const float sizePaddle_2 = 1f;
    public const float sizePaddle_3 = 1.3f;
    public const float sizePaddle_4 = 1.6f;
    public const float sizePaddle_5 = 2f;

    /// <summary>
    /// Left and right bounds with the same suffix form a pair, and every pair sums to about 20.23.
    /// The walls therefore close in evenly around x ≈ 10.1, leaving 16.93 between them at step 1
    /// and 13.23 at step 5.
    /// </summary>
    [Header("Границы боковых стен")]
    public const float posSide_Left_1 = 1.65f;
    public const float posSide_Left_2 = 2f;
    public const float posSide_Left_3 = 2.45f;
    public const float posSide_Left_4 = 2.9f;
    public const float posSide_Left_5 = 3.5f;
    public const float posSide_Right_1 = 18.58f;
    public const float posSide_Right_2 = 18.22f;
    public const float posSide_Right_3 = 17.78f;
    public const float posSide_Right_4 = 17.33f;
    public const float posSide_Right_5 = 16.73f;

    /// <summary>
    /// Opaque id strings, one array per group with one entry per step. There are nine chapter ids,
    /// six for brick breaking, five each for positive, negative and free bonuses, four for combos,
    /// and three single ids. The fields are static but not readonly, so any code can reassign them.
    /// </summary>
    [Header("Достижения")]
    public static string[] ach_chapter = { "CgkIkuLe9bweEAIQAw", "CgkIkuLe9bweEAIQBA", "CgkIkuLe9bweEAIQBQ", "CgkIkuLe9bweEAIQBg", "CgkIkuLe9bweEAIQBw", "CgkIkuLe9bweEAIQCA",
                                        "CgkIkuLe9bweEAIQJA", "CgkIkuLe9bweEAIQJQ", "CgkIkuLe9bweEAIQJg" };
    public static string[] ach_breakingBricks = { "CgkIkuLe9bweEAIQAg", "CgkIkuLe9bweEAIQDA", "CgkIkuLe9bweEAIQDQ", "CgkIkuLe9bweEAIQDg", "CgkIkuLe9bweEAIQDw", "CgkIkuLe9bweEAIQEA" };
    public static string[] ach_posBonus = { "CgkIkuLe9bweEAIQEQ", "CgkIkuLe9bweEAIQEg", "CgkIkuLe9bweEAIQEw", "CgkIkuLe9bweEAIQIA", "CgkIkuLe9bweEAIQIQ" };
    public static string[] ach_negBonus = { "CgkIkuLe9bweEAIQFA", "CgkIkuLe9bweEAIQFQ", "CgkIkuLe9bweEAIQFg", "CgkIkuLe9bweEAIQIg", "CgkIkuLe9bweEAIQIw" };
    public static string[] ach_combo = { "CgkIkuLe9bweEAIQFw", "CgkIkuLe9bweEAIQGA", "CgkIkuLe9bweEAIQGQ", "CgkIkuLe9bweEAIQGg" };
    public static string[] ach_freeBonus = { "CgkIkuLe9bweEAIQGw", "CgkIkuLe9bweEAIQHA", "CgkIkuLe9bweEAIQHQ", "CgkIkuLe9bweEAIQHg", "CgkIkuLe9bweEAIQHw" };
    public static string ach_Informative = "CgkIkuLe9bweEAIQCQ";
    public static string ach_BallHasDeparted = "CgkIkuLe9bweEAIQCg";
    public static string ach_tutorFail = "CgkIkuLe9bweEAIQCw";
}
