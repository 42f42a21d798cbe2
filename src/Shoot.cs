/*
 * Fires a weapon made of a particle system: Shooting emits one particle per reload period while
 * the object, its owner and the run flag stay active, and each particle that hits a Brick lowers
 * its health. TypeShoot decides which collision layers the particles hit, and Dmg scales a clamped
 * base damage by the GameMaster damage factor on every read. When any blast radius is set, hits
 * other than the plasmagun effect are passed to GameMaster as an area attack.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class Shoot : MonoBehaviour
{
    public ParticleSystem particle;
    public int typeShoot = 1;//1 - шоток Игрока, 2 - выстрел по игроку
    public GameObject mainObject;
    float dmg = 1.0f;

    public int typeEffectActive;

    public float
        radiusX,
        radiusY,
        radiusZ;

    public bool run;

    /*Задание Property*/
    public int TypeShoot
    {
        get
        {
            return typeShoot;
        }
        set
        {
            // Values are clamped to 0..2 and the collision mask is rebuilt at once, so changing
            // the side that fired takes effect for later collisions.
            typeShoot = Mathf.Clamp(value, 0, 2);
            SetCollisionLayer();
        }
    }


    public float Dmg
    {
        get
        {
            // The GameMaster multiplier is applied on every read, so a change to K_dmg also
            // changes the damage of a shot that is already running.
            return dmg * GameMaster.instance.K_dmg;
        }

        set
        {
            dmg = Mathf.Clamp(value, 1.0f, 1000);
        }
    }
    /*-------------*/

    void Awake()
    {
        // Applies the mask for the typeShoot set in the inspector; the property setter is not
        // called at load.
        SetCollisionLayer();  
    }

    void SetCollisionLayer()
    {
        if (typeShoot == 1)
        {
            // ParticleSystem.collision returns a module struct whose properties write through to
            // the particle system, so assigning through the local copy changes the real mask.
            var collision = particle.collision;
            collision.collidesWith = 1536;
        }
        else if (typeShoot == 2)
        {
            var collision = particle.collision;
            collision.collidesWith = 4608;
        }
        else
        {
            var collision = particle.collision;
            collision.collidesWith = 5632;
        }
    }

    // Уничтожения камня куда попал шот
    void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.GetComponent<Brick>())
        {
            // Any positive radius switches the hit to area damage; with all three at zero only the
            // brick that was struck loses health.
            if (radiusX > 0 || radiusY > 0 || radiusZ > 0 )
            {
                AudioClip clip = null;
                if (AudioMaster.instance)
                    clip = AudioMaster.instance.sound_explosion;

                // Effect 27 only swaps the brick's particle and applies the scaled Dmg to the
                // brick hit, with no area blast.
                if (typeEffectActive == Consts.t_e_plasmagun)
                {
                    other.gameObject.GetComponent<Brick>().brickParticle = GameMaster.instance.s_explosion_plasma_brick;

                    other.gameObject.GetComponent<Brick>().Health -= Dmg;
                }
                else
                    GameMaster.instance.StartCoroutine(GameMaster.instance.Dmg_Radius(other.transform.position, radiusX, radiusY, radiusZ, Dmg, clip));
            }
            else
                other.gameObject.GetComponent<Brick>().Health -= Dmg;
        }
    }

    /// <summary>
    /// The caller's way to stop a running Shooting loop: a loop started with num stops after its
    /// current wait once numShoot no longer equals num.
    /// </summary>
    public int numShoot;

    public IEnumerator Shooting(float time_reload, int num)
    {
        AudioClip audio = null;

        // The spiral blue effect gets no firing sound, so audio stays null for it.
        if (typeEffectActive != Consts.t_e_shoot_spiral_blue)
            if(AudioMaster.instance)
                audio = AudioMaster.instance.Get_Shooting_Sound(typeEffectActive);

        while (this && gameObject.activeSelf && mainObject.activeSelf && run)
        {
            if (this && gameObject.activeSelf && mainObject.activeSelf)
            {
                // The sound is skipped while the game is paused, but the particle is still
                // emitted.
                if (!GameMaster.instance.paused)
                    if (AudioMaster.instance)
                        AudioMaster.instance.PlaySound(audio);

                yield return null;

                if (particle)
                    particle.Emit(1);
            }

            if(particle)
                yield return StartCoroutine(Global.Wait(time_reload));

            if (numShoot != num)
                break;
        }
    }
}
