/*
 * Window kinds, with None as 0 and the default, followed by Logon and Reg.
 */
using UnityEngine;

public enum WindowUIType
{
    None,
    Logon,
    Reg
}
