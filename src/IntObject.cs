/*
 * Wraps an int in a mutable object shared by reference.
 */
using UnityEngine;

public class IntObject {
    public int IntValue
    {
        get;
        set;
    }
}
