using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds and music. One instance lives across scenes (the main menu scene holds it); it plays
/// music on one AudioSource and sounds on the other, at the volumes of the settings.
/// </summary>
public class AudioMaster : MonoBehaviour
{
    public static AudioMaster instance;

    // Added in Awake when not set
    public AudioSource music;
    public AudioSource sound;

    public AudioClip
        sound_ball_death,
        sound_explosion,
        sound_explosion_ice_brick,
        sound_game_over,
        sound_paddle_bit,
        sound_paddle_death,
        sound_wall,
        sound_win,
        sound_click,
        sound_click_scroll;

    public List<AudioClip> list_music = new List<AudioClip>();

    const string pathSounds = "Sounds/";
    const string pathMusic = "Music/Chapter_";
    const int cntMusicInChapter = 3;

    void Awake()
    {
        // The first instance stays for the whole run; a copy from a reloaded menu scene goes away.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        if (music == null)
            music = gameObject.AddComponent<AudioSource>();
        if (sound == null)
            sound = gameObject.AddComponent<AudioSource>();

        music.loop = true;
        music.volume = Global.lvl_music;
        sound.volume = Global.lvl_sound;

        sound_ball_death = GetObject("ball_death");
        sound_explosion = GetObject("explosion");
        sound_explosion_ice_brick = GetObject("explosion_ice_brick");
        sound_game_over = GetObject("game_over");
        sound_paddle_bit = GetObject("paddle_bit");
        sound_paddle_death = GetObject("paddle_death");
        sound_wall = GetObject("wall");
        sound_win = GetObject("win");
        sound_click = GetObject("click");
        sound_click_scroll = GetObject("click_scroll");
    }

    /// <summary>
    /// The clip at that path under the sounds folder, e.g. "Brick/herb_1"; an empty name gives null.
    /// </summary>
    public AudioClip GetObject(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        return Resources.Load<AudioClip>(pathSounds + name);
    }

    /// <summary>
    /// The firing sound of a weapon effect; other types have none.
    /// </summary>
    public AudioClip Get_Shooting_Sound(int typeEffect)
    {
        switch (typeEffect)
        {
            case Consts.t_e_pistol: return GetObject("Weapon/pistol");
            case Consts.t_e_automatic: return GetObject("Weapon/automatic");
            case Consts.t_e_rocket: return GetObject("Weapon/rocket");
            case Consts.t_e_plasmagun: return GetObject("Weapon/plasmagun");
            default: return null;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip == null)
            return;

        sound.volume = Global.lvl_sound;
        sound.PlayOneShot(clip);
    }

    public void PlaySoundClick()
    {
        PlaySound(sound_click);
    }

    public void PlaySoundClickScroll()
    {
        PlaySound(sound_click_scroll);
    }

    /// <summary>
    /// Loads the tracks of a chapter into list_music.
    /// </summary>
    public void LoadListMusic(int numChapter)
    {
        list_music.Clear();
        for (int i = 1; i <= cntMusicInChapter; i++)
        {
            AudioClip clip = Resources.Load<AudioClip>(pathMusic + numChapter + "/music_" + i);
            if (clip != null)
                list_music.Add(clip);
        }
    }

    public void PlayRandomMusic()
    {
        if (list_music.Count < 1)
            return;

        music.Stop();
        music.clip = list_music[Random.Range(0, list_music.Count)];
        music.loop = true;
        music.volume = Global.lvl_music;
        music.Play();
    }

    public void PauseMusic()
    {
        music.Pause();
    }

    public void PlayMusic()
    {
        music.UnPause();
        if (!music.isPlaying)
            music.Play();
    }

    public void StopMusic()
    {
        music.Stop();
    }

    // Set the volumes without a click sound
    public void SetMusic_quietly(float level)
    {
        Global.lvl_music = level;
        music.volume = level;
    }

    public void SetSound_quietly(float level)
    {
        Global.lvl_sound = level;
        sound.volume = level;
    }
}
