/*
 * Top-right compass: on GAME_INFO_REFRESH_NORTH_ARROW it sets a target rotation from the
 * character's facing. Update then eases the arrow towards that target, closing a fifth of the
 * remaining gap each frame. Reset snaps the arrow back to no rotation.
 */
using UnityEngine;

public class GameInfoPanelTopRight : UIBasePanel
{
    public UISprite NorthArrow;

    Quaternion mTargetQuat = Quaternion.identity;

    void Awake()
    {
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_RESET, this, ResetNorthArrow);
        GameManager.Instance.RegisterEvent(GameEvent.GAME_INFO_REFRESH_NORTH_ARROW, this, RefreshNorthArrow);
    }

    void Update()
    {
        NorthArrow.transform.rotation = Quaternion.Slerp(NorthArrow.transform.rotation, mTargetQuat, 0.2f);
    }

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_RESET, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.GAME_INFO_REFRESH_NORTH_ARROW, this);
    }

    private void RefreshNorthArrow()
    {
        MovableDirection direction = GameManager.Instance.Character.Direction;
        // Each facing step is a quarter turn. For example, an enum value of 1 gives (4 - 1) × -90
        // = -270 degrees, the same as 90.
        mTargetQuat = Quaternion.Euler(0, 0, ((int)MovableDirection.DIRECTION_COUNT - (int)direction) * (-90f));
    }

    private void ResetNorthArrow()
    {
        NorthArrow.transform.localEulerAngles = Vector3.zero;
        mTargetQuat = Quaternion.identity;
    }
}
