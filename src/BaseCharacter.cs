using UnityEngine;

/// <summary>
/// Base character.
/// </summary>
public abstract class BaseCharacter : MonoBehaviour
{
    /// <summary>
    /// Move the forward callback delegate.
    /// </summary>
    protected delegate void MoveForwardCallback();

    /// <summary>
    /// The turning speed.
    /// </summary>
    protected const float TURNING_SPEED = 3f;

    /// <summary>
    /// The character animator.
    /// </summary>
    public Animator CharacterAnimator;

    /// <summary>
    /// The move forward callback.
    /// </summary>
    protected MoveForwardCallback mMoveForwardCallback;

    /// <summary>
    /// The rotation amount.
    /// </summary>
    protected float mRotationAmount;

    /// <summary>
    /// The rotation amount left.
    /// </summary>
    protected float mRotationAmountLeft;

    /// <summary>
    /// The audio source.
    /// </summary>
    protected AudioSource mAudioSource;

    /// <summary>
    /// The footstep sound.
    /// </summary>
    protected AudioClip mFootstepSound;

    /// <summary>
    /// The walk speed.
    /// </summary>
    public float WalkSpeed = 1f;

    /// <summary>
    /// The run speed.
    /// </summary>
    public float RunSpeed = 2f;

    /// <summary>
    /// The animator walk speed.
    /// </summary>
    public float AnimatorWalkSpeed = 1f;

    /// <summary>
    /// The animator run speed.
    /// </summary>
    public float AnimatorRunSpeed = 1f;

    /// <summary>
    /// The target position.
    /// </summary>
    protected Vector3 mTargetPos = Vector3.zero;

    /// <summary>
    /// The moved distance.
    /// </summary>
    protected float mMovedDistance = -1f;

    /// <summary>
    /// Gets the direction.
    /// </summary>
    /// <value>The direction.</value>
    public MovableDirection Direction { get; protected set; }

    /// <summary>
    /// Gets the index of the current node.
    /// </summary>
    /// <value>The index of the current node.</value>
    public int CurrentNodeIndex { get; protected set; }

    /// <summary>
    /// Gets a value indicating whether this instance is moving.
    /// </summary>
    /// <value><c>true</c> if this instance is moving; otherwise, <c>false</c>.</value>
    public bool IsMoving { get; protected set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is rushing.
    /// </summary>
    /// <value><c>true</c> if this instance is rushing; otherwise, <c>false</c>.</value>
    public bool IsRushing { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance auto forward.
    /// </summary>
    /// <value><c>true</c> if this instance auto forward; otherwise, <c>false</c>.</value>
    public bool AutoForward { get; set; }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected virtual void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_WIN, this, this.Pause);
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_WIN_HIDE, this, this.Resume);
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_LOSE, this, this.Pause);
        GameManager.Instance.RegisterEvent(GameEvent.CUT_SCENE_LOSE_HIDE, this, this.Resume);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected virtual void Start()
    {
        this.mAudioSource = this.gameObject.AddComponent<AudioSource>();
        this.mFootstepSound = Resources.Load("Sounds/footstep") as AudioClip;
        this.AutoForward = false;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected virtual void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_WIN, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_WIN_HIDE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_LOSE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.CUT_SCENE_LOSE_HIDE, this);
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    private void Pause()
    {
        if (this.CharacterAnimator != null)
        {
            this.CharacterAnimator.enabled = false;
        }
    }

    /// <summary>
    /// Resume this instance.
    /// </summary>
    private void Resume()
    {
        if (this.CharacterAnimator != null)
        {
            this.CharacterAnimator.enabled = true;
        }
    }

    /// <summary>
    /// Turns the left.
    /// </summary>
    public virtual void TurnLeft()
    {
        if (this.IsMoving)
        {
            return;
        }

        this.IsMoving = true;
        this.mRotationAmount = -90f;
        this.mRotationAmountLeft = this.mRotationAmount;
        this.Direction -= 1;
        if (this.Direction < 0)
        {
            this.Direction = MovableDirection.WEST;
        }
    }

    /// <summary>
    /// Turns the right.
    /// </summary>
    public virtual void TurnRight()
    {
        if (this.IsMoving)
        {
            return;
        }

        this.IsMoving = true;
        this.mRotationAmount = 90f;
        this.mRotationAmountLeft = this.mRotationAmount;
        this.Direction += 1;
        if (this.Direction == MovableDirection.DIRECTION_COUNT)
        {
            this.Direction = MovableDirection.NORTH;
        }
    }

    /// <summary>
    /// Moves the forward.
    /// </summary>
    public virtual void MoveForward()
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
            this.CurrentNodeIndex = nextNodeIndex;
            this.mAudioSource.PlayOneShot(this.mFootstepSound);
            this.mAudioSource.pitch = this.IsRushing ? this.RunSpeed : this.WalkSpeed;
            this.mTargetPos = this.transform.localPosition + this.transform.forward;
            this.mMovedDistance = 0f;
            this.CharacterAnimator.SetBool(this.IsRushing ? "run" : "walk", true);
            this.mMoveForwardCallback += () =>
            {
                this.CharacterAnimator.SetBool("walk", false);
                this.CharacterAnimator.SetBool("run", false);
            };
        }

        this.AutoForward = false;
    }

    /// <summary>
    /// Determines whether this instance is moving forward.
    /// </summary>
    /// <returns><c>true</c> if this instance is moving forward; otherwise, <c>false</c>.</returns>
    private bool IsMovingForward()
    {
        return this.mMovedDistance < 0.95f && this.mMovedDistance >= 0f;
    }

    /// <summary>
    /// Determines whether this instance is turning.
    /// </summary>
    /// <returns><c>true</c> if this instance is turning; otherwise, <c>false</c>.</returns>
    private bool IsTurning()
    {
        return Mathf.Round(this.mRotationAmountLeft) != 0;
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    protected virtual void Update()
    {
        int hashIndex = this.CharacterAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
        if (hashIndex == Animator.StringToHash("Base Layer.walk"))
        {
            this.CharacterAnimator.speed = this.AnimatorWalkSpeed;
        }
        else if (hashIndex == Animator.StringToHash("Base Layer.run"))
        {
            this.CharacterAnimator.speed = this.AnimatorRunSpeed;
        }
        else
        {
            this.CharacterAnimator.speed = 1f;
        }

        if (!this.IsMoving)
        {
            return;
        }

        if (!this.IsTurning() && !this.IsMovingForward())
        {
            if (this.mMoveForwardCallback != null)
            {
                this.mMoveForwardCallback();
                this.mMoveForwardCallback = null;
            }

            this.transform.localEulerAngles = new Vector3(0f, 90f * (int)this.Direction, 0f);

            // Fix floating point issue.
            if (this.mMovedDistance > -1f)
            {
                this.transform.localPosition = this.mTargetPos;
                this.mMovedDistance = -1f;
            }

            this.IsMoving = false;

            // Repeat last action;
            if (this.AutoForward)
            {
                this.MoveForward();
            }
        }
        else if (this.IsMovingForward())
        {
            float deltaMove = Time.deltaTime / 0.5f * (this.IsRushing ? this.RunSpeed : this.WalkSpeed);
            this.mMovedDistance += deltaMove;
            this.transform.localPosition += this.transform.forward * deltaMove;
        }

        if (this.IsTurning())
        {
            float deltaTurn = this.mRotationAmount * Time.deltaTime * TURNING_SPEED;
            if (this.IsRushing)
            {
                deltaTurn *= this.RunSpeed;
            }

            deltaTurn = deltaTurn > 0f ? Mathf.Min(deltaTurn, this.mRotationAmountLeft) : Mathf.Max(deltaTurn, this.mRotationAmountLeft);
            this.mRotationAmountLeft -= deltaTurn;
            this.transform.Rotate(
                this.transform.up,
                deltaTurn);
        }
    }
}
