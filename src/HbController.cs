/*
 * Runs a three-stage shooting level. Awake finds spawn groups by tag and loads monster and
 * hit-effect prefabs asynchronously, and Start then calls CloneMonster once per second to spawn
 * monsters that head for the main camera. Mouse input fires raycast shots: the small gun fires on
 * a timer, and the big gun fires a charged two-ray burst or enables a flame hitbox. Key G swaps
 * guns and right click refills ammo. Monsters report hits on the player through Hitby and their
 * deaths through RemoveTarget, whose kill count moves the map to a new stage at 10 and 20 kills
 * and ends the level at 30. Spawning stays off until a shot hits the door collider, which calls
 * StartAllMonster.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HbController : MonoBehaviour
{
    public Material MenMaterial;
    public Transform Scene;
    public Texture[] MenTextures;

    /// <summary>
    /// Player HP. Hitby lowers it, ReHP restores 10% of maxHP (100 of 1000) up to the cap, and
    /// UpdateHP shows curHP / maxHP.
    /// </summary>
    int curHP = 1000;
    int maxHP = 1000;
    /// <summary>
    /// Base damage per ray hit, set by ChangeGun. Shoot scales it by a random 0.7 to 1.3, so a
    /// small-gun hit deals about 7 to 13.
    /// </summary>
    int demage = 10;
    int score = 0;
    int killnum = 0;
    int recordnum = 0;

    /// <summary>
    /// Assigned in Awake. HbHitpoint and HbMonsterController reach the controller through it.
    /// </summary>
    public static HbController Instance;
    /// <summary>
    /// Filled by the loader callbacks in Awake. Each slot stays null until its prefab has loaded.
    /// </summary>
    HbMonsterController[] monsterPrefebs;

    /// <summary>
    /// Spawn groups found by tag in Awake. POS is used in stage 1, POS1 in stage 2 and POS2 in
    /// stage 3. POS3 holds the map anchors that the stage changes move toward.
    /// </summary>
    [SerializeField]
    GameObject[] posPrefebs;
    GameObject[] posPrefebs1;
    GameObject[] posPrefebs2;
    /// <summary>
    /// The active spawn group. CloneMonster picks a random element from it, and RemoveTarget swaps
    /// it at 10 and 20 kills.
    /// </summary>
    GameObject[] targetPosList;
    /// <summary>
    /// RemoveTarget reads index 1 for stage 2 and index 0 for stage 3, so at least two POS3 objects
    /// must exist.
    /// </summary>
    GameObject[] posPrefebs3;

    int posID = 0;
    /// <summary>
    /// Animator bool names, also passed to HbMonsterController.Init as its moveType. CloneMonster
    /// picks index 0 to 3 depending on the level.
    /// </summary>
    string[] animForwardNames = new string[4] { "crawl", "walk", "shamble", "run"};
    /// <summary>
    /// False until StartAllMonster runs, and CloneMonster spawns nothing while it is false.
    /// </summary>
    bool monsterMove = false;
    /// <summary>
    /// Total monsters spawned so far. CloneMonster stops when it reaches levelID * 10, which gives
    /// cumulative caps of 10, 20 and 30 that match the kill thresholds.
    /// </summary>
    int cloneNum = 0;
    /// <summary>
    /// While true, Update eases the map toward targetPos every frame.
    /// </summary>
    bool isMoveMap = false; 
    GameObject map;

    /// <summary>
    /// Live monsters. CloneMonster adds to this list and RemoveTarget removes from it, and its size
    /// limits further spawning.
    /// </summary>
    List<HbMonsterController> monsters = new List<HbMonsterController>();

    public bool DoorIsOpen { get; private set; }
    /// <summary>
    /// UISceneCommonView.Instance and MS_GuideCtrl.Instance must already exist here. A missing
    /// hpDemage, hpDemage1 or hpDemage2 object makes GetComponent run on null, whereas hpDemage3 is
    /// optional.
    /// </summary>
    private void Awake()
    {
        DoorIsOpen = false;
        // The map root that Update moves between stages and that CloneMonster parents new monsters
        // under.
        map = GameObject.Find("pingminjiao").gameObject;
        posPrefebs = GameObject.FindGameObjectsWithTag("POS");
        posPrefebs1 = GameObject.FindGameObjectsWithTag("POS1");
        posPrefebs2 = GameObject.FindGameObjectsWithTag("POS2");
        posPrefebs3 = GameObject.FindGameObjectsWithTag("POS3");
        Instance = this;
        targetPosList = posPrefebs;
        // The goal of 30 matches the kill count at which RemoveTarget shows the win view.
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(30);
        UISceneCommonView.Instance.AddHPSkill_Init(30);
        UISceneCommonView.Instance.SwitchGunSkill_Init(ChangeGunCDTime);
        if (GameObject.Find("hpDemage3")) {
            hitHpShow3 = GameObject.Find("hpDemage3").GetComponent<TweenAlpha>();
        }
        hitHpShow2 = GameObject.Find("hpDemage2").GetComponent<TweenAlpha>();
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        // The main camera's LineRenderer, which ShootLine uses to draw the shot tracer.
        lr = Camera.main.GetComponent<LineRenderer>();
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
        monsterPrefebs = new HbMonsterController[3];
        for (int i = 0; i < monsterPrefebs.Length; i++)
        {
            // Each callback gets its own copy of i here. A for-loop variable is shared across
            // iterations, so a callback that runs after the loop would see 3 and write out of
            // range.
            int index = i;
            Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.OldFactory, PrefabType.RolePrefab, string.Format("monster{0}", i + 1), prefab =>
            {
                monsterPrefebs[index] = prefab.GetComponent<HbMonsterController>();
            });
        }

        // Green blood is spawned on npc hits, and the second effect on ground and door hits.
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.OldFactory, PrefabType.Effect, "green_blood", prefab => { hitMonsterEffcet = prefab; });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.OldFactory, PrefabType.Effect, "AttackGound", prefab => { hitMonsterEffcet2 = prefab; });
    }

    /// <summary>
    /// Shows the stage prompt and waits 4 seconds, then calls CloneMonster every second after a
    /// further 1 second delay. The first spawn attempt therefore comes about 5 seconds after start.
    /// </summary>
    IEnumerator Start()
    {
        GameObject.Find("level").GetComponent<UILabel>().text = "请扫描【废弃厂区】海报!";
        GameObject.Find("level").GetComponent<TweenAlpha>().enabled = true;
        GameObject.Find("level").GetComponent<TweenAlpha>().ResetToBeginning();
        yield return new WaitForSeconds(4);
        InvokeRepeating("CloneMonster", 1, 1);
    }
    public enum GUN_TYPE
    {
        smallgun,
        biggun,
    }
    public GUN_TYPE gun_type;

    /// <summary>
    /// True between the left mouse button's press and release, and Update fires only while it is
    /// set.
    /// </summary>
    public bool isShoot;
    /// <summary>
    /// Passed to the switch-skill UI in Awake. Update also uses it plus 1 second as the big gun's
    /// time limit, which is 9 seconds by default.
    /// </summary>
    public float ChangeGunCDTime = 8;
    /// <summary>
    /// How long the big gun must be held to charge. Holding past 5 seconds triggers the flame
    /// hitbox or the two-ray burst.
    /// </summary>
    public float gunSkillTime = 5;
    public float gunSkillTimer;
    public float ChangeGunCDTimer;
    /// <summary>
    /// Optional flame hitbox. When it is null, the big gun fires two rays instead.
    /// </summary>
    public GameObject fireHitpoint;
    public float attackTimer;
    public float attackTime = 1;
    public int firstAmmo_cur = 100;
    bool isSecondGun = false;
    public int secondAmmo_cur = 30;
    public int firstAmmo_max = 100;
    public int secondAmmo_max = 30;
    public Camera uCamera;
    /// <summary>
    /// Projected through uCamera to a screen point, from which Shoot casts its ray with
    /// Camera.main.
    /// </summary>
    public Transform myUIPoint;
    public LayerMask layerList;
    Coroutine shootLine, shootFire;
    LineRenderer lr;
    public Transform CrossPoint;
    GameObject hitMonsterEffcet;
    GameObject hitMonsterEffcet2;
    [SerializeField]
    JUR_GunFireFrameAnimation m_GunFireFrameAnimation;
    Coroutine m_ShootLineCor;
    void Update()
    {
        if (isMoveMap)
        {
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = true;
            // Each frame closes 5% of the remaining x/z gap and keeps y. For example, a target 100
            // units away is 95 units away on the next frame.
            map.transform.position = new Vector3(Mathf.Lerp(map.transform.position.x, targetPos.position.x, 0.05f), map.transform.position.y, Mathf.Lerp(map.transform.position.z, targetPos.position.z, 0.05f));
            // Within 5 units the move ends: motion blur turns off and CloneMonster may spawn
            // again.
            if (Vector3.Distance(map.transform.position, targetPos.position) < 5)
            {
                Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = false;
                isMoveMap = false;
                isCloneMonster = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.G))
        {	   //切换枪支
            ChangeGun();
        }
        if (Input.GetMouseButtonDown(1))
        { //加子弹
            Record();

        }
        if (Input.GetMouseButtonDown(0))
        { //能不能射击
            isShoot = true;
        }
        if (Input.GetMouseButtonUp(0))
            isShoot = false;

        if (gun_type == GUN_TYPE.biggun && !isSecondGun)
        {
            ChangeGunCDTimer += Time.deltaTime;
            // After ChangeGunCDTime + 1 seconds on the big gun, the gun switches back. Setting
            // isSecondGun first blocks big-gun firing and keeps the flame hitbox off until
            // ChangeGun next switches to the big gun and clears it.
            if (ChangeGunCDTimer > ChangeGunCDTime + 1)
            {
                isSecondGun = true;
                ChangeGun();
                ChangeGunCDTimer = 0;
            }
        }
        if (isSecondGun && fireHitpoint != null)
        {
            fireHitpoint.SetActive(false);
            fireHitpoint.GetComponent<BoxCollider>().enabled = false;
        }
        if (isShoot)
        {
            // The small gun fires each time attackTimer passes attackTime while held. Holding for
            // 2.5 seconds fires at about 1 and 2 seconds, and then once more on release.
            if (gun_type == GUN_TYPE.smallgun)
            { //如果是小枪
                if (fireHitpoint != null)
                    fireHitpoint.SetActive(false);
                gunSkillTimer = 0;
                attackTimer += Time.deltaTime;
                if (attackTimer > attackTime)
                {
                    Shoot();
                    attackTimer = 0;
                }
            }
            else
            {
                if (!isSecondGun)
                {
                    if (fireHitpoint != null)
                        fireHitpoint.SetActive(true);
                    // Charges while held. When the charge completes, the timer resets, so the
                    // flame collider enabled here stays on for just that frame before the else
                    // branch below turns it off.
                    gunSkillTimer += Time.deltaTime;
                    if (gunSkillTimer > gunSkillTime)
                    {
                        if (fireHitpoint != null)
                        {
                            AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.重火焰);
                            fireHitpoint.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            Shoot();
                            Shoot();
                        }
                        gunSkillTimer = 0;
                    }
                    else if (fireHitpoint != null)
                    {
                        fireHitpoint.GetComponent<BoxCollider>().enabled = false;
                    }
                    attackTimer = 0;
                }
            }
        }
        else
        { //松开手的时候
            if (fireHitpoint != null)
                fireHitpoint.SetActive(false);
            // On release, the small gun fires once if any time was accumulated, so a 0.3 second
            // tap still produces one shot.
            if (gun_type == GUN_TYPE.smallgun)
            {
                gunSkillTimer = 0;
                if (attackTimer > 0)
                {
                    Shoot();
                    attackTimer = 0;
                }
            }
            else
            {
                // Releasing the big gun before the charge completes still fires two rays.
                if (gunSkillTimer > 0)
                {
                    Shoot();
                    Shoot();
                    gunSkillTimer = 0;
                }
                attackTimer = 0;
            }
        }

    }
    void OnGuideComplete()
    {

    }


    /// <summary>
    /// Sets the door animator's isOpen flag and marks DoorIsOpen, which Shoot checks before
    /// reacting to the door collider again.
    /// </summary>
    public void OpenDoor() {
        GameObject.Find("JXM").GetComponent<Animator>().SetBool("isOpen", true);
        DoorIsOpen = true;
    }
    /// <summary>
    /// Invoked every second from Start. It returns early while monsters are frozen, while the map
    /// is moving, when too many monsters are alive or when the stage's spawn total is reached.
    /// Otherwise it spawns a random prefab at a random point in the active group.
    /// </summary>
    void CloneMonster()
    {
        // A count of 4 still passes (4 > 4 is false), so up to 5 monsters can be alive at once.
        if (!monsterMove || !isCloneMonster || monsters.Count > cloneCount)
            return;
        if (cloneNum >= levelID * 10)
            return;
        // Integer Random.Range excludes its upper bound, so this picks 0 to 2.
        int monsterid = UnityEngine.Random.Range(0, monsterPrefebs.Length);
        posID = UnityEngine.Random.Range(0, targetPosList.Length);
        HbMonsterController m = Instantiate(monsterPrefebs[monsterid], targetPosList[posID].transform.position, Quaternion.identity);
        // Parenting under the map root makes the monster's transform follow the map when it moves.
        m.transform.SetParent(GameObject.Find("pingminjiao").transform);
        // The roll is 0 to 19. In level 1, 11 to 19 gives crawl (50 HP, 5 damage) and 0 to 10
        // gives walk. In level 2 the split is 4 crawl, 5 walk and 11 shamble rolls. In level 3 it
        // is 2 crawl, 3 walk, 4 shamble and 11 run rolls.
        int moverid = UnityEngine.Random.Range(0, 20);
        m.isMove = monsterMove;
        // This is only the starting destination. The monster's own Update keeps retargeting the
        // camera.
        m.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(Camera.main.transform.position);
        if (levelID == 1)
        {
            if (moverid > 10)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[0], true);
                moverid = 0;
                m.Init(animForwardNames[moverid], 50, 5);
            }
            else
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[1], true);
                moverid = 1;
                m.Init(animForwardNames[moverid], 100, 8);
            }
        }
        else if (levelID == 2)
        {
            if (moverid > 15)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[0], true);
                moverid = 0;
                m.Init(animForwardNames[moverid], 100, 10);
            }
            else if (moverid <= 15 && moverid > 10)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[1], true);
                moverid = 1;
                m.Init(animForwardNames[moverid], 150, 15);
            }
            else
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[2], true);
                moverid = 2;
                m.Init(animForwardNames[moverid], 250, 20);
            }
        }
        else
        {
            if (moverid > 17)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[0], true);
                moverid = 0;
                m.Init(animForwardNames[moverid], 150, 15);
            }
            else if (moverid <= 17 && moverid > 14)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[1], true);
                moverid = 1;
                m.Init(animForwardNames[moverid], 200, 20);
            }
            else if (moverid <= 14 && moverid > 10)
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[2], true);
                moverid = 2;
                m.Init(animForwardNames[moverid], 200, 20);
            }
            else
            {
                m.GetComponent<Animator>().SetBool(animForwardNames[3], true);
                moverid = 3;
                m.Init(animForwardNames[moverid], 250, 25);
            }

        }



        if (!monsterMove)
        {
            Renderer[] rs = m.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer item in rs)
            {
                item.enabled = false;
            }
        }
        monsters.Add(m);
        cloneNum++;
    }

    public void ChangeGun()
    {
        // Does nothing while the switch cooldown is running. The big gun deals 20, the small gun 10.
        if (UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
        {
            if (gun_type == GUN_TYPE.smallgun)
            {
                // Switching to the big gun clears isSecondGun, which re-enables charging and
                // restarts the auto-return timer in Update.
                attackTimer = 0;
                isSecondGun = false;
                MsZXController.zxController.ChangeGun(1);
                gun_type = GUN_TYPE.biggun;
                demage = 20;
            }
            else
            {
                attackTimer = 0;
                ChangeGunCDTimer = 0;
                MsZXController.zxController.ChangeGun(0);
                gun_type = GUN_TYPE.smallgun;
                demage = 10;
            }
            UpdateAmmo();
        }
    }

    public void ReHP()
    {
        if (UISceneCommonView.Instance.AddHPSkill_BeginCD())
        {
            // For example, 950 plus 100 gives 1050, which the next line caps at 1000.
            curHP += (int)(maxHP * 0.1f);
            curHP = curHP > maxHP ? maxHP : curHP;
            UpdateHP();
        }
    }
    /// <summary>
    /// Refills the current gun's magazine. A full magazine returns early, with no sound, no UI
    /// update and no increase in recordnum.
    /// </summary>
    public void Record()
    {

        if (gun_type == GUN_TYPE.smallgun)
        {
            if (firstAmmo_cur == firstAmmo_max)
            {
                return;
            }
            firstAmmo_cur = firstAmmo_max;
        }
        else
        {
            if (secondAmmo_cur == secondAmmo_max)
            {
                return;
            }
            secondAmmo_cur = secondAmmo_max;
        }
        UpdateAmmo();

        AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.换枪);

        recordnum++;
    }
    /// <summary>
    /// The UI shows only the small gun's ammo as firstAmmo_cur / firstAmmo_max.
    /// </summary>
    void UpdateAmmo()
    {
        UISceneCommonView.Instance.BulletCount_Update((float)firstAmmo_cur / firstAmmo_max);
    }
    /// <summary>
    /// Returns if the player is dead, and plays the empty sound when firstAmmo_cur is 0. Otherwise
    /// it restarts the tracer, plays the shot effects and casts a ray through the projected UI
    /// point. It then acts on the first hit on layerList by tag or by collider name.
    /// </summary>
    void Shoot()
    {
        if (curHP <= 0)
            return;
        if (firstAmmo_cur <= 0)
        {
            AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.Empty);
            return;
        }
        m_GunFireFrameAnimation.StartPlayShootFire();
        // Stopping the previous tracer coroutine first keeps rapid shots from leaving an older
        // coroutine running that would hide the line early.
        if (m_ShootLineCor != null)
        {
            StopCoroutine(m_ShootLineCor);
            m_ShootLineCor = null;
        }
        m_ShootLineCor = StartCoroutine(ShootLine());
        if (gun_type == GUN_TYPE.smallgun)
        {
            // Only the small gun decrements ammo.
            firstAmmo_cur--;
        }
        AudioPlayController.audioManager.PlayAudio(AudioPlayController.AUDIO_TYPE.枪声);
        UpdateAmmo();
        MsZXController.zxController.PlayAnim();
        Vector3 pos = uCamera.WorldToScreenPoint(myUIPoint.position);
        pos.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 10000, layerList))
        {
            if (hitInfo.collider.CompareTag("npc"))
            {
                Instantiate(hitMonsterEffcet, hitInfo.point, Quaternion.identity);
                // The random factor gives roughly 14 to 26 with the big gun's 20 base damage.
                hitInfo.collider.gameObject.GetComponent<HbMonsterController>().Hitby((int)(demage * UnityEngine.Random.Range(0.7f, 1.3f)));
            }
            else if (hitInfo.collider.CompareTag("gound"))
            {
                Instantiate(hitMonsterEffcet2, hitInfo.point, Quaternion.identity);
            }
            else if (hitInfo.collider.name.Equals("men_collider", StringComparison.CurrentCultureIgnoreCase))
            {
                Instantiate(hitMonsterEffcet2, hitInfo.point, Quaternion.identity);
                if (DoorIsOpen)
                    return;
                hitInfo.collider.gameObject.SetActive(false);
                HbController.Instance.StartAllMonster();
                HbController.Instance.OpenDoor();
            }
        }
        shootFire = null;
        shootLine = null;
    }
    /// <summary>
    /// Draws a line from the muzzle animation to CrossPoint for 0.1 seconds. It then clears
    /// m_ShootLineCor so that Shoot knows no tracer is running.
    /// </summary>
    IEnumerator ShootLine()
    {
        lr.enabled = true;
        lr.SetPosition(0, m_GunFireFrameAnimation.transform.position);
        lr.SetPosition(1, CrossPoint.position);
        yield return new WaitForSeconds(0.1f);
        lr.enabled = false;
        m_ShootLineCor = null;
    }
    /// <summary>
    /// RemoveTarget sets the stage number, and CloneMonster reads it for spawn caps and monster
    /// stats.
    /// </summary>
    int levelID = 1;
    /// <summary>
    /// Cleared by RemoveTarget during a stage change and set again by Update when the map arrives.
    /// </summary>
    bool isCloneMonster = true;
    int cloneCount = 4;
    /// <summary>
    /// Called by a monster's hitpoint trigger. Hits after death are ignored. Each hit restarts the
    /// damage fades and applies a random crack texture, so breakTexList needs at least one entry.
    /// When HP reaches 0 it sets isGameover and shows the failure view.
    /// </summary>
    public void Hitby(int _demage)
    {
        if (curHP <= 0)
            return;
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;
        int id = UnityEngine.Random.Range(0, breakTexList.Length);
        hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[id];
        hitHpShow1.ResetToBeginning();
        hitHpShow1.enabled = true;
        ReciveBluetooth.Instance.Hit();
        curHP -= _demage;
        UpdateHP();
        print("asd");
        if (curHP <= 0)
        {
            isGameover = true;
            UISceneCommonView.Instance.LevelOverView_Show(false, score);
        }
    }
    /// <summary>
    /// Called by each monster as it dies, and ignored once the game is over. The kill count drives
    /// the UI, the stage changes at 10 and 20 kills and the win at 30.
    /// </summary>
    public void RemoveTarget(HbMonsterController obj)
    {
        if (isGameover)
            return;
        killnum++;
        UISceneCommonView.Instance.KilledCount_Update(killnum);

        // Stage 2 switches spawning to POS1 and targets POS3 index 1. Spawning pauses and
        // EnterNext starts the map move 4 seconds later.
        if (killnum == 10)
        {
            GameObject.Find("level").GetComponent<UILabel>().text = "进入下一关!";
            GameObject.Find("level").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("level").GetComponent<TweenAlpha>().ResetToBeginning();
            targetPosList = posPrefebs1;
            targetPos = posPrefebs3[1].transform;
            isCloneMonster = false;
            levelID = 2;
            Invoke("EnterNext", 4);
        }
        // Stage 3 replays the label fade without changing its text, switches to POS2 and moves
        // toward POS3 index 0.
        if (killnum == 20)
        {
            GameObject.Find("level").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("level").GetComponent<TweenAlpha>().ResetToBeginning();
            targetPosList = posPrefebs2;
            targetPos = posPrefebs3[0].transform;
            isCloneMonster = false;
            levelID = 3;
            Invoke("EnterNext1", 4);
        }
        // Removing the monster frees a slot under CloneMonster's live-count limit.
        monsters.Remove(obj);
        UpdateScore();

        if (killnum >= 30)
        {

            UISceneCommonView.Instance.LevelOverView_Show(true, score);
            isGameover = true;
        }
    }
    Transform targetPos;

    /// <summary>
    /// Hides the door object before the first map move. EnterNext1 moves the map without touching
    /// the door.
    /// </summary>
    void EnterNext()
    {
        GameObject.Find("JXM").gameObject.SetActive(false);
        isMoveMap = true;
    }
    void EnterNext1()
    {
        isMoveMap = true;
    }

    /// <summary>
    /// Freezes every live monster. Clearing monsterMove also stops CloneMonster from spawning.
    /// </summary>
    public void StopAllMonster()
    {
        if (monsters.Count > 0)
        {
            for (int i = 0; i < monsters.Count; i++)
            {
                monsters[i].isMove = false;
            }
        }
        monsterMove = false;
    }

    public void StartAllMonster()
    {
        if (monsters.Count > 0)
        {
            for (int i = 0; i < monsters.Count; i++)
            {
                monsters[i].isMove = true;
            }
        }
        monsterMove = true;
    }


    void UpdateHP()
    {
        UISceneCommonView.Instance.HPBar_Update((float)curHP / maxHP);
    }
    public void UpdateScore()
    {
        // For example, 12 kills give 12000.
        score = killnum * 1000 - recordnum * 0;
        UISceneCommonView.Instance.Score_Update(score);
    }

    /// <summary>
    /// hitHpShow flashes on every hit, and hitHpShow1 shows a randomly chosen crack texture.
    /// </summary>
    TweenAlpha hitHpShow;
    TweenAlpha hitHpShow1;
    TweenAlpha hitHpShow2;
    TweenAlpha hitHpShow3;

    public Texture2D[] breakTexList;

    /// <summary>
    /// Set on player death or on the win, after which RemoveTarget ignores further kills.
    /// </summary>
    bool isGameover = false;
}
