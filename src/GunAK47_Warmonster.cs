/*
 * Adds a hit test to the rifle. After the base class accepts a shot, it casts a ray from the main
 * camera through the screen position of the crosshair UI and reacts to the hit collider by its
 * tag. The two hit effect prefabs are loaded asynchronously in Awake and stored when their
 * callbacks run.
 */
using UnityEngine;

public class GunAK47_Warmonster : GunAK47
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

        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Warmonster, PrefabType.Effect, "green_blood_big", (prefab) =>
        {
            hitMonsterEffcetPrefab = prefab;
        });

        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Warmonster, PrefabType.Effect, "AttackGound", (prefab) =>
        {
            hitGroundEffectPrefab = prefab;
        });
    }

    public override bool Shoot()
    {
        if (!base.Shoot())
        {
            return false;
        }

        // The crosshair sits in uCamera's view, so its position is turned into screen space with
        // uCamera before the main camera builds the ray from it.
        Vector3 point = uCamera.WorldToScreenPoint(zxUI.position);
        point.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(point);
        RaycastHit hit;
        // The ray reaches 2000 units and only hits colliders on the layer named ABC.
        if (Physics.Raycast(ray, out hit, 2000, 1 << LayerMask.NameToLayer("ABC")))
        {
            Debug.Log(hit.collider.name);
            if (hit.collider.CompareTag("npc"))
            {
                Instantiate(hitMonsterEffcetPrefab, hit.point, Quaternion.identity);
                // Damage is Attack scaled by a random factor from 0.7 to 1.3 and truncated, so an
                // Attack of 100 deals 70 to 130.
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
