/*
 * Defends one spot. Monster-tagged colliders entering the trigger join the Monster list, and the
 * tower targets the first entry. While IsAttack and the manager's IsCatch flag are set, Attack
 * runs once the timer passes 1 s. TowerID 1 fires a bullet when IsBowOpen is set, TowerID 2
 * strikes with lightning and subtracts HP directly when IsElectricOpen is set, and TowerID 3 fires
 * a bullet when IsFireOpen is set. Destroyed monsters compare equal to null, and Update drops one
 * such head entry per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerAttack : MonoBehaviour
{
    public GameObject Bullet;
    public Transform Fire;
    [SerializeField]
    float Timer;
    public bool IsAttack;
    public int TowerID;
    public List<GameObject> Monster = new List<GameObject>();
    //闪电
    public GameObject Electric;
    public bool IsDie;
    //塔的血量
    int Hp;
    public bool OpenTower;
    public Transform shuijing;
    private void Update()
    {
        if (DefensiveTowerGameManager.us.IsCatch == false)
            return;
        if (IsAttack)
        {
            Timer += Time.deltaTime;
            // Resetting to 0 instead of subtracting 1 drops the overshoot, so shots land slightly
            // more than 1 s apart.
            if (Timer > 1)
            {
                Attack();
                Timer = 0;
            }
        }
        //怪物列表不为空
        if(Monster.Count > 0)
        {
            //怪物不为null
            if(Monster[0] != null)
            {
                // Re-raises IsAttack every frame while a live monster heads the list, which undoes
                // the reset done by RemoveTarget and OnTriggerExit when other monsters remain.
                IsAttack = true;
            }
            else
            {
                Monster.Remove(Monster[0]);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Monster")
        {
            Monster.Add(other.gameObject);
            IsAttack = true;
        }
    }
    /// <summary>
    /// 删除列表中的对象
    /// </summary>
    public void RemoveTarget(GameObject obj)
    {
        if (TowerID == 2)
        {
            // The lightning tower points its effect back at shuijing when a target is removed.
            Electric.GetComponent<UVChangLightning>().SetTarget(shuijing);
        }
        Monster.Remove(obj);
        IsAttack = false;
    }

    private void OnTriggerExit(Collider other)
    {
        // Any leaving monster clears IsAttack, even if others are still listed, and Update
        // restores it the next frame.
        if (other.gameObject.tag == "Monster" && Monster.Count > 0)
        {
            Monster.Remove(other.gameObject);
            IsAttack = false;
        }
    }
    void Attack()
    {
        print("sdas111");
        switch (TowerID)
        {
            case 1:
                if (DefensiveTowerGameManager.us.IsBowOpen && Monster.Count > 0 && Monster[0] != null)
                {
                    GameObject bullet = Instantiate(Bullet, Fire.position, transform.rotation);
                    bullet.GetComponent<Bullet>().SetTarget(Monster[0].transform);
                }
                break;
            case 2:
                if (DefensiveTowerGameManager.us.IsElectricOpen && Monster.Count > 0 && Monster[0] != null)
                {
                    DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[6]);
                    print("dasdadas");
                    Electric.GetComponent<UVChangLightning>().SetTarget(Monster[0].transform);
                    // Damage is 20 times 0.7..1.3, truncated to 14..26. For example, a roll of 1.1
                    // gives 22, which SetMonsterHP then displays as 220.
                    float num = Monster[0].GetComponent<Moveing>().MonsterHP - (int)(20 * Random.Range(0.7f, 1.3f));
                    Monster[0].GetComponent<Moveing>().SetMonsterHP(num);
                }
                break;
            case 3:
                if (DefensiveTowerGameManager.us.IsFireOpen && Monster.Count > 0)
                {
                    if (Monster[0] == null)
                    {
                        // Only the fire tower prunes a destroyed head inside Attack, and it fires
                        // nothing that tick.
                        Monster.Remove(Monster[0]);
                    }
                    else
                    {
                        GameObject bullet = Instantiate(Bullet, Fire.position, transform.rotation);
                        bullet.GetComponent<Bullet>().SetTarget(Monster[0].transform);
                    }
                }
                break;
        }
    }
}
