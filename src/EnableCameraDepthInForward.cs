/*
 * At start, turns on depth-texture rendering for the attached camera, but only when the camera's
 * mode is None, so any mode already set is kept.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    void Start()
    {
        Set();
    }

    void Set()
    {
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
