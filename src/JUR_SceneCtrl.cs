/*
 * Runs the Jurassic level. After the guide completes and a 3.5 s delay, it activates region 0 and
 * spawns dinosaurs at that region's born points, one per second. Spawning is capped at MaxNPCCount
 * alive and GoalKillCount in total, and NPCs report their deaths through CheckGameOver. When a
 * region's kill goal is reached, the player moves by JUR_PlayerCtrl.MoveTo to the next region's
 * position and spawning resumes on arrival. Clearing the last region shows the win view, and the
 * player's OnDie shows the loss view.
 */
using UnityEngine;
using System;
public class JUR_SceneCtrl : MonoBehaviour {

	public static JUR_SceneCtrl Instance;
	private GameObject[] monsterPrefList;
	private string[] monsterPrefabNames;
	private int currMonsterCount;
	private int killNum;

	/// <summary>
	/// Four regions with kill goals 5, 7, 9 and 11: region 0 is at this object's position, regions
	/// 1–3 at movePoints 0–2.
	/// </summary>
	private MS_RegionEntity[] allRegion;
	[SerializeField]private Transform[] region1BornPoints;
	[SerializeField]private Transform[] region2BornPoints;
	[SerializeField]private Transform[] region3BornPoints;
	[SerializeField]private Transform[] region4BornPoints;

	[SerializeField]Transform[] movePoints;

	private int currRegionSpawnedCount = 0;
	public bool IsMoving { get; private set; }


	private bool isGameOver;
	private int maxMonster = 5;
	bool isMoveAllPoint;

	private int currRegionIndex = 0;
	private const float spawnInterValTime = 1f;
	private float nextSpawnTime = 0f;
	private bool isSpawn;
	
	public int Score { get; private set; }
	public float GameTime { get; private set; }
	public int reHPNum = 0;
	public int recordNum = 0;

	void Awake()
	{
		Instance = this;
		allRegion = new MS_RegionEntity[4];
		allRegion[0] = new MS_RegionEntity(){NPCBornPoints = region1BornPoints,CurrKillCount = 0,GoalKillCount = 5,MaxNPCCount = 5,RegionPos = transform.position};
		allRegion[1] = new MS_RegionEntity(){NPCBornPoints = region2BornPoints,CurrKillCount = 0,GoalKillCount = 7,MaxNPCCount = 6,RegionPos = movePoints[0].position};
		allRegion[2] = new MS_RegionEntity(){NPCBornPoints = region3BornPoints,CurrKillCount = 0,GoalKillCount = 9,MaxNPCCount = 7,RegionPos = movePoints[1].position};
		allRegion[3] = new MS_RegionEntity(){NPCBornPoints = region4BornPoints,CurrKillCount = 0,GoalKillCount = 11,MaxNPCCount = 7,RegionPos = movePoints[2].position};
		// -1 means no region is active yet; the first MoveNextRegion call makes it 0.
		currRegionIndex = -1;
		monsterPrefabNames = new string[]{"Compsognathus","Dilophosaurus","Dimetrodon","Oviraptor","Tyrannosaurus Rex"};
		monsterPrefList = new GameObject[monsterPrefabNames.Length];
		for (int i = 0; i < monsterPrefabNames.Length; i++) {
			Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Jurassic,PrefabType.RolePrefab,monsterPrefabNames[i],(GameObject prefab)=>{
				monsterPrefList[i] = prefab;
			});
		}
	}

	
	void Start () {
		JUR_PlayerCtrl.Instance.OnDie += OnPlayerDie;
		MS_GuideCtrl.Instance.StartGuide(OnGuideComplete);
	}

	void Update () {
		if(isGameOver)
		{
			return ;
		}
		GameTime += Time.deltaTime;
		CreatMonster();
	}


	void CreatMonster()
	{
		// isSpawn is checked first, so allRegion is never indexed while currRegionIndex is -1. A
		// region stops spawning after GoalKillCount monsters, so region 1 spawns 7 in total with
		// at most 6 alive.
		if(isSpawn && currMonsterCount < allRegion[currRegionIndex].MaxNPCCount && currRegionSpawnedCount < allRegion[currRegionIndex].GoalKillCount && Time.time > nextSpawnTime)
		{
			int monIndex = UnityEngine.Random.Range(0,monsterPrefList.Length);
			int bornPointIndex = UnityEngine.Random.Range(0,allRegion[currRegionIndex].NPCBornPoints.Length);
			Instantiate(monsterPrefList[monIndex],allRegion[currRegionIndex].NPCBornPoints[bornPointIndex].position,Quaternion.identity);	
			currMonsterCount++;
			currRegionSpawnedCount++;
			nextSpawnTime = Time.time + spawnInterValTime;
		}
	}

	public void CheckGameOver()
	{
		// Each dying NPC calls this once: it lowers the alive count, counts the kill for the
		// region and refreshes the kill UI and score.
		currMonsterCount--;
		killNum++;
		allRegion[currRegionIndex].CurrKillCount++;
		UISceneCommonView.Instance.KilledCount_Update(allRegion[currRegionIndex].CurrKillCount);
		UpdateScore();
		// isMoveAllPoint is set on arrival in the last region, so only that region's goal ends the
		// game as a win; earlier goals advance to the next region.
		if(allRegion[currRegionIndex].CurrKillCount >= allRegion[currRegionIndex].GoalKillCount)
		{
			if(isMoveAllPoint)
			{
				isGameOver = true;
				UISceneCommonView.Instance.LevelOverView_Show(true,Score);
				print("winner");				
			}else{
				MoveNextRegion();
			}
		}
	}

	public void UpdateScore()
	{
		// Score is 1000 per kill, e.g. 12 kills gives 12000.
		Score = killNum * 1000 - recordNum * 0;
		UISceneCommonView.Instance.Score_Update(Score);
	}

	void MoveNextRegion()
	{
		var currMove = GetComponent<iTween>();
		if(currMove != null)
		{
			Destroy(currMove);
			transform.localPosition = Vector3.zero;
		}
		
		currRegionIndex++;
		currRegionSpawnedCount = 0;
		// Past the last region there is nothing to move to; this only marks completion.
		if(currRegionIndex >= allRegion.Length)
		{
			UnityEngine.Debug.Log("完成全部移动");
			isMoveAllPoint = true;
			return ;
		}

		isSpawn = false;
		IsMoving = true;
		// Region 0 needs no travel, so arrival is handled at once; later regions wait for the
		// player's NavMesh move to report arrival.
		if(currRegionIndex == 0)
		{
			MS_TipView.Instance.Show("一大波恐龙冲过来了！");
			OnReachTargetPoint();
		}
		else{
			MS_TipView.Instance.Show("进入下一关！");
			JUR_PlayerCtrl.Instance.MoveTo(allRegion[currRegionIndex].RegionPos,OnReachTargetPoint);
		}
	}

	void OnReachTargetPoint()
	{
		IsMoving = false;
		isSpawn = true;
		// Arrival in the last region, index 3, turns its kill goal into the win condition.
		if(currRegionIndex >= allRegion.Length-1)
		{
			UnityEngine.Debug.Log("完成全部移动");
			isMoveAllPoint = true;
		}
		UISceneCommonView.Instance.KilledCount_SetGoalKillCount(allRegion[currRegionIndex].GoalKillCount);
	}

	void OnPlayerDie()
	{
		// Once the game has ended, by a win or an earlier death, the loss view is not shown again.
		if(isGameOver)
			return ;

			isGameOver = true;
		UISceneCommonView.Instance.LevelOverView_Show(false,Score);
	}

	private void OnGuideComplete()
	{
		// Starts region 0 3.5 s after the guide ends. Invoke calls the method by name, so renaming
		// MoveNextRegion would leave this call without a target.
		Invoke("MoveNextRegion",3.5f);
	}
}
