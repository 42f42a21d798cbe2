/*
 * Moves a projectile in the XZ plane with a Rigidbody, damages each Brick its trigger touches, and
 * destroys itself when it reaches a Wall or a DeadZone.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ShootByBall : MonoBehaviour
{

    public Rigidbody rb;
    float dmg = 10f;


    /*Задание Property*/

    public float Dmg
    {
        get
        {
            return dmg * GameMaster.instance.K_dmg;
        }

        set
        {
            dmg = Mathf.Clamp(value, 1.0f, 1000);
        }
    }
    /*-------------*/

    // Use this for initialization
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void Force(float newX, float newZ)
    {
        // Uses the current ball speed from GameMaster, so the shot moves as fast as the balls.
        Force(newX, newZ, GameMaster.instance.SpeedBall);
    }

    public void Force(float newX, float newZ, float speed)
    {
        // Only the direction of newX and newZ matters, because the vector is normalized before
        // scaling; for example (3, 4) at speed 10 gives velocity (6, 0, 8), while (0, 0) leaves
        // the projectile still.
        rb.velocity = new Vector3(newX, 0, newZ).normalized * speed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Wall>() || other.gameObject.GetComponent<DeadZone>())
            Destroy(this.gameObject);
        else if (other.gameObject.GetComponent<Brick>())
            other.gameObject.GetComponent<Brick>().Health -= Dmg;
    }
}
