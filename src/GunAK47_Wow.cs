/*
 * Adds a hit-scan check to each shot the GunAK47 base accepts: a ray from the main camera through
 * the on-screen crosshair reacts to the tag of the first collider hit. NPCs bleed and take
 * randomized damage, ground shows an impact effect, buckets explode and are destroyed, and boxes
 * are handed to PlayerController. The three effect prefabs are stored by callbacks requested in
 * Awake.
 */
using System;
using UnityEngine;

public class GunAK47_Wow : GunAK47
{
    private GameObject hitMonsterEffcetPrefab;
    private GameObject hitGroundEffectPrefab;
    private GameObject explodePrefab;
    [SerializeField]
    private Camera uCamera;

    [SerializeField]
    private Transform zxUI;

    protected override void Awake()
    {
        base.Awake();
        ResourcesMgr.Instance.LoadPrefab(GameType.Wow, PrefabType.Effect, "Blood_Effect", prefab => hitMonsterEffcetPrefab = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.Wow, PrefabType.Effect, "AttackGound", prefab => hitGroundEffectPrefab = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.Wow, PrefabType.Effect, "Exp_Wave_06", prefab => explodePrefab = prefab);
    }

    public override bool Shoot()
    {
        if (!base.Shoot())
        {
            return false;
        }

        // The crosshair is drawn by uCamera, so its world position becomes screen pixels first; z
        // is set to 1 so the main camera can cast a ray through that pixel.
        Vector3 screenPos = uCamera.WorldToScreenPoint(zxUI.position);
        screenPos.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000))
        {
            if (hit.collider.CompareTag("NPC"))
            {
                Instantiate(hitMonsterEffcetPrefab, hit.point, Quaternion.identity);
                // Damage is Attack times a random factor from 0.7 to 1.3, truncated, so Attack 10
                // deals 7 to 13.
                hit.collider.gameObject.GetComponentInParent<JJEnemyController>().GetShot((int)(Attack * UnityEngine.Random.Range(0.7f, 1.3f)));
            }
            else if (hit.collider.CompareTag("gound"))
            {
                Instantiate(hitGroundEffectPrefab, hit.point, hitGroundEffectPrefab.transform.rotation);
            }
            else if (hit.collider.CompareTag("Bucket"))
            {
                AudioPlayController.audioManager.PlayAudio(12);
                Instantiate(explodePrefab, hit.point, Quaternion.identity);
                Destroy(hit.collider.gameObject);
            }
            else if (hit.collider.CompareTag("Box"))
            {
                PlayerController.m_PlayerController.BoxGetShooted(hit.collider.gameObject, hit.point);
            }
        }
        return true;
    }
}
