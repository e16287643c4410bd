/*
 * Player shot collider base: hitting an npc damages it and attaches one pooled burn effect per
 * monster, while hitting a Bucket explodes it.
 */
using System.Collections.Generic;
using UnityEngine;

//挂载在玩家子弹散发前的碰撞体
public abstract class MsPlayerHitpoint : MonoBehaviour
{
    public int demage = 10;

    protected abstract GameObject FireEffectPrefab { get; }

    private Dictionary<int, GameObject> m_MonsterFireDic = new Dictionary<int, GameObject>();

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("npc")) {
            var monster = other.GetComponent<MsMonster>();

            int monsterID = monster.gameObject.GetInstanceID();

            // A repeated hit returns the monster's earlier effect to the pool; the OnDie handler
            // that forgets the entry is added only on the first hit.
            if(m_MonsterFireDic.ContainsKey(monsterID)) {
                SingletonMono<TF_ObjectPoolMgr>.Instance.UnSpawn(m_MonsterFireDic[monsterID]);
            }
            else {
                monster.OnDie += ()=> {
                    m_MonsterFireDic.Remove(monsterID);
                };
            }

            var fireObj = SingletonMono<TF_ObjectPoolMgr>.Instance.Spawn(FireEffectPrefab, monster.transform.position, Quaternion.identity, null);
            fireObj.GetComponent<MonsterFire>().Init(monster.transform);
            m_MonsterFireDic[monsterID] = fireObj;
            // Damage is scaled by 0.7 to 1.3, so a base of 10 yields about 7 to 13 before the int
            // cast truncates it.
            monster.Hitby((int)(demage * UnityEngine.Random.Range(0.7f, 1.3f)));

            
        }
        else if(other.CompareTag("Bucket")) {
            other.GetComponent<MS_Bucket>().Explode();
        }
    }
}
