/*
 * Static helpers that turn times and reward amounts into display strings.
 */
using UnityEngine;

public class GameTool
{

    public GameTool()
    {
    }

    static public string ScoreFormat(float time)
    {
        int min = (int)(time / 60.0f);
        float sec = time % 60.0f;
        // Minutes and seconds with hundredths: 125.5 gives "02:05.50".
        return string.Format("{0:00}", min) + string.Format(":{0:00.00}", sec);
    }

    static public string TimeFormat(float time)
    {
        // Rounds to whole seconds first, so 59.6 becomes 60 and shows "01:00".
        int sec_integer = (int)Mathf.Round(time);
        int min = sec_integer / 60;
        float sec = sec_integer % 60;
        return string.Format("{0:00}", min) + string.Format(":{0:00}", sec);
    }

    static public string RewardFormat(int reward)
    {
        if (0 == reward)
        {
            // Zero gets a fixed placeholder; other values use group separators, so 1234567 shows
            // "1,234,567".
            return "000,000";
        }

        return string.Format("{0:0,0}", reward);
    }

    static public string RewardPerSecondFormat(int reward)
    {
        if (0 == reward)
        {
            return "0";
        }

        return string.Format("{0:0,0}", reward);
    }
}
