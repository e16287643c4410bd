/*
 * Holds transforms assigned in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class MoveTarget : MonoBehaviour {

	public Transform[] movePos;

}
