/*
 * Drives the player in two scene types: it moves the on-screen crosshair, fires the current weapon
 * while the left mouse button is held, takes damage, and runs the skills for switching guns and
 * for healing or shielding. Start picks prefabs, weapons and skill cooldowns from the scene type,
 * and later calls branch on that same type. Weapons live in hasWeapons and are picked by
 * currWeaponIndex. In the space scene, index 1 is a timed second gun that Update swaps back out
 * of. The static Instance, set in Awake, gives other scripts a handle to the single player.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PlayerCtrl : MonoBehaviour
{
    public GameObject HurtPic;
    public static PlayerCtrl Instance;
    GameObject bulletPrefab;
    GameObject bulletFollowPrefab;
    [SerializeField]
    Transform bulletPos;
    [SerializeField]
    Transform CrossPoint;
    [SerializeField]
    Camera uCamera;
    [SerializeField]
    Transform myUIPoint;
    [SerializeField]
    LayerMask layerList;


    /// <summary>
    /// Hit effect that marks where a fish scene shot or big shot lands; it is only loaded in the
    /// fish scene.
    /// </summary>
    GameObject hitMonsterEffcet1;

    [SerializeField]
    TK_WavesView waves;

    [SerializeField]
    RawImageAnimation shieldEffect;
    /// <summary>
    /// While true, a hit that would show effects is absorbed instead of taking HP.
    /// </summary>
    bool isShield = false;
    const float ShieldDuration = 10f;

    /// <summary>
    /// Cooldown of the shared heal/shield skill slot in the space scene, where the slot opens the
    /// shield.
    /// </summary>
    const float TK_ShieldCD = 30f;

    int maxHP;
    public int MaxHP { get { return maxHP; } }
    int currHP;

    int currWeaponIndex = 0;
    Weapon[] hasWeapons;

    const float TK_SwicthGunCD = 10f;

    /// <summary>
    /// Time.time at which the space scene's second gun expires, set each time index 1 is selected.
    /// </summary>
    float sceondGunEndTime;
    const float sceondGunDuration = 5;


    const float Fish_SwicthGunCD = 20f;
    const float Fish_AddHPCD = 60f;

    /// <summary>
    /// Two fading damage overlays found by object name in Start: hitHpShow plays on every
    /// unshielded effect hit, and hitHpShow1 only on random heavy hits.
    /// </summary>
    TweenAlpha hitHpShow;
    TweenAlpha hitHpShow1;

    public Texture2D[] breakTexList;
    public MsZXController msZX;
    ParticleSystem m_BigmoveEffect;
    void Awake()
    {
        Instance = this;
        // Both start at 1000 so the HP bar ratio begins at 1.
        currHP = maxHP = 1000;
    }
    void Start()
    {
        hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
        hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
        switch (TkswzSceneCtrl.Instance.scene_type)
        {
            case Scene_TYPE.space:
                Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Space, PrefabType.ItemPrefab, "lightBullet", delegate (GameObject prefab)
                {
                    bulletPrefab = prefab;
                });
                Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Space, PrefabType.ItemPrefab, "BulletFollow", delegate (GameObject prefab)
                {
                    bulletFollowPrefab = prefab;
                });

                // Space holds two weapons for SwitchGun to cycle between; the second has no
                // index-1 timer reset here, because SwitchGunByIndex sets that timer.
                hasWeapons = new Weapon[2];
                hasWeapons[0] = new Weapon(1, 50, 10, 60, bulletPrefab, true);
                hasWeapons[1] = new Weapon(2, 100, 2, 60, bulletFollowPrefab, false);

                UISceneCommonView.Instance.AddHPSkill_Init(TK_ShieldCD);
                UISceneCommonView.Instance.SwitchGunSkill_Init(TK_SwicthGunCD);
                TkswzSceneCtrl.Instance.OnChangeLevel += OnOnChangeLevel;
                break;
            case Scene_TYPE.fish:
                Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Fish, PrefabType.ItemPrefab, "whiteBullet", delegate (GameObject prefab)
                {
                    bulletPrefab = prefab;
                });

                Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Fish, PrefabType.ItemPrefab, "wang", delegate (GameObject prefab)
                {
                    hitMonsterEffcet1 = prefab;
                });

                // The fish scene has a single weapon, so SwitchGun turns into the big shot instead
                // of cycling.
                hasWeapons = new Weapon[1];
                hasWeapons[0] = new Weapon(1, 30, 5, 50, bulletPrefab, true);

                UISceneCommonView.Instance.AddHPSkill_Init(Fish_AddHPCD);
                UISceneCommonView.Instance.SwitchGunSkill_Init(Fish_SwicthGunCD);

                InvokeRepeating("PlayerBubbleAudio", 0, 10);

                // The big-shot particle effect is a child of the main camera, so it is only looked
                // up in the fish scene.
                m_BigmoveEffect = Camera.main.transform.Find("effect_bigmove").GetComponent<ParticleSystem>();
                break;
        }
        currWeaponIndex = 0;
    }

    void Update()
    {
        //更新准星的位置
        Vector3 uVecotr = Camera.main.WorldToScreenPoint(CrossPoint.position);
        Vector3 uIPoint = uCamera.ScreenToWorldPoint(uVecotr);
        uIPoint.z = 0f;
        myUIPoint.position = uIPoint;

        // Returns to the first gun 5 seconds after the second is picked, bypassing the switch
        // cooldown so the timeout always fires.
        if (currWeaponIndex == 1 && Time.time > sceondGunEndTime)
        {
            SwitchGunByIndex(0, true);
        }

        if (Input.GetMouseButton(0))
        {
            Attack();
        }
    }
    /// <summary>
    /// Hides the direction marker after 0.2 s; Hurt only starts it when the marker is hidden, so
    /// one timer runs per showing.
    /// </summary>
    private IEnumerator EnabledHurtPic(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }

    public void Hurt(int damage, bool isShowEffect = true, Transform attacker = null)
    {
        if (TkswzSceneCtrl.Instance.isGameOver)
        {
            return;
        }

        print(attacker);
        if (attacker != null)
        {
            // Rotates the hurt marker toward the attacker: Angle is unsigned (0 to 180), so the
            // sign of the cross product's y picks the side, and the marker's z rotation is 360
            // minus the angle on one side and the angle itself on the other, e.g. 90 becomes 270
            // or 90.
            Vector3 uVector = attacker.position - transform.position;
            float angle = Vector3.Angle(transform.forward, uVector);
            float jiankonag = Vector3.Cross(transform.forward, uVector).y;
            if (jiankonag <= 0f)
            {
                print(angle );
                HurtPic.transform.eulerAngles = new Vector3(0f, 0f, 360.0f - angle);

                if (!HurtPic.activeSelf)
                {

                    HurtPic.SetActive(true);
                    StartCoroutine(EnabledHurtPic(HurtPic));
                }
                print("右边");
            }

            else
            {
                print(360.0f - angle);
                HurtPic.transform.eulerAngles = new Vector3(0f, 0f, angle);

                if (!HurtPic.activeSelf)
                {

                    HurtPic.SetActive(true);
                    StartCoroutine(EnabledHurtPic(HurtPic));
                }

                print("左边");
            }
        }



        // The shield only blocks damage on this path; when isShowEffect is false the whole block
        // is skipped and damage always applies.
        if (isShowEffect)
        {
            if (isShield)
            {
                Debug.Log("护盾被击中");
                AudioPlayController.audioManager.PlayAudio(21);
                waves.Show();
                return;
            }
            else
            {
                ReciveBluetooth.Instance.Hit();


                AudioPlayController.audioManager.PlayAudio(22);

                // Range on ints excludes the top, giving 0 to 9, so values 8 and 9 add the
                // cracked-screen texture, sound and camera shake on about 20% of hits.
                var randCount = UnityEngine.Random.Range(0, 10);
                if (randCount > 7)
                {
                    var texRandCount = UnityEngine.Random.Range(0, breakTexList.Length);
                    hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[texRandCount];
                    hitHpShow1.ResetToBeginning();
                    hitHpShow1.enabled = true;
                    AudioPlayController.audioManager.PlayAudio(0);

                    //震屏
                   
                    iTween.ShakePosition(Camera.main.gameObject, Vector3.up, 1f);
                }

                hitHpShow.ResetToBeginning();
                hitHpShow.enabled = true;
            }
            
        }

        // HP is clamped at 0, e.g. 100 HP taking 250 damage ends at 0, which ends the game and
        // shows the level-over view as a loss.
        currHP -= damage;
        currHP = currHP < 0 ? 0 : currHP;
        UISceneCommonView.Instance.HPBar_Update((float)currHP / maxHP);
        if (currHP == 0)
        {
            TkswzSceneCtrl.Instance.isGameOver = true;
            UISceneCommonView.Instance.LevelOverView_Show(false, TkswzSceneCtrl.Instance.Score);
        }
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    public void SwitchGun()
    {
        
        // The same switch button fires the big shot in the fish scene and cycles guns in space,
        // e.g. index 1 plus 1 modulo 2 gives 0.
        switch (TkswzSceneCtrl.Instance.scene_type)
        {
            case Scene_TYPE.fish:
                Fish_BigShoot();
                break;

            case Scene_TYPE.space:
                SwitchGunByIndex((currWeaponIndex + 1) % hasWeapons.Length);
                break;
        }
    }

    void Fish_BigShoot()
    {
        if (TkswzSceneCtrl.Instance.isGameOver)
        {
            return;
        }
        // The skill cooldown check also starts the cooldown, so a call during cooldown does
        // nothing.
        if (!UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
        {
            return;
        }

        m_BigmoveEffect.Play();
        AudioPlayController.audioManager.PlayAudio(23);
        var list=TkswzSceneCtrl.Instance.GetNpcsInCamera();
        if (list != null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                // Each NPC in view gets a hit effect and six times the current attack scaled by a
                // random 0.7 to 1.3, so an attack of 10 deals 42 to 78 after truncation.
                var go = Instantiate(hitMonsterEffcet1);
                go.transform.SetParent(uCamera.transform.parent);
                go.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
                SetNGUIPosByWorldPos(go.transform, list[i].transform.position);
                list[i].GetComponent<NpcCtrl>().Hurt((int)(hasWeapons[currWeaponIndex].attack*6* UnityEngine.Random.Range(0.7f, 1.3f)));
            }
        }
    }

    /// <summary>
    /// Turns a world point into a local position for a UI object: world to screen with the main
    /// camera, screen to the UI camera's world, then into the UI camera's local space.
    /// </summary>
    void SetNGUIPosByWorldPos(Transform uiTrans, Vector3 worldPos)
    {
        Vector3 uVecotr = Camera.main.WorldToScreenPoint(worldPos);
        uVecotr.z = 0f;
        Vector3 uIPoint = uCamera.ScreenToWorldPoint(uVecotr);
        uIPoint = uCamera.transform.InverseTransformPoint(uIPoint);
        uiTrans.localPosition = uIPoint;
    }
    void SwitchGunByIndex(int index, bool ignoreCD = false)
    {
        //检查CD
        if (!ignoreCD && !UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
        {
            return;
        }

        // Index 1 starts its 5 second timer and is cocked on each switch to it; Active runs for
        // whichever weapon is chosen.
        currWeaponIndex = index;
        msZX.ChangeGun(index);
        if (index == 1)
        {
            sceondGunEndTime = Time.time + sceondGunDuration;
            hasWeapons[index].Cock();
        }

      

        hasWeapons[index].Active();
    }

    Transform npcTrans;
    public void Attack()
    {
        if (TkswzSceneCtrl.Instance.isGameOver)
        {
            return;
        }
        // The space scene's second gun only fires with a target in view, and the target is kept in
        // npcTrans for ShootBulletFollowTarget to aim at.
        if(TkswzSceneCtrl.Instance.scene_type==Scene_TYPE.space&& currWeaponIndex == 1)
        {
            npcTrans = TkswzSceneCtrl.Instance.GetNpcInCamera();
            if (npcTrans == null)
            {
                Debug.Log("没目标");
                return;
            }
        }

        hasWeapons[currWeaponIndex].Shoot();
    }

    public void Cock()
    {
        if (hasWeapons[currWeaponIndex].Cock())
        {
            AudioPlayController.audioManager.PlayAudio(2);
        }
    }

    /// <summary>
    /// Heals 10% of max HP, 100 of 1000, capped at max, e.g. 950 becomes 1000; it shares the skill
    /// cooldown that OpenShield uses.
    /// </summary>
    public void AddHP()
    {
        if (UISceneCommonView.Instance.AddHPSkill_BeginCD())
        {
            currHP = (int)(currHP + maxHP * 0.1f);
            currHP = currHP > maxHP ? maxHP : currHP;
            UISceneCommonView.Instance.HPBar_Update((float)currHP / maxHP);
        }
    }

    public void OpenShield()
    {
        // The fish scene uses this skill slot for healing, so the shield is refused there.
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }
        if (UISceneCommonView.Instance.AddHPSkill_BeginCD())
        {
            StartCoroutine(OpenShieldCor());
        }
    }

    IEnumerator OpenShieldCor()
    {
        // Plays audio clip 20 on the shared audio source for the 10 s the shield lasts, then stops
        // that source.
        AudioPlayController.audioManager.myAudio.clip = AudioPlayController.audioManager.audioList[20];
        AudioPlayController.audioManager.myAudio.Play();
        isShield = true;
        shieldEffect.Play();
        yield return new WaitForSeconds(ShieldDuration);
        shieldEffect.Stop();
        isShield = false;
        AudioPlayController.audioManager.myAudio.Stop();
    }

    public void ShootBullet()
    {
        MsZXController.zxController.PlayAnim();

        // In the fish scene the bullet is only visual: damage comes from a raycast from the main
        // camera through the crosshair's screen point, limited to layerList and 10000 units, and
        // only objects tagged npc are hurt.
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            AudioPlayController.audioManager.PlayAudio(20);
           
            GameObject go = Instantiate(bulletPrefab, bulletPos.position, Quaternion.identity);
            //子弹飞的方向指向准星
            go.transform.LookAt(CrossPoint.position);

            //反向投影到摄像机（uGUI 的摄像机）的虚拟世界中的虚拟点
            Vector3 myScreenPos = uCamera.WorldToScreenPoint(myUIPoint.position);
            myScreenPos.z = 1f;
            Ray ray = Camera.main.ScreenPointToRay(myScreenPos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 10000f, layerList))
            {
                if (hit.collider.CompareTag("npc"))
                {
                    var go1 = Instantiate(hitMonsterEffcet1);
                    go1.transform.SetParent(uCamera.transform.parent);
                    go1.transform.localEulerAngles = new Vector3(0,0, UnityEngine.Random.Range(0f, 360f));
                    SetNGUIPosByWorldPos(go1.transform, hit.point);
                    hit.collider.GetComponent<NpcCtrl>().Hurt((int)(hasWeapons[currWeaponIndex].attack * UnityEngine.Random.Range(0.7f, 1.3f)));
                }
            }
        }
        else
        {
            // In space the spawned bullet carries the damage itself through TK_BulletCtrl.
            AudioPlayController.audioManager.PlayAudio(1);
            GameObject go = Instantiate(bulletPrefab, bulletPos.position, Quaternion.identity);
            //子弹飞的方向指向准星
            go.transform.LookAt(CrossPoint.position);
            go.GetComponent<TK_BulletCtrl>().Init(hasWeapons[currWeaponIndex].attack, null);
        }
    }

    public void ShootBulletFollowTarget()
    {
        AudioPlayController.audioManager.PlayAudio(1);
        MsZXController.zxController.PlayAnim();
        // Aims the homing bullet at the target that Attack stored in npcTrans.
        GameObject go = Instantiate(bulletFollowPrefab, bulletPos.position, Quaternion.identity);
        TK_FollowBulletCtrl ctrl = go.GetComponent<TK_FollowBulletCtrl>();
        ctrl.Init(npcTrans, hasWeapons[currWeaponIndex].attack);
    }


    void PlayerBubbleAudio()
    {
        AudioPlayController.audioManager.PlayAudio(21);
    }

    /// <summary>
    /// Each new space level restores full HP, cocks both guns, selects the first without a cooldown
    /// and clears both skill cooldowns.
    /// </summary>
    void OnOnChangeLevel(int levelIndex)
    {
        if (TkswzSceneCtrl.Instance.scene_type == Scene_TYPE.fish)
        {
            return;
        }
        currHP = maxHP;
        UISceneCommonView.Instance.HPBar_Update((float)currHP / maxHP);
        currWeaponIndex = 0;
        hasWeapons[0].Cock();
        hasWeapons[1].Cock();
        SwitchGunByIndex(currWeaponIndex, true);
        UISceneCommonView.Instance.AddHPSkill_ResetCD();
        UISceneCommonView.Instance.SwitchGunSkill_ResetCD();
    }
}
