/*
 * Panel that hides itself on the TV_HIDE event and opens one of two fixed external web pages in
 * the browser when the matching link event arrives; all three handlers are registered in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class TvPanel : UIBasePanel {// Use this for initialization

	private void Start () {
        GameManager.Instance.RegisterEvent (GameEvent.TV_HIDE, this, Hide);
        GameManager.Instance.RegisterEvent(GameEvent.LINK_TO_FUJI_TV, this, LinkToFujiTV);
        GameManager.Instance.RegisterEvent(GameEvent.LINK_TO_VIDEOLAND, this, LinkToVideoLand);
	}

    void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent(GameEvent.TV_HIDE, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.LINK_TO_FUJI_TV, this);
        GameManager.Instance.UnRegisterEvent(GameEvent.LINK_TO_VIDEOLAND, this);

    }
    void LinkToFujiTV()
    {
        Application.OpenURL("http://www.fujitv.co.jp/tosochu/index.html");
    }

    void LinkToVideoLand()
    {
        Application.OpenURL("http://japan.videoland.com.tw/channel/1007a/");
    }

}
