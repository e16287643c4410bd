/*
 * A spawned monster. Init sets its HP, damage, speed and movement animation. While isMove is set,
 * Update steers its NavMeshAgent toward the main camera, stops within 5 units and triggers one of
 * two attacks every 2 seconds. Attacks hurt the player through the child hitpoint collider, which
 * OpenAttack and CloseAttack toggle. Hitby lowers HP and on death reports to
 * HbController.RemoveTarget and plays a die trigger; Death then detaches the blood particles and
 * destroys the monster.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class HbMonsterController : MonoBehaviour
{
    Transform myTarget;
    UnityEngine.AI.NavMeshAgent ai;
    public string moveType;
    Animator anim;
    BoxCollider hitPoint;
    int curHP = 100;
    int maxHP = 100;
    public int demage = 10;
    float attackTimer = 0;
    float attackTime = 2;
    public bool isMove=false;
    BoxCollider boxCollider;

    Vector3 defaultBoxColliderCenter;
    Vector3 defaultBoxCollidersize;
    public GameObject hitMonsterFireEffcet;
    Coroutine beFireCoroutine;
    private void Awake()
    {
        hitPoint = transform.FindChild("hitpoint").GetComponent<BoxCollider>();
        boxCollider = GetComponent<BoxCollider>();
        anim = GetComponent<Animator>();
        ai = GetComponent<UnityEngine.AI.NavMeshAgent>();
        myTarget = Camera.main.transform;

        // The original collider shape is kept so that SetExitCrawlCollider can restore it after
        // SetCrawlCollider changes it.
        defaultBoxColliderCenter = boxCollider.center;
        defaultBoxCollidersize = boxCollider.size;

        // Registers the monster on the radar. Hitby removes it when the monster dies.
        UISceneCommonView.Instance.Radar_AddEnemy(transform);

        m_HUDHelper = transform.Find("HUDHelper");
    }
    void Start()
    {
        BloodPS = transform.FindChild("Blood").GetComponent<ParticleSystem>();
        BloodPS.Stop();
    }

    public void OpenAttack() {
        hitPoint.enabled = true;
    }
    public void CloseAttack()
    {
        hitPoint.enabled = false;
    }


    void StopMoveAinmation()
    {
        anim.SetBool(moveType, false);
    }


    void StartMoveAinmation()
    {
        anim.SetBool(moveType, true);
    }

    public void Init(string _moveType,int _hp,int _demage)
    {
        maxHP = _hp;
        curHP = maxHP;
        demage = _demage;
        moveType = _moveType;
        // Run sets speed 3 and shamble sets speed 2. Crawl and walk keep the agent's configured
        // speed.
        if (_moveType.Contains("run"))
        {
            ai.speed = 3;
        }else
    if (_moveType.Contains("shamble"))
        {
            ai.speed = 2;
        }
    }
    void GoWithTarget()
    {
        ai.SetDestination(myTarget.position);       
    }
    void Update()
    {
        // A dead or frozen monster has its agent disabled every frame, so it stays in place.
        if (curHP <= 0||!isMove)
        {
            ai.enabled = false;
            return;
        }
        if ( myTarget != null)
        {
            if (Vector3.Distance(transform.position, myTarget.position) < 5)
            {
                StopMoveAinmation();
                ai.enabled = false;
                attackTimer += Time.deltaTime;
                if (attackTimer >= attackTime)
                {
                    // The roll is 0 to 4: 3 or 4 gives attack1 (2 in 5), and 0 to 2 gives attack2
                    // with a sound (3 in 5).
                    int id = UnityEngine.Random.Range(0, 5);
                    if (id>2)
                    {
                        anim.SetTrigger("attack1");
                    }
                    else
                    {
                        AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.猪异形被怪物攻击);
                        anim.SetTrigger("attack2");
                    }
                    attackTimer = 0;
                }

            }
            else
            {
                ai.enabled = true;
                StartMoveAinmation();
                GoWithTarget();
                // Resetting here means that re-entering range waits a full 2 seconds before the
                // next attack.
                attackTimer = 0;
            }
        }
    }
    ParticleSystem BloodPS;
    Transform m_HUDHelper;

    /// <summary>
    /// Returns once HP is at or below 0, so RemoveTarget runs only once per monster. The HUD shows
    /// ten times the damage, so a 12 damage hit shows 120.
    /// </summary>
    public void Hitby(int _demage)
    {
        if ( curHP <= 0)
            return;
        int hitAnimId = UnityEngine.Random.Range(0, 10);
        print(curHP);
        AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.怪物受到伤害);
        curHP -= _demage;

        UISceneCommonView.Instance.NewHUDText_Reduce(_demage * 10, m_HUDHelper);


        if (curHP <= 0)
        {
            // Turning off both colliders stops further ray hits and attacks while the die
            // animation plays.
            GetComponent<BoxCollider>().enabled = false;
            hitPoint.enabled = false;
            HbController.Instance.RemoveTarget(this);
            if (moveType.Contains("crawl"))
                anim.SetTrigger("die1");
            else
                anim.SetTrigger("die2");

            UISceneCommonView.Instance.Radar_RemoveEnemy(transform);
        }
    }
    /// <summary>
    /// The blood system is unparented before the monster is destroyed so it keeps playing, and it
    /// is destroyed itself after 4 seconds.
    /// </summary>
    public void Death()
    {
        BloodPS.transform.SetParent(null);
        BloodPS.Play();
        Destroy(BloodPS.gameObject, 4f);
        Destroy(this.gameObject);
    }
    public void SetCrawlCollider()
    {
        boxCollider.center = new Vector3(0, 0.32f, -0.16f);
        boxCollider.size = new Vector3(1.02f, 0.8f, 1.93f);
    }
    public void SetExitCrawlCollider()
    {
        boxCollider.center = defaultBoxColliderCenter;
        boxCollider.size = defaultBoxCollidersize;
    }

    /// <summary>
    /// Restarts the 2 second fire effect, so repeated calls extend it instead of stacking
    /// coroutines.
    /// </summary>
    public void BeFire()
    {
        if(beFireCoroutine!=null)
        {
            hitMonsterFireEffcet.SetActive(false);
            StopCoroutine(beFireCoroutine);
            beFireCoroutine = null;
        }
        beFireCoroutine = StartCoroutine(BeFireCor());
    }

    IEnumerator BeFireCor()
    {
        hitMonsterFireEffcet.SetActive(true);
        yield return new WaitForSeconds(2);
        hitMonsterFireEffcet.SetActive(false);
        beFireCoroutine = null;
    }
}
