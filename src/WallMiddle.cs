/*
 * Sets the health of any brick that enters this trigger to 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class WallMiddle : MonoBehaviour {

    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.GetComponent<Brick>())
        {
            col.gameObject.GetComponent<Brick>().Health = 0;
        }
    }
}
