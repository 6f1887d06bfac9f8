/*
 * A spawn point whose animator freezes while the enemy-spawn cutscene runs and resumes when the
 * cutscene is hidden. The callbacks are registered with GameManager in Start and removed in
 * OnDestroy. Open sets the open flag, and Update clears it once the animator reaches the opening
 * state.
 */
using UnityEngine;

public class SpawnSpot : MonoBehaviour
{
    public Vector3 SpawnPosition = Vector3.zero;

    public int NodeIndex;

    public MovableDirection Direction;

    public Animator SpawnAnimator;

    void Start()
    {
        GameManager.Instance.RegisterEvent(
            GameEvent.CUT_SCENE_ENEMY_SPAWN,
            this,
            new GameManager.EventCallback(Pause)
            );

        GameManager.Instance.RegisterEvent(
            GameEvent.CUT_SCENE_ENEMY_SPAWN_HIDE,
            this,
            new GameManager.EventCallback(Resume)
            );
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(
            GameEvent.CUT_SCENE_ENEMY_SPAWN,
            this
            );

        GameManager.Instance.UnRegisterEvent(
            GameEvent.CUT_SCENE_ENEMY_SPAWN_HIDE,
            this
            );
    }

    void Pause()
    {
        SpawnAnimator.enabled = false;
    }

    void Resume()
    {
        SpawnAnimator.enabled = true;
    }

    public void Open()
    {
        SpawnAnimator.SetBool("open", true);
    }

    void Update()
    {
        if (!SpawnAnimator.GetBool("open"))
        {
            return;
        }

        // Only layer 0 is checked, against the full path of the state name.
        if (SpawnAnimator.GetCurrentAnimatorStateInfo(0).nameHash ==
            Animator.StringToHash("Base Layer.opening"))
        {
            SpawnAnimator.SetBool("open", false);
        }
    }
}
