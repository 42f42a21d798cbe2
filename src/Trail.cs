/*
 * Records each child trail renderer's starting time and width at Start, then lets callers scale
 * all of them by a single factor.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;

[System.Serializable]
public class ParamTrail
{
    public TrailRenderer trail;
    public float time;
    public float width;
}

public class Trail : MonoBehaviour
{
    
    public TrailRenderer[] trail = new TrailRenderer[0];
    public float[] time = new float[0];
    public float[] width = new float[0];
    
    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren also returns a TrailRenderer on this object itself. The three
        // arrays are rebuilt to the same length and stay index-aligned.
        TrailRenderer[] objs = transform.GetComponentsInChildren<TrailRenderer>();
        trail = new TrailRenderer[objs.Length];
        time = new float[objs.Length];
        width = new float[objs.Length];
        int i = 0;
        foreach (TrailRenderer obj in objs)
        {
            trail[i] = obj;
            time[i] = obj.GetComponent<TrailRenderer>().time;
            width[i] = obj.GetComponent<TrailRenderer>().widthMultiplier;
            i++;
        }
    }
    
    /// <summary>
    /// Scales from the stored originals rather than the current values, so repeated calls don't
    /// compound: k = 2 on a time of 0.5 gives 1.0 every time, and k = 1 restores it. Destroyed
    /// renderers are skipped, and before Start the arrays are empty, so nothing changes.
    /// </summary>
    public void SetSize(float k)
    {     
        for(int i = 0; i < trail.Length; i++)
        {
            if (trail[i])
            {
                trail[i].time = time[i] * k;
                trail[i].widthMultiplier = width[i] * k;
            }
        }      
    }
}
