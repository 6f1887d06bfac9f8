/*
 * Deactivates its own object at start; a click only writes a log line.
 */
using UnityEngine;

public class TapjoyButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }
  
    void OnClick()
    {
        Debug.Log("TapjoyButton clicked");
    }
}
