/*
 * Sets up the player paddle: Awake locates five marker objects, spawns the weapon effect objects
 * as children of the paddle at those markers, then hides the markers. Size is kept between 1 and
 * 5, and each change goes through SetCorrectSize. That method picks the paddle's x scale and
 * writes the matching left and right movement limits to GameMaster, which PaddleMove clamps
 * against. Balls resting on the paddle are detached while it is rescaled and reattached
 * afterwards.
 */
using UnityEngine;
using System.Linq;

public class Paddle : MonoBehaviour
{
    public GameObject point_Left;
    public GameObject point_Right;
    public GameObject point_Center_Left;
    public GameObject point_Center_Right;
    public GameObject point_Center;

    public GameObject go_Pistol_1;
    public GameObject go_Pistol_2;

    public GameObject go_Automatic_1;
    public GameObject go_Automatic_2;
    public GameObject go_Automatic_3;
    public GameObject go_Automatic_4;

    public GameObject go_Rocket_1;

    public GameObject go_PlasmaGun_1;
    public GameObject go_PlasmaGun_2;
    public GameObject go_PlasmaGun_3;

    public GameObject go_Weapon_Center_Left;
    public GameObject go_Weapon_Center_Right;
    public GameObject go_Weapon_Center;
    
    public Vector3 ballPos = new Vector3(0,0, 1.1f);

    private  int size = 3;
    public int Size
    {
        get { return size;}
        set
        {
            // Out-of-range values are clamped, not rejected: Size = 7 becomes 5 and Size = 0
            // becomes 1. SetCorrectSize runs even when the value did not change.
            size = Mathf.Clamp(value, 1, 5);
            SetCorrectSize(size);
        } 
    }

    void Awake()
    {
        name = "Paddle";

        // GameObject.Find only returns active objects, so the markers must be found before they
        // are deactivated at the end of Awake.
        point_Left = GameObject.Find("point_Left");
        point_Right = GameObject.Find("point_Right");
        point_Center_Left = GameObject.Find("point_Center_Left");
        point_Center_Right = GameObject.Find("point_Center_Right");
        point_Center = GameObject.Find("point_Center");

        // Each spawn is placed at the marker's local position inside the paddle, and the marker is
        // stored as the spawn's Shoot.mainObject.
        go_Pistol_1 = ToInstantiate(GameMaster.instance.particle_Pistol, point_Left.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Left, "go_Pistol_1");
        go_Pistol_2 = ToInstantiate(GameMaster.instance.particle_Pistol, point_Right.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Right, "go_Pistol_2");

        go_Automatic_1 = ToInstantiate(GameMaster.instance.particle_Automatic, point_Left.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Left, "go_Automatic_1");
        go_Automatic_2 = ToInstantiate(GameMaster.instance.particle_Automatic, point_Right.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Right, "go_Automatic_2");
        go_Automatic_3 = ToInstantiate(GameMaster.instance.particle_Automatic, point_Center_Left.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Center_Left, "go_Automatic_3");
        go_Automatic_4 = ToInstantiate(GameMaster.instance.particle_Automatic, point_Center_Right.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Center_Right, "go_Automatic_4");

        go_Rocket_1 = ToInstantiate(GameMaster.instance.particle_Rocket, point_Center.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Center, "go_Rocket_1");

        go_PlasmaGun_1 = ToInstantiate(GameMaster.instance.particle_PlasmaGun, point_Center.transform.localPosition, Quaternion.Euler(0, 0, 0), transform, point_Center, "go_PlasmaGun_1");
        // The second and third plasma spawns share the centre marker but are turned 20 degrees
        // either way about the y axis, fanning out from the first.
        go_PlasmaGun_2 = ToInstantiate(GameMaster.instance.particle_PlasmaGun, point_Center.transform.localPosition, Quaternion.Euler(0, 20, 0), transform, point_Center, "go_PlasmaGun_2");
        go_PlasmaGun_3 = ToInstantiate(GameMaster.instance.particle_PlasmaGun, point_Center.transform.localPosition, Quaternion.Euler(0, -20, 0), transform, point_Center, "go_PlasmaGun_3");

        // Hidden only after every spawn has read its position; the references stay valid while the
        // markers are inactive.
        point_Left.SetActive(false);
        point_Right.SetActive(false);
        point_Center_Left.SetActive(false);
        point_Center_Right.SetActive(false);
        point_Center.SetActive(false);
    }

    GameObject ToInstantiate(GameObject obj, Vector3 pos, Quaternion rot)
    {
        // Sets position and rotation in world space, with no parent.
        GameObject newObj = Instantiate(obj);
        newObj.transform.position = pos;
        newObj.transform.rotation = rot;
        return newObj;
    }

    GameObject ToInstantiate(GameObject obj, Vector3 pos, Quaternion rot, Transform parent)
    {
        GameObject newObj = Instantiate(obj);
        // Parented before localPosition is set, so pos is measured in the parent's space; rotation
        // is still applied in world space.
        newObj.transform.parent = parent;
        newObj.transform.localPosition = pos;
        newObj.transform.rotation = rot;
        return newObj;
    }

    GameObject ToInstantiate(GameObject obj, Vector3 pos, Quaternion rot, Transform parent, GameObject mainObj)
    {
        GameObject newObj = Instantiate(obj);
        newObj.transform.parent = parent;
        newObj.transform.localPosition = pos;
        newObj.transform.rotation = rot;

        // The prefab must carry a Shoot component, since the result of GetComponent is used
        // directly.
        newObj.GetComponent<Shoot>().mainObject = mainObj;

        return newObj;
    }

    GameObject ToInstantiate(GameObject obj, Vector3 pos, Quaternion rot, Transform parent, GameObject mainObj, string newName)
    {
        GameObject newObj = ToInstantiate(obj, pos, rot, parent, mainObj);
        newObj.name = newName;
        return newObj;
    }

    public void ChangeSize(bool grow)
    {
        // Steps one size up or down; growing at 5 or shrinking at 1 leaves the size where it is
        // because of the clamp.
        Size += grow ? 1 : -1;
    }

    public void SetCorrectSize(int s)
    {
        float scaleX;

        // Sizes 1 to 5 each have their own scale and side limits from Consts; any other value
        // falls back to size 3's settings.
        switch (s)
        {
            case 1:
                scaleX = Consts.sizePaddle_1;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_1;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_1;
                break;

            case 2:
                scaleX = Consts.sizePaddle_2;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_2;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_2;
                break;

            case 3:
                scaleX = Consts.sizePaddle_3;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_3;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_3;
                break;

            case 4:
                scaleX = Consts.sizePaddle_4;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_4;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_4;
                break;

            case 5:
                scaleX = Consts.sizePaddle_5;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_5;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_5;
                break;

                default:
                scaleX = Consts.sizePaddle_3;
                GameMaster.instance.posSide_Left = Consts.posSide_Left_3;
                GameMaster.instance.posSide_Right = Consts.posSide_Right_3;
                break;

        }

        // Selects balls whose parent is this paddle. The query is lazy, so once their parent is
        // cleared it would find none; tempBalls holds them so they can be reattached.
        var ballsOnPaddle = GameMaster.instance.list_balls.Where(w => w.transform.parent == transform).Select(ball => ball);

        System.Collections.Generic.List<Ball> tempBalls = new System.Collections.Generic.List<Ball>();

        foreach (var item in ballsOnPaddle)
        {
            tempBalls.Add(item);
        }
        
        // Setting transform.parent keeps each ball's world position, rotation and scale, so
        // unparenting first stops the new localScale from stretching or shifting them.
        ballsOnPaddle.ToList().ForEach(c => c.transform.parent = null);

        transform.localScale = new Vector3(scaleX, 1, 1);

        // Reparenting after the scale change again keeps world values, so the balls stay attached
        // to the paddle at their unchanged size.
        tempBalls.ToList().ForEach(c => c.transform.parent = transform);
    }
}
