// A stand-in for the EasyObjectPool UI asset: pools of prefab copies by name, reused when returned.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EasyObjectPool : MonoBehaviour
{
    [Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
        public int poolSize;
    }

    public PoolInfo[] pools;

    private Dictionary<string, Stack<GameObject>> _free;
    private readonly Dictionary<GameObject, string> _poolOf = new Dictionary<GameObject, string>();

    /// <summary>Makes each pool's first copies, inactive under the pool. Later calls do nothing.</summary>
    public void Init()
    {
        if (_free != null) return;
        _free = new Dictionary<string, Stack<GameObject>>();
        foreach (PoolInfo info in pools)
        {
            _free[info.poolName] = new Stack<GameObject>();
            for (int i = 0; i < info.poolSize; i++)
            {
                ReturnObjectToPool(Create(info));
            }
        }
    }

    /// <summary>A free copy from the named pool (a new one when all are taken), still inactive; null for an unknown name.</summary>
    public GameObject GetObjectFromPool(string poolName)
    {
        Stack<GameObject> free;
        if (!_free.TryGetValue(poolName, out free))
        {
            Debug.LogError("EasyObjectPool: no pool named " + poolName);
            return null;
        }
        if (free.Count > 0) return free.Pop();
        GameObject go = Create(Array.Find(pools, p => p.poolName == poolName));
        go.SetActive(false);
        return go;
    }

    /// <summary>Takes a copy back: inactive, under the pool, until it is taken again.</summary>
    public void ReturnObjectToPool(GameObject go)
    {
        string poolName;
        if (!_poolOf.TryGetValue(go, out poolName))
        {
            Debug.LogError("EasyObjectPool: " + go.name + " is not from this pool");
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        _free[poolName].Push(go);
    }

    private GameObject Create(PoolInfo info)
    {
        GameObject go = Instantiate(info.prefab);
        go.name = info.poolName;
        _poolOf[go] = info.poolName;
        return go;
    }
}
