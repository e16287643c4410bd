/*
 * Moves an enemy toward path targets from a PositionManager, turns its turret toward the player
 * and attacks on a timer while attackID is 1. Init must supply the PositionManager before the
 * first retarget, five seconds after Start. Hit lowers HP and adds smoke below 1000; at zero it
 * reports the death, updates the radar and kill count, spawns effects and destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public class ZombieMove:MonoBehaviour {
	public  bool IsHighGrade;
	public Transform Attackpos;
	public Transform AttackedPos;
	[SerializeField]
	bool ZombieStop;
	public Animator ZombieAnim;
	
	public ZombieMove zombmove;
	
	public Vector3 firstPos;
	public Vector3 secondPos;
    GameObject myPaota;

	Transform myTarget;
	PositionManager mPositionManager;

	float attackTimer;
	float attackTime;
	[SerializeField]
	ZombieLaser m_ZombieLaser;

	GameObject m_SmokeEffectPrefab;
	bool isSmoking = false;

	Transform m_HUDHelper;

	void Awake()
	{
		m_HUDHelper = transform.Find("HUDHelper");

		// Loaded by callback; the smoke prefab is used in Hit and the explosion prefab on death.
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "FireEffect" , (prefab)=>{
			m_SmokeEffectPrefab = prefab;
		});
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "Tank_Explode" , (prefab)=>{
			m_TankExplodePrefab = prefab;
		});
	}

	// Use this for initialization
	void Start ()
	{
        myPaota = transform.FindChild("turret").gameObject;

		zombmove = this;

		ZombieStop = false;
		UISceneCommonView.Instance.Radar_AddEnemy(transform);
        // Picks a new path target every 5 seconds, first after 5; until then Update returns early
        // because myTarget is null.
        InvokeRepeating("MoveTarget",5,5);
		// The int overload excludes the upper bound, so the attack interval is 2, 3 or 4 seconds.
		attackTime=Random.Range(2,5);

		if(IsHighGrade){
			_curHP = 3500;
		}else{
			_curHP = 2000;
		}
	}
	void MoveTarget(){
		myTarget = mPositionManager.UpdatePos();
	}


	private float m_LaserDistance = 200;
	// Update is called once per frame
	void Update () {
        if (myTarget == null) return;
		if(attackID == 1){
			attackTimer+=Time.deltaTime;
			if(attackTimer>attackTime){
				if(IsHighGrade)
					Attack_Laser();
				else
					Attack_Normal();
				attackTimer = 0;
			}
		}
			Vector3 target = new Vector3(myTarget.position.x,transform.position.y,myTarget.position.z);
            Vector3 PaoTarget = new Vector3(ArGameZombie.Player.transform.position.x, myPaota.transform.position.y, ArGameZombie.Player.transform.position.z);
            iTween.LookUpdate(myPaota, PaoTarget, 20);

			 distance =  Vector3.Distance(transform.position, target);
		    // Within 10 units of the target the body stops turning and moving.
		    if (distance > 10) 
			{
				Quaternion toRotation = Quaternion.LookRotation(target - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 4f);

				Vector3 forwardDir = transform.TransformDirection(Vector3.forward);
				Vector3 toTarget = target - transform.position;
				// With a unit forward vector this is the target's sideways offset from the
				// heading; at 20 units away and 5 degrees off it is about 1.7, so the enemy
				// drives.
				if(Mathf.Abs(Vector3.Cross(forwardDir,toTarget).y)<=3)
				{
					transform.Translate(Vector3.forward*5f*Time.deltaTime);
				}
			}
	}



	public void Init(PositionManager positionManager)
	{
		mPositionManager = positionManager;
	}

	void Attack_Normal()
	{
		AudioPlayController.audioManager.PlayAudio(4);
		var obj = GameObject.Instantiate(ArGameZombie.Player.AttackEff, Attackpos.position,Quaternion.identity);
		obj.transform.SetParent (transform);
		var effObj = GameObject.Instantiate(ArGameZombie.Player.TankBullet, Attackpos.position, AttackedPos.rotation);
		effObj.transform.LookAt(ArGameZombie.Player.transform.position);
	}

	void Attack_Laser()
	{
		// The beam ends at full range unless the ray hits something on the body layer.
		Vector3 endPos = Attackpos.position + Attackpos.forward * m_LaserDistance;
		Ray ray = new Ray(Attackpos.position, Attackpos.forward);
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo, m_LaserDistance, 1 << LayerMask.NameToLayer("body")))
		{
			endPos = hitInfo.point;
			if (hitInfo.collider.CompareTag("Player"))
			{
				// Only a Player-tagged hit deals the fixed 200 damage; other hits just shorten the
				// beam.
				ArGameZombie.Player.Hitby(200,transform);
			}
		}
		m_ZombieLaser.StartShoot(endPos, 0.3f);
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("MainCamera"))
		{

			ZombieStop = true;
			gameObject.transform.LookAt(ArGameZombie.Player.transform);

		}
		if (other.gameObject.CompareTag("bullet"))
		{
			var obj = GameObject.Instantiate(ArGameZombie.Player.UnderEff, AttackedPos.position,Quaternion.identity);
			obj.transform.SetParent (transform);
		}
	}
	
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.CompareTag("MainCamera")){
			// CancelInvoke stops every pending invoke on this component, so the retarget cycle
			// restarts with a fresh 5 second delay.
			CancelInvoke();
			InvokeRepeating("MoveTarget",5,5);
			ZombieStop = false;
		}
	}


	GameObject m_TankExplodePrefab;
	GameObject m_SmokeEffect;
	float distance;

	public int attackID;
	float  _curHP = 2000;
	public void Hit(float damage)
	{
		if(_curHP<=0)
			return;

		_curHP-=damage;

		// The HUD shows ten times the truncated damage, so 12.7 becomes 120.
		UISceneCommonView.Instance.NewHUDText_Reduce((int)damage*10, m_HUDHelper);

		// Smoke spawns once, the first time HP falls below 1000.
		if(!isSmoking && _curHP < 1000)
		{
			isSmoking = true;
			m_SmokeEffect = GameObject.Instantiate(m_SmokeEffectPrefab);
			m_SmokeEffect.transform.SetParent(transform);
			m_SmokeEffect.transform.localPosition = Vector3.zero;
			m_SmokeEffect.transform.localRotation = Quaternion.identity;
		}

		if(_curHP <= 0)
		{
			ArGameZombie.Player.ZombieDie(this);
			
			UISceneCommonView.Instance.Radar_RemoveEnemy(transform);
			ArGameZombie.Player.KillZombienum++;
			var obj = GameObject.Instantiate(ArGameZombie.Player.DeathEff, transform.position,Quaternion.identity);
			GameObject.Destroy(obj, 2);
			GameObject.Instantiate(m_TankExplodePrefab, transform.position + Vector3.up, Quaternion.identity);
			if(m_SmokeEffect != null)
			{
				// Detached so it keeps playing for 5 seconds after the enemy is destroyed.
				m_SmokeEffect.transform.SetParent(null, true);
				GameObject.Destroy(m_SmokeEffect, 5f);
			}
			GameObject.Destroy (gameObject);
		
		}
	}
}
