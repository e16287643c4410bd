/*
 * Keeps every instance made from one prefab and reuses inactive ones. Spawn activates the first
 * inactive instance or creates a new one, and UnSpawn deactivates an instance. Each then calls the
 * matching TF_IReusable hook when the object has one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 简单对象池，提高游戏性能
/// </summary>
public class TF_ObjectPool {
    #region 成员
    private GameObject prefab;

    private List<GameObject> objectList;
    #endregion

    public TF_ObjectPool(GameObject prefab)
    {
        this.prefab = prefab;
        objectList = new List<GameObject>();
    }

    public GameObject Spawn()
    {
        GameObject result = null;
        for (int i = 0; i < objectList.Count; i++)
        {
            // Destroyed instances compare equal to null in Unity, so they are dropped here, and i
            // steps back to check the element that moved into this slot.
            if (objectList[i] == null)
            {
                objectList.RemoveAt(i);
                i--;
                continue;
            }

            // Any inactive instance counts as free, even one deactivated outside the pool.
            if (objectList[i].activeSelf == false)
            {
                objectList[i].SetActive(true);
                result = objectList[i];
                break;
            }
        }

        if (result == null)
        {
            result = GameObject.Instantiate(prefab);
            objectList.Add(result);
        }

        TF_IReusable reuable = result.GetComponent<TF_IReusable>();
        if (reuable != null)
        {
            // OnSpawned runs after activation and before the manager sets position and rotation.
            reuable.OnSpawned();
        }

        return result;
    }

    public void UnSpawn(GameObject obj)
    {
        obj.SetActive(false);

        TF_IReusable reuable = obj.GetComponent<TF_IReusable>();
        if (reuable != null)
        {
            reuable.OnUnSpawned();
        }
    }

    public void UnSpawnAll()
    {
        foreach (var obj in objectList)
        {
            // Destroyed entries are skipped here and stay in the list until the next Spawn prunes
            // them.
            if (obj != null)
                UnSpawn(obj);
        }
    }

    public bool Contains(GameObject obj)
    {
        return objectList.Contains(obj);
    }
}
