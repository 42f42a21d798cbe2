/*
 * Holds every interface string shown by the game's screens as public fields, filled with English
 * defaults, reached elsewhere through Global.langSystem. Each field is writable, so another
 * language can be loaded by overwriting the fields on that one instance, and every screen that
 * reads them afterwards shows the new text. The class is a plain object, not a component, so it is
 * created with new and keeps no scene state.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Screens read these fields when they open or refresh, for example the level banner, the
/// last-chance window and the inventory messages, so a change takes effect the next time that text
/// is set.
/// </summary>
public class LangSystem {

	public string s_continue 		= "Continue";
	public string s_newGame 		= "New Game";
	public string s_settings 		= "Settings";
	public string s_credits 		= "Credits";
	public string s_quit 			= "Quit";
	public string s_leaderboard 	= "Leaderboard";
	public string s_back	 		= "Back";
	/// <summary>
	/// The save action is labelled "Ok", not "Save".
	/// </summary>
	public string s_save		 	= "Ok";
	public string s_loading 		= "Loading";
	public string s_error			= "Error";
	public string s_chapter			= "Chapter";
	public string s_level			= "Level";
	public string s_score			= "Score";
	public string s_time			= "Time";
	public string s_summary			= "Summary";
	public string s_combo			= "Combo";
	public string s_max				= "Max";
	public string s_language		= "Language";
	public string s_audio			= "Audio";
	public string s_graphics		= "Graphics";
	public string s_control			= "Control";
	public string s_screen			= "Screen";
	public string s_music			= "Music";
	public string s_sound			= "Sound";
	public string s_vibro			= "Vibration";
	public string s_custom			= "Custom";
	public string s_veryLow			= "Very low";
	public string s_low				= "Low";
	public string s_medium			= "Medium";
	public string s_high			= "High";
	public string s_veryHigh		= "Very high";
	public string s_on				= "On";
	public string s_off				= "Off";
	public string s_Quality			= "Quality";
	public string s_Texture			= "Textures";
	public string s_AntiAliasing	= "AntiAliasing";
	public string s_VSync			= "VSync";
	public string s_Shadow			= "Shadow";
	public string s_pause			= "Pause";
	public string s_win				= "You Win!";
	public string s_winTutor		= "You finished tutorial!";
	public string s_gameOver		= "GameOver :(";
	public string s_tapToStartGame	= "Tap to Start Game";
	public string s_effects			= "Bonuses";
	public string s_negative		= "Negative";
	public string s_positive		= "Positive";
	public string s_balls			= "Balls";
	public string s_monet			= "Monets";
	public string s_shootBall		= "Shoots of Ball";
	public string s_weapon			= "Weapons";
	public string s_creatorGame		= "Creator game";
	public string s_musicLoop		= "Music loop";
	public string s_chooseDifficulty= "Choose difficulty";
	public string s_easy			= "Easy";
	public string s_normal			= "Normal";
	public string s_hard			= "Hard";
	public string s_shop			= "Shop";
	public string s_shopOfBonuses	= "Shop of Bonuses";
	public string s_shopOfCurrency	= "Shop of Currency";
	public string s_shopOfPlatforms	= "Shop of Platforms";
	public string s_buy				= "Buy";
	public string s_count			= "Count";
	public string s_get				= "Get";
	public string s_bonuses			= "Bonuses";
	public string s_currency		= "Currency";
	public string s_chooseEffects	= "Choose effects";
	public string s_freeBonus		= "Free bonus";
	public string s_wait			= "Wait";
	public string s_bonus_ready		= "Bonus ready";
	public string s_bonus_received	= "Bonus received";
	public string s_warningInternet	= "The Internet is necessary for the first start of a game";
	public string s_warningRestart	= "Turn on the Internet and try again or restart the game";
	public string s_emptyInventory	= "Inventory is empty";
	public string s_openShopForBuy	= "Open the shop for buy";
	public string s_chooseTypeControl	= "Choose type control";
	public string s_chooseScreen	= "Choose screen";
	public string s_youHaveReceived	= "You have received";
	public string s_youHave			= "You have";
	public string s_welcomeTo		= "Welcome to";
	public string s_doYouWantTutorial	= "Do you want to start tutorial";
	public string s_tutorial		= "Tutorial";
	public string s_lastChance		= "Last chance";
	public string s_lostLives		= "All lives are lost";
	/// <summary>
	/// The embedded line break splits this text over two lines in the last-chance window.
	/// </summary>
	public string s_lookAdvReceiveBonus	= "Look at advertizing\nReceive a bonus";
	/// <summary>
	/// This text and s_pleaseWait are joined with a line break while a rewarded video loads.
	/// </summary>
	public string s_thereIsLoading	= "There is loading";
	public string s_pleaseWait		= "Please wait";
	public string s_choose			= "The choose";
	public string s_toStartToNextChapter	= "To start next chapter";
	public string s_toBuyBonuses			= "To buy bonuses";
	public string s_needInternet 			= "The Internet is necessary";

	/// <summary>
	/// The tutorial texts are numbered 1 to 16 and grouped by the tutorial step that shows them;
	/// the blank lines separate those groups.
	/// </summary>
	public string s_txtTutorialGame_1 = "The target of a game to destroy all cubes";
	public string s_txtTutorialGame_2 = "Break everything on the way and receive for it score";
	public string s_txtTutorialGame_3 = "Breaking several cubes for one time, you receive a combo, thereby you accumulate more score";

	public string s_txtTutorialGame_4	= "The bonus has dropped out of the broken cube!";
	public string s_txtTutorialGame_5	= "Increase in the size of a balls";
	public string s_txtTutorialGame_6	= "It is one of the positive bonuses giving you advantage";
	public string s_txtTutorialGame_7	= "In more detail about bonuses you will be able to learn from the main menu by this button";

	public string s_txtTutorialGame_8	= "Increase in speed of balls";
	public string s_txtTutorialGame_9	= "It is one of negative bonuses, try to avoid them";

	public string s_txtTutorialGame_10	= "The coin has dropped out of the broken cube!";
	/// <summary>
	/// The line break keeps the three coin values on their own line.
	/// </summary>
	public string s_txtTutorialGame_11	= "There are 3 types of coins, everyone with the cost: \n 25, 50 and 100 ";

	public string s_txtTutorialGame_12	= "You can buy bonuses on the earned coins!";
	public string s_txtTutorialGame_13	= "Before the new chapter choose the necessary bonuses and during the game use them on the right side of screen.";
	public string s_txtTutorialGame_14	= "It is possible to pass into shop from the main menu by this button";

	public string s_txtTutorialGame_15	= "Now you will have a weapon bonus!";
	public string s_txtTutorialGame_16	= "The bonus of weapon helps to get rid of remote cubes and quicker to finish level";


	/// <summary>
	/// Each category has a pair of arrays of equal length, one with the effects_name_ prefix and
	/// one without, sized 7, 8, 4, 3, 2 and 3. Their elements stay null until assigned, since no
	/// defaults are given here.
	/// </summary>
	public string[] effects_name_negative = new string[7];
	public string[] effects_negative = new string[7];

	public string[] effects_name_positive = new string[8];
	public string[] effects_positive = new string[8];

	public string[] effects_name_balls = new string[4];
	public string[] effects_balls = new string[4];

	public string[] effects_name_monet = new string[3];
	public string[] effects_monet = new string[3];

	public string[] effects_name_shootBall = new string[2];
	public string[] effects_shootBall = new string[2];

	public string[] effects_name_weapon = new string[3];
	public string[] effects_weapon = new string[3];
}
