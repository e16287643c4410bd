/*
 * Explosive bucket that gun raycasts can set off: Explode spawns the loaded "Die" effect and plays
 * a sound. It then deals 1000 damage to every collider tagged npc within radius and destroys
 * itself.
 */
using UnityEngine;

public class JUR_BucketCtrl : MonoBehaviour {
	[SerializeField]private float radius = 2.0f;

	private GameObject explodePrefab;

	void Awake()
	{
		Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Jurassic,PrefabType.Effect,"Die",(GameObject prefab) =>	{
			explodePrefab = prefab;
		});
	}

	public void Explode()
	{
		Instantiate(explodePrefab,transform.position,Quaternion.identity);

		AudioPlayController.audioManager.PlayAudio(12);
		// OverlapSphere skips disabled colliders, so NPCs that are already dead are not hit again.
		Collider[] cols = Physics.OverlapSphere(transform.position,radius);
		foreach (var col in cols) {
			if(col.CompareTag("npc"))
			{
				col.GetComponentInParent<JUR_NPCCtrl>().Hitby(1000);
			}
		}


		Destroy(this.gameObject);
	}
}
