/*
 * Stores this zone's value in paddleCollider on each ball entering its trigger.
 */
using UnityEngine;

public class PaddleCollider : MonoBehaviour {
    public float value;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Ball>())
        {
            other.gameObject.GetComponent<Ball>().paddleCollider = value;
        }
    }
}
