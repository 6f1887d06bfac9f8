/*
 * Stores money and the hide and rush levels in PlayerPrefs through static properties. Each setter
 * writes the value, then broadcasts a matching GameManager event so listeners can refresh.
 */
using UnityEngine;

public class PlayerData
{
    /// <summary>
    /// PlayerPrefs key.
    /// </summary>
    private const string MONEY = "MO";
    private const string HIDE = "HI";
    private const string RUSH = "RU";

    public static int Money
    {
        get
        {
            return PlayerPrefs.GetInt(MONEY, 0);
        }
        set
        {
            PlayerPrefs.SetInt(MONEY, value);
            GameManager.Instance.SendMessage(GameEvent.PLAYER_DATA_MONEY_UPDATE);
        }
    }

    public static int HideLevel
    {
        get
        {
            // Levels default to 1 when nothing has been stored, while money defaults to 0.
            return PlayerPrefs.GetInt(HIDE, 1);
        }
        set
        {
            PlayerPrefs.SetInt(HIDE, value);
            GameManager.Instance.SendMessage(GameEvent.PLAYER_DATA_HIDE_LV_UPDATE);
        }
    }

    public static int RushLevel
    {
        get
        {
            return PlayerPrefs.GetInt(RUSH, 1);
        }
        set
        {
            PlayerPrefs.SetInt(RUSH, value);
            Debug.Log("update PlayerData RushLevel to " + value);
            GameManager.Instance.SendMessage(GameEvent.PLAYER_DATA_RUSH_LV_UPDATE);
        }
    }
}
