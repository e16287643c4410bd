/*
 * Adds a hit-scan check to every shot the base Gatlin accepts: a ray limited to the ABC layer and
 * 2000 units bleeds and damages npc targets, marks gound hits with an effect and explodes buckets.
 */
using UnityEngine;

public class GunGatlin_Warmonster : GunGatlin
{
    private GameObject hitMonsterEffcetPrefab;
    private GameObject hitGroundEffectPrefab;
    protected override void Awake()
    {
        base.Awake();

        ResourcesMgr.Instance.LoadPrefab(GameType.Warmonster, PrefabType.Effect, "green_blood_big", prefab => hitMonsterEffcetPrefab = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.Warmonster, PrefabType.Effect, "AttackGound", prefab => hitGroundEffectPrefab = prefab);
    }

    public override bool Shoot()
    {
        if (!base.Shoot())
        {
            return false;
        }

        // Unlike the AK47 guns, the ray starts at the muzzle and follows the crosshair helper's
        // forward axis instead of going through the camera.
        Ray ray = new Ray(m_Muzzle.position, m_ZxHelper.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000, 1 << LayerMask.NameToLayer("ABC")))
        {
            Debug.Log(hit.collider.name);
            if (hit.collider.CompareTag("npc"))
            {
                Instantiate(hitMonsterEffcetPrefab, hit.point, Quaternion.identity);
                // Damage is fixed here, Attack truncated to an int, so 12.9 deals 12.
                hit.collider.gameObject.GetComponent<MsMonster>().Hitby((int)Attack);
            }
            else if (hit.collider.CompareTag("gound"))
            {
                Instantiate(hitGroundEffectPrefab, hit.point, Quaternion.identity);
            }
            else if (hit.collider.CompareTag("Bucket"))
            {

                hit.collider.GetComponent<MS_Bucket>().Explode();
            }
        }
        return true;
    }
}
