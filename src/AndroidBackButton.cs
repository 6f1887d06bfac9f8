/*
 * Handles the Escape key, which is the Android back button. An empty LoadLevel quits; otherwise
 * the GameManager is stopped and that scene is loaded.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour {
    public string LoadLevel = string.Empty;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LoadLevel.Equals(string.Empty))
            {
                Application.Quit();
            }
            else
            {
                GameManager.Instance.Stop();
                Application.LoadLevel(LoadLevel);
            }
        }
    }
}
