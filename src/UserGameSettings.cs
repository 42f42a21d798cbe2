/// <summary>
/// Default user preferences for audio, vibration, control, graphics quality and language. The
/// constructor runs after the field initializers and reassigns every field, so its values take
/// effect. In particular, lvl_sound starts at 0.5, not the 0.1 in its initializer.
/// </summary>
public class UserGameSettings
{
    public float lvl_music                  = 0.5f;
    public float lvl_sound                  = 0.1f;
    public int lvl_vibro                    = 1;
    public int typeControl                  = 0;
    public int valueQuality                 = 3;
    public int valueTexture                 = 1;
    public int valueAntiAliasing            = 1;
    public int valueVSync                   = 0;
    public int valueQualityShadow           = 2;
    public int typeLang                     = 0;
    public int screenListEffect             = 0;


    public UserGameSettings()
    {
        lvl_music = 0.5f;
        lvl_sound = 0.5f;
        lvl_vibro = 1;
        typeControl = 0;
        valueQuality = 3;
        valueTexture = 1;
        valueAntiAliasing = 1;
        valueVSync = 0;
        valueQualityShadow = 2;
        typeLang = 0;
        screenListEffect = 0;
    }
}
