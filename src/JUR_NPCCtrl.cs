/*
 * Dinosaur enemy AI that Update runs as a small state machine. It walks by NavMesh toward a
 * snapshot of the player's position until within attackDistance, then faces the player and
 * triggers an attack every attackTimeInterval. After a random 1–4 attacks it runs to a random
 * point near the player and then comes back. Hitby subtracts HP; at zero it removes the radar
 * entry, reports the kill to JUR_SceneCtrl.CheckGameOver and plays the death animation, and Update
 * destroys the object 3.5 s later. NearAttack and NearAttack_reset open and close the child
 * JUR_Hitpoint's BoxCollider, so melee damage only lands in between.
 */
using UnityEngine;

public class JUR_NPCCtrl : MonoBehaviour {

	[SerializeField]private int myDemage = 0;
	[SerializeField]private int curHP;
	[Tooltip("贴图相对路径"),SerializeField]private string texturePath;
	private Transform playerTrans;
	private Animator animator;
	private float nextAttackTime;

	private float deathTimer;
	private JUR_Hitpoint myHitpoint;
	public float attackTimeInterval = 1;
	public float attackDistance = 50;
	public Transform shootPos;
	private bool isDeath;
	public int audioID_attack;
	public int audioID_die;
	private UnityEngine.AI.NavMeshAgent m_NavMeshAgent;
	private UnityEngine.AI.NavMeshObstacle m_NavMeshObstacle;
	public Texture[] skinTextures;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private int attackedCount = 0;
	private int attackMaxCount = 0;
	private bool isRunAway = false;
	[SerializeField]private float moveAwayDistance = 15;
	private Vector3 m_TargetPos;
	private float reachDistance;
	private Transform m_HUDHelper;

	void Awake()
	{
		m_HUDHelper = transform.Find("HUDHelper");
		m_NavMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		m_NavMeshObstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();
		skinnedMeshRenderer = transform.Find("Skin").GetComponent<SkinnedMeshRenderer>();
		if(skinTextures != null && skinTextures.Length > 0)
		{
			// The int overload of Range excludes its maximum, so any index from 0 to Length-1 can
			// be picked.
			skinnedMeshRenderer.materials[0].mainTexture = skinTextures[Random.Range(0,skinTextures.Length)];
		}
	}
	void Start () {
		myHitpoint = GetComponentInChildren<JUR_Hitpoint>();
		animator = GetComponent<Animator>();
		playerTrans = GameObject.Find("mine").transform;
		UISceneCommonView.Instance.Radar_AddEnemy(this.transform);
		// The upper bound is exclusive, so each NPC attacks 1 to 4 times before it retreats.
		attackMaxCount = Random.Range(1,5);
		m_TargetPos = playerTrans.position;
		// reachDistance changes meaning with the state: attackDistance while approaching the
		// player, 0.5 while running to a retreat point.
		reachDistance = attackDistance;
		SetNavTargetPos(m_TargetPos);
	}

	void Update () {
		if(isDeath)
		{
			StopNav();
			// Removal waits 3.5 s of summed frame time, which is about 105 frames at 30 fps, so
			// the death animation can play.
			deathTimer += Time.deltaTime;
			if(deathTimer > 3.5f )
			{
				Destroy(this.gameObject);
			}
			return;
		}
		
		// Distance is horizontal only: the NPC's position takes the target's y, so a height
		// difference does not keep it from arriving.
		if(Vector3.Distance(new Vector3(transform.position.x,m_TargetPos.y,transform.position.z),m_TargetPos) < reachDistance){
			animator.SetBool("isWalk",false);
			StopNav();
			if(isRunAway)
			{
				isRunAway = false;
				// m_TargetPos is a snapshot of the player's position, refreshed only here and when
				// the agent loses its path.
				m_TargetPos = playerTrans.position;
				reachDistance = attackDistance;
				attackedCount = 0;
			}
			else{
				// The look target uses the NPC's own y, so turning to face the player does not
				// tilt the model.
				Vector3 targetPos = new Vector3(playerTrans.position.x,transform.position.y,playerTrans.position.z);
				iTween.LookUpdate(gameObject,targetPos,5);
				if(Time.time > nextAttackTime)
				{
					// Once attackMaxCount attacks are done, the next due attack becomes a retreat
					// to a point 12–15 units from the player (moveAwayDistance 15 × 0.8–1).
					if(attackedCount >= attackMaxCount)
					{
						isRunAway = true;
						m_TargetPos = GetRandomPos(playerTrans.position,moveAwayDistance,false,Vector3.zero);
						reachDistance = 0.5f;
					}else{
						animator.SetTrigger("isAttack");
						nextAttackTime = Time.time + attackTimeInterval;
						attackedCount++;
					}
				}
			}
		}
		else
		{
			// A new destination is only issued outside the Attack animation state, so chasing does
			// not cut an attack short.
			if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
			{
				animator.SetBool("isWalk",true);
				SetNavTargetPos(m_TargetPos);
			}
			// When the agent has no path, the target is recomputed: a new random retreat point, or
			// the player's current position with the attack count reset.
			if(!m_NavMeshAgent.hasPath)
			{
				if(isRunAway)
				{
					m_TargetPos = GetRandomPos(playerTrans.position,moveAwayDistance,false,Vector3.zero);
					reachDistance = 0.5f;
				}else{
					m_TargetPos = playerTrans.position;
					reachDistance = attackDistance;
					attackedCount = 0;
				}
			}
		}
	}

	public void Hitby(int _demage)
	{
		if(isDeath)
		{
			// Hits after death only turn the colliders off again and change nothing else.
			SetAllColliderInChildren(false);
			return ;
		}
		AudioPlayController.audioManager.PlayAudio(17);
		curHP -= _demage;
		// The number shown is ten times the HP removed, e.g. a 50 hit shows 500.
		UISceneCommonView.Instance.NewHUDText_Reduce(_demage*10,m_HUDHelper);
		if(curHP <= 0)
		{
			UISceneCommonView.Instance.Radar_RemoveEnemy(this.transform);
			AudioPlayController.audioManager.PlayAudio(audioID_die);
			// Colliders go off before the kill is reported, so gun raycasts and bucket blasts no
			// longer find this NPC.
			SetAllColliderInChildren(false);
			JUR_SceneCtrl.Instance.CheckGameOver();
			isDeath = true;
			animator.SetTrigger("isDie");
		}

	}

	public void NearAttack()
	{
		AudioPlayController.audioManager.PlayAudio(audioID_attack);
		// The NPC's own damage is copied into the hitbox before it is enabled, so JUR_Hitpoint
		// reports myDemage and not its default of 10.
		myHitpoint.demage = myDemage;
		myHitpoint.GetComponent<BoxCollider>().enabled = true;
	}

	public void NearAttack_reset()
	{
		myHitpoint.GetComponent<BoxCollider>().enabled = false;
	}

	void SetAllColliderInChildren(bool enabled)
	{
		Collider[] cols = GetComponentsInChildren<Collider>();
		for (int i = 0; i < cols.Length; i++) {
			cols[i].enabled = enabled;
		}
	}

	public void PlayOnLoadAudio()
	{
		AudioPlayController.audioManager.PlayAudio(31);
	}

	void SetNavTargetPos(Vector3 targetPos)
	{
		// This switches the NPC from obstacle to active agent; StopNav does the reverse, so an NPC
		// standing still acts as an obstacle to other agents.
		m_NavMeshAgent.enabled = true;
		m_NavMeshObstacle.enabled = false;
		m_NavMeshAgent.SetDestination(targetPos);
	}

	void StopNav()
	{
		m_NavMeshAgent.enabled = false;
		m_NavMeshObstacle.enabled = true;
	}
	
	/// <summary>
	/// Returns a point around targerPos at 80–100% of distance. The direction is any horizontal
	/// one, or with isSemicicle within ±90° of the direction from targerPos to currPos; distance 15
	/// gives a point 12–15 units away.
	/// </summary>
	Vector3 GetRandomPos(Vector3 targerPos,float distance, bool isSemicicle = false,Vector3 currPos = default(Vector3))
	{
		Vector3 dir;
		if(isSemicicle)
		{
			dir = currPos - targerPos;
			dir.y = 0;
			dir = dir.normalized;
			dir = Quaternion.Euler(0,UnityEngine.Random.Range(-90f,90f),0)*dir;
		}
		else
		{
			dir =  Quaternion.Euler(0,UnityEngine.Random.Range(0f,360f),0)*Vector3.forward;
		}
		Vector3 offset = dir*distance * Random.Range(0.8f,1);
		return targerPos + offset;
	}
}
