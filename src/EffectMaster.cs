/*
 * Applies and reverses the bonus effects caught by the paddle, working through GameMaster.instance
 * and the pool. Start_Action_Effect applies an effect. For a timed effect it then shows an
 * EffectActive icon, and that icon calls Clean_Action_Effect when it ends, which reverses the
 * change. Catching a timed effect whose icon is still showing only restarts that icon's timer, so
 * the change is never applied twice. Weapon and spiral effects run Shoot components through
 * StartShoot and StopShoot. Drops are taken from the pool and given a sprite loaded by effect
 * number.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 31 bonus effects: their sprites, the falling drops, what each does when caught and the
/// timed icons that undo it when they end. The sprite members also work on a plain instance.
/// </summary>
public class EffectMaster : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so the most recent EffectMaster to wake up is the one everyone reaches.
    /// </summary>
    public static EffectMaster instance = null;

    [Header("Длительность эффектов")]
    public const float
        time_magnet = 15f,
        time_dmg = 15f,
        time_speedBall = 15f,
        time_weapon = 10f,
        time_typeBall = 15f,
        time_spiral = 10f,
        time_speedPaddle = 10f,
        time_inversion = 10f;

    [Header("Перезарядка и радиус оружия")]
    public const float
        reload_pistol = 0.5f,
        reload_automatic = 0.25f,
        reload_rocket = 1.2f,
        reload_plasmagun = 0.8f,
        reload_spiral = 0.6f,
        radius_rocket = 1.5f,
        radius_plasmagun = 1f;

    [Header("Взрыв кирпичей вокруг шаров")]
    public const float
        radius_explosion_bricks = 3f,
        k_dmg_explosion_bricks = 3f;

    /// <summary>
    /// Sprites load as this prefix followed by the effect number: type 7 loads "Effects/effect_7".
    /// </summary>
    const string pathSprites = "Effects/effect_";

    // Timed effects and how long each lasts
    static readonly Dictionary<int, float> timedEffects = new Dictionary<int, float> {
        { Consts.t_e_magnet, time_magnet },
        { Consts.t_e_power_up, time_dmg }, { Consts.t_e_power_low, time_dmg },
        { Consts.t_e_speed_up, time_speedBall }, { Consts.t_e_speed_low, time_speedBall },
        { Consts.t_e_pistol, time_weapon }, { Consts.t_e_automatic, time_weapon },
        { Consts.t_e_rocket, time_weapon }, { Consts.t_e_plasmagun, time_weapon },
        { Consts.t_e_ball_fire, time_typeBall }, { Consts.t_e_ball_omega, time_typeBall },
        { Consts.t_e_ball_electro, time_typeBall }, { Consts.t_e_ball_ice, time_typeBall },
        { Consts.t_e_shoot_spiral_blue, time_spiral },
        { Consts.t_e_speedPaddle_low, time_speedPaddle },
        { Consts.t_e_inversion, time_inversion }
    };

    /// <summary>
    /// Maps each ball-type effect to the ball type it applies. Its keys also find the running
    /// ball-type icon that has to end first.
    /// </summary>
    static readonly Dictionary<int, Consts.Balls> typeBalls = new Dictionary<int, Consts.Balls> {
        { Consts.t_e_ball_fire, Consts.Balls.fire }, { Consts.t_e_ball_omega, Consts.Balls.omega },
        { Consts.t_e_ball_electro, Consts.Balls.electro }, { Consts.t_e_ball_ice, Consts.Balls.ice }
    };

    /// <summary>
    /// StopWeapons looks through all four weapon types to see which mount points are still in use.
    /// </summary>
    static readonly int[] weaponEffects = { Consts.t_e_pistol, Consts.t_e_automatic, Consts.t_e_rocket, Consts.t_e_plasmagun };

    /// <summary>
    /// Keyed by effect number. A missing key, or a sprite that failed to load, both give null from
    /// Get_Effect_Sprite.
    /// </summary>
    Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite>();

    void Awake() {
        instance = this;
        LoadSpriteAll();
    }

    // SPRITES // SPRITES // SPRITES // SPRITES // SPRITES // SPRITES // SPRITES // SPRITES // 

    public void LoadSpriteAll() {
        // Loads every number from 1 to t_e_cnt_all. Resources.Load returns null for a path that
        // does not exist, so a missing file still creates its key, with a null value.
        for (int i = 1; i <= Consts.t_e_cnt_all; i++) {
            sprites[i] = Resources.Load<Sprite>(pathSprites + i);
        }
        // The dollar sprite is loaded separately because its number lies outside the 1 to
        // t_e_cnt_all loop.
        sprites[Consts.t_e_monet_dollar] = Resources.Load<Sprite>(pathSprites + Consts.t_e_monet_dollar);
    }

    public Sprite Get_Effect_Sprite(int type) {
        Sprite spr;
        // On a miss, TryGetValue leaves spr null, so an unknown type returns null instead of
        // throwing.
        sprites.TryGetValue(type, out spr);
        return spr;
    }

    // DROPS // DROPS // DROPS // DROPS // DROPS // DROPS // DROPS // DROPS // DROPS // DROPS // 

    public int Get_Random_Type_Effect(int max) {
        int chapter = Global.currentNumChapter;
        if (chapter < 1 || chapter > Consts.cntChapters) {
            // Outside a real chapter, the pick is uniform over 1 to max. Random.Range excludes its
            // upper bound for ints, hence max + 1.
            return Random.Range(1, max + 1);
        }

        // Chapters 4-9 share the fourth list
        int[] types = Global.chapterEffects[Mathf.Min(chapter, 4) - 1].Where(w => w <= max).ToArray();
        return types[Random.Range(0, types.Length)];
    }

    public GameObject Get_Random_Effect_GO() {
        return Get_Effect_GO(Get_Random_Type_Effect(Consts.t_e_cnt_all));
    }

    /// <summary>
    /// Returns null when the drop was discarded on enabling (too many already falling).
    /// </summary>
    public GameObject Get_Effect_GO(int type) {
        // Every drop comes from the pool, built from GameMaster's s_effectPrefab.
        GameObject go = PoolManager.instance.GetObject(GameMaster.instance.s_effectPrefab);
        Effect effect = go.GetComponent<Effect>();
        effect.type = type;
        if (effect.myImg == null) {
            effect.myImg = effect.transform.Find("icon").GetComponent<Image>();
        }
        effect.myImg.sprite = Get_Effect_Sprite(type);

        // Setup happens before the check, so a discarded drop has still been given its type and
        // sprite. Callers must handle the null.
        return go.activeSelf ? go : null;
    }

    // ACTIONS // ACTIONS // ACTIONS // ACTIONS // ACTIONS // ACTIONS // ACTIONS // ACTIONS // 

    public void Start_Action_Effect(int type) {
        GameMaster gm = GameMaster.instance;

        if (timedEffects.ContainsKey(type)) {
            // The same effect caught again only restarts its icon's timer
            EffectActive running = gm.list_effects_active.FirstOrDefault(w => w.type == type);
            // The Unity Object check is false both for no match and for a destroyed icon; in
            // either case the effect is applied fresh.
            if (running) {
                RestartTimer(running, timedEffects[type]);
                // The return skips both the action and ShowActiveEffect, so stackable changes such
                // as ChangeK_dmg do not add up.
                return;
            }
        }

        switch (type) {
            case Consts.t_e_live:
                gm.AddLife(1);
                break;
            case Consts.t_e_death:
                gm.LoseLife();
                break;
            case Consts.t_e_magnet:
                gm.magnet = true;
                break;
            case Consts.t_e_power_up:
            case Consts.t_e_power_low:
                gm.ChangeK_dmg(type == Consts.t_e_power_up);
                break;
            case Consts.t_e_speed_up:
            case Consts.t_e_speed_low:
                gm.ChangeSpeedBall(type == Consts.t_e_speed_up);
                break;
            case Consts.t_e_pistol:
                StartWeapons(type, reload_pistol, 0);
                break;
            case Consts.t_e_automatic:
                StartWeapons(type, reload_automatic, 0);
                break;
            case Consts.t_e_rocket:
                StartWeapons(type, reload_rocket, radius_rocket);
                break;
            case Consts.t_e_plasmagun:
                StartWeapons(type, reload_plasmagun, radius_plasmagun);
                break;
            case Consts.t_e_sizeBall_up:
            case Consts.t_e_sizeBall_low:
                gm.list_balls.ForEach(b => b.ChangeSize(type == Consts.t_e_sizeBall_up));
                break;
            case Consts.t_e_balls_3_norm:
                // Adds two balls of size 3, making three with the existing one.
                AddBalls(2, 3);
                break;
            case Consts.t_e_balls_5_small:
                // The balls already in play shrink to size 1 before four more are added, so all of
                // them end up small.
                gm.list_balls.ForEach(b => b.Size = 1);
                AddBalls(4, 1);
                break;
            case Consts.t_e_ball_fire:
            case Consts.t_e_ball_omega:
            case Consts.t_e_ball_electro:
            case Consts.t_e_ball_ice:
                // Ball types exclude each other: the running one ends (and is undone) first
                gm.list_effects_active.Where(w => typeBalls.ContainsKey(w.type)).ToList().ForEach(e => e.ToDestroy());
                // Every ball gets the new type, including balls created after the icon ends and
                // reset by Clean_Action_Effect.
                gm.list_balls.ForEach(b => gm.ChangeTypeBall(b, typeBalls[type]));
                break;
            case Consts.t_e_shoot_omega:
                foreach (Ball b in gm.list_balls) {
                    // Each ball fires one omega shot from where it is. The shot's own script
                    // handles it from then on.
                    Instantiate(gm.shootBall_omega, b.transform.position, Quaternion.identity).GetComponent<ShootByBall>().Force(0, 1);
                }
                break;
            case Consts.t_e_shoot_spiral_blue:
                // Each ball has its own spiral shooter. SpiralOf creates it only once and reuses
                // it on later catches.
                gm.list_balls.ForEach(b => StartShoot(SpiralOf(b), type, reload_spiral, 0));
                break;
            case Consts.t_e_sizePaddle_up:
            case Consts.t_e_sizePaddle_low:
                gm.paddle.ChangeSize(type == Consts.t_e_sizePaddle_up);
                break;
            case Consts.t_e_speedPaddle_low:
                gm.ChangeSpeedPaddle(false);
                break;
            case Consts.t_e_explosion_balls:
                // The loop runs over a copy because DestroyBall is called inside it on the list
                // being walked.
                foreach (Ball b in gm.list_balls.ToList()) {
                    PoolManager.instance.GetObject(gm.s_explosion_balls, b.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
                    gm.DestroyBall(b);
                }
                break;
            case Consts.t_e_inversion:
                gm.invControl = true;
                break;
            case Consts.t_e_explosion_bricks:
                // With no AudioMaster the clip is null. The blast still happens, just without that
                // sound.
                AudioClip clip = (AudioMaster.instance) ? AudioMaster.instance.sound_explosion : null;
                foreach (Ball b in gm.list_balls) {
                    // Each ball damages bricks within radius 3 for three times its own Dmg: a ball
                    // with Dmg 2 deals 6.
                    gm.StartCoroutine(gm.Dmg_Radius(b.transform.position, radius_explosion_bricks, b.Dmg * k_dmg_explosion_bricks, clip));
                }
                break;
            case Consts.t_e_monet_bronze:
                gm.monet += 25;
                break;
            case Consts.t_e_monet_silver:
                gm.monet += 50;
                break;
            case Consts.t_e_monet_gold:
                gm.monet += 100;
                break;
            case Consts.t_e_random:
                // The max is t_e_random - 1, so random never picks itself and recurses only once.
                // The chosen effect gets its own icon, if it has one, from the inner call; random
                // itself has no icon.
                Start_Action_Effect(Get_Random_Type_Effect(Consts.t_e_random - 1));
                break;
        }

        if (timedEffects.ContainsKey(type)) {
            ShowActiveEffect(type, timedEffects[type]);
        }
    }

    /// <summary>
    /// Undoes a timed effect; called by its icon when it ends.
    /// </summary>
    public void Clean_Action_Effect(int type) {
        GameMaster gm = GameMaster.instance;

        switch (type) {
            case Consts.t_e_magnet:
                gm.magnet = false;
                break;
            case Consts.t_e_power_up:
            case Consts.t_e_power_low:
                // The arguments are the reverse of Start_Action_Effect's: power_up starts with
                // true and is cleaned with false, and power_low the other way round.
                gm.ChangeK_dmg(type == Consts.t_e_power_low);
                break;
            case Consts.t_e_speed_up:
            case Consts.t_e_speed_low:
                // Speed uses the same inversion as damage.
                gm.ChangeSpeedBall(type == Consts.t_e_speed_low);
                break;
            case Consts.t_e_pistol:
            case Consts.t_e_automatic:
            case Consts.t_e_rocket:
            case Consts.t_e_plasmagun:
                StopWeapons(type);
                break;
            case Consts.t_e_ball_fire:
            case Consts.t_e_ball_omega:
            case Consts.t_e_ball_electro:
            case Consts.t_e_ball_ice:
                gm.list_balls.ForEach(b => gm.ChangeTypeBall(b, Consts.Balls.ball_default));
                break;
            case Consts.t_e_shoot_spiral_blue:
                // Only balls that were given a spiral shooter are touched.
                gm.list_balls.Where(w => w.shootBall_spiral_blue).ToList().ForEach(b => StopShoot(b.shootBall_spiral_blue));
                break;
            case Consts.t_e_speedPaddle_low:
                // True reverses the false passed when the effect started.
                gm.ChangeSpeedPaddle(true);
                break;
            case Consts.t_e_inversion:
                gm.invControl = false;
                break;
        }
    }

    public void ToDestroyAll_ActiveEffects(float t) {
        // ToList works on a snapshot, so ending icons do not disturb the enumeration.
        After(t, () => GameMaster.instance.list_effects_active.ToList().ForEach(e => e.ToDestroy()));
    }

    public void ToDestroyAll_Effects(float t) {
        After(t, () => GameMaster.instance.list_effects.ToList().ForEach(e => e.ToDestroy()));
    }

    void After(float t, System.Action action) {
        // A time of zero or less runs the action at once, in the same frame, with no coroutine.
        if (t > 0) {
            StartCoroutine(WaitAndDo(t, action));
        }
        else {
            action();
        }
    }

    IEnumerator WaitAndDo(float t, System.Action action) {
        yield return StartCoroutine(Global.Wait(t));
        action();
    }

    // ICONS // ICONS // ICONS // ICONS // ICONS // ICONS // ICONS // ICONS // ICONS // ICONS // 

    void ShowActiveEffect(int type, float time) {
        EffectActive e = PoolManager.instance.GetObject(GameMaster.instance.s_effectActivePrefab).GetComponent<EffectActive>();
        // Setting transform.parent keeps the icon's world position, as SetParent does with
        // worldPositionStays.
        e.transform.parent = GameMaster.instance.infoUI.listEffect_content.transform;
        e.type = type;
        e.img.sprite = Get_Effect_Sprite(type);
        RestartTimer(e, time);
    }

    void RestartTimer(EffectActive e, float time) {
        // Each start raises numeffect and starts a new Timer coroutine with that number. Any
        // earlier Timer coroutine is not stopped here.
        e.SetTimer(time);
        e.numeffect++;
        e.StartCoroutine(e.Timer(e.numeffect));
    }

    // BALLS // BALLS // BALLS // BALLS // BALLS // BALLS // BALLS // BALLS // BALLS // BALLS // 

    /// <summary>
    /// New balls fly out fanned from the first ball in play; with none in play they wait on the paddle.
    /// </summary>
    void AddBalls(int cnt, int size) {
        GameMaster gm = GameMaster.instance;
        Ball source = gm.list_balls.FirstOrDefault(w => w.ballInPlay);
        // The ball type comes from list_balls[0], which need not be the source ball used for
        // position.
        Consts.Balls typeBall = gm.list_balls.Count > 0 ? gm.list_balls[0].type : Consts.Balls.ball_default;

        for (int i = 0; i < cnt; i++) {
            if (source) {
                Ball b = gm.CreateBall(null, source.transform.position, size, typeBall);
                b.Move_On();
                // The sideways component fans the balls out evenly between -1 and 1. With cnt 2 it
                // is -1/3 and 1/3; with cnt 4 it is -0.6, -0.2, 0.2 and 0.6.
                b.Force(Mathf.Lerp(-1f, 1f, (i + 1f) / (cnt + 1)), 1);
            }
            else {
                // With no ball in play, the new balls are parented to the paddle at ballPos.
                gm.CreateBall(gm.paddle.transform, gm.paddle.ballPos, size, typeBall);
            }
        }
    }

    Shoot SpiralOf(Ball b) {
        if (!b.shootBall_spiral_blue) {
            b.shootBall_spiral_blue = GameMaster.instance.Create_GO(GameMaster.instance.shootBall_spiral_blue, b.transform, true).GetComponent<Shoot>();
            // The ball itself is the mainObject, so StartShoot's mainObject.SetActive(true)
            // activates the ball.
            b.shootBall_spiral_blue.mainObject = b.gameObject;
        }
        return b.shootBall_spiral_blue;
    }

    // WEAPONS // WEAPONS // WEAPONS // WEAPONS // WEAPONS // WEAPONS // WEAPONS // WEAPONS // 

    GameObject[] Weapons(int type) {
        Paddle p = GameMaster.instance.paddle;
        switch (type) {
            case Consts.t_e_pistol:
                return new[] { p.go_Pistol_1, p.go_Pistol_2 };
            case Consts.t_e_automatic:
                return new[] { p.go_Automatic_1, p.go_Automatic_2, p.go_Automatic_3, p.go_Automatic_4 };
            case Consts.t_e_rocket:
                return new[] { p.go_Rocket_1 };
            // Plasmagun and any other type fall into the default branch.
            default:
                return new[] { p.go_PlasmaGun_1, p.go_PlasmaGun_2, p.go_PlasmaGun_3 };
        }
    }

    void StartWeapons(int type, float reload, float radius) {
        foreach (GameObject w in Weapons(type)) {
            StartShoot(w.GetComponent<Shoot>(), type, reload, radius);
        }
    }

    void StopWeapons(int type) {
        foreach (GameObject w in Weapons(type)) {
            StopShoot(w.GetComponent<Shoot>());
        }

        // A mount point shared with another running weapon stays shown
        List<GameObject> pointsInUse = weaponEffects.SelectMany(t => Weapons(t)).Select(w => w.GetComponent<Shoot>()).Where(s => s.run).Select(s => s.mainObject).ToList();
        foreach (GameObject w in Weapons(type)) {
            GameObject point = w.GetComponent<Shoot>().mainObject;
            if (!pointsInUse.Contains(point)) {
                point.SetActive(false);
            }
        }
    }

    // The shooter's mainObject is its mount point (or its ball); Shooting runs only while it shows
    void StartShoot(Shoot s, int type, float reload, float radius) {
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        s.gameObject.SetActive(true);
        s.mainObject.SetActive(true);
        s.typeEffectActive = type;
        s.radiusX = s.radiusY = s.radiusZ = radius;
        s.run = true;
        // numShoot is raised and passed to Shooting, so each start gets its own number.
        s.numShoot++;
        s.StartCoroutine(s.Shooting(reload, s.numShoot));
    }

    void StopShoot(Shoot s) {
        s.run = false;
        s.numShoot++;
        // Deactivating the object also stops every coroutine running on s, including Shooting.
        s.gameObject.SetActive(false);
    }
}
