/*
 * Shows one running effect in the HUD with a draining timer image, and stays in
 * GameMaster.list_effects_active while enabled. SetTimer records the start time and length. The
 * Timer coroutine then lowers timerImg's fill until time runs out, after which ToDestroy clears
 * the effect in EffectMaster and parks the object, inactive, under the pool parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectActive : MonoBehaviour
{
    public int type;
    public Image img, timerImg;
    public float timer, timerFull;
    public int numeffect;

    private void OnEnable()
    {
        GameMaster.instance.list_effects_active.Add(this);
    }
    private void OnDisable()
    {
        GameMaster.instance.list_effects_active.Remove(this);
    }

    /// <summary>
    /// num must equal numeffect when the coroutine starts. If numeffect changes later, this
    /// coroutine ends without calling ToDestroy, so an older timer cannot end a restarted one. Fill
    /// is remaining time over total time: with timerFull 10, after 4 seconds the fill is 0.6.
    /// </summary>
    public IEnumerator Timer(int num)
    {
        while (Time.time - timer < timerFull && gameObject.activeSelf)
        {
            if (gameObject.activeSelf)
                timerImg.fillAmount = (timerFull - (Time.time - timer)) / timerFull;
            yield return null;
            if (numeffect != num)
                yield break;
        }
        if (gameObject.activeSelf)
            ToDestroy();

        yield return null;
    }

    /// <summary>
    /// Call this before starting Timer, which measures elapsed time from the start time set here.
    /// </summary>
    public void SetTimer(float t)
    {
        timerFull = t;
        timer = Time.time;
        timerImg.fillAmount = 1f;
    }

    public void ToDestroy()
    {
        EffectMaster.instance.Clean_Action_Effect(type);

        transform.parent = PoolManager.instance.parent.transform;
        gameObject.SetActive(false);
    }
}
