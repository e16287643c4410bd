/*
 * Moves a straight bullet forward at 180 units a second once Init gives it an attack, for 0.5 s
 * (about 90 units). On hitting an npc it spawns an explosion, deals the attack scaled by a random
 * 0.7 to 1.3, calls the optional hit callback and destroys itself.
 */
using System;
using UnityEngine;

public class TK_BulletCtrl : MonoBehaviour
{
    /// <summary>
    /// -1 marks a bullet that has not been through Init yet, and Update keeps it still until then.
    /// </summary>
    int attack = -1;
    System.Action<NpcCtrl> onHitNPC;
    GameObject hitEffect;
    void Awake()
    {
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Space, PrefabType.Effect, "effect_lightExplode", prefab =>
        {
            hitEffect = prefab;
        });
    }

    void Update()
    {
        if (attack == -1)
        {
            return;
        }
        transform.Translate(Vector3.forward * 180f * Time.deltaTime);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("npc"))
        {
            Instantiate(hitEffect, other.contacts[0].point, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f)));
            NpcCtrl ctrl = other.gameObject.GetComponent<NpcCtrl>();
            ctrl.Hurt((int)(attack * UnityEngine.Random.Range(0.7f, 1.3f)));
            if (onHitNPC != null)
            {
                onHitNPC(ctrl);
            }
            Destroy(gameObject);
        }
    }

    public void Init(int attack, System.Action<NpcCtrl> onHitNPC)
    {
        this.attack = attack;
        this.onHitNPC = onHitNPC;
        Destroy(gameObject, 0.5f);
    }
}
