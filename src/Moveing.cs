/*
 * Drives one tower-defence monster. While the manager's IsCatch flag is set, its NavMeshAgent
 * heads for the exit position each frame. When its trigger meets the tower tag chosen by id, it
 * stops navigating, turns into a NavMeshObstacle, faces the exit and starts one of four timers
 * that fire the "Attack" animator trigger every 3 or 4 seconds. Health changes go through
 * SetMonsterHP, which shows a damage number when HP drops. When HP reaches zero, Update runs a
 * single death pass: it removes the monster from the manager's lists, advances the wave if it was
 * the last monster, and plays the death animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Moveing : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until the first SetMonsterHP call, and Update treats 0 or less as death, so it has
    /// to be set before IsCatch lets Update run.
    /// </summary>
    public float MonsterHP { get; private set; }

    public void SetMonsterHP(float monsterHp) {
        // A damage number appears only when the monster is alive and the value drops, so the first
        // call from 0 and any increase stay silent. For example, going from 100 to 80.5 gives
        // hurtValue 19 and displays 190.
        if (MonsterHP > 0 && monsterHp < MonsterHP) {
            Debug.Log("扣血");
            var hurtValue = (int)(MonsterHP - monsterHp);
            Debug.Log("m_HUDHelper = " + m_HUDHelper);
            UISceneCommonView.Instance.NewHUDText_Reduce(hurtValue * 10,m_HUDHelper);
        }

        MonsterHP = monsterHp;
    }

    /// <summary>
    /// 設置怪物攻擊力
    /// </summary>
    /// <param name="_monsterAttack"></param>
    public void SetmonsterAttack(float _monsterAttack) {
        this._monsterAttack = _monsterAttack;
    }

    /// <summary>
    /// 設置怪物位置
    /// </summary>
    /// <param name="Monsterpostion">位置.</param>
    public void SetMonsterPos(Transform Monsterpostion) {
        target = Monsterpostion;
    }
    

    /// <summary>
    /// This name is passed to ResourcesMgr in Awake, and while it is empty AttackPrefab stays null.
    /// </summary>
    [SerializeField]
    private string attackPrefabName;
    private GameObject AttackPrefab;

    public NavMeshAgent _MonsterPos;

    /// <summary>
    /// Selects which tower tag stops the monster and which attack timer runs: ids 1 and 4 react to
    /// HeadquartersTower, and ids 2 and 3 react to InHeadTower.
    /// </summary>
    public int id;
    //近战怪 动画
    public Animator ShortMonster;
    //攻击伤害
    public float _monsterAttack;
    public int _monsterDefence;//怪物防御
    public Transform AttakPos;
    float Timer;
    /// <summary>
    /// 被攻击方
    /// </summary>
    public Transform Attacked;

    /// <summary>
    /// These flags are raised only in OnTriggerEnter, and each one drives its own timer in Update.
    /// </summary>
    bool ShortAttack;
    Transform target;
    bool RemoteAttack;
    bool ShortAttack1;
    bool BigBossAttack;
    //近战怪攻击倒计时
    float ShortTimer;
    float ShortTimer1;
    float BigBossTimer;
    Rigidbody rigi;
    GameObject FireArrow;

    bool isDeath;

    private GameObject effAim;

    [SerializeField]
    private string effAimName;

    private Transform m_HUDHelper;


    void Awake() {
        // The HUDHelper child is the anchor for the damage text, and Transform.Find returns null
        // when no such child exists.
        m_HUDHelper = this.transform.Find("HUDHelper");
         //加载子弹
         if(!string.IsNullOrEmpty(attackPrefabName))
            Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.ItemPrefab, attackPrefabName, (prefab) =>
            {
                // The prefab fields are assigned only when ResourcesMgr invokes these callbacks,
                // so they stay null until then.
                AttackPrefab = prefab;
            });

        if (!string.IsNullOrEmpty(effAimName))
            Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.Effect, effAimName, (prefab) =>
            {
                effAim = prefab;
            });

        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.Effect, "FireArrow", (prefab) =>
        {
            FireArrow = prefab;
        });
    }
    void Start()
    {
        ShortMonster = GetComponent<Animator>();
        rigi = gameObject.GetComponent<Rigidbody>();
        _MonsterPos = GetComponent<NavMeshAgent>();
        print(DefensiveTowerGameManager.us._ExitPos.position);
    }

    void Update()
    {
        // All behaviour, including movement and death handling, pauses while the manager's IsCatch
        // flag is false.
        if (DefensiveTowerGameManager.us.IsCatch == false)
            return;
        if (_MonsterPos.enabled)
        {
            // Re-issues the exit as the destination every frame while the agent is enabled;
            // attacking and dead monsters have the agent disabled.
            _MonsterPos.SetDestination(DefensiveTowerGameManager.us._ExitPos.position);
        }

        if (MonsterHP <= 0 && !isDeath)
        {
            // Clamps negative HP to zero, and isDeath ensures this block runs only once.
            MonsterHP = 0;
            DefensiveTowerGameManager.us.RemoveTargetFormTaList(this.gameObject);
            // Remove returns true only if this monster was still listed, so the wave advances
            // once, on the removal that empties the list.
            if (DefensiveTowerGameManager.us.MonsterClone.Remove(this.gameObject) && DefensiveTowerGameManager.us.MonsterClone.Count <= 0)
            {
                DefensiveTowerGameManager.us.WaveNum++;
                DefensiveTowerGameManager.us.WaveAdd = true;
            }
            GetComponent<Collider>().enabled = false;
            ShortMonster.SetTrigger("Die");
            DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[15]);
            isDeath = true;
            _MonsterPos.enabled = false;
        }
        if (isDeath)
            return;
        if (RemoteAttack)
        {
            // Timers add scaled time and reset after firing. The ranged and boss timers trigger
            // Attack after more than 4 s, and the two short-range timers after more than 3 s.
            Timer += Time.deltaTime;
            if (Timer > 4)
            {
                DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                Timer = 0;
            }
        }
        if (ShortAttack)
        {
            ShortTimer += Time.deltaTime;
            if (ShortTimer > 3)
            {
                DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                ShortTimer = 0;
            }
        }
        if (ShortAttack1)
        {
            ShortTimer1 += Time.deltaTime;
            if (ShortTimer1 > 3)
            {
                DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                ShortTimer1 = 0;
            }
        }
        if (BigBossAttack)
        {
            BigBossTimer += Time.deltaTime;
            if (BigBossTimer > 4)
            {
                DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[13]);
                ShortMonster.SetTrigger("Attack");
                BigBossTimer = 0;
            }
        }

    }
    void OnTriggerEnter(Collider other)
    {
        // The case bodies differ only in the tag they wait for and the flag they raise.
        switch (id)
        {
            case 1:
                if (other.gameObject.tag == "HeadquartersTower")
                {
                    // Disabling the agent and adding a NavMeshObstacle parks the monster as an
                    // obstacle for other agents.
                    _MonsterPos.enabled = false;
                    this.gameObject.AddComponent<NavMeshObstacle>();
                    // Uses the monster's own height for the target, so LookAt turns it only around
                    // the vertical axis.
                    Vector3 lookTarget = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);
                    this.gameObject.transform.LookAt(lookTarget);
                    ShortMonster.SetBool("Idle",true);
                    RemoteAttack = true;
                }
                break;
            case 2:
                if (other.gameObject.tag == "InHeadTower")
                {
                    _MonsterPos.enabled = false;
                    this.gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 lookTarget = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);
                    this.gameObject.transform.LookAt(lookTarget);
                    ShortMonster.SetBool("Idle",true);
                    ShortAttack = true;
                }
                break;
            case 3:
                if (other.gameObject.tag == "InHeadTower")
                {
                    _MonsterPos.enabled = false;
                    this.gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 lookTarget = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);
                    this.gameObject.transform.LookAt(lookTarget);
                    ShortMonster.SetBool("Idle",true);
                    ShortAttack1 = true;
                }
                break;
            case 4:
                if (other.gameObject.tag == "HeadquartersTower")
                {
                    _MonsterPos.enabled = false;
                    this.gameObject.AddComponent<NavMeshObstacle>();
                    Vector3 lookTarget = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);
                    this.gameObject.transform.LookAt(lookTarget);
                    ShortMonster.SetBool("Idle",true);
                    BigBossAttack = true;
                }
                break;
        }

        // Any monster loses 50 HP from each FireArrow it touches, whatever its id, and the arrow
        // is destroyed.
        if (other.gameObject.tag == "FireArrow") {
            SetMonsterHP(MonsterHP - 50f);
            Destroy(other.gameObject);
        }
    }


    /// <summary>
    /// 远程怪物攻击
    /// </summary>
    public void LongAttack()
    {
        // Needs AttackPrefab and effAim, both loaded in Awake, and the spawned prefab must carry a
        // Bullet component.
        GameObject bullet = Instantiate(AttackPrefab, AttakPos.position, AttakPos.rotation);
        bullet.GetComponent<Bullet>().SetTarget(DefensiveTowerGameManager.us._ExitPos);


        
       GameObject eff = Instantiate(effAim, DefensiveTowerGameManager.us._ExitPos.position, Quaternion.identity);
        eff.transform.SetParent(DefensiveTowerGameManager.us._ExitPos);

        // The bullet and the aim effect are parented to the exit transform, and the effect is
        // destroyed after 2 s.
        bullet.transform.SetParent(DefensiveTowerGameManager.us._ExitPos);
        print("sdasdsa");
        Destroy(eff, 2);
    }

    /// <summary>
    /// 怪物死亡
    /// </summary>
    public void DieDown()
    {
        // The complement of FreezePositionY sets every other constraint bit, which freezes all
        // axes except vertical position so the body can only move up or down before removal 3 s
        // later.
        rigi.constraints = ~RigidbodyConstraints.FreezePositionY;
        DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[1]);
        Destroy(gameObject, 3);
    }

    /// <summary>
    /// 怪物攻击英雄和防御塔
    /// </summary>
    public void Fs1Attack()
    {

        DefensiveTowerGameManager.us.BeHit(_monsterAttack, true);
    }

    /// <summary>
    /// 闭眼
    /// </summary>
    public void CloseEyes()
    {
    }
}
