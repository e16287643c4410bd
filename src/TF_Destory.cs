/*
 * Pooled object that returns itself to the pool lifeTime seconds after each spawn; subclasses can
 * extend both pool hooks.
 */
using UnityEngine;

public class TF_Destory : MonoBehaviour, TF_IReusable
{
    public float lifeTime = 0.1f;

    public virtual void OnSpawned()
    {
        Invoke("UnSpawn", lifeTime);
    }

    public virtual void OnUnSpawned()
    {
    }

    void UnSpawn()
    {
        SingletonMono<TF_ObjectPoolMgr>.Instance.UnSpawn(gameObject);
    }
}
