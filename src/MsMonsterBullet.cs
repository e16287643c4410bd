/*
 * Moves a monster projectile forward at 150 units per second; on touching a target-tagged collider
 * it damages the player with hit ID 0 and destroys itself.
 */
using UnityEngine;

public class MsMonsterBullet : MonoBehaviour
{
    public int demage=10;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * 150 * Time.deltaTime);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("target")) {
            
            float angle= Vector3.Angle(transform.position, other.transform.forward);
            print(angle);
            MsManager.msManager.Hitby(demage, 0,transform);
            Destroy(gameObject);
        }
    }
}
