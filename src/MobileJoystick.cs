/*
 * Turns a drag on an on-screen bar into a horizontal paddle command from -1 to 1. It moves the
 * knob image to match and writes xPos and canMove on GameMaster.instance.paddleMove; releasing the
 * bar recentres the knob.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MobileJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{   
    public Image joystickBG;
    public Image joystick;
    public Vector2 inputVector;
    private Vector2 pos;

    public virtual void OnPointerDown(PointerEventData p)
    {
        // A tap moves the knob at once.
        OnDrag(p);
    }

    public virtual void OnPointerUp(PointerEventData p)
    {
        inputVector = Vector2.zero;
        joystick.rectTransform.anchoredPosition = Vector2.zero;

        GameMaster.instance.paddleMove.xPos = 0;
    }

    public virtual void OnDrag(PointerEventData p)
    {
        // Zeroed first so that other control modes leave xPos at 0.
        GameMaster.instance.paddleMove.xPos = 0;

        if (Global.typeControl != (int)Consts.ControlPaddle.joystick)
        {
            return;
        }

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickBG.rectTransform, p.position,
            p.pressEventCamera, out pos))
        {
            // With width 200 and local x 50, pos.x becomes 0.25 and the input 0.5; the magnitude
            // check then limits the input to ±1.
            pos.x = pos.x / joystickBG.rectTransform.sizeDelta.x;
            
            inputVector = new Vector2(pos.x * 2, 0);
            inputVector = (inputVector.magnitude > 1.0f ? inputVector.normalized : inputVector);

            joystick.rectTransform.anchoredPosition =
                new Vector2(inputVector.x * (joystickBG.rectTransform.sizeDelta.x / 2), 0);

            // Dead zone of 30% of the half width: beyond it xPos equals inputVector.x, otherwise
            // the paddle stops.
            if (Mathf.Abs(joystick.rectTransform.anchoredPosition.x) > (joystickBG.rectTransform.sizeDelta.x / 2) / 100 * 30)
            {
                GameMaster.instance.paddleMove.canMove = true;
                GameMaster.instance.paddleMove.xPos = 2 * joystick.rectTransform.anchoredPosition.x / joystickBG.rectTransform.sizeDelta.x;
            }
            else
            {
                GameMaster.instance.paddleMove.canMove = false;
                GameMaster.instance.paddleMove.xPos = 0;
            }
        }
    }

}
