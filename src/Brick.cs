/*
 * Holds one brick's health, score value and destruction effects. Start records it in GameMaster's
 * list_bricks and makes its rigidbody kinematic and frozen in rotation and z, and OnDestroy
 * removes it from the list again. Damage is applied through the Health setter, which swaps the
 * damage material on emptyBrick at each threshold and runs ToDestroy once health reaches zero.
 * ToDestroy frees child bricks and enables physics on its parent, plays particles and area damage,
 * and hands out bonus effects, combo and score before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Brick : MonoBehaviour
{
    public GameObject emptyBrick;
    public string sound;
    public Consts.MeshBricks typeMesh = Consts.MeshBricks.cube;
    public Consts.Bricks type = Consts.Bricks.brick_default;
    public string brickParticle;
    public float radius = 0;
    public float dmg = 0;
    public int score = 10;
    private float healthMax = 10;
    public float health = 10;

    //---------------------------------------
    // get-set 
    public int Score {
        // Base score times the global score factor, truncated to an integer.
        get { return (int)( score * Global.GetKoef_BrickScore() ); }
    }
    public float HealthMax
    {
        get { return healthMax; }
        set { healthMax = Mathf.Clamp(value, 0, 1000); }
    }
    public float Health
    {
        get { return health; }
        set {
            // Once health is zero, further writes are ignored, so ToDestroy runs only for the hit
            // that ends the brick.
            if (health > 0) {
                health = Mathf.Clamp(value, 0, 1000);
                CheckStatusHealth();  
            }
        }
    }
    //---------------------------------------

    void Start()
    {
        Stat_Default.SetValueParam(this);
        GameMaster.instance.list_bricks.Add(this);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        gameObject.layer = (int)Consts.Layers.brick;
        GetComponent<Rigidbody>().isKinematic = true;

        if (Global.valueQualityShadow > 0) {
            GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            GetComponent<MeshRenderer>().receiveShadows = true;
        }
        else {
            GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            GetComponent<MeshRenderer>().receiveShadows = false;
        }
    }

    private void CheckStatusHealth()
    {
        // Thresholds are checked from lowest up, so health 4 of 10 (0.4) gets the hard material
        // and 9 of 10 keeps the current one.
        if ((health / HealthMax) <= 0) {
            ToDestroy();
        }
        else if ((health / HealthMax) <= 0.25f) {
            emptyBrick.gameObject.GetComponent<Renderer>().material = GameMaster.instance.mat_damage_very_hard;
        }
        else if ((health / HealthMax) <= 0.5f) {
            emptyBrick.gameObject.GetComponent<Renderer>().material = GameMaster.instance.mat_damage_hard;
        }
        else if ((health / HealthMax) <= 0.8f) {
            emptyBrick.gameObject.GetComponent<Renderer>().material = GameMaster.instance.mat_damage_easy;
        }

    }

    void FreeMyChild()
    {
        

        int index = 0;
        // The index only advances past non-brick children, because detaching a child shifts the
        // next one into the same index.
        while ( index < transform.childCount ) {

            var child = transform.GetChild(index);
            if (child.GetComponent<Brick>()) {
                child.parent = null;
                child.GetComponent<Rigidbody>().isKinematic = false;
            }
            else {
                index++;
            }
        }
    }

    void ToDestroy()
    {

        //PLAY SOUND BRICK_2 за один раз
        if (type == Consts.Bricks.water_1 && AudioMaster.instance) {
            AudioMaster.instance.PlaySound(AudioMaster.instance.GetObject(sound));
        }
        //PLAY SOUND

        if (transform.parent != null) {
            // Enables physics on the bricks under the parent so they can fall once this one is
            // gone.
            StartCoroutine( GameMaster.instance.EnableRigibodyBricks(transform.parent) );
        }

        this.FreeMyChild();


        //PARTICLE SYSTEM
        if (brickParticle != string.Empty) {
            GameObject particle = PoolManager.instance.GetObject (brickParticle, 
                                            new Vector3 (transform.position.x, 0.5f, transform.position.z), 
                                            new Quaternion (-1, 0, 0, 1));
            particle.GetComponent<ParticleSystem>().Play();
        }
        //PARTICLE SYSTEM

        //DMG by RADIUS
        if (radius > 0) {
            // Explosive bricks damage their neighbours using their own radius and dmg.
            GameMaster.instance.StartCoroutine( GameMaster.instance.Dmg_Radius(this, this.radius, this.dmg) );
        }
        //DMG by RADIUS

        //EFFECT
        GameMaster.instance.cnt_breakingBricks++;
            GameObject effect = null;

            // Outside the tutorial every broken brick may drop a random effect; in the tutorial
            // each page waits for a window of broken-brick counts and then shows the next page and
            // a fixed effect.
            if (!Global.tutor) {
                effect = EffectMaster.instance.Get_Random_Effect_GO();
            }
            else {
                switch (GameMaster.instance.pageTutorial) {
                    case 1:
                        if (GameMaster.instance.cnt_breakingBricks >= 10 && GameMaster.instance.cnt_breakingBricks < 20) {
                            GameMaster.instance.infoUI.ShowTutorial_AsCoroutine(2, 0.5f);
                            effect = EffectMaster.instance.Get_Effect_GO(Consts.t_e_sizeBall_up);
                        }
                        break;
                    case 2:
                        if (GameMaster.instance.cnt_breakingBricks >= 20 && GameMaster.instance.cnt_breakingBricks < 30) {
                            GameMaster.instance.infoUI.ShowTutorial_AsCoroutine(3, 0.5f);
                            effect = EffectMaster.instance.Get_Effect_GO(Consts.t_e_speed_up);
                        }
                        break;
                    case 3:
                        if (GameMaster.instance.cnt_breakingBricks >= 40 && GameMaster.instance.cnt_breakingBricks < 50) {
                            GameMaster.instance.infoUI.ShowTutorial_AsCoroutine(4, 0.5f);
                            effect = EffectMaster.instance.Get_Effect_GO(Consts.t_e_monet_gold);
                        }
                    break;
                case 4:
                        if (GameMaster.instance.cnt_breakingBricks >= 50 && GameMaster.instance.cnt_breakingBricks < 60) {
                            GameMaster.instance.infoUI.ShowTutorial_AsCoroutine(5, 0.5f);
                        }
                        break;
                    // Pages past 4 give random effects only after 60 bricks.
                    default:
                        if (GameMaster.instance.cnt_breakingBricks >= 60 ) {
                            effect = EffectMaster.instance.Get_Random_Effect_GO();
                        }
                        break;
                } // switch
            }
            if (effect != null) {
                effect.transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
            }

        //EFFECT

        GameMaster.instance.AddCombo(1);
        // The combo is raised before scoring so this brick counts; with Score 10 and combo 3 this
        // adds 30, and a combo of 0 still scores once.
        GameMaster.instance.AddScore(this.Score * Mathf.Max(GameMaster.instance.combo.GetValue(),1));

        //CHECK GAME OVER
        GameMaster.instance.StartCoroutine(GameMaster.instance.CheckGameOver());
        //CHECK GAME OVER

        //------------------------------------------
        Destroy(this.gameObject, 0.05f);
        //------------------------------------------
    }

    private void OnDestroy()
    {
        GameMaster.instance.list_bricks.Remove (this);
    }

} //class
