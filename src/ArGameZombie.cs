/*
 * Runs a shooting round against spawned tanks. Awake loads the tank, effect and bullet prefabs
 * through ResourcesMgr callbacks and publishes this instance as the static Player. Start sets up
 * the UI counters and skill cooldowns. Each frame, Update drives spawning, both weapons and mouse
 * input. The small gun fires projectile prefabs from Shoot, and the big gun raycasts through
 * Shoot1 every 0.2 seconds behind a laser line. Hits come in through Hitby and kills through
 * ZombieDie, and both feed the score and HP bar shown by UISceneCommonView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 对攻
/// </summary>
public class ArGameZombie : MonoBehaviour
{
    #region 变量
    private float attackTime1 = 1.5f;
    public float attackTime = 1f;
    /// <summary>
    /// Spawn points are used in rotation by CreatZombie, and each one must carry a PositionManager,
    /// which is passed to the new tank's Init.
    /// </summary>
    public List<Transform> CreatZombiePosition = new List<Transform>();//生成僵尸的位置点
    /// <summary>
    /// Holds the live tanks: CreatZombie adds to it, ZombieDie removes from it, and Update only
    /// spawns while two or fewer remain.
    /// </summary>
    public List<ZombieMove> TempZombie = new List<ZombieMove>();
    public GameObject HurtPic;
    public ParticleSystem TankAttackSmoke;
    public Animator TankAttackAnim;

    [HideInInspector]
    public GameObject DeathEff;
    [HideInInspector]
    public GameObject TankBullet;
    [HideInInspector]
    public GameObject AttackEff;
    [HideInInspector]
    public GameObject UnderEff;

    /// <summary>
    /// Five slots, filled by the load callbacks in Awake from the prefabs named tank1 to tank5.
    /// </summary>
    private ZombieMove[] m_TankPrefabs;
    public bool CollideredPlayer = false;//是不是和敌人相机撞
    /// <summary>
    /// Set in Awake, and ZombieBullet reads it to find the aim point and to report hits on the
    /// player.
    /// </summary>
    public static ArGameZombie Player;//单例
    private float _Timer;
    private int LimitNumber;//每次生产的量
    private int curAmmo = 100;//当前总子弹数量
    private int maxAmmo = 100;//总子弹容量
    public int firstAmmo_cur = 100;
    public int secondAmmo_cur = 30;
    public int firstAmmo_max = 100;
    public int secondAmmo_max = 30;
    public Transform Fireposition;
    private GameObject _Bullet;
    public Transform BulletAim;
    private GameObject _enableBullet;

    public Transform _enableFireposition;
    /// <summary>
    /// HP runs up to 5000: ReHP caps it there, and UpdateHP divides by 5000 to get the bar
    /// fraction, so 2500 shows half.
    /// </summary>
    public float PlayerHp;
    public int KillZombienum = 0;
    public int _curBullet;
    private float NumberOutTimer;//换弹(上弹)的时间计数器
    public Transform Shootpos;
    public bool LostHp;
    public bool IsOver;

    private TweenAlpha hitHpShow;
    private TweenAlpha hitHpShow1;
    private TweenAlpha hitHpShow2;
    private TweenAlpha hitHpShow3;
    /// <summary>
    /// Hitby picks one of these textures at random, so the array must not be empty.
    /// </summary>
    public Texture2D[] breakTexList;//碎脸贴图
    private float attackTimer1 = 0f;
    public Slider ammoSlider;
    /// <summary>
    /// The small gun may fire only after this Time.time; Shoot moves it forward by m_ShootInterval
    /// on each shot, which allows at most ten shots a second.
    /// </summary>
    public float m_NextShootTime = 0;
    public const float m_ShootInterval = 0.1f;
    /// <summary>
    /// shootTX1 and shootTX2 are the LaserTargetHitEmit and LaserFiringEmit children found in
    /// Awake, and shootPos2 is where the beam end rests after a miss.
    /// </summary>
    private Transform shootTX1, shootTX2, shootPos2;

    public bool isShoot = false;
    private float attackTimer;
    /// <summary>
    /// Index of the next spawn point, cycling from 0 to CreatZombiePosition.Count - 1.
    /// </summary>
    private int zombiePositionIndex;
    private Vector3 screenPos;
    public Camera _Cam;
    public Transform AimPos;

    private int score = 0;              // 当前分数
    public float killNum = 0;           // 杀敌数
    public float hpNum = 0;             // 补血数
    public float recordNum = 0;         // 中弹数
    public float gameTime = 0;          // 用时
    
    public float ChangeGunCDTimer = 0;  // 切换枪械的CD
    public float ChangeGunCDTime = 8;   // 切换枪械的CD总时间
    public float gunSkillTimer = 0;      // “大炮”技能的计时
    public float gunSkillTime = 5;      // “大炮”技能的持续时间
    public GUN_TYPE gun_type;           // 枪的类型
    public enum GUN_TYPE
    {
        smallgun,
        biggun
    }
    /// <summary>
    /// Update sets this when the big gun's time runs out, and it keeps the laser off; ChangeGun
    /// clears it when the big gun is picked again.
    /// </summary>
    private bool isSecondGun = false;

    public Camera uCamera;
    public Transform myUIPoint;
    public LayerMask layerList;
    #endregion
    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 30;       //设置游戏的帧数为30帧
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        Player = this;
        shootTX1 = transform.FindChild("LaserTargetHitEmit").transform;
        shootTX2 = transform.FindChild("LaserFiringEmit").transform;
        shootPos2 = transform.FindChild("GameObject11").transform;
        #region 初始加载对象
        m_TankPrefabs = new ZombieMove[5];
        for (int i = 0; i < m_TankPrefabs.Length; i++)
        {
            Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.RolePrefab, string.Format("tank{0}", i + 1), (prefab) =>
            {
                m_TankPrefabs[i] = prefab.GetComponent<ZombieMove>();
            });
        }
        //爆炸后的贴图
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "Explosion", (prefab) =>
        {
            UnderEff = prefab;
        });
        //越位坦克爆炸前的士兵上放的贴图
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "TankAttack_eff", (prefab) =>
        {
            AttackEff = prefab;
        });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "Die", (prefab) =>
        {
            DeathEff = prefab;
        });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.ItemPrefab, "TankBullet", (prefab) =>
        {
            TankBullet = prefab;
        });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.ItemPrefab, "ZombieBullet", (prefab) =>
        {
            _Bullet = prefab;
        });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.ItemPrefab, "EnableBullet", (prefab) =>
        {
            _enableBullet = prefab;
        });
        #endregion
    }
    void OnGuideComplete()
    {
    }
    // Use this for initialization
    void Start()
    {
        TankAttackSmoke.Stop();
        _curBullet = 30;                    // 弹药数
        #region 初始化UI                    // 初始化UI显示
        UISceneCommonView.Instance.AddHPSkill_Init(30);
        // 教程
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
        // 杀敌数
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(30);
        // 换枪技能
        UISceneCommonView.Instance.SwitchGunSkill_Init(ChangeGunCDTime);
        UISceneCommonView.Instance.SwitchGunSkill_BeginCD();
        #endregion
    }
    int sleepNum = 0;
    void Update()
    {
        // Elapsed play time, from which UpdateScore subtracts ten points per whole second.
        gameTime += Time.deltaTime;

        #region 编辑器测试
        if (Input.GetKeyDown(KeyCode.D))
        {
            ChangeGun();
        }
        #endregion

        #region 创建僵尸
        if (TempZombie.Count <= 2)        // 如果僵尸数量为2或以下
        {
            CreatZombie();              // 创建僵尸
        }
        #endregion

        #region 关于武器
        // While the big gun is out, its time is counted here; after ChangeGunCDTime + 1 seconds (9
        // with the default 8), isSecondGun is flagged and ChangeGun is called to switch back.
        if (gun_type == GUN_TYPE.biggun && !isSecondGun)
        {
            ChangeGunCDTimer += Time.deltaTime;
            if (ChangeGunCDTimer > ChangeGunCDTime + 1f)
            {
                isSecondGun = true;
                ChangeGun();
                ChangeGunCDTimer = 0f;
            }
        }

        // Once that flag is set, the beam is forced off every frame, even with the button held,
        // until ChangeGun picks the big gun again.
        if (isSecondGun)
        {
            isShoot = false;
            GetComponentInChildren<LineRenderer>().enabled = false;
            shootTX1.gameObject.SetActive(false);
            shootTX2.gameObject.SetActive(false);
        }

        // 普通子弹射击
        if (isShoot && PlayerHp > 0)
        {
            shootTX1.gameObject.SetActive(true);
            shootTX2.gameObject.SetActive(true);
            GetComponentInChildren<LineRenderer>().enabled = true;
            // Endpoint 1 follows LaserFiringEmit, which Shoot1 moves onto the last hit point, so
            // the beam stays on the target between shots.
            GetComponentInChildren<LineRenderer>().SetPosition(0, transform.FindChild("LaserTargetHitEmit").transform.position);
            GetComponentInChildren<LineRenderer>().SetPosition(1, transform.FindChild("LaserFiringEmit").transform.position);
            // Raycast shots fire at most once every 0.2 seconds while the beam is on; attackTimer
            // grows below this block and ChangeGun resets it.
            if (attackTimer > 0.2f)
            {
                Shoot1();
                attackTimer = 0f;
            }
        }
        else
        {
            GetComponentInChildren<LineRenderer>().enabled = false;
            shootTX1.gameObject.SetActive(false);
            shootTX2.gameObject.SetActive(false);
        }

        attackTimer += Time.deltaTime;
        #endregion
        // Input is read after the weapon block, so an isShoot set here takes effect on the next
        // frame.
        if (Input.GetMouseButton(0))
        {
            if (gun_type == GUN_TYPE.smallgun)
            {
                Shoot();
            }
            else
            {
                isShoot = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isShoot = false;
        }
    }

    /// <summary>
    /// Hides the damage direction image 0.2 seconds after Hitby shows it; Hitby starts this only
    /// when the image was hidden, so repeated hits don't stack coroutines.
    /// </summary>
    private IEnumerator EnabledHurtPic(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }

    // 射击扣血
    public void Hitby(int _demage, Transform obj = null)
    {
        // Once HP is at or below zero, further hits are ignored, so Death runs only once from
        // here.
        if (PlayerHp <= 0)
            return;

        // angle is the unsigned angle, 0 to 180, between facing and the source. The sign of the cross
        // product's y picks which way the indicator image turns.
        Vector3 dir = obj.position - transform.position;
        float angle = Vector3.Angle(transform.forward, dir);
        float side = Vector3.Cross(transform.forward, dir).y;
        // Example: facing +z with the source along +x gives a cross y of 1, so the else branch
        // turns the image to 90 degrees; a source along -x gives -1, and 360 - 90 = 270.
        if (side <= 0)
        {
            print(angle);
            HurtPic.transform.eulerAngles = new Vector3(0, 0, 360 - angle);
            if (!HurtPic.activeSelf)
            {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("右边");
        }
        else
        {
            print(360-angle);
            HurtPic.transform.eulerAngles = new Vector3(0, 0, angle);
            if (!HurtPic.activeSelf)
            {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("左边");
        }

        ReciveBluetooth.Instance.Hit();
        // Integer Random.Range excludes the top value, so any index from 0 to Length - 1 can be
        // chosen.
        int randomPic = Random.Range(0, breakTexList.Length);
        // 屏幕碎裂特效
        hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[randomPic];
        hitHpShow1.ResetToBeginning();
        hitHpShow1.enabled = true;
        //屏幕颜色变化效果
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;
        //镜头抖动效果
        iTween.ShakePosition(Camera.main.transform.parent.gameObject, Vector3.right, 1f);
        PlayerHp -= _demage;
        UpdateHP();

        // 死亡判定
        if (PlayerHp <= 0)
        {
            Death();
        }
    }

    // 生成僵尸
    private void CreatZombie()
    {
        // The timer only advances while Update calls this, that is, while two or fewer tanks are
        // alive, and one tank is spawned each time it passes 3 seconds.
        _Timer += Time.deltaTime;
        if (_Timer > 3f)
        {
            if (m_TankPrefabs.Length > 0)
            {
                int num = Random.Range(0, m_TankPrefabs.Length);
                // The tank type is random, while the spawn point follows the rotation below.
                var Tank = GameObject.Instantiate<ZombieMove>(m_TankPrefabs[num], CreatZombiePosition[zombiePositionIndex].position, Quaternion.identity);
                Tank.transform.SetParent(CreatZombiePosition[zombiePositionIndex]);
                Tank.Init(CreatZombiePosition[zombiePositionIndex].GetComponent<PositionManager>());
                // 加入临时僵尸列表
                TempZombie.Add(Tank);

                // 更新僵尸的出生地索引
                if (zombiePositionIndex >= CreatZombiePosition.Count - 1)
                {
                    // With three spawn points, the index runs 0, 1, 2 and then returns to 0 here.
                    zombiePositionIndex = 0;
                }
                else zombiePositionIndex++;
            }
            _Timer = 0;
        }
    }

    public void ZombieDie(ZombieMove _obj)
    {
        // 击杀数增加
        killNum ++;
        UISceneCommonView.Instance.KilledCount_Update((int)killNum);
        UpdateScore();

        // Thirty kills, matching the goal set in Start, shows the win panel with the current
        // score.
        if (killNum >= 30)
        {
            print("Success");
            UISceneCommonView.Instance.LevelOverView_Show(true,score);
        }

        // Removing the tank lets Update spawn again once two or fewer remain.
        TempZombie.Remove(_obj);
    }

    // 射击
    public void Shoot()
    {
        if (PlayerHp <= 0)
            return;

        // Example: a shot at Time.time 5.00 sets the next allowed time to 5.10, and any call
        // before then returns.
        if (Time.time > m_NextShootTime)
        {
            m_NextShootTime = Time.time + m_ShootInterval;
        }
        else
        {
            return;
        }

        // Animation, sound and recoil play on every allowed shot; only the bullet depends on
        // _curBullet being above zero.
        TankAttackAnim.SetTrigger("Attack");
        //发射子弹
        AudioPlayController.audioManager.PlayAudio(4);
        MsZXController.zxController.PlayAnim();
        if (_curBullet > 0)
        {
            GameObject Bullets = GameObject.Instantiate(_Bullet, Fireposition.position, transform.rotation);
            // ZombieBullet flies along its own forward axis, so turning it toward Shootpos sets
            // its path.
            Bullets.transform.LookAt(Shootpos.position);
            TankAttackSmoke.Play();
            StartCoroutine(ClosePS());
        }
    }

    private IEnumerator ClosePS()
    {
        yield return new WaitForSeconds(0.2f);
        TankAttackSmoke.Stop();
    }

    public void Record()
    {
    }

    /// <summary>
    /// 补血
    /// </summary>
    public void ReHP()
    {
        // Healing happens only when the UI accepts starting the heal cooldown.
        if (UISceneCommonView.Instance.AddHPSkill_BeginCD())
        {
            PlayerHp += 500;
            // Example: 4700 + 500 = 5200, which is clamped to 5000.
            PlayerHp = PlayerHp > 5000 ? 5000 : PlayerHp;
            UpdateHP();
        }
    }

    private void UpdateAmmo()
    {
    }

    private void UpdateHP()
    {
        UISceneCommonView.Instance.HPBar_Update(PlayerHp / 5000f);
    }
    private void Death()
    {
        UISceneCommonView.Instance.LevelOverView_Show(false, score);
    }
    // 更改分数
    public void UpdateScore()
    {
        // Example: 12 kills, recordNum 2 and 95.7 seconds give 12000 - 1000 - 950 = 10050;
        // gameTime is truncated to 95 before being multiplied by 10.
        score = (int)(killNum * 1000 - recordNum * 500 - (int)gameTime*10);
        UISceneCommonView.Instance.Score_Update(score);
    }
    #region 切换枪械
    /// <summary>
    /// Toggles between the two guns only when SwitchGunSkill_BeginCD returns true, and otherwise
    /// changes nothing; Update calls it from the D key and when the big gun's time runs out.
    /// </summary>
    public void ChangeGun()
    {
        // 换枪cd
        if (UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
        {
            // 如果有大炮 那么切换为炸弹
            if (gun_type == GUN_TYPE.smallgun)
            {
                attackTimer = 0f;
                // Clearing the flag lets Update count the big gun's time again.
                isSecondGun = false;
                MsZXController.zxController.ChangeGun(1);
                gun_type = GUN_TYPE.biggun;
            }
            else
            {
                attackTimer = 0f;
                // Restarts the big gun's timer, so the next switch gets the full time.
                ChangeGunCDTimer = 0f;
                MsZXController.zxController.ChangeGun(0);
                gun_type = GUN_TYPE.smallgun;
            }
            UpdateAmmo();
        }       
    }

    /// <summary>
    /// 大炮射击
    /// </summary>
    public void Shoot1()
    {
        if (PlayerHp <= 0)
            return;
        // An empty first magazine plays the empty sound and fires nothing.
        if (firstAmmo_cur <= 0)
        {
            AudioPlayController.audioManager.PlayAudio(3);
            return;
        }
        // Ammo is spent only while the small gun is selected.
        if (gun_type == GUN_TYPE.smallgun)
        {
            firstAmmo_cur--;
        }
        AudioPlayController.audioManager.PlayAudio(1);
        MsZXController.zxController.PlayAnim();
        // The aim point's screen position, taken through the UI camera with z set to 1, becomes a
        // ray from the main camera.
        Vector3 pos = uCamera.WorldToScreenPoint(myUIPoint.position);
        pos.z = 1.0f;
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        // Only colliders on the body layer are tested, up to 10000 units away.
        if (Physics.Raycast(ray, out hit, 10000f, 1 << LayerMask.NameToLayer("body")))
        {
            if (hit.collider.CompareTag("Monster"))
            {
                shootTX2.transform.position = hit.point;
                GetComponentInChildren<LineRenderer>().SetPosition(1, hit.point);
                // Damage is 500 times a random factor from 0.7 to 1.3, so 350 to 650 per hit.
                hit.collider.gameObject.GetComponent<ZombieMove>().Hit(500 * UnityEngine.Random.Range(0.7f,1.3f));
            };
        }
        else
        {
            // A miss parks the beam end at the fixed shootPos2 point.
            shootTX2.transform.position = shootPos2.position;
        }
    }
    #endregion
}
