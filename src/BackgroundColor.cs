/*
 * MonoBehaviour whose Start and OnDestroy are both empty, so it does nothing.
 */
using UnityEngine;

public class BackgroundColor : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
    }
}
