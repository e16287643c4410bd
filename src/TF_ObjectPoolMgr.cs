/*
 * Holds one TF_ObjectPool per prefab, keyed by the prefab's instance id and created on the first
 * Spawn of that prefab. Spawn places the pooled object at the given position and rotation. UnSpawn
 * hands an object back to whichever pool contains it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TF_ObjectPoolMgr : SingletonMono<TF_ObjectPoolMgr>
{
    private Dictionary<int, TF_ObjectPool> objectPools;

    protected override void OnAwake()
    {
        base.OnAwake();

        objectPools = new Dictionary<int, TF_ObjectPool>();
    }

    public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rotation, Transform parent)
    {
        // The key is the prefab's own id, so spawns of one prefab share a pool while different
        // prefabs never do.
        int prefabInsId = prefab.GetInstanceID();
        if (objectPools.ContainsKey(prefabInsId) == false)
        {
            objectPools.Add(prefabInsId, new TF_ObjectPool(prefab));
        }

        GameObject result = objectPools[prefabInsId].Spawn();
        // A null parent leaves the current parent as it is, so a reused object keeps any parent
        // from an earlier spawn.
        if (parent != null)
        {
            result.transform.SetParent(parent);
        }
        // Placement happens after the pool has already called OnSpawned.
        result.transform.position = pos;
        result.transform.rotation = rotation;

        return result;
    }

    public GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity, null);
    }

    public void UnSpawn(GameObject obj)
    {
        // Searches the pools in turn; an object found in none of them is destroyed instead.
        foreach (var item in objectPools.Values)
        {
            if (item.Contains(obj))
            {
                item.UnSpawn(obj);
                return;
            }
        }

        GameObject.Destroy(obj);
    }

    public void UnSpawnAll()
    {
        foreach (var item in objectPools.Values)
        {
            item.UnSpawnAll();
        }
    }
}
