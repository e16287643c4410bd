/*
 * Each npc-tagged collider entering this trigger takes demage scaled by 0.7 to 1.3 (10 gives 7 to
 * 13), then is set burning.
 */
using UnityEngine;

public class HBPlayerHitPoint : MonoBehaviour {

	public int demage=10;
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("npc"))
		{
			HbMonsterController hbmc = other.GetComponent<HbMonsterController>();
				hbmc.Hitby( (int)(demage*Random.Range (0.7f,1.3f)));
				hbmc.BeFire();
			}
		}


}
