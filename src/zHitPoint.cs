/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class zHitPoint : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

}
