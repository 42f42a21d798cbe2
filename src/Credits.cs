/*
 * Fills the credits labels from the current language strings each time the panel is shown, and on
 * Back hides both the panel and its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    public Text txt_creatorGame, txt_musicLoops;

    private void OnEnable()
    {
        txt_creatorGame.text = Global.langSystem.s_creatorGame + ":";
        txt_musicLoops.text = Global.langSystem.s_musicLoop + ":";
    }

    public void Back()
    {
        // The click sound plays only when an AudioMaster instance exists.
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();
        gameObject.SetActive(false);
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
