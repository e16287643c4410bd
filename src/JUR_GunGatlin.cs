/*
 * Jurassic-mode Gatlin gun that extends the base gun's Shoot with hit handling. Once the base
 * accepts a shot, a ray goes from the main camera through the screen position of the crosshair UI
 * and hits only layer "ABC". An npc hit deals randomized damage with a blood effect, a ground hit
 * spawns an impact effect, and a bucket hit calls Explode.
 */
using UnityEngine;

public class JUR_GunGatlin : GunGatlin {

	private GameObject hitMonsterEffcetPrefab;
	private GameObject hitGroundEffectPrefab;
	
	[SerializeField]private Camera uCamera;
	[SerializeField]private Transform zxUI;
	
	protected override void Awake()
	{
		base.Awake();
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Jurassic,PrefabType.Effect,"red_blood",(GameObject prefab)=>{
			hitMonsterEffcetPrefab = prefab;
		});
		
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Jurassic,PrefabType.Effect,"JUR_AttackGound",(GameObject prefab)=>{
			hitGroundEffectPrefab = prefab;
		});
	}
	public override bool Shoot ()
	{
		if(!base.Shoot())
		{
			return false;
		}
		
		// This maps the crosshair from UI-camera world space to screen space. ScreenPointToRay
		// uses only x and y, so the z value does not change the ray.
		Vector3 screenPos = uCamera.WorldToScreenPoint(zxUI.position);
		screenPos.z = 1;
		
		Ray r = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		if(Physics.Raycast(r,out hit,10000,1<<LayerMask.NameToLayer("ABC"))){
			if(hit.collider.CompareTag("npc")){
				Instantiate(hitMonsterEffcetPrefab,hit.point,Quaternion.identity);
				// Damage is Attack times a random 0.7–1.3, truncated to int; Attack 100 gives 70
				// to 130.
				hit.collider.gameObject.GetComponentInParent<JUR_NPCCtrl>().Hitby((int)(Attack *UnityEngine.Random.Range(0.7f,1.3f)));
			}else if(hit.collider.CompareTag("gound")){
				Instantiate(hitGroundEffectPrefab,hit.point,Quaternion.identity);
			}else if(hit.collider.CompareTag("Bucket"))
			{
				hit.collider.GetComponent<JUR_BucketCtrl>().Explode();
			}
		}
		
		
		return true;
	}
}
