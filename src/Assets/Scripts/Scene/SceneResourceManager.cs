/*
 * Keeps a pool of inactive GameObjects, keyed by name, under one lazily created singleton that
 * survives scene loads. GetScene pops a pooled instance whose name is the requested name plus
 * "(Clone)", the suffix Unity's Instantiate gives copies; otherwise it loads the prefab from
 * Resources and instantiates it. Recycle parks an object under the manager, resets its transform,
 * hides it and pushes it onto the stack for its current name. The preload methods fill the pool by
 * fetching each configured name and recycling it at once.
 */
using System.Collections.Generic;
using UnityEngine;


public class SceneResourceManager : MonoBehaviour
{
    private const string SCENEPATH = "Prefabs/GameScene/Scene/{0}";
    // 对象池
    private Dictionary<string, Stack<GameObject>> mRecycleDic = new Dictionary<string, Stack<GameObject>>();

    private SceneResourceManager() { }
    private static object mLock = new object();
    private static SceneResourceManager mInstance = null;

    public static SceneResourceManager Instance
    {
        get
        {
            // Creation happens inside the lock, so two first calls cannot each build a host
            // object.
            lock (mLock)
            {
                if (mInstance == null)
                {
                    GameObject go = new GameObject("SceneResourceManager");
                    mInstance = go.AddComponent<SceneResourceManager>();
                    DontDestroyOnLoad(mInstance);
                }
                return mInstance;
            }
        }
    }
    /// <summary>
    /// 预加载场景物体
    /// </summary>
    public void PreLoadObj()
    {
        foreach (var item in ConfigDataT<RCSLGPropData>.dataMap)
        {
            // Every public property except "id" is used as a prefab name under the Develop folder.
            // Each fetched object is recycled at once, and the next fetch of the same name pops it
            // back, so two rows that both name "Tree" leave one pooled "Tree(Clone)".
            var fields = item.Value.GetType().GetProperties();
            foreach (var s in fields)
            {
                if (s.Name != "id")
                {
                    object value = s.GetValue(item.Value, null);
                    if (value != null)
                    {
                        GameObject go = GetScene(value.ToString(), "Prefabs/GameScene/Develop/{0}");
                        if (go != null)
                        {
                            Recycle(go);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 预加载特效
    /// </summary>
	public void PreLoadEffect()
    {
        foreach (var d in ConfigDataT<RCSLGEffectData>.dataMap)
        {
            // Same fill pattern as PreLoadObj, using each effect name under the Effects folder.
            for (int i = 0; i < ConfigDataT<RCSLGEffectData>.dataMap[d.Key].effect.Count; i++)
            {
                // 实例化物体
                var effect = ConfigDataT<RCSLGEffectData>.dataMap[d.Key].effect[i];
                GameObject go = null;
                go = GetScene(effect, "Prefabs/Effects/{0}");
                if (go != null)
                {
                    Recycle(go);
                }
            }
        }
    }

    public GameObject GetScene(string objName, string path = "Prefabs/GameScene/Scene/{0}")
    {
        string temp = objName + "(Clone)";
        GameObject go = null;
        if (mRecycleDic.ContainsKey(temp) && mRecycleDic[temp].Count >= 1)
        {
            go = mRecycleDic[temp].Pop();
        }
        else
        {
            // With the default path, objName "Rock" loads "Prefabs/GameScene/Scene/Rock"; a
            // missing resource leaves go null, and null is returned.
            Object obj = Resources.Load(string.Format(path, objName));
            if (obj != null)
            {
                go = Instantiate(obj) as GameObject;
            }
        }
        if (go != null)
        {
            // 设置为显示状态
            go.SetActive(true);
        }
        return go;
    }
    public GameObject GetSceneWithoutLoad(string objName)
    {
        string temp = objName + "(Clone)";
        GameObject go = null;
        if (mRecycleDic.ContainsKey(temp) && mRecycleDic[temp].Count >= 1)
        {
            go = mRecycleDic[temp].Pop();
        }
        else
        {
            // The empty object is named with the suffix, so it pools under the same key that
            // GetScene looks up.
            go = new GameObject(temp);
        }
        if (go != null)
        {
            // 设置为显示状态
            go.SetActive(true);
        }
        return go;
    }
    /// <summary>
    /// 回收对象到管理类对象上
    /// </summary>
    /// <param name="go">需要收回的对象</param>
    public void Recycle(GameObject go)
    {
        // The key is the name at recycle time, so an object renamed after GetScene lands in a
        // stack that GetScene will not search.
        string name = go.name;
        // Parenting under the manager keeps pooled objects alive across scene loads.
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        // 设置为隐藏状态
        go.SetActive(false);
        if (!mRecycleDic.ContainsKey(name))
        {
            Stack<GameObject> tmpStack = new Stack<GameObject>();
            tmpStack.Push(go);
            mRecycleDic.Add(name, tmpStack);
        }
        else
        {
            mRecycleDic[name].Push(go);
        }
    }

    /// <summary>
    /// Destroying the manager's GameObject also destroys every pooled object parented under it.
    /// </summary>
    public void Release()
    {
        foreach (var d in mRecycleDic)
        {
            d.Value.Clear();
        }
        mRecycleDic.Clear();
        Destroy(gameObject);
    }
}
