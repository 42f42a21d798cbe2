/*
 * Drives a tutorial overlay made of numbered pages, each of which fills text fields and shows
 * effect icons or hint images. OpenWindow first resets every widget and pauses time, then fills
 * the requested page. Page 1 resumes time, and a number with no case closes the overlay. The
 * current page is kept in GameMaster.instance.pageTutorial, which Continue reads to pick the next
 * step. After page 5, Continue shows an extra step, sets the page to 6, starts random-effect
 * generation and gives the temporary current-effects set one pistol entry.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    public Text txt_tutorial;
    public Text txt_main;
    public Text txt_main_2;
    public Text txt_main_3;
    public Text txt_main_4;
    public Text txt_main_5;
    public Image spr_1;
    public Image spr_2;
    public Image spr_3;

    public GameObject img_help;
    public GameObject img_shop;

    /// <summary>
    /// Enabling the panel marks the tutorial as the active page and blanks every widget before any
    /// page is opened.
    /// </summary>
    void OnEnable()
    {
        Global.numActivePage = Consts.ActivePage.Tutorial;
        ClearObjects();
    }

    /// <summary>
    /// Gives a neutral layout: the title is set, the five text fields are emptied but left visible,
    /// and the icons and hint images are hidden. Each page then turns on only what it uses, so
    /// nothing from an earlier page remains on screen.
    /// </summary>
    void ClearObjects()
    {
        txt_tutorial.text = Global.langSystem.s_tutorial;

        txt_main.text = string.Empty;
        txt_main_2.text = string.Empty;
        txt_main_3.text = string.Empty;
        txt_main_4.text = string.Empty;
        txt_main_5.text = string.Empty;

        txt_main.gameObject.SetActive(true);
        txt_main_2.gameObject.SetActive(true);
        txt_main_3.gameObject.SetActive(true);
        txt_main_4.gameObject.SetActive(true);
        txt_main_5.gameObject.SetActive(true);
        

        spr_1.gameObject.SetActive(false);
        spr_2.gameObject.SetActive(false);
        spr_3.gameObject.SetActive(false);
        
        img_help.SetActive(false);
        img_shop.SetActive(false);
    }
        
    public void OpenWindow(int t)
    {
        ClearObjects();
        // Pausing first means every page freezes gameplay by default. Pages that shouldn't pause
        // set timeScale back to 1.
        Time.timeScale = 0;
        switch (t)
        {
            // Any number without a case, such as 0, closes the tutorial: time resumes, the active
            // page goes back to gameplay and the overlay is hidden, while pageTutorial keeps its
            // old value.
            default:
            {
                Time.timeScale = 1;
                Global.numActivePage = Consts.ActivePage.GamePlaying;
                GameMaster.instance.infoUI.HideTutorial();
                break;
            }
            case 1:
            {
                Time.timeScale = 1;
                GameMaster.instance.pageTutorial = t;

                // Joins three localized lines with blank lines between them, ending them with '.',
                // '!' and '.'.
                txt_main.text = Global.langSystem.s_txtTutorialGame_1 + ".\n\n" +
                                Global.langSystem.s_txtTutorialGame_2 + "!\n\n" +
                                Global.langSystem.s_txtTutorialGame_3 + ".";
                break;
            }
            case 2:
            {
                GameMaster.instance.pageTutorial = t;

                txt_main.text = Global.langSystem.s_txtTutorialGame_4;
                txt_main_2.text = Global.langSystem.s_txtTutorialGame_5 + "\n" +
                                  Global.langSystem.s_txtTutorialGame_6;
                txt_main_3.text = Global.langSystem.s_txtTutorialGame_7;

                spr_1.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_sizeBall_up);
                spr_1.gameObject.SetActive(true);

                img_help.SetActive(true);
                break;
            }
            case 3:
            {
                GameMaster.instance.pageTutorial = t; 
                
                txt_main.text = Global.langSystem.s_txtTutorialGame_4;
                txt_main_2.text = Global.langSystem.s_txtTutorialGame_8 + "\n" +
                                  Global.langSystem.s_txtTutorialGame_9;
                txt_main_3.text = Global.langSystem.s_txtTutorialGame_7;

                spr_1.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_speed_up);
                spr_1.gameObject.SetActive(true);

                img_help.SetActive(true);
                break;
            }
            // This page uses txt_main_4 instead of txt_main_2 and shows all three coin icons:
            // bronze, silver and gold.
            case 4:
            {
                GameMaster.instance.pageTutorial = t;

                txt_main.text = Global.langSystem.s_txtTutorialGame_10;
                txt_main_4.text = Global.langSystem.s_txtTutorialGame_11;

                spr_1.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_monet_bronze);
                spr_2.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_monet_silver);
                spr_3.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_monet_gold);

                spr_1.gameObject.SetActive(true);
                spr_2.gameObject.SetActive(true);
                spr_3.gameObject.SetActive(true);
                break;
            }
            // This page uses txt_main_5 and shows the shop image instead of the help image.
            case 5:
            {
                GameMaster.instance.pageTutorial = t;

                txt_main.text = Global.langSystem.s_txtTutorialGame_12;
                txt_main_5.text = Global.langSystem.s_txtTutorialGame_13;
                txt_main_3.text = Global.langSystem.s_txtTutorialGame_14;
                
                img_shop.SetActive(true);
                break;
            }
        }
       
    }

    /// <summary>
    /// Only page 5 has a follow-up step. Every other stored page, including 6, closes the tutorial
    /// through OpenWindow(0).
    /// </summary>
    public void Continue()
    {
        switch (GameMaster.instance.pageTutorial)
        {
            default:
            {
                OpenWindow(0);
                break;
            }
            case 5:
            {
                // This step doesn't go through OpenWindow, so Time.timeScale stays at the 0 that
                // page 5 set.
                ClearObjects();

                txt_main.text = Global.langSystem.s_txtTutorialGame_15;
                txt_main_2.text = Global.langSystem.s_txtTutorialGame_16;
                txt_main_3.text = Global.langSystem.s_txtTutorialGame_7;

                spr_1.sprite = EffectMaster.instance.Get_Effect_Sprite(Consts.t_e_pistol);
                spr_1.gameObject.SetActive(true);

                img_help.SetActive(true);

                // With the page set to 6, the next Continue falls to the default branch and closes
                // the tutorial.
                GameMaster.instance.pageTutorial = 6;
                GameMaster.instance.StartCoroutine(GameMaster.instance.GenerateRandomEffect());
                // Replaces the temporary current-effects dictionary with one entry, the pistol
                // effect holding SecureInt(5). This must happen before LoadSpriteChoosedEffects
                // runs.
                GameMaster.instance.temp_currentInvEffects = new Dictionary<int, SecureInt>();
                GameMaster.instance.temp_currentInvEffects.Add(Consts.t_e_pistol, new SecureInt(5));

                GameMaster.instance.LoadSpriteChoosedEffects();
                break;
            }
        }
    }

}
