/*
 * Blows up an explosive object: Explode spawns the blast effect, plays a sound, deals 1000 damage
 * to every npc-tagged collider within radius, then removes the bucket.
 */
using UnityEngine;

public class MS_Bucket : MonoBehaviour {

    [SerializeField]
    private GameObject explodePrefab;
    [SerializeField]
    private float radius = 2;

    public void Explode() {
        Instantiate(explodePrefab, transform.position, Quaternion.identity);
        AudioPlayController.audioManager.PlayAudio(12);
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (var item in colliders) {
            if(item.CompareTag("npc")) {
                item.GetComponent<MsMonster>().Hitby(1000);
            }
        }
        Destroy(gameObject);
    }
}
