/*
 * Maps stage numbers 1 to 4 to their event key strings; other numbers have no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryEventKey
{
    public static Dictionary<int, string> KeyForStage = new Dictionary<int, string>() { 
        { 1, "Stage1" }, 
        { 2, "Stage2" }, 
        { 3, "Stage3" }, 
        { 4, "Stage4" }  };
}
