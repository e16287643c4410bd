/*
 * Pooled bullet that moves forward along its own axis at Speed units per second and returns itself
 * to the pool LifeTime seconds after each spawn.
 */
using UnityEngine;

public class NormalBullet : MonoBehaviour, TF_IReusable
{
    public float LifeTime = 0.2f;

    public float Speed = 100;

    public void OnSpawned()
    {
        Invoke("UnSpawn", LifeTime);
    }

    public void OnUnSpawned()
    {
        
    }

    void Update()
    {
        transform.Translate(Vector3.forward * Speed * Time.deltaTime);
    }

    void UnSpawn()
    {
        SingletonMono<TF_ObjectPoolMgr>.Instance.UnSpawn(gameObject);
    }
}
