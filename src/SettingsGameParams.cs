/*
 * Runs the new-game setup screen, where the player picks a difficulty and up to three bonus
 * effects before starting a chapter. Enabling the object resets the chosen effects, the difficulty
 * and the slot images, then shows the parameters panel. The effect panel's InventoryEffects
 * component holds the picks until SaveSetEffects copies its positive values into temp_setEffects
 * and redraws the three slots. Play then writes the picks, chapter, level and flags into Global
 * and fades to another scene. The play flag, raised by Play, blocks Back, ChooseDifficulty and a
 * second Play while the scene change is under way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SettingsGameParams : MonoBehaviour
{
    public GameObject setParams;
    public GameObject chooseEffect;

    public Text txt_Name;
    public Text txt_chooseDifficulty;
    public Text txt_easy;
    public Text txt_normal;
    public Text txt_hard;
    public Text txt_chooseEffects;

    public Image highlightBtn_chooseEffects;
    public Image[] highlightsDifficulty = new Image[3];
    public Image[] arr_imgChoosedEffects = new Image[3];

    public Text[] arr_textCountChoosedEffects = new Text[3];

    public Sprite img_EmptyEffect;

    public List<int> temp_setEffects = new List<int>();

    /// <summary>
    /// Set by Play and cleared only in OnEnable, so after Play the buttons that change or leave
    /// this screen do nothing until the object is enabled again.
    /// </summary>
    bool play;

    EffectMaster effectMaster;

    private void Start()
    {
        // Created here rather than in OnEnable, so LoadSpriteChoosedEffects relies on Start having
        // run before SaveSetEffects is first called.
        effectMaster = new EffectMaster();
        effectMaster.LoadSpriteAll();
    }

    private void Update()
    {
        GetKeyCode();
    }

    void GetKeyCode()
    {
        // GetKey is true on every frame the key is held, so the shared Global.TimePressActivePage
        // timestamp limits handling to once per Consts.timePressBtnBack seconds; the page number
        // in Global decides whether Escape leaves the screen or returns from the effect panel to
        // the parameters panel.
        if (Input.GetKey(KeyCode.Escape))
            if (Time.time - Global.TimePressActivePage > Consts.timePressBtnBack)
            {
                switch (Global.numActivePage)
                {
                    case Consts.ActivePage.NewGame_SetParams:
                        Global.TimePressActivePage = Time.time;
                        Back();
                        break;

                    case Consts.ActivePage.NewGame_ChooseEffects:
                        Global.TimePressActivePage = Time.time;
                        OpenWindow(1);
                        break;
                }
            }
    }

    void OnEnable()
    {
        // Clears the previous session's picks and play lock before the panel is shown, so
        // reopening the screen always starts from empty slots.
        play = false;
        temp_setEffects.Clear();
        OpenWindow(1);
        txt_chooseDifficulty.text = Global.langSystem.s_chooseDifficulty;
        txt_chooseEffects.text = Global.langSystem.s_chooseEffects;
        txt_easy.text = Global.langSystem.s_easy;
        txt_normal.text = Global.langSystem.s_normal;
        txt_hard.text = Global.langSystem.s_hard;

        arr_imgChoosedEffects.ToList().ForEach(w =>
        {
            w.sprite = img_EmptyEffect;
        });

        arr_textCountChoosedEffects.ToList().ForEach(w =>
        {
            w.text = "0/0";
        });

        // Selects index 1, the middle of the three highlight images, and stores it as
        // Global.currentDifficult, so a player who never taps a difficulty starts with that one.
        ChooseDifficulty(1);

        // Shown each time the screen opens and hidden by OpenWindow(2), so the highlight stays on
        // the effects button until the player has opened the effect panel.
        highlightBtn_chooseEffects.gameObject.SetActive(true);
    }

    public void OpenWindow(int n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        if (n == 1)
        {
            Global.numActivePage = Consts.ActivePage.NewGame_SetParams;
            setParams.SetActive(true);
            chooseEffect.SetActive(false);
            txt_Name.text = Global.langSystem.s_chapter+": "+Global.temp_NumChapter;
        }
        else
        {
            Global.numActivePage = Consts.ActivePage.NewGame_ChooseEffects;
            highlightBtn_chooseEffects.gameObject.SetActive(false);
            setParams.SetActive(false);
            chooseEffect.SetActive(true);
            txt_Name.text = Global.langSystem.s_chooseEffects;
        }
    }

    /// <summary>
    /// Reads the choices made on the effect panel and returns to the parameters panel; the slots
    /// are blanked first because LoadSpriteChoosedEffects only redraws as many slots as there are
    /// saved effects.
    /// </summary>
    public void SaveSetEffects()
    {
        temp_setEffects.Clear();
        arr_imgChoosedEffects.ToList().ForEach(w =>
        {
            w.sprite = img_EmptyEffect;
        });

        arr_textCountChoosedEffects.ToList().ForEach(w =>
        {
            w.text = "0/0";
        });

        InventoryEffects invEff = chooseEffect.GetComponent<InventoryEffects>();

        int value = 0;

        // Only positive values are kept, in slot order, so empty picks are squeezed out: picks 0,
        // 5, 12 give temp_setEffects 5, 12, and the third slot keeps the empty sprite set above.
        for (int i = 0; i < invEff.arr_typeChoosedEffects.Length; i++)
        {
            value = invEff.arr_typeChoosedEffects[i].GetValue();
            if (value > 0)
                temp_setEffects.Add(invEff.arr_typeChoosedEffects[i].GetValue());
            else
                value = i * -1; 
        }

        LoadSpriteChoosedEffects();
        
        OpenWindow(1);
    }

    /// <summary>
    /// Ignored after Play so the player cannot leave while the level is loading; otherwise hands
    /// control back to the level options page and hides this screen.
    /// </summary>
    public void Back()
    {
        if (play)
            return;
        
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();
            Global.numActivePage = Consts.ActivePage.NewGame_OptionLevel;
        this.gameObject.SetActive(false);
    }

    public void Play()
    {
        if (play)
            return;

        // Raised before any other work so that a second tap during the fade returns at the guard
        // above.
        play = true;

        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        Global.currentInvEffects.Clear();

        // Each saved effect id is copied together with its entry from Global.invEffects, so the
        // level starts with only the effects chosen here.
        foreach (int key in temp_setEffects)
            Global.currentInvEffects.Add(key, Global.invEffects[key]);

        Global.currentNumChapter = Global.temp_NumChapter;
        Global.currentNumLevel = Global.temp_NumLevel;

        // Chapter and level come from the temp values set before this screen opened; the lives
        // count and the new-player, tutorial and continue flags are reset so the level starts as a
        // fresh game.
        Global.temp_cntLives = 0;

        Global.newPlayer = false;
        Global.tutor = false;
        Global.continueGame = false;

        MainMenu.instance.levelCharger.FadeToLevel(2);
    }

    public void HighLight(int n)
    {
        // Turns on exactly the highlight at index n and turns off the rest; an n outside the array
        // turns all of them off.
        for (int i = 0; i < highlightsDifficulty.Length; i++)
            if (n == i)
                highlightsDifficulty[i].gameObject.SetActive(true);
            else
                highlightsDifficulty[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills slots from index 0 upward, one per entry of temp_setEffects, so temp_setEffects must
    /// not have more entries than arr_imgChoosedEffects has slots.
    /// </summary>
    public void LoadSpriteChoosedEffects()
    {

        int n = 0;

        foreach (int val in temp_setEffects)
        {
            if (val > 0)
            {
                arr_imgChoosedEffects[n].sprite = effectMaster.Get_Effect_Sprite(val);
                // The label shows how many of that effect the player owns against the fixed
                // maximum of five, for example 3/5.
                arr_textCountChoosedEffects[n].text = "" + Global.GetValueInvEffects(val).GetValue() + "/5";
            }
            else
            {
                arr_imgChoosedEffects[n].sprite = img_EmptyEffect;
                arr_textCountChoosedEffects[n].text = "0/0";
            }
            n++;
        }
    }

    public void ChooseDifficulty(int n)
    {
        if (play)
            return;

        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        // The index stored in Global.currentDifficult is the same index used to pick the
        // highlight, so the button order must match the highlightsDifficulty order.
        Global.currentDifficult = n;
        HighLight(n);
    }
}
