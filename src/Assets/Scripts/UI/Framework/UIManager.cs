using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 界面管理: 每种界面在Canvas下只创建一次(预设UI/类名)
/// </summary>
public class UIManager
{
    private static UIManager mInstance;
    public static UIManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIManager();
            }
            return mInstance;
        }
    }

    private Dictionary<Type, UIBoxBase> mPages = new Dictionary<Type, UIBoxBase>();

    public Canvas pCanvase { get; set; }

    public T CreateAndGetUIPage<T>(object data = null, UIBoxBase prePanel = null) where T : UIBoxBase
    {
        T page = GetUIPage<T>();
        if (page == null)
        {
            UnityEngine.Object res = Resources.Load("UI/" + typeof(T).Name);
            if (res == null)
            {
                Debug.LogError("找不到界面 UI/" + typeof(T).Name);
                return null;
            }
            GameObject obj = UnityEngine.Object.Instantiate(res, pCanvase.transform) as GameObject;
            obj.name = typeof(T).Name;
            page = obj.GetComponent<T>();
            if (page == null)
            {
                page = obj.AddComponent<T>();
            }
            mPages[typeof(T)] = page;
            page.Create();
            obj.SetActive(false);
        }
        page.SetStateData(data, prePanel);
        return page;
    }

    public T GetUIPage<T>() where T : UIBoxBase
    {
        UIBoxBase page;
        if (mPages.TryGetValue(typeof(T), out page) && page != null)
        {
            return (T)page;
        }
        return null;
    }

    public void DeleteUI(UIBoxBase page)
    {
        if (page == null)
        {
            return;
        }
        mPages.Remove(page.GetType());
        UnityEngine.Object.Destroy(page.gameObject);
    }
}
