/*
 * Turns presses on this UI element into paddle control. Holding the element lets the paddle move,
 * and a quick tap calls RunBalls once the game has started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Touch_UI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GameMaster.instance.time_btnPress = Time.time;
        GameMaster.instance.paddleMove.canMove = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // A tap is a release within 0.2 s of the press: a press at 3.00 and a release at 3.15
        // gives 0.15 and counts, while a release at 3.30 does not.
        if (Time.time - GameMaster.instance.time_btnPress < 0.2f && GameMaster.instance.startedGame)
        {
            GameMaster.instance.RunBalls();
        }
        GameMaster.instance.paddleMove.canMove = false;
    }
}
