/*
 * Controls one enemy from spawn to removal. Start targets the object named mine, sends the
 * NavMeshAgent toward it and adds the enemy to the radar. Update chases until within
 * attackDistance, then halts, faces the target and fires the attack trigger each interval; the
 * attack animation calls NearAttack, FarAttack or FireAttack, which arm the MsMonsterHitpoint
 * collider or launch a bullet. Hitby lowers HP and on death notifies MsCreatMonster, raises OnDie
 * and lets the next Update remove the object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MsMonster : MonoBehaviour
{
    //怪兽预设
    public MONSTER_TYPE monsterType;
    //定义攻击伤害
    public int myDemage;
    public int curHP;
    public float attackTimeInterval = 1;
    public float attackDistance = 50;

    MsMonsterBullet msBullet;
    //主角的位置
    Transform myTarget;
    Animator anim;
    //间距计时器
    private float attackTimer = 0;
    private float deathTimer = 0;
    private MsMonsterHitpoint myHitpoint;
    public Transform shootPos;

    public event System.Action OnDie;
    private bool isDeath = false;
    public ParticleSystem fire;
    //魔兽攻击音效
    public int audioID_attack;
    //魔兽死亡音效
    public int audioID_die;

    private NavMeshAgent navMeshAgent;
    private Coroutine beFireCoroutine;
    //怪物被烧的特效
    [SerializeField]
    private GameObject hitMonsterFireEffcet;

    public enum MONSTER_TYPE
    {
        near,
        far
    }

    private Transform m_HUDHelper;
    private ParticleSystem BloodPS;
    void Awake() {
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Only ranged monsters load the bullet prefab that FarAttack instantiates.
        if (monsterType == MONSTER_TYPE.far) {
            ResourcesMgr.Instance.LoadPrefab(GameType.Warmonster, PrefabType.ItemPrefab, "monsterBullet", (prefab) => {
                msBullet = prefab.GetComponent<MsMonsterBullet>();
            });
        }
        m_HUDHelper = this.transform.Find("HUDHelper");
    }

    void Start()
    {
        // The blood child is looked up only in the zombie game type, the only case where Hitby
        // uses it.
        if(ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.丧尸) {
            BloodPS = this.transform.FindChild("Blood").GetComponent<ParticleSystem>();
        }
        //找到自己身上神圣的对象
        myHitpoint = GetComponentInChildren<MsMonsterHitpoint>();
        //找到僵尸动画
        anim = GetComponent<Animator>();
        //找到僵尸走向的目标
        myTarget = GameObject.Find("mine").transform;

        navMeshAgent.SetDestination(myTarget.position);

        UISceneCommonView.Instance.Radar_AddEnemy(transform);
    }

    void Update()
    {
        // In the zombie game type the body is removed at once, elsewhere after 2 s, leaving time
        // for the death animation.
        if (isDeath) {
            navMeshAgent.enabled = false;
            
            //消除
            if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.丧尸) {
                Destroy(gameObject);
            }
            else {
                Destroy(gameObject, 2f);
            }
            return;
        }
        //发射功能

        if (Vector3.Distance(transform.position, myTarget.position) < attackDistance) {
            Vector3 _pos = new Vector3(myTarget.position.x, transform.position.y, myTarget.position.z);
            iTween.LookUpdate(gameObject, _pos, 5);
            anim.SetBool("isWalk", false);
            navMeshAgent.enabled = false;
            // The first attack comes one interval after entering range, 1 s with the default, then
            // repeats every interval.
            attackTimer += Time.deltaTime;
            if (attackTimer > attackTimeInterval) {
                anim.SetTrigger("isAttack");
                attackTimer = 0;
            }
        }
        else {
            if (!navMeshAgent.enabled) {
                navMeshAgent.enabled = true;
            }
            // Chasing resumes only once the Attack state has ended, so an attack in progress plays
            // out.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack")) {
                anim.SetBool("isWalk", true);
                navMeshAgent.SetDestination(myTarget.position);
            }
        }
    }

    //被子弹击中
    public void Hitby(int damage)
    {
        // Once dead, further hits only switch off the obstacle and collider.
        if (isDeath) {
            GetComponent<NavMeshObstacle>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            return;
        }
        AudioPlayController.audioManager.PlayAudio(17);

        curHP -= damage;

        // The floating number shows ten times the damage: 12 damage displays 120.
        UISceneCommonView.Instance.NewHUDText_Reduce(damage * 10, m_HUDHelper, null);

        if (curHP <= 0) {
            UISceneCommonView.Instance.Radar_RemoveEnemy(transform);

            //播放死亡音效
            if (fire != null) {
                fire.Stop();
            }
            AudioPlayController.audioManager.PlayAudio(audioID_die);
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<NavMeshObstacle>().enabled = false;
            // CheckGameOver runs before isDeath is set, and later hits return early, so it runs
            // once per monster.
            MsCreatMonster.msCreatMonster.CheckGameOver();
            isDeath = true;
            anim.SetTrigger("isDie");
            if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.丧尸) {
                // The blood effect is detached first so it keeps playing after the body is
                // destroyed.
                BloodPS.transform.SetParent(null);
                BloodPS.Play();
            }
            if (OnDie != null) {
                OnDie();
            }
        }
    }


    public void BeFire() {
        // A new burn restarts the 2 s effect; stopping the old coroutine keeps its timer from
        // hiding the new one early.
        if(beFireCoroutine != null) {
            hitMonsterFireEffcet.SetActive(false);
            StopCoroutine(beFireCoroutine);
            beFireCoroutine = null;
        }
        beFireCoroutine = StartCoroutine(BeFireCor());
    }

    IEnumerator BeFireCor() {
        hitMonsterFireEffcet.SetActive(true);

        yield return new WaitForSeconds(2);
        hitMonsterFireEffcet.SetActive(false);
        beFireCoroutine = null;
    }

    public void Death() {
    }

    //包含于游戏动画
    public void NearAttack()
    {
        // NearAttack and NearAttack_reset open and close the damage window, enabling the hitbox
        // collider with this monster's damage in between.
        AudioPlayController.audioManager.PlayAudio(audioID_attack);
        myHitpoint.demage = myDemage;
        myHitpoint.GetComponent<BoxCollider>().enabled = true;
    }
    public void NearAttack_reset()
    {
        myHitpoint.GetComponent<BoxCollider>().enabled = false;

    }

    //包含与游戏动画
    public void FarAttack()
    {
        // The bullet is aimed at where the target stands when fired and carries this monster's
        // damage.
        MsMonsterBullet monsterBullet = Instantiate(msBullet, shootPos.position, Quaternion.identity);
        monsterBullet.transform.LookAt(myTarget.position);
        monsterBullet.demage = myDemage;
    }

    public void FireAttack() {
        myHitpoint.demage = myDemage;
        myHitpoint.GetComponent<BoxCollider>().enabled = true;
        fire.Stop();
        fire.Play();
    }

    public void FireAttack1() {
        myHitpoint.GetComponent<BoxCollider>().enabled = false;
        fire.Stop();
    }
}
