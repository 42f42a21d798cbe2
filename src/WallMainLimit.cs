/*
 * When an object leaves this trigger, a brick has its health set to 0, while a ball is destroyed
 * and triggers the ball-departed achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class WallMainLimit : MonoBehaviour {

    void OnTriggerExit (Collider col)
    {
        // The brick check comes first, so an object with both components is treated only as a
        // brick.
        if (col.gameObject.GetComponent<Brick>())
        {
            col.gameObject.GetComponent<Brick>().Health = 0;
        } else
        if (col.gameObject.GetComponent<Ball>())
        {
            GameMaster.instance.DestroyBall(col.gameObject.GetComponent<Ball>());

            Global.GetAchievment(Consts.ach_BallHasDeparted);
        }
    }

}
