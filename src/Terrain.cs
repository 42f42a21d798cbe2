/*
 * At start, decides whether this object's mesh casts and receives shadows, based on the global
 * shadow-quality setting.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Terrain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Any positive level enables both, and zero or below disables both. The setting is read
        // only once, in Start, so a later change affects only objects started after it.
        if (Global.valueQualityShadow > 0)
        {
            // normal mode
            GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
            GetComponent<MeshRenderer>().receiveShadows = true;
        } else
        {
            // no shadows
            GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            GetComponent<MeshRenderer>().receiveShadows = false;
        }
    }
}
