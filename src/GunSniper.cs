/*
 * Gun whose Shoot refuses every call by returning false, leaving only GunBase's switching and
 * reload.
 */
using UnityEngine;

public class GunSniper : GunBase
{
    public override bool Shoot()
    {
        return false;
    }
}
