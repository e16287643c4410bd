/*
 * Moves a projectile along its own forward axis at speed units a second and resolves trigger
 * contacts by tag: ID 0 bullets damage Monster colliders, ID 1 bullets hurt the player through
 * ArGameZombie.Player.Hitby, and any bullet touching a gound collider spawns the GroundHit_01
 * effect; each of these contacts destroys the bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieBullet : MonoBehaviour {
    public int ID;//0玩家>>敌人 1敌人>>玩家
    public int Demage;
    public int speed;
    private GameObject bomb;

    void Awake()
    {
        Singleton<ResourcesMgr>.Instance.LoadPrefab(GameType.Tank, PrefabType.Effect, "GroundHit_01", (prefab) =>
        {
            bomb = prefab;
        });
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(BulletMove());
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    IEnumerator BulletMove()
    {
        // Keeps stepping every frame until the bullet reaches the player's BulletAim position,
        // unless a trigger contact destroys it first.
        while(transform.position!= ArGameZombie.Player.BulletAim.position)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime , Space.Self);
            yield return 0;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Monster")&& ID == 0)
        {
            AudioPlayController.audioManager.PlayAudio(12);
            // Damage is 300 times a random factor from 0.7 to 1.3, so 210 to 390.
            other.GetComponent<ZombieMove>().Hit(300 * UnityEngine.Random.Range(0.7f, 1.3f));
            Destroy(this.gameObject);
        }
        if(other.gameObject.CompareTag("gound"))
        {
            iTween.ShakePosition(Camera.main.transform.parent.gameObject, Vector3.right, 1f);
            AudioPlayController.audioManager.PlayAudio(12);
            GameObject.Instantiate(bomb,transform.position,Quaternion.identity);
            Destroy(this.gameObject);
        }

        if (other.gameObject.CompareTag("Player") && ID == 1)
        {
            AudioPlayController.audioManager.PlayAudio(12);
            // Passing this transform lets Hitby turn the damage image toward the bullet.
            ArGameZombie.Player.Hitby(200,transform);
            Destroy(this.gameObject);
        }
    }
}
