/*
 * Drives a falling pickup. When it is enabled during a started game, it deactivates at once if
 * more than two pickups are already in GameMaster.list_effects and new_genRandEffect is false.
 * Otherwise it shifts 2 units along z if it overlaps a listed pickup, joins that list and gets a
 * push toward negative z. FixedUpdate holds its speed at 3. Touching the dead zone discards it.
 * Touching the paddle updates the bonus tally, starts the effect through EffectMaster and then
 * discards it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Effect : MonoBehaviour
{
    public Image myImg;
    public Rigidbody rb;
    public int type;

    private void Start()
    {
        if (myImg == null)
            myImg = transform.Find("icon").GetComponent<Image>();
    }
    /// <summary>
    /// Unity runs Awake before OnEnable, so rb is set before OnEnable pushes the body.
    /// </summary>
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        name = "Effect";
    }
    private void OnEnable()
    {
        if (GameMaster.instance.startedGame)
        {
            // Count() > 2 means a fourth pickup is dropped while three are already listed.
            if (GameMaster.instance.list_effects.Count() > 2 && !GameMaster.instance.new_genRandEffect)
            {
                ToDestroy();
            }
            else
            {
                // Positions are compared after truncating to int, so x values of 4.2 and 4.9 both
                // count as 4. The +2 shift is applied once and is not checked again.
                if (GameMaster.instance.list_effects.Where(w => (int)w.transform.position.x == (int)transform.position.x && (int)w.transform.position.z == (int)transform.position.z).Count() > 0)
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2);
                else if (GameMaster.instance.list_effects.Where(w => (int)w.transform.position.z == (int)transform.position.z && (int)w.transform.position.x <= (int)transform.position.x + 3 && (int)w.transform.position.x >= (int)transform.position.x - 3).Count() > 0)
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2);

                GameMaster.instance.list_effects.Add(this);
                rb.AddForce(new Vector3(0, 0, -1));
            }
        }
    }
    void FixedUpdate()
    {
        // Normalizing keeps the direction and fixes the speed at 3. A body with zero velocity
        // stays at zero.
        rb.velocity = rb.velocity.normalized * 3;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<DeadZone>())
        {
            ToDestroy();
        }
        else if (other.gameObject.GetComponent<PaddleCollider>())
        {
            // Coin pickups count toward neither tally.
            if (Global.num_effects_negative.Contains(type))
                Global.cnt_negBonus++;
            else if (!Global.num_effects_monet.Contains(type))
                Global.cnt_posBonus++;

            EffectMaster.instance.Start_Action_Effect(type);
            ToDestroy();
        }
    }
    /// <summary>
    /// Removing the pickup from the list before deactivating it keeps list_effects limited to
    /// active pickups, and OnEnable adds it back when it is reused.
    /// </summary>
    public void ToDestroy()
    {
        GameMaster.instance.list_effects.Remove(this);
        gameObject.SetActive(false);
    }
}
