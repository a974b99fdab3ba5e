/*
 * Keeps one page per UI type under the shared Canvas. The first request for a type loads the
 * prefab from Resources at "UI/" plus the type name and caches the page by type. Later requests
 * return the cached page and only refresh its state data. DeleteUI destroys a page and drops it
 * from the cache, so the next request builds a new one. The tip and gift methods create their page
 * and hand it their callbacks.
 */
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
            // A missing prefab logs an error and returns null.
            UnityEngine.Object res = Resources.Load("UI/" + typeof(T).Name);
            if (res == null)
            {
                Debug.LogError("找不到界面 UI/" + typeof(T).Name);
                return null;
            }
            // pCanvase must already be set, and GameInterface.Awake sets it.
            GameObject obj = UnityEngine.Object.Instantiate(res, pCanvase.transform) as GameObject;
            obj.name = typeof(T).Name;
            // If the prefab lacks the component, it is added, so a prefab without the script still
            // yields a page.
            page = obj.GetComponent<T>();
            if (page == null)
            {
                page = obj.AddComponent<T>();
            }
            mPages[typeof(T)] = page;
            page.Create();
            obj.SetActive(false);
        }
        // This runs on every call, so a cached page also gets the new data and previous panel.
        page.SetStateData(data, prePanel);
        return page;
    }

    public T GetUIPage<T>() where T : UIBoxBase
    {
        UIBoxBase page;
        // The null check also catches a cached page whose object was destroyed, because destroyed
        // Unity objects compare equal to null.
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
        // The entry is removed by the page's runtime type, which is the key that
        // CreateAndGetUIPage used.
        mPages.Remove(page.GetType());
        UnityEngine.Object.Destroy(page.gameObject);
    }

    // 提示框: 按钮类型和文字, 确认/取消的回调
    public void ShowTip(RCTipPanel.VoidDelegate onConfirm, RCTipPanel.VoidDelegate onCancel, EnumDataDef.TipType type, string content)
    {
        // There is only one tip page, so each call overwrites the previous callbacks and content.
        RCTipPanel tip = CreateAndGetUIPage<RCTipPanel>(new TipData(type, content));
        tip.OnTipConfirm = onConfirm;
        tip.OnTipCancel = onCancel;
        tip.Show();
    }

    // 礼包: type为1时在游戏中弹出(暂停游戏), 礼包都显示完后回调
    public void GiftClick(int giftId, Action<bool> action, int type = 0)
    {
        GiftClickList(new List<int> { giftId }, action, type);
    }

    public void GiftClickList(List<int> giftList, Action<bool> action, int type = 0)
    {
        CreateAndGetUIPage<RCGiftPanel>().SetGiftList(giftList, action, type);
    }
}
