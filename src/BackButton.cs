/*
 * On click, if a back scene name is set, stops the game and loads that scene.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	public string BackSceneName;
	
	private void OnClick()
	{
        if (BackSceneName.Length > 0)
        {
            GameManager.Instance.SendMessage(GameEvent.GAME_STOP);
            Application.LoadLevel(BackSceneName);
        }
	}
}
