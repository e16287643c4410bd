/*
 * Player controller for the Jurassic mode. Each frame it advances scripted NavMesh moves and
 * projects CrossPoint through the main camera onto the UI camera to place the crosshair zxUI. It
 * also reverts the big gun when its time runs out and fires while the left mouse button is held.
 * The guns sit in m_Guns, with index 0 the small gun and 1 the big gun, and they are swapped
 * through TakeOff/TakeOn callbacks. Hitby applies damage, shows a directional hurt marker and
 * damage overlays, and raises OnDie at zero HP, while Record, ReHP and ChangeGun handle reloading,
 * healing and switching guns.
 */
using UnityEngine;
using System.Collections;
using System;

public class JUR_PlayerCtrl : MonoBehaviour {

	public enum GUN_TYPE
	{
		smallgun = 0,
		biggun = 1
	}

	/// <summary>
	/// Set in Awake, and the last instance to wake wins; NPC hitboxes and JUR_SceneCtrl reach the
	/// player through it.
	/// </summary>
	public static JUR_PlayerCtrl Instance;
	public JUR_PlayerCtrl.GUN_TYPE gun_type =JUR_PlayerCtrl.GUN_TYPE.smallgun;
	public Transform CrossPoint;
	public Transform zxUI;
	
	private Transform target;
	
	private Vector3 pos;
	private Vector3 pos1;
	private Camera uCamera;

	public GameObject HurtPic;
	public int curHP = 1000;
	public int maxHP = 1000;
	public event Action OnDie;

	private const float ChangeGunCDTime = 20;//切枪间隔时间
	private const float scecondGunDurationTime = 6;//大枪持续时间
	/// <summary>
	/// Time.time at which the big gun reverts to the small one; it is set only once the big gun's
	/// TakeOn completes.
	/// </summary>
	private float scecondGunEndTime;
	private TweenAlpha hitHpShow;
	private TweenAlpha hitHpShow1;
	private TweenAlpha hitHpShow2;
	private TweenAlpha hitHpShow3;
	public Texture2D[] breakTexList;//随机坏掉贴图

	private UnityEngine.AI.NavMeshAgent m_NavMeshAgent;
	private UnityEngine.AI.NavMeshObstacle m_NavMeshObstacle;

	private bool isMove;
	private Action onReach;

	void Awake()
	{
		Instance = this;
		// The navigation components sit on the parent, so moves carry the whole parent. StopNav
		// leaves the player standing as an obstacle until MoveTo is called.
		m_NavMeshAgent = transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>();
		m_NavMeshObstacle = transform.parent.GetComponent<UnityEngine.AI.NavMeshObstacle>();
		StopNav();
	}

	void Start () {

		Application.targetFrameRate = 30;
		// hpDemage3 is optional, and Hitby checks it for null; the other three overlays are looked
		// up without a check.
		if(GameObject.Find("hpDemage3"))
			hitHpShow3 = GameObject.Find("hpDemage3").GetComponent<TweenAlpha>();
		hitHpShow2 = GameObject.Find("hpDemage2").GetComponent<TweenAlpha>();
		hitHpShow1 = GameObject.Find("hpDemage1").GetComponent<TweenAlpha>();
		hitHpShow = GameObject.Find("hpDemage").GetComponent<TweenAlpha>();
		uCamera = GameObject.Find("uCamera").GetComponent<Camera>();
		UISceneCommonView.Instance.AddHPSkill_Init(30);
		UISceneCommonView.Instance.SwitchGunSkill_Init(ChangeGunCDTime);
		// m_CurrGunIndex starts at 0, so the small gun is equipped first.
		m_Guns[m_CurrGunIndex].TakeOn(null);
	}
	
	void Update () {

		MoveOnUpdate();
		// Maps world to main-camera screen coordinates, then to UI-camera world space with z set
		// to 0, so zxUI sits over CrossPoint.
		pos = Camera.main.WorldToScreenPoint(CrossPoint.position);
		pos1 = uCamera.ScreenToWorldPoint(pos);
		pos1.z = 0;
		
		zxUI.position = pos1;
		// The big gun reverts after its 6 s without a cooldown check, through ChangeGun(true).
		if(gun_type == GUN_TYPE.biggun && Time.time > scecondGunEndTime)
		{
			ChangeGun(true);
		}

		// GetMouseButton is true on every frame the button is held, so Attack runs up to 30 times
		// per second at the 30 fps target.
		if(Input.GetMouseButton(0))
		{
			Attack();
		}
	}

	public void MoveTo(Vector3 pos,Action onReach)
	{
		// Each MoveTo replaces any pending onReach callback.
		this.onReach = onReach;
		isMove = true;
		SetNavTargetPos(pos);
	}
	void MoveOnUpdate()
	{
		if(isMove)
		{
			// Arrival requires a finished path calculation, a remaining distance within
			// stoppingDistance, and either no path or zero velocity. isMove is cleared before
			// onReach runs, so the callback fires once per move.
			if (!m_NavMeshAgent.pathPending)
			{
				if (m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance)
				{
					if (!m_NavMeshAgent.hasPath || m_NavMeshAgent.velocity.sqrMagnitude == 0f)
					{
						isMove = false;
						StopNav();

						if(onReach != null)
						{
							onReach();
						}
					}
				}
			}	
		}
				
	}
	#region UI界面按钮控制的方法

	/// <summary>
	/// 开枪
	/// </summary>
	public void Attack()
	{
		if(curHP <= 0)
			return ;

		m_Guns[m_CurrGunIndex].Shoot();
	}

	IEnumerator EnabledHurtPic(GameObject obj)
	{
		yield return new WaitForSeconds(0.2f);
		obj.SetActive(false);
	}


	/// <summary>
	/// 掉血
	/// </summary>
	/// <param name="_demage"></param>
	/// <param name="_hitID">0:左右腿,1:底部,2:身体</param>
	public void Hitby(int _demage,int _hitID,Transform attacker = null)
	{
		if(curHP <= 0)
			return ;
		// Angle gives 0–180° and the sign of the cross product's y gives the side. For an attacker
		// at 90°, the marker gets z rotation 270 when y ≤ 0, otherwise 90.
		Vector3 dir = attacker.position - this.transform.position;
		float angle = Vector3.Angle(this.transform.forward,dir);
		float jj = Vector3.Cross(this.transform.forward,dir).y;
		if(jj<= 0)
		{
			print(angle);
			HurtPic.transform.eulerAngles = new Vector3(0,0,360-angle);
				// The marker is only re-shown when hidden, so hits within its 0.2 s window rotate
				// it but do not restart the hide timer.
				if(!HurtPic.activeSelf){
			HurtPic.SetActive(true) ;
			
			StartCoroutine(EnabledHurtPic(HurtPic));
			}
			print("右边");
		}
		else{
			print(360-angle);
			HurtPic.transform.eulerAngles = new Vector3(0,0,angle);
			if(!HurtPic.activeSelf){
			HurtPic.SetActive(true) ;
			
			StartCoroutine(EnabledHurtPic(HurtPic));
			}
				print("左边");
		
		}

		ReciveBluetooth.Instance.Hit();
		curHP -= _demage;
		UpdateHP();
		// Range(0,10) yields 0–9, so 8 and 9 trigger the sound and camera shake, a 20% chance. The
		// shake is skipped while the scene is moving the player.
		int rd = UnityEngine.Random.Range(0,10);
		if(rd > 7 && !JUR_SceneCtrl.Instance.IsMoving)
		{
			AudioPlayController.audioManager.PlayAudio(0);
			iTween.ShakePosition(Camera.main.gameObject,new Vector3(0,0.3f,0),1);

		}

		// hitID 0 and 2 show overlay 1 with a random breakTexList texture, and 1 shows overlay 2.
		// Any other id shows overlay 3 if it exists, and the general overlay replays on every hit
		// that reaches this point.
		if(_hitID == 0 || _hitID == 2)
		{
			int randomIndex = UnityEngine.Random.Range(0,breakTexList.Length);
			hitHpShow1.GetComponent<UITexture>().mainTexture = breakTexList[randomIndex];
			hitHpShow1.ResetToBeginning();
			hitHpShow1.enabled = true;
			AudioPlayController.audioManager.PlayAudio(0);
		}else if(_hitID  == 1){

			hitHpShow2.ResetToBeginning();
			hitHpShow2.enabled = true;
			AudioPlayController.audioManager.PlayAudio(0);
		}else if(hitHpShow3 != null){
			hitHpShow3.ResetToBeginning();
			hitHpShow3.enabled = true;
		}
		hitHpShow.ResetToBeginning();
		hitHpShow.enabled = true;

		// Later hits return at the top while curHP stays at or below zero, so OnDie is not raised
		// again for them.
		if(curHP <= 0 && OnDie != null)
		{
			OnDie();
		}
	}

	/// <summary>
	/// 补充子弹
	/// </summary>
	public void Record()
	{
		// A full magazine is not reloaded or counted, and the ammo bar only refreshes when the
		// gun's reload callback runs.
		if(m_Guns[m_CurrGunIndex].CurrBullet == m_Guns[m_CurrGunIndex].MaxBullet)
			return ;

		m_Guns[m_CurrGunIndex].Reload(()=>{
			UpdateAmmo();
		});
		AudioPlayController.audioManager.PlayAudio(2);
		JUR_SceneCtrl.Instance.recordNum++;
	}

	/// <summary>
	/// 补充血量
	/// </summary>
	public void ReHP()
	{

		// Healing happens only if the UI cooldown could start. It adds 10% of maxHP, capped, so
		// 950 of 1000 becomes 1000 and not 1050.
		if(UISceneCommonView.Instance.AddHPSkill_BeginCD())
		{
			JUR_SceneCtrl.Instance.reHPNum++;
			curHP += (int)(maxHP*0.1f);
			curHP = curHP > maxHP ? maxHP : curHP;
			UpdateHP();

		}
	}

	/// <summary>
	/// 切换枪
	/// </summary>
	public void ChangeGun(bool ignorCD = false)
	{
		// ignorCD lets the timed revert in Update go through while the switch cooldown is running.
		if(!ignorCD)
		{
			if(!UISceneCommonView.Instance.SwitchGunSkill_BeginCD())
				return;
		}

			// m_CurrGunIndex changes in the TakeOff callback, but gun_type only changes once
			// TakeOn completes, so during a swap gun_type still names the old gun.
			if(gun_type == GUN_TYPE.smallgun)
			{	
				MsZXController.zxController.ChangeGun(1);
				m_Guns[m_CurrGunIndex].TakeOff(()=>{
					m_CurrGunIndex = 1;
					m_Guns[m_CurrGunIndex].TakeOn(()=>{
						UpdateAmmo();
						scecondGunEndTime = Time.time + scecondGunDurationTime;
						gun_type = JUR_PlayerCtrl.GUN_TYPE.biggun;
					});
				});
			}
			else
			{
				MsZXController.zxController.ChangeGun(0);
				m_Guns[m_CurrGunIndex].TakeOff(()=>{
					m_CurrGunIndex = 0;
					m_Guns[m_CurrGunIndex].TakeOn(()=>{
						UpdateAmmo();
						gun_type = GUN_TYPE.smallgun;
					});
				});
			}
	}
	#endregion

	[SerializeField]private GunBase[] m_Guns;
	private int m_CurrGunIndex;
	/// <summary>
	/// 更新子弹显示
	/// </summary>
	void UpdateAmmo()
	{
		// Ammo fraction by float division, e.g. 15 of 30 bullets gives 0.5.
		UISceneCommonView.Instance.BulletCount_Update(m_Guns[m_CurrGunIndex].CurrBullet*1.0f/m_Guns[m_CurrGunIndex].MaxBullet);
	}

	void UpdateHP()
	{
		UISceneCommonView.Instance.HPBar_Update(curHP*1.0f/maxHP);
	}

	#region Common
	void SetNavTargetPos(Vector3 targetPos)
	{
		// The agent is enabled and the obstacle disabled before SetDestination is called, the same
		// swap the NPCs use.
		m_NavMeshAgent.enabled = true;
		m_NavMeshObstacle.enabled = false;
		m_NavMeshAgent.SetDestination(targetPos);
	}

	void StopNav()
	{
		m_NavMeshAgent.enabled = false;
		m_NavMeshObstacle.enabled = true;
	}
	#endregion
}
