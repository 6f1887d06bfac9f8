/*
 * Static bridges to Java classes in the app's Android plugin. Each method creates an
 * AndroidJavaClass, calls one static Java method on it and disposes it when the using block ends.
 * Arguments go in an object array and are matched to the Java method by their runtime types.
 */
using UnityEngine;

public class PlatformPlugins
{
    public PlatformPlugins()
    { }

    public static void ShowAlertBox(string title, string message)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.Alert"))
        {
            jc.CallStatic("showAlert", new object[] { title, message });
        }
    }

    public static void SignInGameCenter()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.GameServicesManager"))
        {
            jc.CallStatic("signIn");
        }
    }

    public static void SubmitScore(int level, float score)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.GameServicesManager"))
        {
            // The level is boxed as an int and the score as a float, so the Java method must take
            // those types in that order.
            jc.CallStatic("submitScore", new object[] { level, score });
        }
    }

    public static void ShowLeaderboard(int level)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.GameServicesManager"))
        {
            jc.CallStatic("showLeaderboard");
        }
    }

    public static void SendFlurryEvent(string eventKey, int survivalTime, int reward, int targetTime)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.FlurryHelper"))
        {
            // Passed as one string followed by three ints.
            jc.CallStatic("sendFlurryEvent", new object[] { eventKey, survivalTime, reward, targetTime });
        }
    }

    public static void ShowChartboost()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.ChartboostHelper"))
        {
            jc.CallStatic("showChartboost");
        }
    }

    public static void ShowSignInButton(bool show)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.syrevik.androidplugin.GameServicesManager"))
        {
            jc.CallStatic("showSignInButton", new object[] {show});
        }
    }
}
