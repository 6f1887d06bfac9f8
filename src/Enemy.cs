using UnityEngine;

/// <summary>
/// Enemy.
/// </summary>
public class Enemy : BaseCharacter
{
    /// <summary>
    /// The warning object.
    /// </summary>
    public GameObject WarningObj;

    /// <summary>
    /// The distance to player.
    /// </summary>
    public float DistanceToPlayer;

    /// <summary>
    /// Gets or sets the moving target.
    /// </summary>
    /// <value>The moving target.</value>
    public int MovingTarget { get; set; }

    /// <summary>
    /// Init the specified spawnSpot.
    /// </summary>
    /// <param name="spawnSpot">Spawn spot.</param>
    public void Init(SpawnSpot spawnSpot)
    {
        this.Direction = spawnSpot.Direction;
        this.transform.localPosition = spawnSpot.SpawnPosition;
        this.transform.localEulerAngles = new Vector3(0f, 90f * (int)this.Direction, 0f);
        this.CurrentNodeIndex = spawnSpot.NodeIndex;
    }

    /// <summary>
    /// Crosses the product.
    /// </summary>
    /// <returns>The product.</returns>
    /// <param name="v1">V1.</param>
    /// <param name="v2">V2.</param>
    private float CrossProduct(Vector2 v1, Vector2 v2)
    {
        return v1.x * v2.y - v1.y * v2.x;
    }

    /// <summary>
    /// Determines whether gamer visible.
    /// </summary>
    /// <returns><c>true</c> if this instance is gamer visible; otherwise, <c>false</c>.</returns>
    public bool IsTargetVisible()
    {
        const float deviation = 3.1f;

        if (GameManager.Instance.Character.IsHiding)
        {
            return false;
        }

        var characterPos = GameManager.Instance.Character.transform.position;
        var point = this.transform.position + this.transform.forward * 6.1f;
        var normal = Vector3.Cross(this.transform.forward, this.transform.up);
        var dev = this.transform.position - this.transform.forward * 0.5f +
            normal * -deviation;
        var bev = this.transform.position - this.transform.forward * 0.5f +
            normal * deviation;
        var pc = new Vector2(
            characterPos.x - point.x,
            characterPos.z - point.z);
        var dc = new Vector2(
            characterPos.x - dev.x,
            characterPos.z - dev.z);
        var bc = new Vector2(
            characterPos.x - bev.x,
            characterPos.z - bev.z);
        var pcdc = this.CrossProduct(pc, dc);
        var dcbc = this.CrossProduct(dc, bc);
        var bcpc = this.CrossProduct(bc, pc);
        if (pcdc <= 0f && dcbc <= 0f && bcpc <= 0f)
        {
            // Raycast.
            var ray = new Ray(this.transform.position, characterPos - this.transform.position);
            int layer = 1 << LayerMask.NameToLayer("Obstacle");
            RaycastHit[] hits = Physics.RaycastAll(ray, this.DistanceToPlayer, layer);
            return hits.Length == 0;
        }

        return false;
    }

    /// <summary>
    /// Determines whether gamer caught.
    /// </summary>
    /// <returns><c>true</c> if this instance is target caught; otherwise, <c>false</c>.</returns>
    public bool IsTargetCaught()
    {
        return this.collider.bounds.Intersects(GameManager.Instance.Character.collider.bounds);
    }

    /// <summary>
    /// Checks the minimum and maximum.
    /// </summary>
    /// <param name="point">Point.</param>
    /// <param name="minX">Minimum x.</param>
    /// <param name="maxX">Max x.</param>
    /// <param name="minZ">Minimum z.</param>
    /// <param name="maxZ">Max z.</param>
    private void CheckMinAndMax(Vector3 point, ref float minX, ref float maxX, ref float minZ, ref float maxZ)
    {
        if (point.x < minX)
        {
            minX = point.x;
        }

        if (point.x > maxX)
        {
            maxX = point.x;
        }

        if (point.z < minZ)
        {
            minZ = point.z;
        }

        if (point.z > maxZ)
        {
            maxZ = point.z;
        }
    }

    /// <summary>
    /// Warning the specified isWarning.
    /// </summary>
    /// <param name="isWarning">If set to <c>true</c> is warning.</param>
    public void Warning(bool isWarning)
    {
        this.WarningObj.SetActive(isWarning);
        if (isWarning)
        {
            AudioPlayer.Instance.PlayAudio("lock_on");
            this.CharacterAnimator.SetBool("warning", true);
            this.CharacterAnimator.SetBool("warning_off", false);
        }
        else
        {
            this.CharacterAnimator.SetBool("warning_off", true);
        }
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    protected override void Update()
    {
        this.CharacterAnimator.enabled = !(GameManager.Instance.State == GameManager.GameState.PAUSE);
        if (GameManager.Instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }

        if (this.CharacterAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.warning"))
        {
            this.CharacterAnimator.SetBool("warning", false);
        }

        base.Update();
    }

}
