/*
 * NPC melee hitbox that damages the player by demage with hitID when it touches a collider tagged
 * target.
 */
using UnityEngine;

public class JUR_Hitpoint : MonoBehaviour {
	[HideInInspector]public int demage = 10;
	public int hitID = 2;

	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("target")){
			JUR_PlayerCtrl.Instance.Hitby(demage,hitID,transform);
		}
	}
}
