/*
 * Five prefab categories, with Effect as 0 and so the default value.
 */
using UnityEngine;

public enum PrefabType
{
    Effect,
    ItemPrefab,
    RolePrefab,
    UIPrefab_UIOther,
    UIPrefab_UIWindowsChild
}
