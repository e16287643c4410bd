/*
 * Runs the wave flow of a level as a static singleton. Awake builds the regions for the chosen
 * scene type and loads the monster prefabs, and Start hooks the player's death and starts the
 * guide, whose completion calls MoveNextRegion after 3.5 s. MoveNextRegion selects the next
 * region, and OnReachTargetPoint switches spawning on, either at once for the first region or when
 * MsManager.MoveTo arrives. Update spawns monsters into the current region, and each monster death
 * calls CheckGameOver, which either ends the level as won or advances.
 */
using System;
using UnityEngine;

public class MsCreatMonster : MonoBehaviour {
    public static MsCreatMonster msCreatMonster;
    // 僵尸预设
    private MsMonster[] monsterPrefList;
    // 场景中僵尸的个数
    private int currMonsterCount;
    public int score;
    private int killNum;
    public float hpNum;
    public float recordNum;
    public float gameTime;
    public SceneType sceneType = SceneType.ss;

    [SerializeField]
    private Transform[] movePoints;
    // 是否游戏结束
    private bool isGameOver = false;
    private bool isMoveAllPoint = false;

    #region 出生点
    private const float spawnInterValTime = 1f;
    private int maxMonster = 5;
    private float nextSpawnTime;
    private bool isSpawn = false;

    /// <summary>
    /// Starts at -1 so the first MoveNextRegion call selects region 0; until then isSpawn is false
    /// and the &amp;&amp; in CreatMonster stops before allRegion is indexed.
    /// </summary>
    private int currRegionIndex = -1;
    private MS_RegionEntity[] allRegion;
    [SerializeField]
    private Transform[] region1BornPoints;
    [SerializeField]
    private Transform[] region2BornPoints;
    [SerializeField]
    private Transform[] region3BornPoints;
    [SerializeField]
    private Transform[] region4BornPoints;
    [SerializeField]
    private Transform[] region5BornPoints;

    /// <summary>
    /// Counts monsters spawned in the current region, capped at its GoalKillCount, so exactly as
    /// many spawn as must be killed.
    /// </summary>
    private int currRegionSpawnedCount;

    /// <summary>
    /// True from the start of MoveNextRegion until OnReachTargetPoint; MsManager.Hitby reads it to
    /// skip the hit shake while travelling.
    /// </summary>
    public bool IsMoving {
        get;
        private set;
    }
    #endregion

    private void Awake() {
        msCreatMonster = this;

        switch (sceneType) {
            case SceneType.ms:
                allRegion = new MS_RegionEntity[3];
                // Region 0 sits where this object stands and later regions take movePoints in
                // order, so this case needs at least two move points.
                allRegion[0] = new MS_RegionEntity() { NPCBornPoints = region1BornPoints, CurrKillCount = 0, GoalKillCount = 10, MaxNPCCount = 6, RegionPos = transform.position };
                allRegion[1] = new MS_RegionEntity() { NPCBornPoints = region2BornPoints, CurrKillCount = 0, GoalKillCount = 20, MaxNPCCount = 7, RegionPos = movePoints[0].position };
                allRegion[2] = new MS_RegionEntity() { NPCBornPoints = region3BornPoints, CurrKillCount = 0, GoalKillCount = 50, MaxNPCCount = 8, RegionPos = movePoints[1].position };

                monsterPrefList = new MsMonster[5];

                for (int i = 0; i < monsterPrefList.Length; i++) {
                    ResourcesMgr.Instance.LoadPrefab(GameType.Warmonster, PrefabType.RolePrefab, string.Format("msMonster{0}", i + 1), (prefab) => {
                        monsterPrefList[i] = prefab.GetComponent<MsMonster>();
                    });
                }
                break;
            case SceneType.ss:
                allRegion = new MS_RegionEntity[5];
                // Five regions here, so movePoints needs at least four entries; kill goals rise
                // from 10 to 50 and the live cap from 5 to 8.
                allRegion[0] = new MS_RegionEntity() { NPCBornPoints = region1BornPoints, CurrKillCount = 0, GoalKillCount = 10, MaxNPCCount = 5, RegionPos = transform.position };
                allRegion[1] = new MS_RegionEntity() { NPCBornPoints = region2BornPoints, CurrKillCount = 0, GoalKillCount = 20, MaxNPCCount = 6, RegionPos = movePoints[0].position };
                allRegion[2] = new MS_RegionEntity() { NPCBornPoints = region3BornPoints, CurrKillCount = 0, GoalKillCount = 30, MaxNPCCount = 7, RegionPos = movePoints[1].position };
                allRegion[3] = new MS_RegionEntity() { NPCBornPoints = region4BornPoints, CurrKillCount = 0, GoalKillCount = 40, MaxNPCCount = 7, RegionPos = movePoints[2].position };
                allRegion[4] = new MS_RegionEntity() { NPCBornPoints = region5BornPoints, CurrKillCount = 0, GoalKillCount = 50, MaxNPCCount = 8, RegionPos = movePoints[3].position };

                monsterPrefList = new MsMonster[7];
                for (int i = 0; i < monsterPrefList.Length; i++) {
                    ResourcesMgr.Instance.LoadPrefab(GameType.Zombie, PrefabType.RolePrefab, string.Format("Zombie{0}", i + 1), (prefab) => {
                        monsterPrefList[i] = prefab.GetComponent<MsMonster>();
                    });
                }
                break;
        }

    }
    // Use this for initialization
    void Start() {
        MsManager.msManager.OnDie += OnPlayerDie;
        
        MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
        
    }

    // Update is called once per frame
    void Update() {
        if (isGameOver) {
            return;
        }

        gameTime += Time.deltaTime; 
        CreatMonster();
    }
    //随机出生怪兽
    void CreatMonster() {
        // Spawns at most one monster per call, only while spawning is on, the live count is under
        // MaxNPCCount, fewer than GoalKillCount have spawned here and the 1 s interval has passed;
        // for ss region 0 that means at most 5 alive and 10 in total.
        if (isSpawn && currMonsterCount < allRegion[currRegionIndex].MaxNPCCount && currRegionSpawnedCount < allRegion[currRegionIndex].GoalKillCount && Time.time > nextSpawnTime) {

            int monsterIndex = UnityEngine.Random.Range(0, monsterPrefList.Length);
            int bornIndex = UnityEngine.Random.Range(0, allRegion[currRegionIndex].NPCBornPoints.Length);

            Instantiate(monsterPrefList[monsterIndex], allRegion[currRegionIndex].NPCBornPoints[bornIndex].position, Quaternion.identity);
            currMonsterCount++;
            currRegionSpawnedCount++;

            nextSpawnTime = Time.time + spawnInterValTime;
        }
    }
    //判断是否结束
    public void CheckGameOver() {
        // Called from MsMonster.Hitby when a monster dies; lowering the live count frees a slot
        // for CreatMonster.
        currMonsterCount--;
        killNum++;
        allRegion[currRegionIndex].CurrKillCount++;

        UISceneCommonView.Instance.KilledCount_Update(allRegion[currRegionIndex].CurrKillCount);
        
        UpdateScore();

        // isMoveAllPoint is set on reaching the last region, so only that region's goal declares a
        // win; earlier goals advance instead.
        if (allRegion[currRegionIndex].CurrKillCount >= allRegion[currRegionIndex].GoalKillCount) {
            // 杀死的怪物大于等于总共需要杀死的数量,表示完成了此关
            // 是否完成全部移动点,通关
            if (isMoveAllPoint) {
                isGameOver = true;

                UISceneCommonView.Instance.LevelOverView_Show(true, score);

                print("winner");
            }
            else {
                MoveNextRegion();
            }
        }
    }

    //每消灭一只怪物将会加分
    public void UpdateScore() {
        // The recordNum term is multiplied by zero, so the score is killNum × 1000; 7 kills give
        // 7000.
        score = (int)(this.killNum * 1000 - this.recordNum * 0.0f);
        UISceneCommonView.Instance.Score_Update(score);
    }

    private void MoveNextRegion() {
        iTween iMove = GetComponent<iTween>();
        if (iMove != null) {
            Destroy(iMove);
            transform.localPosition = Vector3.zero;
        }

        currRegionIndex++;
        currRegionSpawnedCount = 0;

        if (currRegionIndex >= allRegion.Length) {
            UnityEngine.Debug.Log("完成全部移动");
            isMoveAllPoint = true;
            return;
        }

        isSpawn = false;

        IsMoving = true;
        if (currRegionIndex == 0) {
            // 第一关，不进行移动，直接开始进行NPC的生成
            switch (sceneType) {
                case SceneType.ms:
                    MS_TipView.Instance.Show("一大波魔兽来袭！");
                    break;
                case SceneType.ss:
                    MS_TipView.Instance.Show("一大波丧尸来袭！");
                    break;
            }
            OnReachTargetPoint();
        } else {
            MS_TipView.Instance.Show("进入下一关！");
            // MsManager calls OnReachTargetPoint once its NavMeshAgent arrives; spawning stays off
            // until then.
            MsManager.msManager.MoveTo(allRegion[currRegionIndex].RegionPos, OnReachTargetPoint);
        }
    }

    private void OnReachTargetPoint() {
        IsMoving = false;

        isSpawn = true;
        // Reaching the final index marks all points done, so the next completed goal in
        // CheckGameOver ends the level as won.
        if (currRegionIndex >= allRegion.Length - 1) {
            UnityEngine.Debug.Log("完成全部移动");
            isMoveAllPoint = true;
        }
        UISceneCommonView.Instance.KilledCount_SetGoalKillCount(allRegion[currRegionIndex].GoalKillCount);
    }

    #region 玩家
    /// <summary>
    /// The guard keeps a death after a win from showing the loss screen, and shows it only once.
    /// </summary>
    private void OnPlayerDie() {
        if (isGameOver) {
            return;
        }
        isGameOver = true;

        UISceneCommonView.Instance.LevelOverView_Show(false, score);
    }
    #endregion

    #region 指导
    private void OnGuideComplete() {
        // Invoke looks the method up by name, so the string must match MoveNextRegion.
        Invoke("MoveNextRegion", 3.5f);
    }
    #endregion

    public enum SceneType {
        ms,
        ss,
    }
}
