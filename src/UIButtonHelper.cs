/*
 * On click, sends the configured game event through GameManager unless it is left as NONE.
 */
using UnityEngine;

public class UIButtonHelper : MonoBehaviour {

    public GameEvent OnClickEventId = GameEvent.NONE;

	// Use this for initialization
	void Start () {
	}
	
    void OnClick ()
    {
        if (OnClickEventId != GameEvent.NONE)
        {
            GameManager.Instance.SendMessage(OnClickEventId);
        }
    }

}
