/*
 * Melee hitbox: when a target-tagged collider enters, passes its damage and hit ID to the player's
 * Hitby.
 */
using UnityEngine;

//挂在小怪物攻击PPI-玩家
public class MsMonsterHitpoint : MonoBehaviour {

    public int demage = 10;
    public int hitID = 2;
    
    // Use this for initialization
    void Start () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("target")) {
            MsManager.msManager.Hitby(demage,hitID, transform);
        }
    }
}
