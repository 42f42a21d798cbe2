/*
 * When a ball collides with this object, pushes each horizontal velocity component further in its
 * current direction, then rescales the ball to the game's current ball speed.
 */
using UnityEngine;
using UnityEngine.UI;


public class Wall : MonoBehaviour { 
    public float x = 2;
    public float z = 3;

    void OnCollisionEnter (Collision col)
    {
        if (col.gameObject.GetComponent<Ball>())
        {
            Ball ball = col.gameObject.GetComponent<Ball>();

            // Mathf.Sign returns 1 for 0, so a zero component is pushed positive. With x 2 and z
            // 3, a velocity of (1, 0, -4) becomes (3, 0, -7) before it is normalized and scaled,
            // and vertical motion is dropped.
            float signX = Mathf.Sign(ball.rb.velocity.x);
            float signZ = Mathf.Sign(ball.rb.velocity.z);

            ball.rb.velocity = new Vector3(
                ball.rb.velocity.x + x * signX,
                0,
                ball.rb.velocity.z + z * signZ
            ).normalized * GameMaster.instance.SpeedBall;
        }
    }
}
