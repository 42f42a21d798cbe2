/*
 * Runs a two-page first-run setup: control type first, then screen list effect, each page
 * highlighting the choice currently held in Global. Enabling always starts at page one, and Save
 * moves to the next page. Going past the second page hides both panels, clears the first-run flag,
 * saves user settings, shows the joystick only for the joystick control type and closes the
 * first-run UI. The choice buttons write straight into Global and refresh the highlights.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstRunGame : MonoBehaviour
{
    public Text txt_Main;
    public GameObject w_Control;
    public GameObject w_Screen;
    public GameObject[] btn_Control_highlight = new GameObject[4];
    public GameObject[] btn_ScreenListEffect_highlight = new GameObject[2];
    /// <summary>
    /// Page counter: 1 is the control page, 2 is the screen page, and any other value runs the
    /// finishing branch of OpenWindow.
    /// </summary>
    public int numWindow = 1;


    void OnEnable()
    {
        Global.numActivePage = Consts.ActivePage.FirstRun;
        // Resetting here matters because after finishing, numWindow is left at 3, and re-enabling
        // without the reset would finish again at once.
        numWindow = 1;
        OpenWindow(numWindow);

    }

    //1 - Control
    //2 - Screen
    public void OpenWindow(int t)
    {
        switch (t)
        {
            case 1:
                {
                    w_Control.SetActive(true);
                    w_Screen.SetActive(false);
                    txt_Main.text = Global.langSystem.s_chooseTypeControl;
                    Highlight_BtnControl(Global.typeControl);
                    break;
                }
            case 2:
                {
                    w_Control.SetActive(false);
                    w_Screen.SetActive(true);
                    txt_Main.text = Global.langSystem.s_chooseScreen;
                    Highlight_BtnScreenListEffect(Global.screenListEffect);
                    break;
                }
            // Reached from Save on the second page, when numWindow goes from 2 to 3.
            default:
                {
                    w_Control.SetActive(false);
                    w_Screen.SetActive(false);
                    Global.firstRun = false;
                    Global.SaveUserSettings();
                    if (Global.typeControl == (int)Consts.ControlPaddle.joystick)
                    {
                        GameMaster.instance.infoUI.joystick.SetActive(true);
                    }
                    else
                        GameMaster.instance.infoUI.joystick.SetActive(false);

                    GameMaster.instance.infoUI.ShowFirstRun(false);
                    break;
                }
        }
    }

    public void ChangeTypeControl(int t)
    {
        if (AudioMaster.instance)
        {
            AudioMaster.instance.PlaySoundClick();
        }
        Global.typeControl = t;
        Highlight_BtnControl(t);
    }

    public void Highlight_BtnControl(int t)
    {
        for (int i = 0; i < btn_Control_highlight.Length; i++)
        {
            // Only the object whose index equals t stays active, so a t outside the array range
            // turns every highlight off.
            if (t == i)
            {
                btn_Control_highlight[i].SetActive(true);
            }
            else
                btn_Control_highlight[i].SetActive(false);
        }
    }

    public void ChangeScreenListEffect(int t)
    {
        if (AudioMaster.instance)
        {
            AudioMaster.instance.PlaySoundClick();
        }
        Global.screenListEffect = t;
        Highlight_BtnScreenListEffect(t);
    }

    public void Highlight_BtnScreenListEffect(int t)
    {
        // Same single-highlight rule as the control buttons, over the two list-effect highlights.
        for (int i = 0; i < btn_ScreenListEffect_highlight.Length; i++)
        {
            if (t == i)
            {
                btn_ScreenListEffect_highlight[i].SetActive(true);
            }
            else
                btn_ScreenListEffect_highlight[i].SetActive(false);
        }
    }

    public void Save()
    {
        if (AudioMaster.instance)
        {
            AudioMaster.instance.PlaySoundClick();
        }

        // On page 1 this yields 2 and opens the screen page; on page 2 it yields 3 and ends setup.
        numWindow++;

        OpenWindow(numWindow);
    }
}
