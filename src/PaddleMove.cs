/*
 * Moves the paddle along x on each physics step in one of four control modes chosen by
 * Global.typeControl, with an unknown mode handled as one-touch. Movement runs only while canMove
 * is set, which MobileJoystick sets, or at any time in tilt mode. It stops while the game is
 * paused or the level is finished. Every mode clamps x to GameMaster's posSide limits, which
 * Paddle.SetCorrectSize updates with the paddle's size.
 */
using UnityEngine;

public class PaddleMove : MonoBehaviour {
    public Paddle p;
    public float xMouse;
    public float xPos;
    public bool canMove;
    public float t = 60;
    private Touch touch;
    private float touchPosX;


    void Start()
    {
        canMove = false;
    }
    void FixedUpdate()
    {
        if(canMove || Global.typeControl == (int)Consts.ControlPaddle.tilt)
        {
            Move();
        }
    }

    public void Move()
    {
        if (GameMaster.instance.paused || GameMaster.instance.levelFinished)
        {
            return;
        }
        switch (Global.typeControl)
        {
            case (int)Consts.ControlPaddle.one_touch:
                Control_One_touch();
                break;
            case (int)Consts.ControlPaddle.two_touch:
                Control_Two_touch();
                break;
            case (int)Consts.ControlPaddle.joystick:
                Control_joystick();
                break;
            case (int)Consts.ControlPaddle.tilt:
                Control_Tilt();
                break;

            default:
                Control_One_touch();
                break;
        }
       
    }

    public void Control_One_touch()
    {
        // Input in the top 40% of the screen is ignored, except that with two touches the lower
        // touch is checked below instead.
        if (Input.touchCount != 2 && Input.mousePosition.y > Camera.main.pixelHeight * 0.6f)
        {
            return;
        }

        if (Input.touchCount == 2)
        {
            // Takes the touch nearer the bottom: of touches at y 300 and y 900, the one at 300.
            if (Input.touches[0].position.y < Input.touches[1].position.y)
            {
                touch = Input.touches[0];
            }
            else
            {
                touch = Input.touches[1];
            }

            if (touch.position.y > Camera.main.pixelHeight*0.6f)
            {
                return;
            }

            touchPosX = touch.position.x;
        }
        else
        {
            touchPosX = Input.mousePosition.x;
        }

        // A depth of 14.5 from the camera gives the world x under the finger.
        Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPosX, 0, 14.5f));

        if (GameMaster.instance.invControl)
        {
            // Mirrors around x = 10; both branches equal 20 - x, so 7 becomes 13 and 12 becomes 8.
            xPos = touchPos.x < 10 ? 10 + (10 - touchPos.x) : 10 - (touchPos.x - 10);
        }
        else
        {
            xPos = touchPos.x;
        }

        // Eases toward the target by the fraction SpeedPaddle each step: moving from 8 toward 12
        // with 0.25 gives 9.
        xPos = Mathf.Lerp(transform.position.x, xPos, GameMaster.instance.SpeedPaddle);

        transform.position = new Vector3(Mathf.Clamp(xPos, GameMaster.instance.posSide_Left, GameMaster.instance.posSide_Right), 0, GameMaster.instance.defaultPlayerPos.z);
    }

    public void Control_Two_touch()
    {
        // The left 35% of the screen steps left, the right 35% steps right and the middle does
        // nothing. Each step moves SpeedPaddle units, reversed when invControl is set.
        if (Input.mousePosition.x < Camera.main.pixelWidth*0.35f)
        {
            xPos = -1;
        }
        else if (Input.mousePosition.x > Camera.main.pixelWidth * 0.65f)
        {
            xPos = 1;
        }
        else
        {
            return;
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x + xPos * GameMaster.instance.SpeedPaddle * (GameMaster.instance.invControl ? -1 : 1), GameMaster.instance.posSide_Left, GameMaster.instance.posSide_Right), 0, 0.7f);
    }

    public void Control_joystick()
    {
        // xPos comes from MobileJoystick in the range -1 to 1, so the step scales with the knob's
        // offset.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + xPos * GameMaster.instance.SpeedPaddle * (GameMaster.instance.invControl ? -1 : 1), GameMaster.instance.posSide_Left, GameMaster.instance.posSide_Right), 0, 0.7f);
    }

    public void Control_Tilt()
    {
        // Tilt under 0.15 either way counts as level, so slight tilts leave the paddle still.
        if(Input.acceleration.x < -0.15f || Input.acceleration.x > 0.15f)
        {
            xPos = Input.acceleration.x;
        }
        else
        {
            xPos = 0;
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x + xPos * GameMaster.instance.SpeedPaddle * (GameMaster.instance.invControl ? -1 : 1), GameMaster.instance.posSide_Left, GameMaster.instance.posSide_Right), 0, 0.7f);
    }
}
