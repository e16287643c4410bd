/*
 * Zombie-scene variant of GunAK47: after the base Shoot accepts, it casts a ray from the main
 * camera through the crosshair, bleeds and damages npc targets through MsMonster, spawns a ground
 * effect on gound, and calls Explode on MS_Bucket for Bucket.
 */
using UnityEngine;

public class GunAK47_Zombie : GunAK47
{
    private GameObject hitMonsterEffcetPrefab;
    private GameObject hitGroundEffectPrefab;
    [SerializeField]
    private Camera uCamera;

    [SerializeField]
    private Transform zxUI;

    protected override void Awake()
    {
        base.Awake();

        ResourcesMgr.Instance.LoadPrefab(GameType.Zombie, PrefabType.Effect, "green_blood", prefab => hitMonsterEffcetPrefab = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.Zombie, PrefabType.Effect, "AttackGound", prefab => hitGroundEffectPrefab = prefab);
    }

    public override bool Shoot()
    {
        if (!base.Shoot())
        {
            return false;
        }

        Vector3 screenPos = uCamera.WorldToScreenPoint(zxUI.position);
        screenPos.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
       
        RaycastHit hit;
        // The mask 1 << layer lets only colliders on the ABC layer be hit, so other colliders in
        // the way are passed through; the ray ends 2000 units out.
        if (Physics.Raycast(ray, out hit, 2000, 1 << LayerMask.NameToLayer("ABC")))
        {
            Debug.Log(hit.collider.name);
            if (hit.collider.CompareTag("npc"))
            {
                Instantiate(hitMonsterEffcetPrefab, hit.point, Quaternion.identity);
                // Damage is randomized and truncated as in the Wow variant, so Attack 20 deals 14
                // to 26.
                hit.collider.gameObject.GetComponent<MsMonster>().Hitby((int)(Attack * UnityEngine.Random.Range(0.7f, 1.3f)));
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
