/*
 * Welcome panel that shows the player's coin and dollar balances, worded differently for new
 * players. Its buttons dismiss the panel or start the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class Welcome : MonoBehaviour
{
    public Text txt_main;
    public Text txt_youhave;
    public Text txt_monet;
    public Text txt_dollars;
    public Text txt_doTutorial;

    void OnEnable()
    {
        txt_main.text = Global.langSystem.s_welcomeTo;
        txt_doTutorial.text = Global.langSystem.s_doYouWantTutorial + "?";

        txt_monet.text = string.Empty + Global.money.GetValue();
        txt_dollars.text = string.Empty + Global.dollar.GetValue();

        if (Global.newPlayer)
        {
            txt_youhave.text = Global.langSystem.s_youHaveReceived;
        }
        else
        {
            txt_youhave.text = Global.langSystem.s_youHave;
        }
    }

    public void Back()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();
        // Both buttons clear the new-player flag, so the first-time wording isn't shown again.
        Global.newPlayer = false;
        MainMenu.instance.ShowWelcome(false);
    }

    public void Play()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();
        Global.newPlayer = false;
        Global.tutor = true;
        // The tutorial starts at chapter 0, level 1 with an empty current-effects set, and then
        // fades to level index 2.
        Global.currentInvEffects.Clear();
        Global.currentNumChapter = 0;
        Global.currentNumLevel = 1;


        MainMenu.instance.levelCharger.FadeToLevel(2);
    }
}
