// Stand-in for NGUI's UIRoot (NGUI is not available here): the top of an interface; the live
// roots are listed so that code can hang new interface parts under the first one.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    private static readonly List<UIRoot> sList = new List<UIRoot>();

    /// <summary>Every enabled root on an active object, in the order they came alive.</summary>
    public static List<UIRoot> list
    {
        get
        {
            // A root dropped without callbacks (Host.Reset) is left out here; a destroyed one is
            // switched off first, which takes it off the list.
            sList.RemoveAll(root => root == null);
            return sList;
        }
    }

    void OnEnable()
    {
        if (!sList.Contains(this))
        {
            sList.Add(this);
        }
    }

    void OnDisable()
    {
        sList.Remove(this);
    }
}
