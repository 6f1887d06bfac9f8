/*
 * Persistent singleton MonoBehaviour that is created on first use and receives callbacks by method
 * name. Each handler that takes a string logs what it received; ConvertCurrencyToMoney also adds
 * the received amount to PlayerData.Money. Awake keeps a single instance across scene loads.
 */
using UnityEngine;

public class TapjoyHelper : MonoBehaviour
{
	private static TapjoyHelper sInstance = null;

	public static TapjoyHelper Instance
	{
		get
		{
			if (null == sInstance)
			{
				// A new object is created when none exists; its Awake runs inside AddComponent and
				// sets sInstance.
				GameObject managerObject = new GameObject("TapjoyHelper");
				sInstance = managerObject.AddComponent<TapjoyHelper>();
			}

			return sInstance;
		}
	}
    public void Connect()
    {
        Debug.Log("Tapjoy requestConnect");

        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public void ShowOffers()
    {
    }

    public void TapjoyConnectSuccess(string message)
    { 	
        Debug.Log("HandleTapjoyConnectSuccess");
    }
    public void TapjoyConnectFail(string message)
    {			
        Debug.Log("HandleTapjoyConnectFailed");
    }


    #region Points

    public void TapPointsLoaded(string points)
    {
        Debug.Log("HandleGetTapPointsSucceeded: " + points);
    }

    public void TapPointsLoadedError(string message)
    {
        Debug.Log("HandleGetTapPointsFailed" + message);
    }

    public void TapPointsSpent(string points)
    {
        Debug.Log("HandleSpendTapPointsSucceeded: " + points);
    }

    public void TapPointsSpendError(string message)
    {
        Debug.Log("HandleSpendTapPointsFailed " + message);
    }

    public void TapPointsAwarded(string points)
    {
        Debug.Log("HandleAwardTapPointsSucceeded " + points);
    }

    public void TapPointsAwardError(string message)
    {
        Debug.Log("HandleAwardTapPointsFailed");
    }

    public void CurrencyEarned(string points)
    {
        Debug.Log("CurrencyEarned" + points);
    }

    public void ConvertCurrencyToMoney(string points)
    {
        Debug.Log("TapjoyHelper:Receive Currency {" + points + "} from Tapjoy");
        // int.Parse throws FormatException for non-numeric text and OverflowException for values
        // outside the int range, and in either case Money is left unchanged.
        PlayerData.Money += int.Parse(points);

    }

    #endregion

    private void Awake()
	{
		// A second instance destroys itself so callbacks keep reaching the first one.
		if (null != sInstance && this != sInstance)
		{
			Destroy(gameObject);
			return;
		}
		
		sInstance = this;
		DontDestroyOnLoad(gameObject);

	}
}
