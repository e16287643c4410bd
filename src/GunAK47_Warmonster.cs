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

        Vector3 point = uCamera.WorldToScreenPoint(zxUI.position);
        point.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(point);
        RaycastHit temp;
        if (Physics.Raycast(ray, out temp, 2000, 1 << LayerMask.NameToLayer("ABC")))
        {
            Debug.Log(temp.collider.name);
            if (temp.collider.CompareTag("npc"))
            {
                Instantiate(hitMonsterEffcetPrefab, temp.point, Quaternion.identity);
                temp.collider.gameObject.GetComponent<MsMonster>().Hitby((int)(Attack * UnityEngine.Random.Range(0.7f, 1.3f)));
            }
            else if (temp.collider.CompareTag("gound"))
            {
                Instantiate(hitGroundEffectPrefab, temp.point, Quaternion.identity);
            }
            else if (temp.collider.CompareTag("Bucket"))
            {
                temp.collider.GetComponent<MS_Bucket>().Explode();
            }
        }

        return true;
    }
}
