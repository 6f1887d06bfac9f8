/*
 * Debug overlay drawn with immediate-mode GUI on every OnGUI call, with buttons that add money,
 * wipe all PlayerPrefs, stop the game and call Android plugin classes directly. One button hides
 * the overlay, and it stays hidden for as long as this component exists, since nothing sets mShow
 * back to true.
 */
using System;
using UnityEngine;

public class TestButton : MonoBehaviour
{
    private string mMapId = string.Empty;
	private bool mShow = true;
    
    // Use this for initialization
    void Start()
    {
        // Renames the object so it can be found as "TestButton".
        name = "TestButton";
    }

    void OnGUI()
    {
	    if (!mShow)
	    {
		    return;
	    }

	    GUI.color = Color.black;

        // GUI.TextField returns the edited text, so storing it back keeps typing visible from one
        // frame to the next.
        mMapId = GUI.TextField(new Rect(0, 0, 80, 30), mMapId);

		if (GUI.Button(new Rect(0, 120, 120, 60), "Hide Test Button"))
		{
			mShow = false;
		}
        
        if (GUI.Button(new Rect(100, 0, 80, 30), "Add Money"))
        { 
            // Adds 10,000,000 per click.
            PlayerData.Money += 10000000;			
		}

        if (GUI.Button(new Rect(180, 0, 80, 30), "delete prefs"))
        {
            // Erases every saved key, including the local rankings and stage ranks.
            PlayerPrefs.DeleteAll();
        }

        if (GUI.Button(new Rect(260, 0, 80, 30), "android back"))
        {
            GameManager.Instance.Stop();
            Application.LoadLevel("StageSelectScene");
        }

        if (GUI.Button(new Rect(0, 90, 80, 30), "Show alert"))
        {
            ShowAlertBox("test", "nononooon");
        }

        if (GUI.Button(new Rect(0, 150, 80, 30), "Sign in"))
        {
            SignInGooglePlus();
        }

        if (GUI.Button(new Rect(0, 180, 80, 30), "Submit score"))
        {
            // The score is boxed as Int64, so the Java method must take a long.
            SubmitScore(300000);
        }

        if (GUI.Button(new Rect(0, 210, 80, 30), "Show leaderboard"))
        {
            ShowLeaderboard();
        }
    }

    public static void ShowAlertBox(string title, string message)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.Project3dMaze.Alert"))
            {
                jc.CallStatic("showAlert", new object[] {title, message});
            }
    }

    public static void SignInGooglePlus()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.Project3dMaze.GameServicesManager"))
            {
                jc.CallStatic("signIn");
            }
    }

    public static void SubmitScore(Int64 score)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.Project3dMaze.GameServicesManager"))
            {
                jc.CallStatic("submitScore", new object[]{score});
            }
    }

    public static void ShowLeaderboard()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.Project3dMaze.GameServicesManager"))
            {
                jc.CallStatic("showLeaderboard");
            }
    }
}
