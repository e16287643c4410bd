/*
 * A trigger that sets the parent ZombieMove's attackID to 1 while a Player-tagged collider is
 * inside, which starts attacks, and back to 0 when it leaves.
 */
using UnityEngine;

public class ZombieHitpoint : MonoBehaviour {

	ZombieMove mZombieMove;

	// Use this for initialization
	void Start () {
		mZombieMove = this.GetComponentInParent<ZombieMove>();
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")){
			mZombieMove.attackID=1;
		}
	}


	
	void OnTriggerExit(Collider other) {
		if(other.CompareTag("Player")){
			mZombieMove.attackID=0;
		}
	}

}
