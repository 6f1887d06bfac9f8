/*
 * Wraps a string in a mutable object shared by reference.
 */
using UnityEngine;

public class StringObject {
    public string StringValue
    {
        get;
        set;
    }
}
