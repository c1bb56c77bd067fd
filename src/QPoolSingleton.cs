/*
 * Init must run first, and each pool is then keyed by name. all lists every copy the pool has
 * made, and free lists the inactive ones ready to hand out. SpawnGo takes from free or makes a new
 * copy, and DisSpawnGo deactivates copies and puts them back in free.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按名字保存预设体的复制品，取出时激活，回收时隐藏并放回父物体下。
/// </summary>
public class QPoolSingleton : MonoSingleton<QPoolSingleton>
{
    private class SpawnPool
    {
        public GameObject prefab;
        public Transform parent;
        public List<GameObject> all = new List<GameObject>();
        public List<GameObject> free = new List<GameObject>();
    }

    private Dictionary<string, SpawnPool> _dicAllPool;

    public void Init()
    {
        _dicAllPool = new Dictionary<string, SpawnPool>();
    }

    /// <summary>
    /// 创建一个对象池并预先生成 count 个隐藏的复制品。同名的池已存在时保持不变。
    /// </summary>
    public void AddSpawnPool(string name, int count, GameObject prefab, Transform parent)
    {
        // A repeated name keeps the old pool; the new prefab, parent and count are ignored.
        if (_dicAllPool.ContainsKey(name))
        {
            return;
        }
        SpawnPool pool = new SpawnPool { prefab = prefab, parent = parent };
        _dicAllPool.Add(name, pool);
        for (int i = 0; i < count; i++)
        {
            GameObject go = Create(pool);
            go.SetActive(false);
            pool.free.Add(go);
        }
    }

    private GameObject Create(SpawnPool pool)
    {
        GameObject go = Instantiate(pool.prefab);
        // worldPositionStays false keeps the prefab's local position, rotation and scale under the
        // parent.
        go.transform.SetParent(pool.parent, false);
        pool.all.Add(go);
        return go;
    }

    /// <summary>
    /// 取出一个激活的复制品；池中没有空闲的时再生成一个。
    /// </summary>
    public GameObject SpawnGo(string name)
    {
        // An unknown name throws KeyNotFoundException.
        SpawnPool pool = _dicAllPool[name];
        GameObject go;
        if (pool.free.Count > 0)
        {
            // Takes the oldest freed copy first.
            go = pool.free[0];
            pool.free.RemoveAt(0);
        }
        else
        {
            go = Create(pool);
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 回收一个复制品。
    /// </summary>
    public void DisSpawnGo(string name, GameObject go)
    {
        SpawnPool pool = _dicAllPool[name];
        go.SetActive(false);
        go.transform.SetParent(pool.parent, false);
        // Returning a copy twice does not list it twice in free.
        if (!pool.free.Contains(go))
        {
            pool.free.Add(go);
        }
    }

    /// <summary>
    /// 回收一个池中所有取出的复制品。
    /// </summary>
    public void DisSpawnGo(string name)
    {
        // Walks all, so copies that are already free are only deactivated and reparented again.
        foreach (GameObject go in _dicAllPool[name].all)
        {
            DisSpawnGo(name, go);
        }
    }

    /// <summary>
    /// 回收所有池中取出的复制品。
    /// </summary>
    public void DisSpawnGo()
    {
        foreach (string name in new List<string>(_dicAllPool.Keys))
        {
            DisSpawnGo(name);
        }
    }
}
