/*
 * Drives one ball through its physics, damage and visual state. Start and Death add it to and
 * remove it from GameMaster's list_balls, and FixedUpdate rescales its velocity to GameMaster's
 * SpeedBall on every physics step. The collision and trigger handlers bounce it off bricks, walls
 * and the paddle, deal damage and play sounds. The Size property decides both the ball's scale and
 * the k_dmg and k_radius multipliers that the Dmg and Radius getters apply. Magnet capture parents
 * the ball to the paddle until Move_On releases it, and timeMagnetOff stops an instant recapture.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    // for table
    public Consts.Balls type = Consts.Balls.ball_default;
    public GameObject trail_default;
    public GameObject trail_fire;
    public GameObject trail_omega;
    public GameObject trail_electro;
    public GameObject trail_ice;
    public GameObject aura_fire;
    public GameObject aura_omega;
    public GameObject aura_electro;
    public GameObject aura_ice;
    public GameObject shootBall_lightning;
    public GameObject sparksFromPaddle;
    public Shoot shootBall_spiral_blue;

    /// <summary>
    /// Size multiplier for damage, reset by SetCorrectKoeff whenever Size changes; its default of 1
    /// matches the starting size of 3.
    /// </summary>
    public float k_dmg = 1;
    private float dmg = 10;
    /// <summary>
    /// Size multiplier for the fire blast area and explosion scale, set together with k_dmg.
    /// </summary>
    public float k_radius = 1;
    private int size = 3;

    public Rigidbody rb;
    public bool ballInPlay = false;
    public Vector3 curVel;
    private float curX = 0;
    private float curZ = 0;
    private float radius = 0;
    /// <summary>
    /// When not zero, every paddle hit sends the ball along (paddleCollider, 2), overriding the
    /// computed bounce.
    /// </summary>
    public float paddleCollider = 0;

    /// <summary>
    /// Time of the last Move_On; magnet capture waits until more than 0.3 s have passed since this.
    /// </summary>
    public float timeMagnetOff = 0;
    public float lastTouchPaddle = 0;

    //---------------------------------------
    // get-set 
    public float Dmg
    {
        // Base damage times the size, game-wide and global multipliers; for example base 10 at
        // size 5 (k_dmg 2) gives 20 before the other two factors.
        get { return dmg * k_dmg * GameMaster.instance.K_dmg * Global.GetKoef_BallDmg(); }
        set { dmg = Mathf.Clamp(value, 1f, 1000f); }
    }
    public float Radius
    {
        get { return radius * k_radius; }
        // Stored radius is clamped to 0..5 and starts at 0, so Radius stays 0 until something
        // assigns it.
        set { radius = Mathf.Clamp(value, 0, 5f); }
    }
    public int Size
    {
        get { return size; }
        set {
            // Clamping makes ChangeSize stop at 1 and 5; the scale and the multipliers are then
            // refreshed from the clamped value.
            size = Mathf.Clamp(value, 1, 5);
            SetCorrectSize(size);
            SetCorrectKoeff(size);
        }
    }
    //---------------------------------------

    void Start()
    {
        // Registers the ball so GameMaster can track every live ball; Death removes it again.
        GameMaster.instance.list_balls.Add(this);
        if (Global.valueQualityShadow > 0) {
            GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            GetComponent<MeshRenderer>().receiveShadows = true;
        }
        else {
            GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            GetComponent<MeshRenderer>().receiveShadows = false;
        }
    }
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        this.name = "Ball";
        // Applies the scale for the starting size 3; the multipliers already match that size, so
        // SetCorrectKoeff is not called here.
        SetCorrectSize(Size);
    }

    void FixedUpdate()
    {
        curVel = rb.velocity;

        // While the right mouse button is held and the ball is not in play, velocity is left
        // untouched.
        if (Input.GetMouseButton(1) && !ballInPlay) {
        }
        else { // SpeedBall
            // A small positive x component gets a sideways push before the speed is normalized
            // back to SpeedBall.
            if ( (Mathf.Abs(curVel.x) < 0.1f) && (curVel.x > 0)) { //Условие при отражении от центра ракетки
                rb.AddForce(new Vector3(0.1f * Mathf.Sign(curVel.x), 0, curVel.z));
                rb.velocity = rb.velocity.normalized * GameMaster.instance.SpeedBall;
            }
            else {
                // Keeps the ball at constant speed whatever the collisions did to its magnitude.
                rb.velocity = rb.velocity.normalized * GameMaster.instance.SpeedBall;
            }
        } // else (Input.GetMouseButton)
    }

    /// <summary>
    /// Releases a ball held on the paddle: it detaches, turns physics back on and starts the magnet
    /// cooldown.
    /// </summary>
    public void Move_On()
    {
        transform.parent = null;
        ballInPlay = true;
        rb.isKinematic = false;

        timeMagnetOff = Time.time;
    }
    public void Force() {
        float xx = Mathf.Sign(Random.Range(-1, 1)) * Random.Range(0.1f, 0.2f);
        // Always launches straight along +z.
        Force(0, 1);
    }
    public void Force(float newX, float newZ) {
        // Only the direction of (newX, newZ) matters; y is forced to 0 so the ball stays in the XZ
        // plane and the speed always equals SpeedBall.
        rb.velocity = new Vector3(newX, 0, newZ).normalized * GameMaster.instance.SpeedBall;
    }

    public void Death()
    {
        if (AudioMaster.instance) {
            AudioMaster.instance.PlaySound(AudioMaster.instance.sound_ball_death);
        }
        GameMaster.instance.list_balls.Remove(this);
        Destroy(this.gameObject);
    }

    public void ChangeSize(bool grow)
    {
        if (grow)
            ++Size;
        else
            --Size;
    }

    public void SetCorrectSize()
    {
        SetCorrectSize(Size);
    }
    public void SetCorrectSize(int s)
    {

        // Unity's destroyed-object check, so a call that reaches a ball already destroyed does
        // nothing.
        if (!this) {
            return;
        }

        float k_size  = 1;
        Transform tParent = transform.parent;
        // Unparenting before scaling makes localScale an absolute scale, and reparenting
        // afterwards keeps that world scale even while the ball sits on the scaled paddle.
        transform.parent = null;

        //
        // size = 3 as 0.9f, default
        //
        switch (s) {
            case 1:
                k_size = Consts.sizeBall_1;
                break;
            case 2:
                k_size = Consts.sizeBall_2;
                break;
            case 3:
                k_size = Consts.sizeBall_3;
                break;
            case 4:
                k_size = Consts.sizeBall_4;
                break;
            case 5:
                k_size = Consts.sizeBall_5;
                break;
            // Sizes outside 1..5 fall back to the default size 3.
            default:
                k_size = Consts.sizeBall_3;
                break;
        }
        transform.localScale = new Vector3(k_size, k_size, k_size);
        // Scale relative to the default size, so trails stay 1:1 at size 3 and shrink or grow with
        // the ball.
        float k = k_size / Consts.sizeBall_3;

        if (trail_default) {
            trail_default.GetComponent<Trail>().SetSize(k);
        }
        if (trail_fire) {
            trail_fire.GetComponent<Trail>().SetSize(k);
        }
        if (trail_omega) {
            trail_omega.GetComponent<Trail>().SetSize(k);
        }
        if (trail_electro) {
            trail_electro.GetComponent<Trail>().SetSize(k);
        }
        if (trail_ice) {
            trail_ice.GetComponent<Trail>().SetSize(k);
        }

        transform.parent = tParent;
    }
    public void SetCorrectKoeff(int s)
    {
        if (!this) {
            return;
        }

        // Damage and radius multipliers per size; size 3 is neutral, and any other value falls
        // back to it.
        switch (s) {
            case 1:
                k_dmg = 0.6f;
                k_radius = 0.6f;
                break;
            case 2:
                k_dmg = 0.8f;
                k_radius = 0.75f;
                break;
            case 3:
                k_dmg = 1;
                k_radius = 1;
                break;
            case 4:
                k_dmg = 1.5f;
                k_radius = 1.5f;
                break;
            case 5:
                k_dmg = 2;
                k_radius = 2;
                break;
            default:
                k_dmg = 1;
                k_radius = 1;
                break;
        }
    }

    public void HideTrails() {
        if (trail_default) {
            trail_default.SetActive(false);
        }
        if (trail_fire) {
            trail_fire.SetActive(false);
        }
        if (trail_omega) {
            trail_omega.SetActive(false);
        }
        if (trail_electro) {
            trail_electro.SetActive(false);
        }
        if (trail_ice) {
            trail_ice.SetActive(false);
        }
    }

    public void HideAuras() {
        if (aura_fire) {
            aura_fire.SetActive(false);
        }
        if (aura_omega) {
            aura_omega.SetActive(false);
        }
        if (aura_electro) {
            aura_electro.SetActive(false);
        }
        if (aura_ice) {
            aura_ice.SetActive(false);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Brick>()) {

            // Bounces off a brick with a random x magnitude of 0.1..1 that keeps the current x
            // sign; Force normalizes the result, so only the direction changes.
            Force(UnityEngine.Random.Range(0.1f, 1f) * Mathf.Sign(rb.velocity.x), rb.velocity.z);

            if (type == Consts.Balls.fire) {
                GameObject go = PoolManager.instance.GetObject(GameMaster.instance.s_explosion_fire);
                // The pooled explosion takes its base scale from the template object and grows
                // with k_radius.
                float koeff = GameMaster.instance.explosion_fire.transform.localScale.x;
                go.transform.position = other.transform.position;
                go.transform.localScale = new Vector3(koeff * k_radius, koeff * k_radius, koeff * k_radius);

                AudioClip audioClip = (AudioMaster.instance) ? AudioMaster.instance.sound_explosion : null;

                // Fire balls deal triple damage as area damage around the brick, for example Dmg
                // 10 becomes 30 within Radius.
                GameMaster.instance.StartCoroutine(GameMaster.instance.Dmg_Radius(other.transform.position, this.Radius, this.Dmg * 3, audioClip));
                //VIBRATION
                VibratorWrapper.Vibrate(300);
                //VIBRATION
            }
            else if (type == Consts.Balls.ice) {
                other.gameObject.GetComponent<Brick>().brickParticle = GameMaster.instance.s_explosion_ice_brick;
                // Ice destroys the brick outright through the Health setter and uses the ice
                // particle instead of the brick's own.
                other.gameObject.GetComponent<Brick>().Health = 0;

                if (AudioMaster.instance) {
                    AudioMaster.instance.PlaySound(AudioMaster.instance.sound_explosion_ice_brick);
                }
            }
            else {
                other.gameObject.GetComponent<Brick>().Health -= this.Dmg;
            }

            //PLAY SOUND
            if (AudioMaster.instance && type != Consts.Balls.ice) {
                AudioMaster.instance.PlaySound(AudioMaster.instance.GetObject(other.gameObject.GetComponent<Brick>().sound));
            }
            //PLAY SOUND

        } //if Brick

        else if (other.gameObject.GetComponent<PaddleCollider>() || other.gameObject.GetComponent<Paddle>()) {
            lastTouchPaddle = Time.time;
            // Any paddle touch resets the combo counter.
            GameMaster.instance.SetCombo(0);
            // The magnet holds the ball only once 0.3 s have passed since the last release, so a
            // fresh launch is not caught again at once.
            if (GameMaster.instance.magnet && (Time.time - timeMagnetOff > 0.3f) ) {
                rb.isKinematic = true;
                ballInPlay = false;
                transform.parent = GameMaster.instance.paddle.transform;

            } else {
                //PLAY SOUND
                if (AudioMaster.instance) {
                    AudioMaster.instance.PlaySound(AudioMaster.instance.sound_paddle_bit);
                }
                //PLAY SOUND 
            
                sparksFromPaddle.SetActive(true);
                GameMaster.instance.paddle.GetComponent<Animation>().Play();
            }

            // The override runs after the magnet branch as well, so it sets the velocity even on a
            // captured kinematic ball.
            if (this.paddleCollider != 0) {
                this.Force(this.paddleCollider, 2);
            }

        }
        else if (other.gameObject.GetComponent<Wall>()) {
            if (AudioMaster.instance) {
                AudioMaster.instance.PlaySound(AudioMaster.instance.sound_wall);
            }
        }

    } //Collision

    void OnTriggerEnter(Collider other)
    {       
        if (other.gameObject.GetComponent<Brick>()) {
            // A trigger contact with a brick destroys it regardless of damage.
            other.gameObject.GetComponent<Brick>().Health = 0;

            //PLAY SOUND
            if (AudioMaster.instance) {
                AudioMaster.instance.PlaySound(AudioMaster.instance.GetObject(other.gameObject.GetComponent<Brick>().sound));
            }
            //PLAY SOUND

        } //if Brick
        else if (other.gameObject.GetComponent<PaddleCollider>() || other.gameObject.GetComponent<Paddle>()) {

            GameMaster.instance.SetCombo(0);
            
            if (GameMaster.instance.magnet && (Time.time - timeMagnetOff > 0.3f)) {
                rb.isKinematic = true;
                ballInPlay = false;
                transform.parent = GameMaster.instance.paddle.transform;

                // Moves the held ball 0.3 along the paddle's local z so it rests clear of the
                // paddle collider.
                this.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z + 0.3f);
            } else {
                //PLAY SOUND
                if (AudioMaster.instance) {
                    AudioMaster.instance.PlaySound(AudioMaster.instance.sound_paddle_bit);
                }
                //PLAY SOUND 
            
                sparksFromPaddle.SetActive(true);
                GameMaster.instance.paddle.GetComponent<Animation>().Play();

                //РЕФЛЕКТОР >
                float curx = rb.velocity.x;
                // The reflector picks new random magnitudes of 1..5 per axis, keeps the x sign and
                // flips z, so the bounce angle varies between 11 and 79 degrees.
                curx = Mathf.Sign(curx) * UnityEngine.Random.Range(1f, 5f);

                float curz = rb.velocity.z;
                curz = Mathf.Sign(curz) * UnityEngine.Random.Range(1f, 5f);

                Force(curx, -curz);
                //РЕФЛЕКТОР <
            }

            if (this.paddleCollider != 0) {
                this.Force(this.paddleCollider, 2);
            }

        } // Paddle
        else if (other.gameObject.GetComponent<Wall>()) {
            //PLAY SOUND
            if (AudioMaster.instance) {
                AudioMaster.instance.PlaySound(AudioMaster.instance.sound_wall);
            }  
            //PLAY SOUND
            float curx = rb.velocity.x;
            curx = Mathf.Sign(curx) * UnityEngine.Random.Range(1f, 5f);

            float curz = rb.velocity.z;
            curz = Mathf.Sign(curz) * UnityEngine.Random.Range(1f, 5f);

            // The top and bottom walls flip z; every other wall flips x.
            if ((other.gameObject.name == "Wall_Top") || (other.gameObject.name == "Wall_Death (Down)")) {
                Force(curx, -curz);
            }
            else{
                Force(-curx, curz);
            }

            // Snaps the ball back to a fixed coordinate inside the field so it cannot stay inside
            // or past the wall.
            if (other.gameObject.name == "Wall_Top") {
                transform.position = new Vector3(transform.position.x, transform.position.y, 16.16f);
            }
            else if (other.gameObject.name == "Wall_Left") {
                transform.position = new Vector3(1f, transform.position.y, transform.position.z);
            }
            else if (other.gameObject.name == "Wall_Right") {
                transform.position = new Vector3(19f, transform.position.y, transform.position.z);
            }

        } // Wall

    } //Trigger


} //class
