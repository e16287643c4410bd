/*
 * Maps held keys to this object's Animator: A sets Idle true, while B, C and D fire Attack, Die
 * and Hit, every frame the key stays down.
 */
using UnityEngine;
using Vuforia;

public class MonsterControl : MonoBehaviour {
    public Animator _anim;


	void Start () {
        _anim = GetComponent<Animator>();

    }
	
	void Update () {

        if (Input.GetKey(KeyCode.A))
        {
            _anim.SetBool("Idle", true);
        }
        if(Input.GetKey(KeyCode.B))
        {
            _anim.SetTrigger("Attack");
        }
        if (Input.GetKey(KeyCode.C))
        {
            _anim.SetTrigger("Die");
        }
        if (Input.GetKey(KeyCode.D))
        {
            _anim.SetTrigger("Hit");
        }
    }
}
