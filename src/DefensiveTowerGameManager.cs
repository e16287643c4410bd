/*
 * Runs a tower-defence round around a headquarters tower whose health spans 0 to 1000. Awake
 * publishes the instance as us and requests monster, boss and effect prefabs whose callbacks fill
 * arrays. The Start coroutine sets skill cooldowns and the kill goal, then after five seconds
 * starts the guide and sets IsCatch, which opens Update. Update handles tower skills and gunfire,
 * mirrors tower and boss health into bars, and ends the round on tower death or once WaveNum
 * passes 20. ListenerAnimator raises Shenmegui, which makes Update schedule JustCreat every seven
 * seconds until it has run WaveNum times.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

public class DefensiveTowerGameManager : MonoBehaviour
{

    public GameObject Chuizi;


    /// <summary>
    /// Tower health on a 0 to 1000 scale: the bars divide it by 1000 and ReHP caps it at 1000.
    /// </summary>
    public float HeadTowerHp = 1000;
    /// <summary>
    /// Update does nothing until this is true, which Start sets only after its five-second wait.
    /// </summary>
    public bool IsCatch = false;


    [HideInInspector]
    public GameObject Tower_eff;

    public Transform Tower_tran;

    public Transform TowerShuijin;
    public Material Shuijing;
    public float Aggressivity;
    public Transform[] MonsterCreat;
    public Transform _ExitPos;

    /// <summary>
    /// Static handle to the last instance that ran Awake; Bullet, ArroundMusic and ListenerAnimator
    /// reach the game through it.
    /// </summary>
    public static DefensiveTowerGameManager us;

    public Image TowerHp;

    private int Defense_Coefficient = 10;
    public int MonsterDefense;
    public float Timer;
    public bool Gamover;
    public bool WavePass;
    public Transform Attacked;
    GameObject Attacked_Eff;

    public Transform Endpostion;

    public List<GameObject> MonsterClone = new List<GameObject>();

    public TowerAttack[] taList;

    public int WaveNum;

    public bool JustCreatMonster = false;
    public bool WaveAdd = false;

    public Animator WaveAnimation;
    public float InterludeDelay;

    /// <summary>
    /// One-shot wave start flag: Update sees it true, schedules spawning and clears it in the same
    /// frame.
    /// </summary>
    public bool Shenmegui;

    public float _MonsterAttack = 10;
    public float _MonsterHp = 30;

    public float _BossAttack = 10;
    public float _BossHp = 500;

    private int _monsterDegree = 0;

    /// <summary>
    /// Indexed by WaveNum for the wave caption, so index n holds the numeral for n and entry 0 only
    /// pads; 21 entries cover waves 1 to 20.
    /// </summary>
    public string[] Number = { "凑数", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一",
        "十二","十三","十四","十五","十六","十七","十八","十九","二十"};//参照数组

    public Text CheckPoint;

    public Transform[] BossPostion;

    public bool IsOver;

    private GameObject[] Monsters;
    private GameObject[] BossMonster;
    private GameObject[] MonsterEff;
    private string[] MonsterEffNames;

    private Coroutine m_ShootLineCor = null;
    private Coroutine m_CloseChuiCor = null;
    public AudioClip[] _audioList;
    public AudioSource _audio;

    public Transform _lineStarttran;
    public LineRenderer _lineShoot;

    [SerializeField]
    JUR_GunFireFrameAnimation m_GunFireFrameAnimation;
    Transform m_HUDHelper;

    public Image BossHp;
    private float Bosshp;
    private Moveing m_Boss;

    public Camera _cam;
    public Text CurBulletnum;
    public Text CurWave;

    public GameObject NoneBullet;

    public Image Success;
    public GameObject BackGound;


    public Animator SuccessAnim;
    public Animator FailAnim;

    public Text DefNum;
    public Text DefNum1;

    public Text LostHp;
    public Text LostHp1;

    public float GameMinuteTime;
    public float GameSimTime;
    public Text UsingTime;
    public Text UsingTime1;

    public Animation HeadquartersTower;

    const int m_MaxBullet = 30;
    /// <summary>
    /// Rounds in the magazine; Shoot spends one per shot and ChangBullet refills to 30.
    /// </summary>
    public int Bulletnum = m_MaxBullet;

    public Transform Aimpos;
    public Camera uCamera;

    public bool _catchImage = false;

    public LayerMask NPCMask;

    public bool IsElectricOpen = false;
    public bool IsFireOpen = false;
    public bool IsBowOpen = false;

    public GameObject ShowElectricTower;
    public GameObject ShowFireTower;
    public GameObject ShowArrowTower;

    public Image PauseWindow;

    private void Awake()
    {
        us = this;
        IsCatch = false;
        //玩家血量UI显示偏移
        m_HUDHelper = transform.Find("HUDHelper");
        Monsters = new GameObject[3];

        // Loads report back through callbacks, so each array is sized first and a slot is filled
        // when its prefab arrives.
        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.RolePrefab, "TowerMonster2", (prefab) => Monsters[0] = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.RolePrefab, "TowerMonster5", (prefab) => Monsters[1] = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.RolePrefab, "TowerMonster6", (prefab) => Monsters[2] = prefab);

        BossMonster = new GameObject[2];
        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.RolePrefab, "TowerMonster1", (prefab) => BossMonster[0] = prefab);
        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.RolePrefab, "TowerMonster3", (prefab) => BossMonster[1] = prefab);

        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.Effect, "GMTOWER", (prefab) => Tower_eff = prefab);

        ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.Effect, "Blood_Around", (prefab) => Attacked_Eff = prefab);

        MonsterEffNames = new string[] { "ArrowEff", "BossEff", "ElectricEff", "FireEff", "MonsterEff" };
        MonsterEff = new GameObject[MonsterEffNames.Length];
        for (int i = 0; i < MonsterEff.Length; i++)
        {
            ResourcesMgr.Instance.LoadPrefab(GameType.TowerDefence, PrefabType.Effect, MonsterEffNames[i], (prefab) => MonsterEff[i] = prefab);
        }
    }

    private IEnumerator Start()
    {
        // Sets the Vuforia camera to continuous autofocus.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

        _audio = GetComponent<AudioSource>();
        JustCreatMonster = false;
        WaveNum = 1;
        WaveAdd = false;
        WaveAnimation.SetBool("Delay", true);
        Shenmegui = false;
        IsOver = false;

        _BossAttack = 10;
        _BossHp = 500;

        Shuijing.color = new Color(1, 1, 1, 1);

        UISceneCommonView.Instance.AddHPSkill_Init(30);
        UISceneCommonView.Instance.AddHPSkill_BeginCD();


        UISceneCommonView.Instance.SwitchGunSkill_Init(20);
        UISceneCommonView.Instance.SwitchGunSkill_BeginCD();

        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(20);

        // Input stays closed during this wait; the guide, crystal spin and IsCatch begin only
        // afterwards.
        yield return new WaitForSeconds(5);
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);

        InvokeRepeating("SpinTowerShuijin", 3, 3);
        IsCatch = true;
    }

    private void SpinTowerShuijin()
    {
        var yaw = Random.Range(0, 360);
        // Keeps the crystal's x and z angles and picks a whole-degree yaw from 0 to 359.
        TowerShuijin.localRotation = Quaternion.Euler(TowerShuijin.eulerAngles.x, yaw, TowerShuijin.eulerAngles.z);
    }

    public void BeHit(float attack, bool shake = true)
    {

        // Damage scales with both the attack and this manager's Aggressivity; e.g. attack 10 with
        // Aggressivity 22 gives 10 × 10 × 22 / 22 = 100.
        float hurt = 10 * attack * Aggressivity / 22f;
        HeadTowerHp -= hurt;
        UpdateHP();
        _audio.PlayOneShot(_audioList[12]);
        if (shake)
        {
            ReciveBluetooth.Instance.Hit();

        }

        // Tints the crystal material red; the Invoke below restores white one second later.
        Shuijing.color = new Color(1, 0, 0, 0);
        Invoke("Rest_Color", 1);

        // Zero damage shows Miss; otherwise the cast applies to hurt before the multiply, so 12.7
        // shows as 120.
        if (hurt == 0)
            UISceneCommonView.Instance.NewHUDText_Reduce(0, m_HUDHelper, "Miss");
        else UISceneCommonView.Instance.NewHUDText_Reduce((int)hurt * 10, m_HUDHelper);

    }

    private void Rest_Color()
    {
        Shuijing.color = new Color(1, 1, 1, 1);
    }

    void OnGuideComplete()
    {

    }

    public void RemoveTargetFormTaList(GameObject obj)
    {
        // Each call counts one kill, refreshes the score and drops the object from every tower's
        // target list.
        killNum++;
        UpdateScore();
        for (int i = 0; i < taList.Length; i++)
        {
            taList[i].RemoveTarget(obj);
        }
    }

    public void JustCreat()
    {
        if (!IsOver)
        {
            // Counts JustCreat calls in the current wave; it sets monster stats and, matched
            // against WaveNum, when spawning stops.
            _monsterDegree++;
            _audio.PlayOneShot(_audioList[14]);
            for (int i = 0; i < MonsterCreat.Length; i++)
            {
                int _indexMonsterID = Random.Range(0, Monsters.Length);
                GameObject monster = Instantiate(Monsters[_indexMonsterID], MonsterCreat[i].position, Quaternion.identity);
                int n = monster.GetComponent<Moveing>().id;
                MonsterClone.Add(monster);

                monster.transform.SetParent(MonsterCreat[i]);
                GameObject MonsterAttack_eff = Instantiate(MonsterEff[0], MonsterCreat[i].position, Quaternion.identity);
                MonsterAttack_eff.transform.SetParent(monster.transform);

                // On the third call of a wave each monster gets attack 12 and 50 HP.
                monster.GetComponent<Moveing>().SetmonsterAttack(9 + _monsterDegree);
                monster.GetComponent<Moveing>().SetMonsterHP(20 + _monsterDegree * 10);

                Object.Destroy(MonsterAttack_eff, 2);
            }

            // Wave 2 gets a boss on its first call (degree 1 equals WaveNum − 1); during waves 10,
            // 15 and 20 the condition holds on every call.
            if ((_monsterDegree == (WaveNum - 1) && WaveNum == 2) || WaveNum == 10 || WaveNum == 15 || WaveNum == 20)
            {

                int bossPosIndex = Random.Range(0, BossPostion.Length);
                GameObject boss = Instantiate(BossMonster[Random.Range(0, BossMonster.Length)], BossPostion[bossPosIndex].position, Quaternion.identity);
                GameObject MonsterAttack_eff = Instantiate(MonsterEff[1], BossPostion[bossPosIndex].position, Quaternion.identity);
                MonsterAttack_eff.transform.SetParent(boss.transform);

                BossHp.fillAmount = boss.GetComponent<Moveing>().MonsterHP;
                boss.GetComponent<Moveing>().SetmonsterAttack(_monsterDegree * 10);
                // Boss HP grows by 200 per call, e.g. 900 on the third call.
                boss.GetComponent<Moveing>().SetMonsterHP(300 + _monsterDegree * 200);
                m_Boss = boss.GetComponent<Moveing>();

                Object.Destroy(MonsterAttack_eff, 2);
            }

            // After WaveNum calls the repeat stops and the counter resets for the next wave.
            if (_monsterDegree == WaveNum)
            {
                CancelInvoke("JustCreat");
                _monsterDegree = 0;
            }

        }

    }

    
    private void AfterTowerDeath()
    {

        // Zero or less is a loss: health is clamped to 0, spawned monsters get Idle false, a clip
        // plays and the failure screen shows the score.
        if (HeadTowerHp <= 0)
        {
            HeadTowerHp = 0;
            for (int i = 0; i < MonsterClone.Count; i++)
            {
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle", false);
            }
            _audio.PlayOneShot(_audioList[7]);
            UISceneCommonView.Instance.LevelOverView_Show(false, score);
        }
        else
        {
            for (int i = 0; i < MonsterClone.Count; i++)
            {
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle", false);
            }
            _audio.PlayOneShot(_audioList[11]);
            
        }

    }

    /// <summary>
    /// Hides the trace 0.5 seconds after a shot that hit something on NPCMask.
    /// </summary>
    private IEnumerator _CloseLineShoot()
    {
        yield return new WaitForSeconds(0.5f);

        if(_lineShoot.enabled)
        {
            _lineShoot.enabled = false;
        }
        
    }

    public void Shoot()
    {
        // An empty magazine plays a clip and returns without firing or spending a round.
        if (Bulletnum <= 0)
        {
            _audio.PlayOneShot(_audioList[10]);
            return;
        }

        _audio.PlayOneShot(_audioList[0]);
        Bulletnum--;

        m_GunFireFrameAnimation.StartPlayShootFire();
        // Only one trace coroutine runs at a time, so an older one cannot switch off the line
        // drawn for this shot.
        if (m_ShootLineCor != null)
        {
            StopCoroutine(m_ShootLineCor);
            m_ShootLineCor = null;
        }
        m_ShootLineCor = StartCoroutine(ShootLine());


        // Projects the aim marker through uCamera to a screen point and casts a ray from
        // Camera.main through it, so hits follow the on-screen reticle.
        Vector3 screenPosOfPart = uCamera.WorldToScreenPoint(Aimpos.position);
        screenPosOfPart.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(screenPosOfPart);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100000, NPCMask))
        {
            StartCoroutine(_CloseLineShoot());
            print("dasd========");
            if (hit.collider.gameObject.CompareTag("Monster"))
            {
                print("------------------------------");
                // Gunfire removes 50 times a factor in [0.7, 1.3], cut to an int, so 35 to 65 HP;
                // e.g. factor 0.9 removes 45.
                float monsterHp = hit.collider.gameObject.GetComponent<Moveing>().MonsterHP; monsterHp -= (int)(50f * (Random.Range(0.7f, 1.3f)));
                hit.collider.gameObject.GetComponent<Moveing>().SetMonsterHP(monsterHp);

                GameObject TeshuEFF = Instantiate(Attacked_Eff, hit.point, Quaternion.identity);
                Destroy(TeshuEFF, 1);

            }
            if (hit.collider.gameObject.CompareTag("gound"))
            {
            }
        }

        UpdateAmmo();
    }

    void Update()
    {
        // No input or wave logic runs before the start wait ends or after the round is over.
        if (!IsCatch) return;
        if (IsOver) return;

        if (Input.GetKeyDown(KeyCode.A))
        {
            FireTower();

        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            ElectricTower();
        }

        if (Input.GetMouseButtonDown(0))
            Shoot();

        Bosshp = m_Boss != null ? m_Boss.MonsterHP : 0;
        // Both bars read against 1000; a boss at 900 HP fills 0.9, and Image.fillAmount keeps
        // values within 0 to 1.
        BossHp.fillAmount = Bosshp / 1000;
        TowerHp.fillAmount = HeadTowerHp / 1000;

        // The death animation gets three seconds before AfterTowerDeath runs; setting IsOver stops
        // Update from scheduling it again.
        if (TowerHp.fillAmount == 0 || HeadTowerHp <= 0)
        {
            HeadquartersTower.Play("death");
            Invoke("AfterTowerDeath", 3);

            IsOver = true;

        }

        if (!IsOver)
        {
            if (Shenmegui)
            {

                WaveAnimation.SetBool("Delay", false);

                // Per-wave values grow: monster attack +1 and HP +10 every wave, boss values only
                // on waves 10, 15 and 20.
                _MonsterAttack++;
                _MonsterHp += 10;
                if (WaveNum == 10 || WaveNum == 15 || WaveNum == 20)
                {
                    _BossAttack += 10;
                    _BossHp += 200;
                }
                CurWave.text = WaveNum.ToString();
                // First batch after 0.2 seconds, then one every seven seconds until JustCreat
                // cancels; wave 3 spawns three batches over about 14.2 seconds.
                InvokeRepeating("JustCreat", 0.2f, 7);
                Shenmegui = false;
                WaveAdd = false;

                UISceneCommonView.Instance.KilledCount_Update(WaveNum);
                print(WaveNum.ToString() + " / 20");
            }

            if (WaveAdd == true)
            {
                // Passing wave 20 wins the round; this check comes before the Number lookup, which
                // only reaches index 20.
                if (WaveNum > 20)
                {
                    UISceneCommonView.Instance.LevelOverView_Show(true, score);

                    IsOver = true;
                    return;
                }
                CheckPoint.text = "第  " + Number[WaveNum] + "  波";

                // The caption stays up while the delay runs; once past three seconds the Delay
                // animation parameter is set and the timer resets.
                InterludeDelay += Time.deltaTime;
                if (InterludeDelay > 3)
                {
                    WaveAnimation.SetBool("Delay", true);

                    InterludeDelay = 0;
                }
            }

        }
    }

    public void ElectricTower()
    {
        // The electric tower shares the heal skill's cooldown; it does nothing when
        // AddHPSkill_BeginCD returns false.
        if (!UISceneCommonView.Instance.AddHPSkill_BeginCD()) return;
        // Rolls 0 to 999, so 400 of 1000 values, a 40% chance, also heal the tower.
        int roll = UnityEngine.Random.Range(0, 1000);
        if (roll >= 600)
            ReHP();
        GameObject eff = Instantiate(MonsterEff[2], ShowElectricTower.transform.position, Quaternion.identity);
        IsElectricOpen = true;
        ShowElectricTower.SetActive(true);
        Destroy(eff, 2);
        // The tower stays active for ten seconds.
        Invoke("CloseElectricTower", 10);
    }

    public void CloseElectricTower()
    {
        IsElectricOpen = false;
        ShowElectricTower.SetActive(false);
    }

    public void FireTower()
    {
        if (!UISceneCommonView.Instance.SwitchGunSkill_BeginCD()) return;
        int roll = UnityEngine.Random.Range(0, 1000);
        if (roll >= 600)
            ReHP();
        GameObject eff = Instantiate(MonsterEff[3], ShowFireTower.transform.position, Quaternion.identity);
        IsFireOpen = true;
        ShowFireTower.SetActive(true);
        Destroy(eff, 2);
        Invoke("CloseFireTower", 10);
    }

    public void CloseFireTower()
    {
        IsFireOpen = false;
        ShowFireTower.SetActive(false);
        print("121212121212121221");
    }

    /// <summary>
    /// Unlike the other towers, this one checks no cooldown and gives no heal roll.
    /// </summary>
    public void BowTower()
    {
        GameObject eff = Instantiate(MonsterEff[0], ShowArrowTower.transform.position, Quaternion.identity);
        IsBowOpen = true;
        ShowArrowTower.SetActive(true);
        Destroy(eff, 2);
        Invoke("CloseArrowTower", 10);
    }

    public void CloseArrowTower()
    {
        IsBowOpen = false;
        ShowArrowTower.SetActive(false);
    }

    public void ChangBullet()
    {
        // A full magazine skips the reload, so recordNum and the sound are untouched.
        if (Bulletnum == m_MaxBullet) return;
        recordNum++;
        _audio.PlayOneShot(_audioList[4]);

        Bulletnum = m_MaxBullet;
        UpdateAmmo();
    }

    public void UpdateHP()
    {
        UISceneCommonView.Instance.HPBar_Update(HeadTowerHp / 1000);
    }

    void Death()
    {
        UISceneCommonView.Instance.LevelOverView_Show(false, score);
    }

    public float killNum;
    public float recordNum;
    public int score;
    float time;

    public void UpdateScore()
    {
        // recordNum is multiplied by 0, so the score is kills times 1000, e.g. 7 kills give 7000.
        score = (int)((killNum * 1000) - (recordNum * 0));
        UISceneCommonView.Instance.Score_Update(score);
    }


    private void UpdateAmmo()
    {
        // The cast avoids integer division, so 12 rounds report 0.4 rather than 0.
        UISceneCommonView.Instance.BulletCount_Update((float)Bulletnum / m_MaxBullet);
    }

    public void ReHP()
    {
        print("===");
        // Shows the hammer and restarts its five-second hide timer, so repeated heals keep it
        // visible; each call also starts a sound loop.
        try
        {
            Chuizi.SetActive(true);
            if (m_CloseChuiCor != null)
                StopCoroutine(m_CloseChuiCor);
            m_CloseChuiCor = StartCoroutine(CloseChui());

            //锤子的音效
            StartCoroutine(ArroundMusic());
        }
        catch (System.Exception)
        {
            Chuizi.SetActive(false);
        }

        // Heals 100 and caps at 1000, so 950 becomes 1000.
        HeadTowerHp += 100;
        HeadTowerHp = HeadTowerHp > 1000 ? 1000 : HeadTowerHp;
        UpdateHP();
    }
    IEnumerator CloseChui()
    {
        yield return new WaitForSeconds(5);
        try
        {
            Chuizi.SetActive(false);
        }
        catch (System.Exception)
        {
            Chuizi.SetActive(true);
        }
    }

    IEnumerator ArroundMusic()
    {
        // Repeats the hammer sound every half second until CloseChui hides it.
        while (Chuizi.activeSelf)
        {
            us._audio.PlayOneShot(us._audioList[16]);
            yield return new WaitForSeconds(0.5f);
        }
       
    }

    /// <summary>
    /// Draws a trace from the gun effect's parent to 100 units along the main camera's view for 0.1
    /// seconds, then clears the handle Shoot checks.
    /// </summary>
    private IEnumerator ShootLine()
    {
        _lineShoot.enabled = true;
        _lineShoot.SetPosition(0, m_GunFireFrameAnimation.transform.parent.position);
        _lineShoot.SetPosition(1, Camera.main.transform.position + Camera.main.transform.forward * 100);


        yield return new WaitForSeconds(0.1f);

        _lineShoot.enabled = false;
        m_ShootLineCor = null;
    }
}

/// <summary>
/// 动画触发器
/// </summary>
public class ListenerAnimator : MonoBehaviour
{

    public void JustCreatMonster()
    {
        // Raises the wave start flag; the manager's next Update schedules spawning and clears it.
        DefensiveTowerGameManager.us.Shenmegui = true;

    }
}
