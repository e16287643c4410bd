/*
 * Moves a homing bullet at 80 units a second, turning toward its target each frame and flying
 * straight once the target is null or destroyed. It lives 5 s (up to 400 units), and on hitting an
 * npc it explodes, deals the attack scaled by a random 0.7 to 1.3, then destroys itself.
 */
using System;
using UnityEngine;

public class TK_FollowBulletCtrl : MonoBehaviour
{
    Transform target;
    int attack;
    System.Action<NpcCtrl> onHitNPC;
    float speed = 80f;
    float lifeTime = 5f;
    GameObject hitEffect;
    void Awake()
    {
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Space, PrefabType.Effect, "effect_starExplode", prefab =>
        {
            hitEffect = prefab;
        });
    }

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target.position);
        }
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("npc"))
        {
            NpcCtrl ctrl = other.gameObject.GetComponent<NpcCtrl>();
            Instantiate(hitEffect, other.contacts[0].point, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f)));
            ctrl.Hurt((int)(attack * UnityEngine.Random.Range(0.7f, 1.3f)));
            if (onHitNPC != null && ctrl!=null)
            {
                onHitNPC(ctrl);
            }
            Destroy(gameObject);
        }
    }

    public void Init(Transform target, int attack,Action<NpcCtrl> onHitNPC = null)
    {
        this.onHitNPC = onHitNPC;
        this.target = target;
        this.attack = attack;
        Destroy(gameObject, lifeTime);
    }
}
