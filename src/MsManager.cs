/*
 * Drives the player: health, hit feedback, weapons and travel between regions. It registers itself
 * as msManager in Start, equips the first gun and sets up the heal and gun-switch skills on the
 * shared UI view. Each frame Update polls travel started by MsCreatMonster through MoveTo, maps
 * the crosshair into the UI camera, switches back from the big gun after its timer and fires while
 * the left mouse button is held. Monster attacks arrive through Hitby, which lowers HP, shows
 * feedback and raises OnDie at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class MsManager : MonoBehaviour
{
    public int curHP = 1000;
    public int maxHP = 1000;

    public GameObject HurtPic;
    public GameObject DeathPs;

    //用于记录当前状态-大枪还是小枪
    public GUN_TYPE gun_type;
    public Transform CrossPoint;
    public Transform myUIPoint;
    private Transform target;
    private Vector3 pos;
    private Vector3 pos1;
    private Camera uCamera;
    public Transform shootPos;
    public float attackIntervalTime = 1f;
    public int demage = 20;
    public float ChangeGunCDTime = 8f;
    public float gunSkillTime = 5f;

    private GameObject hitMonsterEffcet;
    private GameObject hitMonsterEffcet2;
    public LayerMask layerList;

    public float attackTimer = 0f;
    public float ChangeGunCDTimer = 0f;
    public float gunSkillTimer;

    public event System.Action OnDie;

    public static MsManager msManager;
    private TweenAlpha hitHpShow;
    private TweenAlpha hitHpShow1;
    private TweenAlpha hitHpShow2;
    private TweenAlpha hitHpShow3;

    public Texture2D[] breakTexList;

    [SerializeField]
    private RadarView m_RadarView;

    public bool isSecondGun = false;

    private UnityEngine.AI.NavMeshAgent navMeshAgent;
    private bool isMove = false;

    private System.Action onReach;

    void Awake() {
        // The agent lives on the parent, so travel moves the parent and this object with it.
        navMeshAgent = transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 30;
        msManager = this;

        // hpDemage3 is looked up only if present; the other overlays and uCamera are found
        // unconditionally.
        if(GameObject.Find("hpDemage3")) {
            hitHpShow3 = GameObject.Find("hpDemage3").GetComponent<TweenAlpha>();
        }

        hitHpShow2 = GameObject.Find("hpDemage2").GetComponent<TweenAlpha>();
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        uCamera = GameObject.Find("uCamera").GetComponent<Camera>();

        UISceneCommonView.Instance.AddHPSkill_Init(30);
        UISceneCommonView.Instance.SwitchGunSkill_Init(ChangeGunCDTime);
        UISceneCommonView.Instance.SwitchGunSkill_BeginCD();

        //初始化上枪
        m_Guns[m_CurrGunIndex].TakeOn(null);
    }

    void Update()
    {
        MoveOnUpdate();

        // 这个是准心位置向当前摄像机投影成一条线段
        pos = Camera.main.WorldToScreenPoint(CrossPoint.position);
        // The crosshair's screen point from the main camera becomes a world point of the UI camera
        // with z flattened to 0, so the UI marker follows the 3D crosshair.
        pos1 = uCamera.ScreenToWorldPoint(pos);
        pos1.z = 0;
        myUIPoint.position = pos1;

        // While the big gun is out this timer runs; after ChangeGunCDTime + 1 seconds (9 s with
        // the default 8) ChangeGun swaps back, and isSecondGun stops the counting meanwhile.
        if (gun_type == GUN_TYPE.biggun && !isSecondGun) {
            ChangeGunCDTimer += Time.deltaTime;
            if (ChangeGunCDTimer > ChangeGunCDTime + 1) {
                isSecondGun = true;
                ChangeGun();
                ChangeGunCDTimer = 0;
            }

        }
            //射线检测
        if (Input.GetMouseButton(0)) {
            Attack();
        }
    }


    public void MoveTo(Vector3 pos, Action onReach) {
        this.onReach = onReach;
        isMove = true;
        navMeshAgent.SetDestination(pos);
    }

    private void MoveOnUpdate() {
        // Arrival needs a computed path, being within stopping distance, and either no path or
        // zero speed; isMove is cleared before the callback so it fires once per MoveTo.
        if (isMove && !navMeshAgent.pathPending) {
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance) {
                if (!navMeshAgent.hasPath || navMeshAgent.velocity.sqrMagnitude == 0f) {
                    isMove = false;
                    if (onReach != null) {
                        onReach();
                    }
                }
            }
        }
    }

    //射击状态
    public void Attack()
    {
        if (curHP <= 0) {
            return;
        }

        m_Guns[m_CurrGunIndex].Shoot();
    }

    IEnumerator EnabledHurtPic(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }

    public void Hitby(int _demage,int _hitID,Transform obj=null)
    {
        
        // A dead player takes no further damage or feedback.
        if (curHP <= 0) {
            return;
        }
        Vector3 toObj = obj.position - transform.position;
        float angle1 = Vector3.Angle(transform.forward, toObj);
        // The sign of the cross product's y tells which side of forward the attacker is on; the
        // marker is rotated by 360 - angle1 on one side and by angle1 on the other.
        float value = Vector3.Cross(transform.forward, toObj).y;

        if (value <= 0) {
            print(angle1);
            HurtPic.transform.eulerAngles = new Vector3(0, 0, 360 - angle1);
            // The activeSelf check keeps one hide coroutine running per display; EnabledHurtPic
            // hides the marker 0.2 s later.
            if (HurtPic.activeSelf == false) {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("右边");
        }
        else {
            print(360 - angle1);
            HurtPic.transform.eulerAngles = new Vector3(0, 0, angle1);
            if (HurtPic.activeSelf == false) {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("左边");
        }

        ReciveBluetooth.Instance.Hit();
        curHP -= _demage;
        UpdateHP();
        // Random.Range(0, 10) returns 0 to 9, so 8 and 9 give a 20% chance of the extra sound and
        // shake.
        int _value = Random.Range(0, 10);
        if (_value > 7 && !MsCreatMonster.msCreatMonster.IsMoving)  {
            
            AudioPlayController.audioManager.PlayAudio(0);
            iTween.ShakePosition(gameObject, Vector3.up, 1);
        }
        
        // Hit ID 0 (bullets) and 2 (melee default) show hpDemage1 with a random crack texture, 1
        // shows hpDemage2, other values hpDemage3; hpDemage always replays.
        if (_hitID ==0) {
            int id = Random.Range(0, breakTexList.Length);
            hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[id];
            hitHpShow1.ResetToBeginning();
            hitHpShow1.enabled = true;
            AudioPlayController.audioManager.PlayAudio(0);
        }
        else if(_hitID==1) {
            hitHpShow2.ResetToBeginning();
            hitHpShow2.enabled = true;
            AudioPlayController.audioManager.PlayAudio(0);
        }
        else if (_hitID == 2) {

            int id = Random.Range(0, breakTexList.Length);
            hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[id];
            hitHpShow1.ResetToBeginning();
            hitHpShow1.enabled = true;
            AudioPlayController.audioManager.PlayAudio(0);
        }
        else {
            hitHpShow3.ResetToBeginning();
            hitHpShow3.enabled = true;
        }
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;

        if (curHP <= 0) {
            if (OnDie != null) {
                OnDie();
            }
        }
    }

    public enum GUN_TYPE
    {
        smallgun,
        biggun
    }

    [SerializeField]
    private GunBase[] m_Guns;
    private int m_CurrGunIndex;

    public void Record()
    {
        if (m_Guns[m_CurrGunIndex].CurrBullet == m_Guns[m_CurrGunIndex].MaxBullet) {
            return;
        }

        // The ammo bar refreshes in the Reload callback, while the sound and the recordNum count
        // happen as soon as Reload accepts; a full magazine skips all of this.
        bool isSuccess = m_Guns[m_CurrGunIndex].Reload(() => {
            UpdateAmmo();
        });

        if (isSuccess) {
            AudioPlayController.audioManager.PlayAudio(2);
            MsCreatMonster.msCreatMonster.recordNum++;
        }
    }

    /// <summary>
    /// 回血
    /// </summary>
    public void ReHP()
    {
        // Heals only when the UI heal skill starts its cooldown, adding 10% of maxHP and clamping:
        // at 950 of 1000, 950 + 100 = 1050 becomes 1000.
        if(UISceneCommonView.Instance.AddHPSkill_BeginCD()) {
            MsCreatMonster.msCreatMonster.hpNum ++;
            curHP += (int)(maxHP * 0.1f);
            //小于maxHP的是curHP
            curHP = curHP > maxHP ? maxHP : curHP;
            UpdateHP();
        }
    }

    //切换枪
    public void ChangeGun() {
        // Refused while the switch skill is cooling down.
        if(!UISceneCommonView.Instance.SwitchGunSkill_BeginCD()) {
            return;
        }

        if (gun_type == GUN_TYPE.smallgun) { //小枪
            attackTimer = 0;
            isSecondGun = false;
            MsZXController.zxController.ChangeGun(1);
            gun_type = GUN_TYPE.biggun;
            // The gun index changes only in TakeOff's callback, so the new gun is taken on and the
            // ammo bar updated after the old one is put away.
            m_Guns[m_CurrGunIndex].TakeOff(() => {
                m_CurrGunIndex = 1;
                m_Guns[m_CurrGunIndex].TakeOn(null);

                UpdateAmmo();
            });
        }
        else {
            attackTimer = 0;
            ChangeGunCDTimer = 0;
            MsZXController.zxController.ChangeGun(0);
            gun_type = GUN_TYPE.smallgun;
            m_Guns[m_CurrGunIndex].TakeOff(() => {
                m_CurrGunIndex = 0;
                m_Guns[m_CurrGunIndex].TakeOn(null);

                UpdateAmmo();
            });
        }
    }

    private void UpdateAmmo() {
        // The float cast avoids integer division: 15 of 30 bullets gives 0.5.
        UISceneCommonView.Instance.BulletCount_Update((float)m_Guns[m_CurrGunIndex].CurrBullet / m_Guns[m_CurrGunIndex].MaxBullet);
    }

    private void UpdateHP() {
        // 250 of 1000 HP fills the bar to 0.25.
        UISceneCommonView.Instance.HPBar_Update((float)curHP / maxHP);
    }
}
