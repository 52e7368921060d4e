using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject objectToPool;
    public int amountToPool;
    public bool shouldExpand;
}

/// <summary>
/// Pools of bullets and impacts, each found by the tag of its prefab ("Bullet", "HumanBullet",
/// "BulletImpact").
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler Instance;

    public List<ObjectPoolItem> itemsToPool = new List<ObjectPoolItem>();

    List<GameObject> pooledObjects = new List<GameObject>();

    void Awake()
    {
        Instance = this;

        // Filled in Awake so a shooter never asks before the pools exist.
        foreach (ObjectPoolItem item in itemsToPool)
        {
            for (int i = 0; i < item.amountToPool; i++)
            {
                CreatePooledObject(item.objectToPool);
            }
        }
    }

    /// <summary>
    /// Returns an inactive object with this tag for the caller to activate, or null when the
    /// pool is used up and may not grow.
    /// </summary>
    public GameObject GetPooledObject(string tag)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] && !pooledObjects[i].activeInHierarchy && pooledObjects[i].CompareTag(tag))
            {
                return pooledObjects[i];
            }
        }

        foreach (ObjectPoolItem item in itemsToPool)
        {
            if (item.objectToPool.CompareTag(tag) && item.shouldExpand)
            {
                return CreatePooledObject(item.objectToPool);
            }
        }
        return null;
    }

    GameObject CreatePooledObject(GameObject prefab)
    {
        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        obj.SetActive(false);
        pooledObjects.Add(obj);
        return obj;
    }
}
