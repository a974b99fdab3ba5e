/*
 * Pools instances by name. Each name has two lists: every instance created and the instances
 * currently free. Spawn takes a free instance or loads a new one from Resources at the path, tops
 * the pool up to count, resets the taken one, and activates it. Despawn deactivates an object and
 * returns it to the free list found by its GameObject name, so a renamed object no longer returns
 * to its pool. All public Spawn and Despawn variants share this pool.
 */
using System.Collections.Generic;
using UnityEngine;

// 对象池: 路面, 道具, 子弹和特效按名字缓存; 取出的对象回到原点
public class GameSpawnManager
{
    public static GameSpawnManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameSpawnManager();
            }
            return mInstance;
        }
    }
    private static GameSpawnManager mInstance = null;

    private Dictionary<string, List<GameObject>> mAllPool = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, List<GameObject>> mFreePool = new Dictionary<string, List<GameObject>>();

    public Transform SpawnRoad(string name, string path, int count = 1)
    {
        return Spawn(name, path, count);
    }

    public void DespawnRoad(GameObject go)
    {
        Despawn(go);
    }

    public Transform SpawnProp(string name, string path, int count = 1)
    {
        return Spawn(name, path, count);
    }

    public void DespawnProp(GameObject go)
    {
        Despawn(go);
    }

    public void DespawnProp(Transform tf)
    {
        Despawn(tf.gameObject);
    }

    public Transform SpawnPool1(string name, string path)
    {
        return Spawn(name, path, 1);
    }

    public void DespawnPool1(GameObject go)
    {
        Despawn(go);
    }

    public Transform SpawnEffect(string name, string path, int count)
    {
        return Spawn(name, path, count);
    }

    // count: 池中至少保有的数量
    private Transform Spawn(string name, string path, int count)
    {
        if (!mAllPool.ContainsKey(name))
        {
            mAllPool.Add(name, new List<GameObject>());
            mFreePool.Add(name, new List<GameObject>());
        }
        List<GameObject> all = mAllPool[name];
        List<GameObject> free = mFreePool[name];
        // 切换场景时被销毁的对象
        all.RemoveAll(go => go == null);
        free.RemoveAll(go => go == null);

        GameObject obj;
        if (free.Count > 0)
        {
            // The oldest free instance is taken first.
            obj = free[0];
            free.RemoveAt(0);
        }
        else
        {
            obj = Create(name, path);
            all.Add(obj);
        }

        // Example: a first Spawn with count 3 creates the returned instance plus two inactive
        // spares, leaving three in all and two free.
        while (all.Count < count)
        {
            GameObject go = Create(name, path);
            go.SetActive(false);
            all.Add(go);
            free.Add(go);
        }

        Transform tf = obj.transform;
        // The object is reset to the world origin with identity rotation and unit scale; callers
        // set placement after Spawn returns.
        tf.position = Vector3.zero;
        tf.rotation = Quaternion.identity;
        tf.localScale = Vector3.one;
        obj.SetActive(true);
        return tf;
    }

    private GameObject Create(string name, string path)
    {
        // If nothing loads at path, Instantiate receives null and throws.
        GameObject go = Object.Instantiate(Resources.Load(path)) as GameObject;
        go.name = name;
        return go;
    }

    private void Despawn(GameObject go)
    {
        go.SetActive(false);
        // An object whose name has no pool is only deactivated; the Contains check keeps a double
        // despawn from adding the object twice.
        if (mFreePool.ContainsKey(go.name) && !mFreePool[go.name].Contains(go))
        {
            mFreePool[go.name].Add(go);
        }
    }
}
