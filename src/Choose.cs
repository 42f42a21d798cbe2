/*
 * Drives the between-chapter choice screen: it shows localized labels and lives counts and sends
 * the player either to the shop or to the next chapter, saving user data before leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class Choose : MonoBehaviour
{
    public Text txt_name;
    public Text txt_toStartNextChapter;
    public Text txt_toBuyBonuses;
    public Text txt_lives_1;
    public Text txt_lives_2;
    private void OnEnable()
    {
		Global.numActivePage = Consts.ActivePage.Choose;
		txt_name.text = Global.langSystem.s_choose;
		txt_toStartNextChapter.text = Global.langSystem.s_toStartToNextChapter;
		txt_toBuyBonuses.text = Global.langSystem.s_toBuyBonuses;
		// Difficulty lives plus bought extra lives, shown capped at 99; the second label shows the
		// difficulty lives alone.
		int lives = GameMaster.instance.GetLivesByDifficult() + Global.temp_cntLives;
		if (lives > 99) {
			lives = 99;
		}
		txt_lives_1.text = "" + lives; 
		txt_lives_2.text = "" + GameMaster.instance.GetLivesByDifficult(); 	
    }
	public void ToShop()
	{
		Global.needOpenShop = true;
		Global.numActivePage = Consts.ActivePage.Default;
		if (AudioMaster.instance) {
			AudioMaster.instance.PlaySoundClick();
		}
		// Level -1 together with needOpenShop tells the menu to open the shop rather than a level.
		Global.currentNumLevel = -1;
		Global.SaveUserData();
		GameMaster.instance.Quit();
	}
	public void ToNextChapter ()
	{
		Global.numActivePage = Consts.ActivePage.Default;
		if (AudioMaster.instance) {
			AudioMaster.instance.PlaySoundClick();
		}
		if (Global.temp_cntLives > 0) {
			// Bought lives are added to the difficulty lives only when there are any, and the
			// total is capped at 99.
			Global.currentLives.SetValue(GameMaster.instance.GetLivesByDifficult() + Global.temp_cntLives);
		}
	    if (Global.currentLives.GetValue() > 99) {
			Global.currentLives.SetValue(99);
	    }
		// Clears the bought lives so they are not counted again on the next chapter.
		Global.temp_cntLives = 0;
        Global.continueGame = true;                        
        Global.SaveUserData();                          
        GameMaster.instance.ResetLevel();

    }
}
