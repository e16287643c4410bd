/*
 * Runs the player side of a shooting game. Awake loads the enemy, blood, ground-hit and explosion
 * prefabs; Start sets up the HUD and guns, then fills the spawn points with enemies after a delay.
 * FixedUpdate eases the camera field of view toward toValue, refreshes the HP bar, and routes
 * input to the sniper shot, the automatic gun, the scope or a gun switch. isWOW swaps which gun
 * slot plays which role. A spawn point is marked taken by a trailing '*' in its name:
 * GenerateEnemy adds the mark, and EnemyWillDestory and the SetMonster methods remove it. Kills
 * drive the score, the wave announcements and the level-over screen, while Hitby lowers curHP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The values double as indices into m_Guns: smallgun is 0 and biggun is 1, and Attack,
    /// ChangeGun and the ammo code index the guns that way.
    /// </summary>
    public enum GUN_TYPE
    {
        smallgun,
        biggun
    }

    public GameObject HurtPic;
    /// <summary>
    /// Hides the hit-direction image 0.2 seconds after Hitby shows it. Hitby starts this only when
    /// the image was inactive, so one flash runs one timer.
    /// </summary>
    IEnumerator EnabledHurtPic(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }
    [SerializeField]
    private Image skillIcon;
    [SerializeField]
    private Sprite[] iconImage;
  
    /// <summary>
    /// killNum counts kills, and UpdateScore turns it into the score. recordNum counts reloads
    /// started by Record, but UpdateScore weights it by zero.
    /// </summary>
    public float killNum = 0;
    public float recordNum = 0;
    public int score = 0;
    public Texture2D[] breakTexList;
    /// <summary>
    /// Found by object name in Start; Hitby replays both tweens on each hit that lands.
    /// </summary>
    TweenAlpha hitHpShow;
    TweenAlpha hitHpShow1;
    private JJBulletPlayer jjBullet;

    //仍然存活的怪物数量
    public int targetCreatMonsterNum_max = 3;
    /// <summary>
    /// Holds the live enemies spawned by GenerateEnemy. EnemyWillDestory removes one on death, and
    /// the SetMonster methods clear the list when they switch spawn sets.
    /// </summary>
    public List<JJEnemyController> currentMonsterList = new List<JJEnemyController>();
    //已经创建怪物的数量,一个怪物被创建这个值就++,一个怪物死亡这个值就--
    public int targetCreatMonsterNum_cur = 0;
    /// <summary>
    /// SetMonster1 runs only while this is false. All three SetMonster methods set it, so once any
    /// of them has switched, SetMonster1 does nothing.
    /// </summary>
    private bool isTurn = false;
    public Transform shootpos;

    private GameObject explodePrefab;
    int turnID = 0;

    public GameObject zx;
    public Camera uCamera;
    public bool isSecondGun = false;

    /// <summary>
    /// True while the scope is shown. SnipeGunShoot fires only in this state, and SetShowSight is
    /// the only method that changes it.
    /// </summary>
    private bool showSight = false;
    public UISprite sightBG;
    public UISprite sight;
    public Camera mainCamera;
    /// <summary>
    /// Each hit multiplies this by a random 0.7 to 1.3, then truncates, so a hit does between 350
    /// and 650 damage.
    /// </summary>
    int m_SniperDamage = 500;
    public UILabel timeTX;
    private float time = 0;
    public float maxSeconds = 60; //设置倒计时秒数为60秒
    GameObject[] jjEnemyPrefabs;

    /// <summary>
    /// UpdateAmmo divides the current count by the matching max for the HUD bar. In WOW mode Start
    /// raises the maxes to 50 and 20 and refills both counts.
    /// </summary>
    public int firstAmmo_cur = 20;
    public int secondAmmo_cur = 30;

    public int firstAmmo_max = 20;
    public int secondAmmo_max = 30;

    public AudioSource shootSound;
    /// <summary>
    /// These four fields drive the zoom in FixedUpdate. SetShowSight sets fromValue to the current
    /// field of view, toValue to the target, and startTime to now.
    /// </summary>
    float fromValue;
    float toValue;
    float startTime;
    float duration;
    /// <summary>
    /// positions is the active spawn set. Start fills positions and positions1 from the POS and
    /// POS1 tags, and the SetMonster methods replace positions with positions1, positions2 or
    /// positions3.
    /// </summary>
    public GameObject[] positions;
    public GameObject[] positions1;
    public GameObject[] positions2;
    public GameObject[] positions3;
    public GUN_TYPE gun_type = GUN_TYPE.smallgun;

    //狙击枪射击CD
    float attackTimer;
    /// <summary>
    /// Counts up in FixedUpdate while the big gun is out and isSecondGun is false. Passing
    /// ChangeGunCDTime + 1 (9 seconds by default) triggers an automatic switch back.
    /// </summary>
    public float ChangeGunCDTimer;//切枪CD
    public float ChangeGunCDTime = 8f;
    public float gunSkillTimer;
    public float gunSkillTime = 5f;

    float attackTime = 0f;
    GameObject hitMonsterEffcet;
    GameObject hitMonsterEffcetGround;

    /// <summary>
    /// Assigned in Start before the first wave spawns. ShootAnimation calls Hitby through it, and
    /// FixedUpdate also reads gun_type through it.
    /// </summary>
    public static PlayerController m_PlayerController;
    /// <summary>
    /// In WOW mode slot 0 is the automatic gun and slot 1 the sniper. Otherwise the roles are
    /// reversed, and FixedUpdate, Attack, ShootOpen, SnipeGunShoot and Record all follow this
    /// split.
    /// </summary>
    public bool isWOW;
    /// <summary>
    /// Chooses the resource set from the Bluetooth game type, falling back to Sniper when it
    /// matches neither case. It then requests five enemy prefabs, JJEnemy1 to JJEnemy5, plus three
    /// effect prefabs. Each callback stores its prefab in the field that GenerateEnemy and the shot
    /// methods later instantiate.
    /// </summary>
    void Awake()
    {
        GameType gameType = GameType.Sniper;
        if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.狙击)
        {
            gameType = GameType.Sniper;
        }
        else if (ReciveBluetooth.Instance.gameType == ReciveBluetooth.GAMETYPE.战地)
        {
            gameType = GameType.Wow;
        }
        jjEnemyPrefabs = new GameObject[5];
        for (int i = 0; i < jjEnemyPrefabs.Length; i++)
        {
            Singleton<ResourcesMgr>.Instance.LoadPrefab(gameType, PrefabType.RolePrefab, string.Format("JJEnemy{0}", i + 1), (prefab) => { jjEnemyPrefabs[i] = prefab; });
        }
        Singleton<ResourcesMgr>.Instance.LoadPrefab(gameType, PrefabType.Effect, "Blood_Effect", (prefab) => { hitMonsterEffcet = prefab; });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(gameType, PrefabType.Effect, "AttackGound", (prefab) => { hitMonsterEffcetGround = prefab; });
        Singleton<ResourcesMgr>.Instance.LoadPrefab(gameType, PrefabType.Effect, "Exp_Wave_06", (prefab) => { explodePrefab = prefab; });
    }

    [SerializeField]
    private MeshRenderer[] gunFireRender;
    [SerializeField]
    private Texture2D[] uiTexturesList;
    /// <summary>
    /// Runs as a coroutine. It swaps the shader on every renderer under Box-tagged objects when
    /// GlobalInit exists, initialises the HP and gun-switch skill HUD, equips gun 0 and reads the
    /// spawn points. It then waits 3 seconds, shows the enemy-arrival text on the jump label, waits
    /// 2 more seconds and spawns the first wave.
    /// </summary>
    IEnumerator Start()
    {

        if (GlobalInit.Instance != null)
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Box");
            for (int i = 0; i < gos.Length; i++)
            {
                Renderer[] rs = gos[i].transform.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < rs.Length; j++)
                {
                    rs[j].material.shader = GlobalInit.Instance.GetCustomShader(CustomShaderType.Custom_TwoSideDiffuseAlphaTest);
                }
            }
        }

        UISceneCommonView.Instance.AddHPSkill_Init(30f);
        UISceneCommonView.Instance.SwitchGunSkill_Init(ChangeGunCDTime);

        // Sends the default goal of 30 kills; in WOW mode it is resent below as 60.
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(shootCount);

        m_Guns[0].TakeOn();


        Application.targetFrameRate = 30;
        m_PlayerController = this;

        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();

        UIRoot uiRoot = GetComponent<UIRoot>();


        startTime = Time.time;
        duration = 0.5f;
        fromValue = mainCamera.fieldOfView;
        // toValue starts equal to fromValue, so the FixedUpdate ease keeps the starting view until
        // SetShowSight picks a new target.
        toValue = fromValue;
        positions = GameObject.FindGameObjectsWithTag("POS");

        positions1 = GameObject.FindGameObjectsWithTag("POS1");
        // WOW mode shortens attackTime to 0.2, sets ammo maxes of 50 and 20 with full counts, and
        // needs 60 kills to finish.
        if (isWOW)
        {
            attackTime = 0.2f;
            firstAmmo_max = 50;
            secondAmmo_max = 20;
            firstAmmo_cur = firstAmmo_max;
            secondAmmo_cur = secondAmmo_max;
            shootCount = 60;
            UISceneCommonView.Instance.KilledCount_SetGoalKillCount(shootCount);
        }
         
        yield return new WaitForSeconds(3);
        GameObject.Find("jump").GetComponent<UILabel>().text = "敌方士兵已进入战场";
        GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
        GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
        yield return new WaitForSeconds(2);

        // Makes one call per spawn point, but each call stops at targetCreatMonsterNum_max. With
        // the starting cap of 3 and six points, only three enemies appear.
        for (int i = 0; i < positions.Length; i++)
        {
            GenerateEnemy();
        }
        SetTime(maxSeconds);

        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);

    }

    private void OnGuideComplete()
    {
    }


    [SerializeField]
    private GunBase[] m_Guns;
    private void FixedUpdate()
    {

        // t counts half-seconds since the last SetShowSight, and SmoothStep clamps it to 0..1.
        // Example: 0.25 s after opening the scope from 60, t is 0.5 and the view sits at 35.
        float t = (Time.time - startTime) / duration;
        mainCamera.fieldOfView = Mathf.SmoothStep(fromValue, toValue, t);
        
        UpdateHP();
        // Automatic return from the big gun. isSecondGun is set first, and ChangeGun then switches
        // back only if the gun is not busy and the switch cooldown can start.
        if (gun_type == GUN_TYPE.biggun && !isSecondGun)
        {
            ChangeGunCDTimer += Time.deltaTime;
            if (ChangeGunCDTimer > ChangeGunCDTime + 1)
            {
                isSecondGun = true;
                ChangeGun();
                ChangeGunCDTimer = 0;
            }
        }

        // The scope closes whenever the player is moving.
        if (SniperMove.Instance.isMoving)
        {
            SetShowSight(false);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            ChangeGun();
        }
        // Releasing the right button opens the scope when the sniper slot is out, or reloads when
        // the automatic gun is out.
        if (Input.GetMouseButtonUp(1))
        {
            ShootOpen();
        }
        // Holding the left button fires on every physics step. The method called depends on isWOW
        // and gun_type, with the roles mirrored between the two modes.
        if (Input.GetMouseButton(0))
        {
            if (isWOW)
            {
                if (m_PlayerController.gun_type == GUN_TYPE.smallgun)
                {
                    Attack();
                }
                else
                {
                    m_PlayerController.SnipeGunShoot();
                }     
            }
            else
            {
                if (m_PlayerController.gun_type == GUN_TYPE.smallgun)
                {
                    m_PlayerController.SnipeGunShoot();
                }
                else
                {
                    Attack();
                }     
            }
          
        }
    }

    /// <summary>
    /// Does nothing while moving. Otherwise it fires the automatic gun: slot 0 in WOW mode, slot 1
    /// otherwise.
    /// </summary>
    public void Attack()
    {
        if (SniperMove.Instance.isMoving) return;
        if (isWOW)
        {
            m_Guns[(int)PlayerController.GUN_TYPE.smallgun].Shoot();
        }        
        else
        {
            m_Guns[(int)PlayerController.GUN_TYPE.biggun].Shoot();
        }
    }

    /// <summary>
    /// Deals 10000 damage to every enemy in currentMonsterList.
    /// </summary>
    public void DeathAllTest()
    {

        for (int i = 0; i < currentMonsterList.Count; i++)
        {
            currentMonsterList[i].GetShot(10000);
        }
    }

    /// <summary>
    /// Ranges up to 1000. UpdateHP divides by 1000, and ReHP caps healing at 1000.
    /// </summary>
    public int curHP = 1000;
    /// <summary>
    /// Turns on all muzzle renderers, then applies the next texture of uiTexturesList every 0.02
    /// seconds. A texture is applied only while num is below Length - 1, after which the renderers
    /// keep the last one set. The loop runs until the coroutine is stopped.
    /// </summary>
    IEnumerator ShootFire()
    {
        for (int i = 0; i < gunFireRender.Length; i++)
        {
            gunFireRender[i].enabled = true;
        }
        int num = 0;
        while (true)
        {
            for (int i = 0; i < gunFireRender.Length; i++)
            {
                if (num < uiTexturesList.Length - 1)
                    gunFireRender[i].material.mainTexture = uiTexturesList[num];
            }

            num++;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// When the automatic gun is out, this reloads via Record instead of scoping. With the sniper
    /// slot out, a busy gun blocks the scope; otherwise the scope opens and the gun model is hidden
    /// until SnipeGunShoot shows it again.
    /// </summary>
    public void ShootOpen()
    {
        GunBase gun;
        if (isWOW)
        {
            if (gun_type == GUN_TYPE.smallgun)
            {           
                Record();
                return;
            }
            gun = m_Guns[1];
           
        }
        else
        {
            if (gun_type == GUN_TYPE.biggun)
            {              
                Record();
                return;
            }
            gun = m_Guns[0];           
        }
        if (gun.IsBusy)
            return;
        SetShowSight(true);
        gun.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once SniperMove's _Length is at least 1 and no switch has happened yet. It calls
    /// GetShot1 on each listed enemy, strips the '*' from its spawn point, clears the list, moves
    /// to positions2 and fills it with GenerateEnemy.
    /// </summary>
    public void SetMonster1()
    {
        if (SniperMove.Instance._Length >= 1 && !isTurn)
        {

            for (int i = 0; i < currentMonsterList.Count; i++)
            {
                currentMonsterList[i].GetShot1();
                JJEnemyController enemy = currentMonsterList[i];
                enemy.pos.name = enemy.pos.name.Replace("*", string.Empty);
            }
            currentMonsterList.Clear();
            positions = positions2;
            print("ok");
            isTurn = true;
             


            for (int i = 0; i < positions.Length; i++)
            {
                GenerateEnemy();
            }
        }
    }
 
    
    /// <summary>
    /// Same switch as SetMonster1, but to positions1. It needs _Length of at least 2 and ignores
    /// isTurn.
    /// </summary>
    public void SetMonster()
    {
        if (SniperMove.Instance._Length >= 2)
        {

            for (int i = 0; i < currentMonsterList.Count; i++)
            {
                currentMonsterList[i].GetShot1();
                JJEnemyController enemy = currentMonsterList[i];
                enemy.pos.name = enemy.pos.name.Replace("*", string.Empty);
            }
            currentMonsterList.Clear();
            positions = positions1;
            print("ok");
            isTurn = true;


            for (int i = 0; i < positions.Length; i++)
            {
                GenerateEnemy();
            }
        }
    }

    /// <summary>
    /// Same switch, but to positions3, also at _Length of at least 2.
    /// </summary>
    public void SetMonster3()
    {
        if (SniperMove.Instance._Length >= 2)
        {

            for (int i = 0; i < currentMonsterList.Count; i++)
            {
                currentMonsterList[i].GetShot1();
                JJEnemyController enemy = currentMonsterList[i];
                enemy.pos.name = enemy.pos.name.Replace("*", string.Empty);
            }
            currentMonsterList.Clear();
            positions = positions3;
            print("ok");
            isTurn = true;


            for (int i = 0; i < positions.Length; i++)
            {
                GenerateEnemy();
            }

        }
    }

    /// <summary>
    /// Does nothing when every point is marked or the live count has reached the cap. Otherwise it
    /// picks one of the five prefabs (the integer Random.Range excludes its max, so 0 to 4) and
    /// marks the point with '*' so GetFirstPOS skips it. The enemy stores pos so the mark can be
    /// cleared when it dies.
    /// </summary>
    private void GenerateEnemy()
    {
        GameObject pos = GetFirstPOS();
        if (pos!=null && targetCreatMonsterNum_cur < targetCreatMonsterNum_max)
        {
            pos.name = pos.name + "*";

            GameObject go = Instantiate(jjEnemyPrefabs[Random.Range(0,jjEnemyPrefabs.Length)], pos.transform.position, Quaternion.identity);
            JJEnemyController enemy = go.GetComponent<JJEnemyController>();
            if (isWOW)
            {
                enemy.blood = 200;
            }
            currentMonsterList.Add(enemy);
            enemy.player = this;
            enemy.pos = pos;
            targetCreatMonsterNum_cur++;
        }
    }
    /// <summary>
    /// Invoked 2 seconds after a wave announcement; it signals SniperMove through isMoving1.
    /// </summary>
    void Jump()
    {
        SniperMove.Instance.isMoving1 = true;
    }

    /// <summary>
    /// Kills left before the win screen: 30 by default, 60 after Start's WOW override.
    /// </summary>
    int shootCount = 30;
    /// <summary>
    /// Called for each dying enemy. It updates the kill and remaining counts, raises the spawn cap
    /// at wave thresholds, scores, unmarks the enemy's spawn point, drops it from the list and
    /// schedules a replacement.
    /// </summary>
    public void EnemyWillDestory(GameObject enemy)
    {
        shootCount--;
        killNum++;
        targetCreatMonsterNum_cur--;
        UISceneCommonView.Instance.KilledCount_Update((int)killNum);
        // Outside WOW mode, the 10th kill raises the cap to 8 and the 20th to 15. In WOW mode the
        // 15th, 30th and 45th kills each set it to 15. Each threshold shows the next-level text
        // and calls Jump 2 seconds later.
        if (killNum == (isWOW?15:10))
        {
            targetCreatMonsterNum_max = isWOW?15:8;
            GameObject.Find("jump").GetComponent<UILabel>().text = "进入下一关";
            GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
            Invoke("Jump", 2);
        }
        if (killNum == (isWOW ? 30 : 20))
        {
            targetCreatMonsterNum_max = 15;
            GameObject.Find("jump").GetComponent<UILabel>().text = "进入下一关";
            GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
            Invoke("Jump", 2);
        }
        if (isWOW && killNum == 45)
        {
            targetCreatMonsterNum_max = 15;
            GameObject.Find("jump").GetComponent<UILabel>().text = "进入下一关";
            GameObject.Find("jump").GetComponent<TweenAlpha>().enabled = true;
            GameObject.Find("jump").GetComponent<TweenAlpha>().ResetToBeginning();
            Invoke("Jump", 2);
        }
        

        UpdateScore();
        // shootCount reaches 0 on the 30th kill (60th in WOW mode) and shows the level-over screen
        // with the score.
        if (shootCount <= 0)
        {
            UISceneCommonView.Instance.LevelOverView_Show(true, score);
        }

        JJEnemyController enemyCtrl = enemy.GetComponent<JJEnemyController>();
        GameObject pos = enemyCtrl.pos;
        // Clearing the '*' lets GetFirstPOS hand this point out again.
        if (pos != null)
        {
            pos.name = pos.name.Replace("*", string.Empty);
        }
        currentMonsterList.Remove(enemy.GetComponent<JJEnemyController>());

        // Invoke finds GenerateEnemy by name even though it is private. The replacement respects
        // the cap and the free points at the moment it runs, 2 seconds from now.
        Invoke("GenerateEnemy", 2);
    }

    //对敌人是否已经占坑的检测
    private GameObject GetFirstPOS()
    {
        // Scans in array order and returns the first point whose name lacks '*'. Returns null when
        // every point is taken or the array is empty.
        for (int i = 0; i < positions.Length; i++)
        {
            GameObject go = positions[i];
            if (!go.name.Contains("*"))
            {
                return go;
            }
        }
        return null;
    }

   

    /// <summary>
    /// Renames each hit box: "Box" becomes Box1, then Box2, Box3 and Box4, so the fifth hit takes
    /// the branch for names containing '4'. That branch unfreezes the child rigidbodies, enables
    /// their box colliders, pushes the parts upward and destroys the box after 2 seconds. The
    /// rename expects "Box" followed by digits, since int.Parse reads everything after the first
    /// three characters.
    /// </summary>
    public void BoxGetShooted(GameObject box, Vector3 hitPoint)
    {
        Rigidbody rig = box.GetComponent<Rigidbody>();
        if (box.name.Contains("4"))
        {
            Rigidbody[] rigs = box.GetComponentsInChildren<Rigidbody>();
            Vector3 dir = Vector3.up;
            if (rig != null)
            {
                rig.isKinematic = false;
                rig.AddExplosionForce(180, box.transform.position, 180);
            }
            foreach (Rigidbody rg in rigs)
            {
                Debug.Log("刚体");
               BoxCollider bc=  rg.gameObject.GetComponent<BoxCollider>();
                if (bc)
                {
                    bc.enabled = true;
                }

                rg.constraints = RigidbodyConstraints.None;
                rg.useGravity = true;
                rg.isKinematic = false;
                rg.AddForce(dir * 180);
            }
            Destroy(box, 2);
           
        }
        else
        {
            int num = 1;
            if (box.name.Length > 3)
            {
                num = int.Parse(box.name.Substring("Box".Length)) + 1;
            }

            string boxName = string.Format("Box" + num);
            box.name = boxName;
            rig.AddForce(transform.forward * 180);
            Instantiate(hitMonsterEffcetGround, hitPoint, Quaternion.identity);
        }




    }

    /// <summary>
    /// Fires only while scoped. With no ammo it plays sound 3 and returns; otherwise it plays sound
    /// 15 and refreshes the ammo bar. It then casts a ray from the sight's screen position up to
    /// 10000 units, acting on NPC, gound and Bucket tags, and closes the scope.
    /// </summary>
    public void SnipeGunShoot()
    {
        if (!showSight) return;
        int num = isWOW ? secondAmmo_cur : firstAmmo_cur;
        if (num <= 0)
        {
            AudioPlayController.audioManager.PlayAudio(3);
            return;
        }
        else
        {
            AudioPlayController.audioManager.PlayAudio(15);
            UpdateAmmo();
        }

        
        shootSound.Play();
        // The sight is a UI element, so its position is converted through the UI camera, and the
        // ray is cast from the main camera.
        Vector3 centerWorldPos = uCamera.WorldToScreenPoint(sight.transform.position);
      
        centerWorldPos.z = 1;
        Ray ray = Camera.main.ScreenPointToRay(centerWorldPos);
        RaycastHit hit;
       
        if (Physics.Raycast(ray, out hit, 10000))
        {
            if (hit.collider.CompareTag("NPC"))
            {
                Instantiate(hitMonsterEffcet, hit.point, Quaternion.identity);
                print("打中");
                hit.collider.gameObject.GetComponentInParent<JJEnemyController>().GetShot((int)(m_SniperDamage * Random.Range(0.7f, 1.3f)));
            }
            else if (hit.collider.CompareTag("gound"))
            {
                Instantiate(hitMonsterEffcetGround, hit.point, Quaternion.identity);
            }
            else if (hit.collider.CompareTag("Bucket"))
            {
                Instantiate(explodePrefab, hit.point, Quaternion.identity);
                Destroy(hit.collider.gameObject);
            }
        }
        else
        {

        }



        // Recoil: both sight sprites tween 45 units up, and onSightPositionChanged brings them
        // back to 0.
        TweenPosition positionBg = sightBG.GetComponent<TweenPosition>();
        positionBg.from = new Vector3(0, 0, 0);
        positionBg.to = new Vector3(0, 45, 0);
        positionBg.ResetToBeginning();
        positionBg.enabled = true;
        TweenPosition position = sight.GetComponent<TweenPosition>();
        position.from = new Vector3(0, 0, 0);
        position.to = new Vector3(0, 45, 0);
        position.ResetToBeginning();
        position.enabled = true;

        zx.SetActive(true);
        SetShowSight(false);
        if (isWOW)
            m_Guns[1].gameObject.SetActive(true);
        else
        m_Guns[0].gameObject.SetActive(true);

        turnID = 0;
    }

    /// <summary>
    /// Toggles the scope on each press.
    /// </summary>
    public void onShowButtonPressed()
    {
        Debug.Log("按钮按下");
        SetShowSight(!showSight);
    }

    /// <summary>
    /// Makes the sight fully opaque while scoped and invisible otherwise.
    /// </summary>
    public void onSightFinishScale()
    {
        sight.alpha = showSight ? 1 : 0;
    }

    public void onSightPositionChanged()
    {
        TweenPosition positionBg = sightBG.GetComponent<TweenPosition>();

        // Reverses the tweens only while the target is the 45-unit recoil offset. Once the return
        // tween targets 0, later calls do nothing, so the kick plays once each way.
        if (positionBg.to.y != 0)
        {
            positionBg.from = new Vector3(0, 45, 0);
            positionBg.to = new Vector3(0, 0, 0);
            positionBg.ResetToBeginning();
            positionBg.enabled = true;

            sight.transform.position = new Vector3(0, 0, 0);
            TweenPosition position = sight.GetComponent<TweenPosition>();
            position.from = new Vector3(0, 45, 0);
            position.to = new Vector3(0, 0, 0);
            position.ResetToBeginning();
            position.enabled = true;

        }
    }

    /// <summary>
    /// Returns early when the state is unchanged, so tweens are not restarted. Showing hides the
    /// crosshair zx, fades in the background, shrinks the sight from scale 5 to 1 and targets a
    /// field of view of 10. Hiding reverses all of this and targets 60. Resetting startTime
    /// restarts the FixedUpdate ease from the current view.
    /// </summary>
    private void SetShowSight(bool show)
    {
        if (showSight == show)
            return;

        showSight = show;
        zx.SetActive(!show);
        TweenAlpha alpha = sightBG.GetComponent<TweenAlpha>();
        TweenScale scale = sight.GetComponent<TweenScale>();
        fromValue = mainCamera.fieldOfView;
        if (show)
        {
            Debug.Log("显示");
            alpha.from = 0;
            alpha.to = 1;
            sight.alpha = 1;
            scale.from = new Vector3(5, 5, 1);
            scale.to = new Vector3(1, 1, 1);
            toValue = 10;
        }
        else
        {
            alpha.from = 1;
            alpha.to = 0;
            sight.alpha = 0;
            scale.to = new Vector3(5, 5, 1);
            scale.from = new Vector3(1, 1, 1);
            toValue = 60;
            Debug.Log("隐藏");
        }
        startTime = Time.time;
        alpha.ResetToBeginning();
        alpha.enabled = true;
        scale.ResetToBeginning();
        scale.enabled = true;
    }

    /// <summary>
    /// Stores the countdown value and splits it into whole minutes and seconds; 75 gives 1 and 15.
    /// </summary>
    private void SetTime(float value)
    {
        time = value;
        int fen = (int)(value / 60);
        int miao = (int)(value % 60);
        if (value <= 0)
        {
        }
    }

    void StartTimer()
    {
        SetTime(time - 1);
    }



    /// <summary>
    /// Switches only if the current gun is not busy and the switch-skill cooldown can start.
    /// gun_type changes inside the TakeOff callback, so input keeps treating the old gun as out
    /// until the take-off finishes.
    /// </summary>
    public void ChangeGun()
    {
        if (!m_Guns[(int)gun_type].IsBusy && UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
        {
            SetShowSight(false);
            turnID = 0;
            if (gun_type == GUN_TYPE.smallgun)
            {
                skillIcon.sprite = iconImage[1];

                isSecondGun = false;
                MsZXController.zxController.ChangeGun(1);
                m_Guns[(int)gun_type].TakeOff(() =>
                {
                    m_Guns[(int)GUN_TYPE.biggun].TakeOn();
                    gun_type = GUN_TYPE.biggun;
                    UpdateAmmo();
                });

            }
            else
            {
                skillIcon.sprite = iconImage[0];

                ChangeGunCDTimer = 0;
                MsZXController.zxController.ChangeGun(0);
                // Reactivates slot 1, which ShootOpen deactivates while scoped in WOW mode.
                m_Guns[1].gameObject.SetActive(true);
                m_Guns[(int)GUN_TYPE.biggun].TakeOff(() =>
                {
                    m_Guns[(int)GUN_TYPE.smallgun].TakeOn();
                    gun_type = GUN_TYPE.smallgun;
                    UpdateAmmo();
                });
            }
        }
        else
        {
            Debug.Log("cd中");
        }

    }
    /// <summary>
    /// Sends the HUD a 0..1 fraction. The automatic gun's fraction comes from its GunBase counts,
    /// the sniper's from the cur/max fields; a WOW sniper with 15 of 20 shows 0.75.
    /// </summary>
    private void UpdateAmmo()
    {
        if (isWOW)
        {
            if (gun_type == GUN_TYPE.smallgun)
            {
                UISceneCommonView.Instance.BulletCount_Update(((float)m_Guns[0].CurrBullet) / m_Guns[0].MaxBullet);
            }
            else
            {
                UISceneCommonView.Instance.BulletCount_Update(((float)secondAmmo_cur) / secondAmmo_max);
            }
        }
        else
        {
            if (gun_type == GUN_TYPE.smallgun)
            {
                UISceneCommonView.Instance.BulletCount_Update(((float)firstAmmo_cur) / firstAmmo_max);
            }
            else
            {
                UISceneCommonView.Instance.BulletCount_Update(((float)m_Guns[1].CurrBullet) / m_Guns[1].MaxBullet);
            }
        }
    }

    private void UpdateHP()
    {
        // 1000 HP fills the bar, and 250 shows 0.25.
        UISceneCommonView.Instance.HPBar_Update(curHP/1000f);
    }

    private void Death()
    {
        
        UISceneCommonView.Instance.LevelOverView_Show(false, score);
    }

    /// <summary>
    /// Reloads the automatic gun slot unless it is already full. It counts the reload and plays
    /// sound 2, and the ammo bar refreshes when the reload callback fires.
    /// </summary>
    public void Record()
    {
        GunBase gun;
        if (isWOW)
        {
            gun = m_Guns[0];
        }
        else
        {
            gun = m_Guns[1];
        }

        if (gun.CurrBullet == gun.MaxBullet)
        {
            return;
        }
        AudioPlayController.audioManager.PlayAudio(2);
        recordNum++;
        gun.Reload(() =>
        {
            UpdateAmmo();
        });
    }

    public void UpdateScore()
    {
        // Only kills count: 12 kills give 12000.
        score = (int)(killNum * 1000 - recordNum * 0);
        UISceneCommonView.Instance.Score_Update(score);
    }

    /// <summary>
    /// Ignores hits after death. The angle between facing and attacker, together with the sign of
    /// the cross product's y, sets the indicator's rotation. An attacker along transform.right
    /// gives angle 90 and positive y, so the rotation is 90; along -right gives 360 - 90 = 270.
    /// </summary>
    public void Hitby(int _demage, Transform obj = null)
    {
        if (curHP <= 0)
        {
            return;
        }

        Vector3 TargetDir = obj.position - this.transform.position;
        //计算两个向量的角度  
        float fAngle = Vector3.Angle(transform.forward, TargetDir);
        float jiaodu1 = Vector3.Cross(transform.forward, TargetDir).y;

        if (jiaodu1 <= 0)
        {
            print(fAngle);
            HurtPic.transform.eulerAngles = new Vector3(0, 0,360-fAngle);
            if (!HurtPic.activeSelf)
            {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("右边");
        }
        else
        {
            print(360-fAngle);
            HurtPic.transform.eulerAngles = new Vector3(0, 0, fAngle);
            if (!HurtPic.activeSelf)
            {
                HurtPic.SetActive(true);
                StartCoroutine(EnabledHurtPic(HurtPic));
            }
            print("左边");
        }
        // While moving, only the direction indicator shows and no damage is taken.
        if (SniperMove.Instance.isMoving)
        {
            return;
        }
        ReciveBluetooth.Instance.Hit();
        // Random.Range(0, 10) yields 0 to 9, so values 8 and 9 give a 20% chance of the sound and
        // a camera shake.
        int num = Random.Range(0, 10);
        if (num > 7)
        {
            AudioPlayController.audioManager.PlayAudio(0);
            iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 1);
        }
        int rand = Random.Range(0, breakTexList.Length);
        hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[rand];
        hitHpShow1.ResetToBeginning();
        hitHpShow1.enabled = true;
        hitHpShow.ResetToBeginning();
        hitHpShow.enabled = true;
        // Once HP reaches 0, Death shows the loss screen. Later calls return at the top, so it is
        // shown once.
        curHP -= _demage;
        UpdateHP();
        if (curHP <= 0)
        {
          
            Death();
        }

    }

    /// <summary>
    /// Heals only when the heal-skill cooldown can start: +100, capped at 1000, so 950 becomes
    /// 1000.
    /// </summary>
    public void ReHP()
    {
        if (UISceneCommonView.Instance.AddHPSkill_BeginCD())
        {
            curHP += 100;
            if (curHP > 1000)
            {
                curHP = 1000;
            }
            UpdateHP();
        }

    }
   
}
