/*
 * Trigger zone by the paddle. Omega balls are made solid while inside it. A ball that touched the
 * paddle within the last 0.2 s, lies beyond the paddle in z and still moves toward negative z gets
 * Force(curVel.x, 1).
 */
using UnityEngine;

public class PaddleArea : MonoBehaviour {

    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Ball>())
        {
            Ball b = other.gameObject.GetComponent<Ball>();
            if (b.type == Consts.Balls.omega)
            {
                // Solid only inside the zone; OnTriggerExit turns it back into a trigger.
                b.GetComponent<SphereCollider>().isTrigger = false;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.GetComponent<Ball>())
        {
            Ball b = other.gameObject.GetComponent<Ball>();
            if (b.type == Consts.Balls.omega)
            {
                b.GetComponent<SphereCollider>().isTrigger = true;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<Ball>())
        {
            if (Time.time - other.gameObject.GetComponent<Ball>().lastTouchPaddle < 0.2f)
            {
                if (other.transform.position.z > GameMaster.instance.paddle.transform.position.z)
                {
                    Ball b = other.gameObject.GetComponent<Ball>();
                    if (b.curVel.z < 0)
                    {
                        b.Force(b.curVel.x, 1);
                    }
                }
            }
        } 
    }
}
