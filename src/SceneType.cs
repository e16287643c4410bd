/*
 * SceneType holds only Logon, which is therefore both 0 and the default.
 */
using UnityEngine;

public enum SceneType
{
    Logon,
}
