/*
 * Sets the light's shadow type once at start from Global.valueQualityShadow: 0 turns shadows off,
 * values up to 2 give hard shadows and higher values give soft shadows.
 */
using UnityEngine;

public class DirectiLight : MonoBehaviour
{
    void Start()
    {
        if (Global.valueQualityShadow == 0)
            GetComponent<Light>().shadows = LightShadows.None;
        else if (Global.valueQualityShadow <= 2)
            GetComponent<Light>().shadows = LightShadows.Hard;
        else
            GetComponent<Light>().shadows = LightShadows.Soft;
    }
}
