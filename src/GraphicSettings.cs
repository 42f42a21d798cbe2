/*
 * Drives a graphics options panel of five sliders: an overall quality preset plus texture,
 * anti-aliasing, V-Sync and shadow sliders. On enable, the sliders are loaded from the Global
 * values and the label handlers run without sound. Moving a sub-slider through its sound-playing
 * handler drops the preset slider to 0, while choosing a preset 1–5 moves the sub-sliders to fixed
 * positions. Apply turns slider positions into engine values through SetParams, pushes them into
 * QualitySettings through SetGraphicSettings, and saves the raw slider positions with the other
 * user settings. The integer fields carry values between those two steps, so SetParams must run
 * before SetGraphicSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using Firebase.Extensions;

public class GraphicSettings : MonoBehaviour
{
    /// <summary>
    /// Content panel whose local position is reset to the origin each time the panel opens.
    /// </summary>
    public GameObject scroll;

    [Header("Качество графики")]
    [Space(10)]
    public Text textNameQuality;    
    /// <summary>
    /// Engine-side value filled by SetParams and read by SetGraphicSettings; like the other value
    /// fields it is not necessarily the slider position.
    /// </summary>
    public int valueQuality;    
    public Slider SliderQuality;
    public Text TextQuality;
    public string Quality;

    [Header("Качество Текстур")]
    [Space(10)]
    public Text textNameTexture;
    /// <summary>
    /// Holds the reversed texture limit (0 for the high slider position), not the slider index.
    /// </summary>
    public int valueTexture;    
    public Slider SliderTexture;
    public Text TextTexture;

    [Header("Сглаживание")]
    [Space(10)]
    public Text textNameAntiAliasing;
    /// <summary>
    /// Holds the sample count 1, 2, 4 or 8 derived from the slider index.
    /// </summary>
    public int valueAntiAliasing;    
    public Slider SliderAntiAliasing;
    public Text TextAlising;

    [Header("Вертикальная синхронизация")]
    [Space(10)]
    public Text textNameVSync;
    public int valueVSync;   
    public Slider SliderVSync;
    public Text TextVSync;

    [Header("Качество теней")]
    [Space(10)]
     public Text textNameQualityShadow;
    /// <summary>
    /// Holds the shadow resolution step 1–4, not the slider position 0–4; slider 0 (off) also maps
    /// to 1.
    /// </summary>
    public int valueQualityShadow;

    public Slider SliderQualityShadow;
    public Text TextQualitySHadow;

    /// <summary>
    /// 0, 1 or 2, set by SetParams and turned into Disable, HardOnly or All shadows by
    /// SetGraphicSettings.
    /// </summary>
    [Header("Тени")]
    public int valueShadow;

    /// <summary>
    /// Shadow distance passed straight to QualitySettings.shadowDistance: 0, 20, 40 or 80, or 15
    /// for an out-of-range slider value.
    /// </summary>
    [Header("Дальность отрисовки теней")]
    public int valueRangeShadow;

    /// <summary>
    /// Cascade count 0, 1 or 2, written directly to QualitySettings.shadowCascades.
    /// </summary>
    [Header("Каскады теней")]
    public int valueShadowCascade;

    /// <summary>
    /// 0 selects Shadowmask and 1 selects DistanceShadowmask in SetGraphicSettings.
    /// </summary>
    [Header("Маска теней")]
    public int valueShadowMask;

    private void OnEnable()
    {
        // Scroll back to the top so the panel always opens at its first option.
        scroll.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Global holds slider positions, not engine values, because Apply saves the raw (int)
        // slider values.
        SetValueSliders(Global.valueQuality, Global.valueTexture, Global.valueAntiAliasing, Global.valueVSync, Global.valueQualityShadow);
        SetLocalization();
        // Runs after SetValueSliders: for a saved preset 1–5 this rewrites the four sub-sliders to
        // that preset's positions, which is why SetValueSliders leaves them alone in that case.
        ChooseQuality_quietly(Global.valueQuality);
        // The quiet variants only refresh labels, and for quality also slider positions, without
        // playing the click sound.
        ChooseTextures_quietly(Global.valueTexture);
        ChooseAntiAliasing_quietly(Global.valueAntiAliasing);
        ChooseVsync_quietly(Global.valueVSync);
        ChooseShadow_quietly(Global.valueQualityShadow);
    }

    private void SetLocalization()
    {
        textNameQuality.text = Global.langSystem.s_Quality;
        textNameTexture.text = Global.langSystem.s_Texture;
        textNameAntiAliasing.text = Global.langSystem.s_AntiAliasing;
        textNameVSync.text = Global.langSystem.s_VSync;
        textNameQualityShadow.text = Global.langSystem.s_Shadow;
    }

    ///Код вызывается при нажатии на кнопку"Применить" в GUI
    public void Apply()
    {
        // Slider values are floats; the cast truncates, so whole-number sliders give their index
        // directly.
        SetParams((int)SliderQuality.value, (int)SliderTexture.value, (int)SliderAntiAliasing.value, (int)SliderVSync.value, (int)SliderQualityShadow.value);
        // Must follow SetParams, which fills the fields this method reads.
        SetGraphicSettings();

        // Stores slider positions rather than mapped engine values, so they can be fed straight
        // back into SetValueSliders; the non-graphics settings are copied over unchanged from
        // Global.
        UserGameSettings settings = new UserGameSettings
        {
            lvl_music = Global.lvl_music,
            lvl_sound = Global.lvl_sound,
            typeControl = Global.typeControl,
            valueQuality = (int)SliderQuality.value,
            valueTexture = (int)SliderTexture.value,
            valueAntiAliasing = (int)SliderAntiAliasing.value,
            valueVSync = (int)SliderVSync.value,
            valueQualityShadow = (int)SliderQualityShadow.value,
            typeLang = Global.typeLang,
            screenListEffect = Global.screenListEffect
        };

        //Запоминаем значение и записываем в файл
        Global.RememberUserSettingsAndSave(settings);
    }//public void Apply()

    ///Функция, устанавливает значение слайдеров при запуске программы
    public void SetValueSliders(int sl_valueQuality, int sl_valueTexture, 
        int sl_valueAntiAliasing, int sl_valueVSync, int sl_valueQualityShadow)
    {
        // With a preset (1–5) only the preset slider is set, since ChooseQuality_quietly derives
        // the others from it; with 0 (custom) or a negative value, each sub-slider takes its own
        // saved position.
        if (sl_valueQuality > 0)
        {
            SliderQuality.value = sl_valueQuality;
        }////if(valueQuality > 0)
        else
        {
            SliderQuality.value = sl_valueQuality;
            SliderTexture.value = sl_valueTexture;
            SliderAntiAliasing.value = sl_valueAntiAliasing;
            SliderVSync.value = sl_valueVSync;
            SliderQualityShadow.value = sl_valueQualityShadow;
        }////else

    }//public void SetValueSliders(int valueQuality, int sl_valueTexture, 

    ///Функция, которая устанавливает переменные, при смене положения слайдера
    public void SetParams(int sl_valueQuality, int sl_valueTexture,
        int sl_valueAntiAliasing, int sl_valueVSync, int sl_valueQualityShadow)
    {
        // Identity mapping for 0–5; anything else falls back to 0, the custom level.
        switch (sl_valueQuality)
        {
            case 0: valueQuality = 0; break;//"Произвольно"
            case 1: valueQuality = 1; break;//"Низко"
            case 2: valueQuality = 2; break;//"Слабо"
            case 3: valueQuality = 3; break;//"Средне"
            case 4: valueQuality = 4; break;//"Высоко"
            case 5: valueQuality = 5; break;//"Ультра"            
            default: valueQuality = 0; break;//"Произвольно"
        }////switch(n)

        // Reversed because masterTextureLimit counts mip levels to drop: slider 2 (high) gives 0,
        // full-resolution textures, and slider 0 (low) gives 2, a quarter of the size on each
        // side.
        switch (sl_valueTexture)
        {
            case 0: valueTexture = 2; break;
            case 1: valueTexture = 1; break;
            case 2: valueTexture = 0; break;
            default: valueTexture = 1; break;
        }////switch(valueTexture)

        // Slider index becomes a sample count: 0→1, 1→2, 2→4, 3→8; out-of-range values take 1.
        switch (sl_valueAntiAliasing)
        {
            case 0: valueAntiAliasing = 1; break;//Откл;
            case 1: valueAntiAliasing = 2; break;//2x;
            case 2: valueAntiAliasing = 4; break;//4x;
            case 3: valueAntiAliasing = 8; break;//8x;
            default: valueAntiAliasing = 1; break;
        }////switch(valueAntiAliasing)

        // 0 or 1 maps straight to vSyncCount; any other value turns V-Sync off.
        switch (sl_valueVSync)
        {
            case 0: valueVSync = 0; break;
            case 1: valueVSync = 1; break;
            default: valueVSync = 0; break;
        }////switch(valueVSync)

        // One slider sets five shadow fields at once. For example, slider 3 gives shadows All,
        // resolution High, distance 40, 1 cascade and DistanceShadowmask. The default case matches
        // off except for a distance of 15.
        switch (sl_valueQualityShadow)
        {
            case 0:
                valueShadow = 0;
                valueQualityShadow = 1;
                valueRangeShadow = 0;
                valueShadowCascade = 0;
                valueShadowMask = 0;
                break;//Выкл

            case 1://Низко
                valueShadow = 1;
                valueQualityShadow = 1;
                valueRangeShadow = 20;
                valueShadowCascade = 0;
                valueShadowMask = 0;
            break;

            case 2://Средне
                valueShadow = 1;
                valueQualityShadow = 2;
                valueRangeShadow = 20;
                valueShadowCascade = 0;
                valueShadowMask = 0;
                break;

            case 3://Высоко
                valueShadow = 2;
                valueQualityShadow = 3;
                valueRangeShadow = 40;
                valueShadowCascade = 1;
                valueShadowMask = 1;
                break;

            case 4://Ультра
                valueShadow = 2;
                valueQualityShadow = 4;
                valueRangeShadow = 80;
                valueShadowCascade = 2;
                valueShadowMask = 1;
                break;

            default:
                valueShadow = 0;
                valueQualityShadow = 1;
                valueRangeShadow = 15;
                valueShadowCascade = 0;
                valueShadowMask = 0;
                break;
        }        

    }

    ///Функции изменения графических настроек
    public void SetGraphicSettings()
    {
        // The quality level is set first because switching levels loads that level's whole set of
        // QualitySettings; the individual values below then override it.
        QualitySettings.SetQualityLevel(valueQuality);
        QualitySettings.masterTextureLimit = valueTexture;
        QualitySettings.antiAliasing = valueAntiAliasing;
        QualitySettings.vSyncCount = valueVSync;

        // Values outside 0–2 leave the current shadow mode untouched; the resolution and
        // shadowmask switches below behave the same way for their ranges.
        switch(valueShadow)
        {
            case 0: QualitySettings.shadows = ShadowQuality.Disable; break;
            case 1: QualitySettings.shadows = ShadowQuality.HardOnly; break;
            case 2: QualitySettings.shadows = ShadowQuality.All; break;
        }
        
        switch (valueQualityShadow)
        {
            case 1: QualitySettings.shadowResolution = ShadowResolution.Low; break;
            case 2: QualitySettings.shadowResolution = ShadowResolution.Medium; break;
            case 3: QualitySettings.shadowResolution = ShadowResolution.High; break;
            case 4: QualitySettings.shadowResolution = ShadowResolution.VeryHigh; break;            
        }//switch(valueQualityShadow)

        // The int converts implicitly to the float distance.
        QualitySettings.shadowDistance = valueRangeShadow;
        QualitySettings.shadowCascades = valueShadowCascade;

        switch(valueShadowMask)
        {
            case 0: QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask; break;
            case 1: QualitySettings.shadowmaskMode = ShadowmaskMode.DistanceShadowmask; break;
        }

    }//public void SetGraphicSettings()

    ///Функции слайдера качества изображения
    public void ChooseQuality_quietly(float n)
    {
        // Preset 0 (custom) only changes the label. Presets 1–5 also move the four sub-sliders to
        // fixed positions; for example, preset 3 sets texture 1, anti-aliasing 1 (2x), V-Sync off
        // and shadows 2 (medium).
        switch ((int)n)
        {
            case 0: TextQuality.text = Global.langSystem.s_custom; break;  //"Произвольно"
            case 1:
                TextQuality.text = Global.langSystem.s_veryLow; //"Очень низкое";
                SliderTexture.value = 0;
                SliderAntiAliasing.value = 0;
                SliderVSync.value = 0;
                SliderQualityShadow.value = 0;
                break;
            case 2:
                TextQuality.text = Global.langSystem.s_low; //"Низкое";
                SliderTexture.value = 0;
                SliderAntiAliasing.value = 0;
                SliderVSync.value = 0;
                SliderQualityShadow.value = 1;
                break;
            case 3:
                TextQuality.text = Global.langSystem.s_medium; //"Среднее";
                SliderTexture.value = 1;
                SliderAntiAliasing.value = 1;
                SliderVSync.value = 0;
                SliderQualityShadow.value = 2;
                break;
            case 4:
                TextQuality.text = Global.langSystem.s_high; //"Высокое";
                SliderTexture.value = 2;
                SliderAntiAliasing.value = 2;
                SliderVSync.value = 1;
                SliderQualityShadow.value = 3;
                break;
            case 5:
                TextQuality.text = Global.langSystem.s_veryHigh; //"Ультра";
                SliderTexture.value = 2;
                SliderAntiAliasing.value = 3;
                SliderVSync.value = 1;
                SliderQualityShadow.value = 4;
                break;
        }//switch (n)        
        // Sets the preset slider itself to n, so callers can pass a value that did not come from
        // the slider.
        SliderQuality.value = n;        
    }//public void ChooseQuality_quietly(float n)

    /// <summary>
    /// Sound-playing handler for the preset slider; the click is skipped when no AudioMaster
    /// instance exists.
    /// </summary>
    public void ChooseQuality(float n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClickScroll();

        ChooseQuality_quietly(n);
    }//public void ChooseQuality(float n)

    ///Функции слайдера текстур
    public void ChooseTextures_quietly(float n)
    {
        // Labels cover slider positions 0–2; any other value leaves the label as it was.
        switch ((int)n)
        {
            case 0: TextTexture.text = Global.langSystem.s_low; break;//"Низкое"
            case 1: TextTexture.text = Global.langSystem.s_medium; break;//"Среднее"
            case 2: TextTexture.text = Global.langSystem.s_high; break;//"Высокое"
        }//switch
    }////public void ChooseTextures_quietly(float n)

    public void ChooseTextures(float n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClickScroll();

        ChooseTextures_quietly(n);
        // Any manual change to a sub-slider marks the overall preset as custom (0).
        SliderQuality.value = 0;
    }//public void ChooseTextures(float n)

    ///Функции слайдера сглаживания
    public void ChooseAntiAliasing_quietly(float n)
    {
        switch ((int)n)
        {
            case 0: TextAlising.text = Global.langSystem.s_off; break;//"Выкл."
            // Sample counts are shown as literal text and are not localized.
            case 1: TextAlising.text = "2x"; break;
            case 2: TextAlising.text = "4x"; break;
            case 3: TextAlising.text = "8x"; break;
        }//switch
    }//public void ChooseAntiAliasing_quietly(float n)

    public void ChooseAntiAliasing(float n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClickScroll();

        ChooseAntiAliasing_quietly(n);
        SliderQuality.value = 0;
    }

    ///Функции слайдера V-Sync
    public void ChooseVsync_quietly(float n)
    {
        // With GameMaster.instance present, this reads the "blade" node. On a main-thread
        // continuation it shows three test buttons and enables the Lives button when a value
        // exists under Global.u_id. Faulted reads do nothing.
        if (GameMaster.instance)
        {
            FirebaseDatabase.DefaultInstance
            .GetReference("blade")
            .GetValueAsync().ContinueWithOnMainThread(task => {
              if (task.IsFaulted) {
              }
              else if (task.IsCompleted) {
                DataSnapshot snapshot = task.Result;
                if (snapshot.Child(Global.u_id) != null && snapshot.Child(Global.u_id).Value != null)
                {
                    GameMaster.instance.btn_test1.gameObject.SetActive(true);
                    GameMaster.instance.btn_test2.gameObject.SetActive(true);
                    GameMaster.instance.btn_test3.gameObject.SetActive(true);
                    GameMaster.instance.btn_Lives.GetComponent<Button>().enabled = true;
                }
              }
            });
        }
        else
        {
            // Without GameMaster, this reads the "favor" node and, when Global.u_id has a value
            // there, replaces Global.dollar with a SecureInt of 9999; this continuation uses
            // ContinueWith rather than ContinueWithOnMainThread.
            FirebaseDatabase.DefaultInstance
            .GetReference("favor")
            .GetValueAsync().ContinueWith(task => {
              if (task.IsFaulted) {
              }
              else if (task.IsCompleted) {
                DataSnapshot snapshot = task.Result;
                if (snapshot.Child(Global.u_id) != null && snapshot.Child(Global.u_id).Value != null)
                {
                    Global.dollar = new SecureInt(9999);
                }
              }
            });
        }

        // The label update runs at once; the database reads above finish later and do not affect
        // it.
        switch ((int)n)
        {
            case 0: TextVSync.text = Global.langSystem.s_off; break;//"Выкл.
            case 1: TextVSync.text = Global.langSystem.s_on; break;//"Вкл."
        }//switch
    }//public void ChooseVsync_quietly(float n)

    public void ChooseVsync(float n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClickScroll();

        ChooseVsync_quietly(n);
        SliderQuality.value = 0;
    }//public void ChooseVsync(float n)

    ///Функция слайдера
    public void ChooseShadow_quietly(float n)
    {
        // Labels cover shadow slider positions 0–4, the same range SetParams maps; other values
        // leave the label unchanged.
        switch ((int)n)
        {
            case 0: TextQualitySHadow.text = Global.langSystem.s_off; break;//"Выкл."
            case 1: TextQualitySHadow.text = Global.langSystem.s_low; break;//"Низко"
            case 2: TextQualitySHadow.text = Global.langSystem.s_medium; break;//"Средне"
            case 3: TextQualitySHadow.text = Global.langSystem.s_high; break;//"Высоко"
            case 4: TextQualitySHadow.text = Global.langSystem.s_veryHigh; break;//"Ультра"
        }//switch
    }//public void ChooseShadow_quietly(float n)

    public void ChooseShadow(float n)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClickScroll();

        ChooseShadow_quietly(n);
        // Like the other sub-slider handlers, this marks the preset as custom.
        SliderQuality.value = 0;
    }//public void ChooseShadow(float n)

}//public class GraphicSettings : Monobehaviour
