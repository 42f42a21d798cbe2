/*
 * Passes any object carrying a Ball component to GameMaster.DestroyBall, both when it enters the
 * trigger and again when it exits.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        ColliderBall(other);
    }
    private void OnTriggerExit(Collider other)
    {
        ColliderBall(other);
    }

    void ColliderBall(Collider other)
    {
        if (other.gameObject.GetComponent<Ball>())
            GameMaster.instance.DestroyBall(other.gameObject.GetComponent<Ball>());
    }
}
