/*
 * Drives the player character in the maze, using BaseCharacter's one-node steps and 90-degree
 * turns. GameManager events trigger single steps, turns, turn-then-step moves and a held forward
 * control. The held control sets mKeepMoving, and Update starts the next step as soon as the
 * current one ends. Each step ends hiding, and the rush particle shows only while a rushing step
 * runs. Two helpers give the clockwise angle from the character's facing to an enemy and whether
 * an obstacle lies between them.
 */
using UnityEngine;

/// <summary>
/// Character.
/// </summary>
public class Character : BaseCharacter
{
    /// <summary>
    /// Should keep on moving.
    /// </summary>
    private bool mKeepMoving;

    /// <summary>
    /// The speed particle.
    /// </summary>
    private GameObject mSpeedParticle;

    /// <summary>
    /// The hide box.
    /// </summary>
    public GameObject HideBox;

    /// <summary>
    /// Whether the character is male.
    /// </summary>
    public bool IsMale;

    /// <summary>
    /// The is hiding.
    /// </summary>
    private bool mIsHiding;

    /// <summary>
    /// Gets a value indicating whether this instance is hiding.
    /// </summary>
    /// <value><c>true</c> if this instance is hiding; otherwise, <c>false</c>.</value>
    public bool IsHiding
    {
        get
        {
            return this.mIsHiding;
        }

        // The hide and get_up animator bools are always set opposite to each other. Leaving hiding
        // also deactivates HideBox, but HideBox is only activated in Update, once the animator
        // reaches the hide state.
        set
        {
            this.mIsHiding = value;
            this.CharacterAnimator.SetBool("hide", this.mIsHiding);
            this.CharacterAnimator.SetBool("get_up", !this.mIsHiding);
            if (!this.mIsHiding && this.HideBox != null)
            {
                this.HideBox.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // base.Awake has already registered the cut-scene pause and resume handlers, so these
        // registrations add the player-only controls on top of them.
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_INIT_POSITION, this, InitPosition);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_MOVE_FORWARD, this, this.MoveForward);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_TURN_LEFT, this, this.TurnLeft);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_TURN_RIGHT, this, this.TurnRight);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_LEFT_FORWARD, this, this.LeftForward);
        GameManager.Instance.RegisterEvent(GameEvent.CHARACTER_RIGHT_FORWARD, this, this.RightForward);
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_ON, this, this.KeepMoving);
        GameManager.Instance.RegisterEvent(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF, this, this.StopMoving);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_STOP, this, OnGameOver);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // The rush particle starts hidden and is shown only by SetRushEffectVisible when a rushing
        // step begins.
        this.mSpeedParticle = this.transform.FindChild("speed_particle").gameObject;
        this.mSpeedParticle.SetActive(false);
        // AudioPlayer is attached under the character so its sounds follow it. OnDestroy detaches
        // it first, so it is not destroyed along with the character.
        AudioPlayer.Instance.transform.parent = this.transform;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        AudioPlayer.Instance.transform.parent = null;
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_INIT_POSITION, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_MOVE_FORWARD, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_TURN_LEFT, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_TURN_RIGHT, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_LEFT_FORWARD, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CHARACTER_RIGHT_FORWARD, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_ON, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.MAZE_CONTROL_STRAIGHT_PRESS_OFF, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_STOP, this);
    }

    /// <summary>
    /// Inits the position.
    /// </summary>
    private void InitPosition()
    {
        this.Direction = MovableDirection.NORTH;
        this.transform.localPosition = GameManager.Instance.Maze.StartNode.Position;
        // Facing is always derived as 90 degrees times the direction index, the same formula base
        // Update uses to snap the rotation at the end of a move.
        this.transform.localEulerAngles = new Vector3(0f, 90f * (int)this.Direction, 0f);
        this.CurrentNodeIndex = GameManager.Instance.Maze.StartNodeIndex;
        GameManager.Instance.SendMessage(GameEvent.GAME_INFO_RESET);
        if (this.HideBox != null)
        {
            this.HideBox.SetActive(false);
        }

        // Clearing AutoForward stops a pending turn-then-step from firing after the reset.
        this.AutoForward = false;

        if (!IsMale)
        {
            // Only the non-male setup lowers its model child by half a unit.
            this.transform.FindChild("Actor_female").localPosition = new Vector3(0, -0.5f, 0);
        }
    }

    /// <summary>
    /// Raises the game over event.
    /// </summary>
    private void OnGameOver()
    {
        // Only the held-forward chain is stopped; a step already under way still finishes in base
        // Update.
        this.mKeepMoving = false;
    }

    /// <summary>
    /// Turns the left.
    /// </summary>
    public override void TurnLeft()
    {
        // The check is repeated here so that the north-arrow refresh message is sent only when a
        // turn actually starts, because base.TurnLeft returns without signalling.
        if (this.IsMoving)
        {
            return;
        }

        base.TurnLeft();
        GameManager.Instance.SendMessage(GameEvent.GAME_INFO_REFRESH_NORTH_ARROW);
    }

    /// <summary>
    /// Lefts the forward.
    /// </summary>
    public void LeftForward()
    {
        if (this.IsMoving)
        {
            return;
        }

        if (!this.AutoForward)
        {
            // Calls base.TurnLeft directly, so no north-arrow refresh is sent. AutoForward makes
            // base Update call MoveForward once the turn completes.
            base.TurnLeft();
            this.AutoForward = true;
        }
    }

    /// <summary>
    /// Rights the forward.
    /// </summary>
    public void RightForward()
    {
        if (this.IsMoving)
        {
            return;
        }

        // A second request while AutoForward is already set is ignored rather than turning again.
        if (!this.AutoForward)
        {
            base.TurnRight();
            this.AutoForward = true;
        }
    }

    /// <summary>
    /// Turns the right.
    /// </summary>
    public override void TurnRight()
    {
        if (this.IsMoving)
        {
            return;
        }

        base.TurnRight();
        GameManager.Instance.SendMessage(GameEvent.GAME_INFO_REFRESH_NORTH_ARROW);
    }

    /// <summary>
    /// Moves the forward.
    /// </summary>
    public override void MoveForward()
    {
        if (this.IsMoving)
        {
            return;
        }

        var mazeRef = GameManager.Instance.Maze;
        int nextNodeIndex;
        if (mazeRef.IsWalkable(this.Direction, this.CurrentNodeIndex, out nextNodeIndex))
        {
            this.IsMoving = true;
            // Any successful step ends hiding, which through the IsHiding setter plays get_up and
            // hides HideBox.
            this.IsHiding = false;
            // The node index moves to the destination at the start of the step, so for the whole
            // step it names the node being entered.
            this.CurrentNodeIndex = nextNodeIndex;
            this.mAudioSource.PlayOneShot(this.mFootstepSound);
            this.mAudioSource.pitch = this.IsRushing ? this.RunSpeed : this.WalkSpeed;
            // The target is one unit ahead; base Update snaps the position to it when the step
            // ends, which removes accumulated frame drift.
            this.mTargetPos = this.transform.localPosition + this.transform.forward;
            this.mMovedDistance = 0f;
            this.CharacterAnimator.SetBool(this.IsRushing ? "run" : "walk", true);
            // base Update runs this callback once the step ends and then nulls it, returning the
            // animator from walk or run.
            this.mMoveForwardCallback += () =>
            {
                this.CharacterAnimator.SetBool("walk", false);
                this.CharacterAnimator.SetBool("run", false);
            };
            SetRushEffectVisible(this.IsRushing);
        }
        else
        {
            // When the way is blocked, the held-forward chain is dropped, so holding forward
            // against a wall does not retry every frame.
            this.mKeepMoving = false;
            SetRushEffectVisible(false);
        }

        // AutoForward is cleared on both paths, so a turn-then-step produces at most one step.
        this.AutoForward = false;
    }

    /// <summary>
    /// Calculates the angle with enemy.
    /// </summary>
    /// <returns>The angle with enemy.</returns>
    /// <param name="enemy">Enemy.</param>
    public float CalculateAngleWithEnemy(Enemy enemy)
    {
        var playerToEnemy = enemy.transform.position - this.transform.position;
        // Vector3.Angle is unsigned (0 to 180); the side sign then turns it into a clockwise
        // angle. For example, an enemy 90 degrees to the left gives 90, a negative sign, and so
        // 270.
        var angle = Vector3.Angle(this.transform.forward, playerToEnemy);
        var direction = this.AngleDir(this.transform.forward, playerToEnemy, this.transform.up);
        if (direction < 0f)
        {
            angle = 360f - angle;
        }

        // Wraps an exact 360 to 0, so the result stays in the range 0 up to but not including 360.
        if (angle >= 360f)
        {
            angle -= 360f;
        }

        return angle;
    }

    /// <summary>
    /// Determines whether enemy is visible.
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy visible; otherwise, <c>false</c>.</returns>
    /// <param name="enemy">Enemy.</param>
    public bool IsEnemyVisible(Enemy enemy)
    {
        var position = this.transform.position;
        var ray = new Ray(position, enemy.transform.position - position);
        // The mask holds only the Obstacle layer bit. The enemy counts as visible when no obstacle
        // is hit within enemy.DistanceToPlayer along the ray.
        int layer = 1 << LayerMask.NameToLayer("Obstacle");
        RaycastHit[] hits = Physics.RaycastAll(ray, enemy.DistanceToPlayer, layer);
        return hits.Length == 0;
    }

    /// <summary>
    /// Angles the dir.
    /// </summary>
    /// <returns>The dir.</returns>
    /// <param name="forward">Forward.</param>
    /// <param name="targetDir">Target dir.</param>
    /// <param name="up">Up.</param>
    private float AngleDir(Vector3 forward, Vector3 targetDir, Vector3 up)
    {
        var wcross = Vector3.Cross(forward, targetDir);
        // A positive dot of the cross product with up means the target lies to the right,
        // clockwise seen from above. A zero value, for a target straight ahead or behind, counts
        // as positive.
        var d = Vector3.Dot(wcross, up);
        if (d >= 0)
        {
            return 1f;
        }

        return -1f;
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    protected override void Update()
    {
        // While paused, the animator is disabled and no movement code runs, so step and turn
        // progress freeze where they are.
        this.CharacterAnimator.enabled = !(GameManager.Instance.State == GameManager.GameState.PAUSE);
        if (GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }

        var hashIndex = this.CharacterAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
        if (hashIndex == Animator.StringToHash("Base Layer.hide_on"))
        {
            // Clearing hide once the hide_on state is entered stops it from retriggering; IsHiding
            // itself stays true.
            this.CharacterAnimator.SetBool("hide", false);
        }

        if (hashIndex == Animator.StringToHash("Base Layer.hide") && this.IsHiding && this.HideBox != null)
        {
            this.HideBox.SetActive(true);
        }

        // When idle, base Update is skipped entirely, including its animator speed adjustment.
        if (!this.IsMoving)
        {
            return;
        }

        base.Update();

        // IsMoving turns false here only when base Update has just finished a step or turn. A held
        // control then starts the next step in the same frame; otherwise the rush particle is
        // hidden.
        if (!this.IsMoving)
        {
            if (this.mKeepMoving)
            {
                this.MoveForward();
            }
            else
            {
                SetRushEffectVisible(false);
            }
        }
    }

    /// <summary>
    /// Keeps the moving.
    /// </summary>
    private void KeepMoving()
    {
        this.mKeepMoving = true;
        // If a step is already under way, MoveForward returns at once, and Update chains the next
        // step when this one ends.
        this.MoveForward();
    }

    /// <summary>
    /// Stops the moving.
    /// </summary>
    private void StopMoving()
    {
        this.mKeepMoving = false;
    }

    /// <summary>
    /// Sets the rush effect visible.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    private void SetRushEffectVisible(bool isVisible)
    {
        this.mSpeedParticle.SetActive(isVisible);
    }
}
