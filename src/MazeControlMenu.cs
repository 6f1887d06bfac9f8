/*
 * Touch handler for the maze control widgets; which widget it acts as is set by ButtonName. Taps
 * go through OnClick and send character or menu events to GameManager. Pressing the stick records
 * where the touch started. While CheckGesture is set, Update drags the stick sprite with the
 * finger and turns the button under the finger into straight, turn or combined forward-turn
 * events. When GetTouchPos returns false, the touch has ended and the stick resets.
 */
using UnityEngine;

public partial class MazeControlMenu : MonoBehaviour
{
    /// <summary>
    /// The furthest the stick sprite may move from rest: 90 across and 30 up or down.
    /// </summary>
    private const float MAX_STICK_X = 90;
    private const float MAX_STICK_Y = 30;
    private const float TURNING_EVENT_DELAY = 0.15f;

    #region Tag

    public string ButtonName = string.Empty;

    private Vector3 mTouchStartPos = Vector3.zero;

    public bool CheckGesture;

    public UISprite StickSprite;

    private bool mIsPressed = false;

    private float mTurningTimer = 0;

    /// <summary>
    /// Set once the finger passes over Straight. The next turn then sends a combined forward-turn
    /// event instead of a plain turn.
    /// </summary>
    private bool mForwardPressed = false;

    #endregion

    #region Callback

    private void OnPress(bool pressed)
    {
        if (ButtonName.Equals("go_straight"))
        {
            if (pressed)
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_ON);
            }
            else
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);
            }
        }
        else if (pressed && ButtonName.Equals("stick"))
        {
            mIsPressed = true;

            // Fetch start position
            GetTouchPos(out mTouchStartPos);

            // Turning off the stick's collider lets NGUI's hover raycast reach the buttons under
            // the finger, which Update reads from UICamera.hoveredObject. The collider comes back
            // on when the touch ends.
            collider.enabled = false;
        }
    }

    private void Update()
    {
        if (!CheckGesture)
            return;

        Vector3 posNow;
        if (!GetTouchPos(out posNow))
        {
            // Runs on every frame without a touch, so STRAIGHT_PRESS_OFF is sent each such frame.
            // The sprite is re-centred and the collider is turned back on for the next press.
            mIsPressed = false;
            GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);
            StickSprite.transform.localPosition = Vector3.zero;
            mForwardPressed = false;

            collider.enabled = true;
            return;
        }

        if (mIsPressed)
        {
            if (StickSprite != null)
            {
                // Offset from the press point, clamped on each axis; for example, a drag of (120,
                // -10) puts the sprite at (90, -10).
                float paramX = Mathf.Clamp(posNow.x - mTouchStartPos.x, -MAX_STICK_X, MAX_STICK_X);
                float paramY = Mathf.Clamp(posNow.y - mTouchStartPos.y, -MAX_STICK_Y, MAX_STICK_Y);
                StickSprite.transform.localPosition = new Vector3(paramX, paramY, 0);
            }

            // Moving off every collider releases straight but keeps the stick held.
            if (UICamera.hoveredObject == null)
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);
                return;
            }

            string targetName = UICamera.hoveredObject.name;
            if (targetName.Equals("Left Button"))
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);

                // Turns are dropped while the character is still moving, and mForwardPressed stays
                // set for a later try.
                if (GameManager.Instance.Character.IsMoving)
                {
                    return;
                }

                // Limits turns to at most one per TURNING_EVENT_DELAY while the finger rests on a
                // turn button.
                if (Time.time - mTurningTimer > TURNING_EVENT_DELAY)
                {
                    if (mForwardPressed)
                    {
                        GameManager.Instance.SendMessage(GameEvent.CHARACTER_LEFT_FORWARD);
                    }
                    else
                    {
                        GameManager.Instance.SendMessage(GameEvent.CHARACTER_TURN_LEFT);
                    }

                    mTurningTimer = Time.time;
                    // Each turn clears the forward flag, so the following turn is plain unless the
                    // finger crosses Straight again.
                    mForwardPressed = false;
                }
            }
            else if (targetName.Equals("Right Button"))
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);

                if (GameManager.Instance.Character.IsMoving)
                {
                    return;
                }

                if (Time.time - mTurningTimer > TURNING_EVENT_DELAY)
                {
                    if (mForwardPressed)
                    {
                        GameManager.Instance.SendMessage(GameEvent.CHARACTER_RIGHT_FORWARD);
                    }
                    else
                    {
                        GameManager.Instance.SendMessage(GameEvent.CHARACTER_TURN_RIGHT);
                    }

                    mTurningTimer = Time.time;
                    mForwardPressed = false;
                }
            }
            else if (targetName.Equals("Straight Button"))
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_ON);
                mForwardPressed = true;
            }
            else
            {
                GameManager.Instance.SendMessage(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF);
            }
        }
    }

    private void OnClick()
    {
        if (GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }

        if (ButtonName.Length > 0)
        {
            // Move forward
            if (ButtonName.Equals("go_straight"))
            {
                GameManager.Instance.SendMessage(GameEvent.CHARACTER_MOVE_FORWARD);
            }
            // Rush
            else if (ButtonName.Equals("rush"))
            {
                GameManager.Instance.SendMessage(GameEvent.CHARACTER_RUSH);
            }
            // Turning left
            else if (ButtonName.Equals("turn_left"))
            {
                GameManager.Instance.SendMessage(GameEvent.CHARACTER_TURN_LEFT);
            }
            // Turning right
            else if (ButtonName.Equals("turn_right"))
            {
                GameManager.Instance.SendMessage(GameEvent.CHARACTER_TURN_RIGHT);
            }
            else if (ButtonName.Equals("hide"))
            {
                GameManager.Instance.SendMessage(GameEvent.CHARACTER_HIDE);
            }
            else if (ButtonName.Equals("map"))
            {
                // The map opens only while the state is RUNNING.
                if (GameManager.Instance.State != GameManager.GameState.RUNNING)
                    return;

                GameManager.Instance.SendMessage(GameEvent.PRE_GAME_SHOW_IN_GAME_MAP);
            }
            else if (ButtonName.Equals("resume"))
            {
                AudioPlayer.Instance.PlayAudio("button");
                GameManager.Instance.SendMessage(GameEvent.PRE_GAME_HIDE);
                // BUTTON control shows the Old control panel, and any other setting shows the New
                // one. Both go at the bottom anchor.
                if (GameManager.Instance.ControlSetting == StageInfo.ControlSetting.BUTTON)
                {
                    UIManager.Instance.ShowPanel("PanelMazeControlOld", UIAnchorName.BOTTOM);
                }
                else
                {
                    UIManager.Instance.ShowPanel("PanelMazeControlNew", UIAnchorName.BOTTOM);
                }
            }
        }
    }

    #endregion
}
