/*
 * Damages NPC-tagged colliders it touches by 700 scaled randomly from 0.7 to 1.3, giving 490 to
 * 910.
 */
using UnityEngine;

public class JJBomb : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("NPC"))
        {
            other.GetComponent<JJEnemyController>().GetShot((int)(700 * Random.Range(0.7f, 1.3f)));        //造成伤害
        }
    }
}
