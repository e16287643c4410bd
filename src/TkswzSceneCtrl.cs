/*
 * Runs a wave-based shooting round for one of two scene types. Start loads that type's monster
 * prefabs and begins the guide; when the guide completes, three levels are built and
 * StartNextLevel is scheduled. Update advances game time, drains player HP each second in the fish
 * scene, and spawns monsters at random points up to the level's cap. OnNPCDie counts kills and
 * adds score; reaching a level's goal sets isGameOver and then shows the win view or plays a
 * transition before the next level. npcList holds the live NPCs and is shared by spawning,
 * transitions and the camera queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class TkswzSceneCtrl : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static TkswzSceneCtrl Instance;
    /// <summary>
    /// Raised from StartNextLevel with the new zero-based level index; cleared in OnDestroy so
    /// subscribers are released with this object.
    /// </summary>
    public event Action<int> OnChangeLevel;
    public Scene_TYPE scene_type;
    /// <summary>
    /// 怪物预制体
    /// </summary>
    private GameObject[] m_MonsterPrefabs;

    /// <summary>
    /// Npc重生点
    /// </summary>
    [SerializeField]
    private Transform[] bronpos;

    /// <summary>
    /// 得分
    /// </summary>
    public int Score
    {
        get { return currScore; }
        private set { currScore = value; }
    }

    /// <summary>
    /// Range, in seconds, of the random delay between spawns: x is the minimum and y the maximum.
    /// </summary>
    private Vector2 spawnIntervalTime = new Vector2(0F, 3F);
    private float nextSpawnTime;
    private int maxNPCCount = 10;
    private List<Transform> npcList = new List<Transform>();
    private bool isSpawn;
    [HideInInspector]
    public bool isGameOver;
    private int currScore;
    private int currKillCount;
    private const int goalKillCount = 2;
    private TK_LevelEntity[] levels;
    /// <summary>
    /// -1 means no level has started yet; StartNextLevel increments before use, so the first level
    /// is index 0.
    /// </summary>
    private int currLevelIndex = -1;
    [SerializeField]
    private Material[] skyboxMaterials;
    [SerializeField]
    private Texture[] skyboxTextures;
    [SerializeField]
    private Camera nguiCamer;
    /// <summary>
    /// Three minutes; in the fish scene the per-second HP drain is MaxHP divided by this value.
    /// </summary>
    private const float gameTimeLimit = 3 * 60F;
    public float GameTime { get; private set; }
    private float nextCountDownTime;
    private int subHPPerSecond;
    public GameObject BlackHoldePrefab;

    /// <summary>
    /// Ease curve applied to the camera flight tween in the space transition.
    /// </summary>
    public AnimationCurve UIAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    private void Awake ()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        switch (scene_type)
        {
            case Scene_TYPE.space:
                // Eight prefabs named monster1 to monster8 are requested, each stored by its load
                // callback; SpawnNpc picks from this array.
                m_MonsterPrefabs = new GameObject[8];
                for (int i = 0; i < m_MonsterPrefabs.Length; i++)
                {
                    Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Space, PrefabType.RolePrefab, string.Format("monster{0}", i + 1), (GameObject prefab) =>
                    {
                        m_MonsterPrefabs[i] = prefab;
                    });
                } break;
            case Scene_TYPE.fish:
                m_MonsterPrefabs = new GameObject[9];
                for (int i = 0; i < m_MonsterPrefabs.Length; i++)
                {
                    Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Fish, PrefabType.RolePrefab, string.Format("fish{0}", i + 1), (GameObject prefab) =>
                     {
                         m_MonsterPrefabs[i] = prefab;
                     });
                }
                // Integer truncation: a MaxHP of 360 gives 2 HP per second, and any MaxHP below
                // 180 gives 0, which means no drain.
                subHPPerSecond = (int)(PlayerCtrl.Instance.MaxHP / gameTimeLimit);
                break;
        }
        // The goal reads 0 until the first level sets its real goal.
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(0);
        // Levels are built only when the guide reports completion, and SpawnNpc reads them only
        // after StartNextLevel sets isSpawn.
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
        GameTime = 0;
        Score = 0;

    }

    void Update()
    {
        if (isGameOver)
            return;
        // Game time keeps counting during the guide, but pauses whenever isGameOver is set,
        // including during level transitions.
        GameTime += Time.deltaTime;
        // nextCountDownTime starts at 0, so the first drain hits on the first Update; after that
        // it hits once per second.
        if (Instance.scene_type == Scene_TYPE.fish && Time.time > nextCountDownTime)
        {
            PlayerCtrl.Instance.Hurt(subHPPerSecond, false, transform);
            nextCountDownTime = Time.time + 1;
        }
        SpawnNpc();
    }

    private void OnDestroy()
    {
        OnChangeLevel = null;
    }

    /// <summary>
    /// 引导结束以后进入第一个关卡
    /// </summary>
    private void OnGuideComplete()
    {
        // Goals are kills needed within each level, since currKillCount resets when a level
        // starts.
        switch (scene_type)
        {
            case Scene_TYPE.space:
                levels = new TK_LevelEntity[3];
                levels[0] = new TK_LevelEntity() { GoalKillCount = 10, MaxNPCCount = 10 };
                levels[1] = new TK_LevelEntity() { GoalKillCount = 20, MaxNPCCount = 12 };
                levels[2] = new TK_LevelEntity() { GoalKillCount = 30, MaxNPCCount = 14 };
                break;
            case Scene_TYPE.fish:
                levels = new TK_LevelEntity[3];
                levels[0] = new TK_LevelEntity() { GoalKillCount = 10, MaxNPCCount = 12 };
                levels[1] = new TK_LevelEntity() { GoalKillCount = 30, MaxNPCCount = 12 };
                levels[2] = new TK_LevelEntity() { GoalKillCount = 40, MaxNPCCount = 12 };
                break;
        }

        // Invoke finds StartNextLevel by name, so renaming that method breaks this call; the same
        // applies to the calls after each transition.
        Invoke("StartNextLevel", 3.5F);
    }

    /// <summary>
    /// 开始进入下一个关卡
    /// </summary>
    private void StartNextLevel()
    {
        // Clears the flag set when the previous level's goal was reached, which turns Update's
        // timer, drain and spawning back on.
        isGameOver = false;
        currLevelIndex++;
        if (currLevelIndex >= levels.Length)
            return;
        if (OnChangeLevel != null)
            OnChangeLevel(currLevelIndex);
        switch (scene_type)
        {
            case Scene_TYPE.space:
                MS_TipView.Instance.Show("一大波敌机来袭！");
                break;
            case Scene_TYPE.fish:
                // In the fish scene the arrival tip is shown only for the first level; the space
                // scene shows its tip on every level.
                if (currLevelIndex == 0)
                {
                    MS_TipView.Instance.Show("一大波鱼儿游过来了~");
                }
                break;
        }

        currKillCount = 0;
        // The kill counter restarts at 0, and the UI shows this level's goal.
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(levels[currLevelIndex].GoalKillCount);

        // From here SpawnNpc may run; spawning stays on until a level's goal is reached and the
        // transition starts.
        isSpawn = true;
    }


    #region 生成NPC逻辑
    /// <summary>
    /// 生成NPC
    /// </summary>
    private void SpawnNpc()
    {
        // The guards run in order: spawning must be on (which also means levels exists), the live
        // count must be under the level cap, and the random delay must have passed.
        if (!isSpawn)
            return;
        if (npcList.Count >= levels[currLevelIndex].MaxNPCCount)
            return;
        if (Time.time < nextSpawnTime)
            return;
        // Float Random.Range includes both ends, so the delay can be 0, which allows another spawn
        // on the next frame.
        float spawnTime = UnityEngine.Random.Range(spawnIntervalTime.x, spawnIntervalTime.y);
        nextSpawnTime = Time.time + spawnTime;

        // Integer Random.Range excludes its max, so every prefab index and every spawn point can
        // be picked.
        int monsterIndex = UnityEngine.Random.Range(0, m_MonsterPrefabs.Length);
        GameObject monsterPrefab = m_MonsterPrefabs[monsterIndex];

        int bronposIndex = UnityEngine.Random.Range(0, bronpos.Length);
        Vector3 pos = bronpos[bronposIndex].position;
        GameObject npc = Instantiate(monsterPrefab, pos, Quaternion.identity);
        npcList.Add(npc.transform);
        // Each NPC reports back through OnDie, which removes it from npcList and the radar and
        // scores it.
        npc.GetComponent<NpcCtrl>().OnDie += OnNPCDie;
        UISceneCommonView.Instance.Radar_AddEnemy(npc.transform);
    }

    /// <summary>
    /// NPC死亡
    /// </summary>
    /// <param name="npcCtrl"></param>
    private void OnNPCDie(NpcCtrl npcCtrl)
    {
        //NPC的消亡原因有两种，玩家击杀，逃离到区域外
        npcList.Remove(npcCtrl.transform);

        // Deaths from either cause count toward the goal and add their MaxHP to the score.
        currKillCount++;
        UISceneCommonView.Instance.Radar_RemoveEnemy(npcCtrl.transform);
        Score += npcCtrl.MaxHP;

        //击杀数量
        UISceneCommonView.Instance.KilledCount_Update(currKillCount);
        // The !isGameOver check lets only the first death that reaches the goal end the level;
        // later deaths still score but trigger nothing.
        if (currKillCount >= levels[currLevelIndex].GoalKillCount && !isGameOver)
        {
            isGameOver = true;
            // The last index is levels.Length - 1, which is 2 for the three levels built here;
            // reaching its goal shows the win view with the final score instead of scheduling
            // another level.
            if (currLevelIndex >= levels.Length - 1)
            {
                //胜利了~
                UISceneCommonView.Instance.LevelOverView_Show(true, Score);

            }
            else
            {
                //进入下一关
                MS_TipView.Instance.Show("进入下一关！");
                // Spawning stops for the transition; StartNextLevel turns it back on 5 seconds
                // after the transition's callback fires.
                isSpawn = false;
                switch (Instance.scene_type)
                {
                    case Scene_TYPE.fish:
                        StartCoroutine(StartTransition_Fish(() =>
                        {
                            Invoke("StartNextLevel", 5);
                        })); break;
                    case Scene_TYPE.space:
                        StartCoroutine(StartTransition_Space(() =>
                        {
                            Invoke("StartNextLevel", 5);
                        })); break;
                }

            }
        }

        // The space scene updates the score display at once. The fish scene plays a sound and
        // shows flying gold, and updates the display only when the first coin arrives.
        switch (scene_type)
        {
            case Scene_TYPE.space:
                UISceneCommonView.Instance.Score_Update(Score);
                break;
            case Scene_TYPE.fish:
                AudioPlayController.audioManager.PlayAudio(19);
                UITipView.Instace.ShowGetGold(npcCtrl.transform.position, npcCtrl.MaxHP, () =>
                {
                    UISceneCommonView.Instance.Score_Update(Score);
                });
                break;
        }
    }
    #endregion

    #region 过渡动画
    /// <summary>
    /// 过场动画
    /// </summary>
    /// <param name="onComplete"></param>
    /// <returns></returns>
    private IEnumerator StartTransition_Space(Action onComplete)
    {
        // After a one-second pause the gyro is disabled. A black hole is placed 300 units ahead of
        // the main camera, turned like the AR camera and textured for the level just completed,
        // and every live NPC is flown to a point 50 units in front of it.
        yield return new WaitForSeconds(1F);
        Transform arCameraTrans = GameObject.Find("ARCamera").transform;
        GyroController gyroController = arCameraTrans.GetComponent<GyroController>();
        gyroController.enabled = false;
        GameObject blackeHole = Instantiate(BlackHoldePrefab, Camera.main.transform.position + Camera.main.transform.forward.normalized * 300, arCameraTrans.rotation);
        blackeHole.transform.Find("c").GetComponent<MeshRenderer>().material.mainTexture = skyboxTextures[currLevelIndex];
        AudioPlayController.audioManager.PlayAudio(23);
        int reachCount = 0;
        // The count is captured up front because each arrival callback removes its NPC from
        // npcList; the wait below ends once that many callbacks have fired.
        int npcCount = npcList.Count;
        for (int i = 0; i < npcCount; i++)
        {
            NpcCtrl npcCtrl = npcList[i].GetComponent<NpcCtrl>();
            npcCtrl.MoveToPoint(blackeHole.transform.position + blackeHole.transform.forward.normalized * 50f
                , () =>
                {
                    reachCount++;
                    UISceneCommonView.Instance.Radar_RemoveEnemy(npcCtrl.transform);
                    npcList.Remove(npcCtrl.transform);
                    Destroy(npcCtrl.gameObject);
                }, 100f);
        }

        // Yields one frame at a time until every NPC has arrived; with no NPCs it continues at
        // once.
        while (reachCount < npcCount)
        {
            yield return null;
        }

        bool isShowSky = false;
        CameraMotionBlur cameraMotionBlur = Camera.main.GetComponent<CameraMotionBlur>();
        cameraMotionBlur.enabled = true;
        // Tweens the main camera's local z from 0 to 350 over 5 seconds using UIAnimationCurve;
        // the skybox is swapped once, the first time the value reaches 330, near the end of the
        // move.
        DOTween.To((x) =>
        {
            Camera.main.transform.localPosition = new Vector3(0, 0, x);
            if (!isShowSky && x >= 330)
            {
                isShowSky = true;
                Skybox skybox = Camera.main.GetComponent<Skybox>();
                Camera.main.clearFlags = CameraClearFlags.Skybox;
                skybox.material = skyboxMaterials[currLevelIndex];
                skybox.enabled = true;
            }
        }, 0, 350, 5).SetEase(UIAnimationCurve).OnComplete(() =>
        {
            // Restores the camera rig: blur off, hole destroyed, both cameras back to the origin
            // with zero rotation and the gyro re-enabled; the caller's callback then schedules the
            // next level.
            cameraMotionBlur.enabled = false;
            Destroy(blackeHole);
            Camera.main.transform.localPosition = Vector3.zero;
            arCameraTrans.position = Vector3.zero;
            arCameraTrans.localEulerAngles = Vector3.zero;
            gyroController.enabled = true;
            if (onComplete != null)
                onComplete();

        });
    }

    private IEnumerator StartTransition_Fish(Action onComplete)
    {
        // NPCs in view speed off and are destroyed after 2 seconds, and the rest are destroyed at
        // once. All of them leave the radar, and npcList is emptied before the 4-second wait.
        for (int i = 0; i < npcList.Count; i++)
        {
            if (IsInCamera(Camera.main, npcList[i].position))
            {
                npcList[i].GetComponent<NpcCtrl>().MoveWithFastSpeed();
                Destroy(npcList[i].gameObject, 2);
                UISceneCommonView.Instance.Radar_RemoveEnemy(npcList[i]);
            }
            else
            {
                Destroy(npcList[i].gameObject);
                UISceneCommonView.Instance.Radar_RemoveEnemy(npcList[i]);
            }
        }
        npcList.Clear();
        yield return new WaitForSeconds(4);

        if (onComplete != null)
            onComplete();
    }

    #endregion

    /// <summary>
    /// 获取相机范围内的一个怪物对象
    /// </summary>
    /// <returns></returns>
    public Transform GetNpcInCamera()
    {
        // Returns the first NPC, in list order, whose position is in view, or null when none is.
        for (int i = 0; i < npcList.Count; i++)
        {
            if (IsInCamera(Camera.main, npcList[i].position))
            {
                return npcList[i].transform;
            }
        }
        return null;
    }

    List<Transform> m_TransLst = new List<Transform>();

    /// <summary>
    ///  获取相机范围内的所有怪物对象
    /// </summary>
    /// <returns></returns>
    public Transform[] GetNpcsInCamera()
    {
        // The list is reused across calls, while ToArray returns a new array; null rather than an
        // empty array means no NPC is in view.
        m_TransLst.Clear();
        for (int i = 0; i < npcList.Count; i++)
        {
            if (IsInCamera(Camera.main, npcList[i].position))
            {
                m_TransLst.Add(npcList[i].transform);
            }
        }

        if (m_TransLst.Count == 0)
            return null;

        return m_TransLst.ToArray();
    }


    /// <summary>
    /// 判断一个点是否位于摄像机的可视范围内
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    private bool IsInCamera(Camera camera, Vector3 worldPos)
    {
        // A point behind the camera can still project inside the 0 to 1 viewport range, so the
        // angle check (at most 90 degrees from forward) rejects it; the strict comparisons also
        // exclude points on the edges.
        Vector3 dirToPos = worldPos - camera.transform.position;
        Vector3 viewportPoint = camera.WorldToViewportPoint(worldPos);
        if (viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1 && (Vector3.Angle(dirToPos, camera.transform.forward) <= 90))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 销毁所有NPC
    /// </summary>
    private void DestroyAllNpc()
    {
        // Entries whose objects are already destroyed compare equal to null under Unity's equality
        // and are skipped; the list is emptied afterwards.
        for (int i = 0; i < npcList.Count; i++)
        {
            if (npcList[i] == null)
                continue;
            Destroy(npcList[i].gameObject);
            UISceneCommonView.Instance.Radar_RemoveEnemy(npcList[i]);
        }
        npcList.Clear();
    }

}
