/*
 * Base for UI pieces. Create runs the one-time OnCreate hook behind a flag, and Show and Hide
 * switch the GameObject and the shown flag and call their hooks. GetElement and AddElement return
 * child elements that are already created. Clones made by AddElement are tracked in a list, so
 * later calls can reuse them and RemoveDynamicElements can hide or destroy them.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// UI元素基类: OnCreate只调用一次, Show/Hide调用OnShow/OnHide
/// </summary>
public class UIElement : MonoBehaviour
{
    private bool mIsCreated = false;
    private bool mIsShow = false;
    //AddElement动态生成的元素
    private List<UIElement> mDynamicElements = new List<UIElement>();

    public bool pIsShow
    {
        get { return mIsShow; }
    }

    public void Create()
    {
        if (!mIsCreated)
        {
            mIsCreated = true;
            OnCreate();
        }
    }

    public virtual void Show()
    {
        // Create runs before activation, so OnCreate has finished before OnShow, even on the first
        // Show.
        Create();
        gameObject.SetActive(true);
        mIsShow = true;
        OnShow();
    }

    // 没有显示的元素只隐藏, 不调用OnHide
    public virtual void Hide()
    {
        // Read before the flag is cleared, so OnHide fires only on a change from shown to hidden
        // and repeated Hide calls run it once.
        bool wasShow = mIsShow;
        gameObject.SetActive(false);
        mIsShow = false;
        if (wasShow)
        {
            OnHide();
        }
    }

    protected virtual void OnCreate()
    {
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }

    /// <summary>
    /// 取子节点上的元素, 没有则添加; 路径为空时取自身
    /// </summary>
    public T GetElement<T>(string path) where T : Component
    {
        Transform child = string.IsNullOrEmpty(path) ? transform : transform.Find(path);
        if (child == null)
        {
            Debug.LogError(name + " 找不到元素 " + path);
            return null;
        }
        T element = child.GetComponent<T>();
        if (element == null)
        {
            element = child.gameObject.AddComponent<T>();
        }
        UIElement uiElement = element as UIElement;
        if (uiElement != null)
        {
            // Create does nothing after its first run, so an element fetched twice runs OnCreate
            // only once.
            uiElement.Create();
        }
        return element;
    }

    /// <summary>
    /// 按模板在其父节点下生成元素; 同名的动态元素显示中时复用
    /// </summary>
    public T AddElement<T>(GameObject origin, string elementName) where T : UIElement
    {
        foreach (UIElement dynamic in mDynamicElements)
        {
            // A match needs the same name, the template's parent and type T.
            if (dynamic != null && dynamic.name == elementName && dynamic.transform.parent == origin.transform.parent && dynamic is T)
            {
                if (dynamic.gameObject.activeSelf)
                {
                    return (T)dynamic;
                }
                // 已移除(隐藏)的元素换成新的
                mDynamicElements.Remove(dynamic);
                Destroy(dynamic.gameObject);
                // Leaving the loop right after Remove avoids the exception foreach throws when its
                // list changes.
                break;
            }
        }
        GameObject obj = Instantiate(origin, origin.transform.parent);
        obj.name = elementName;
        T element = obj.GetComponent<T>();
        if (element == null)
        {
            element = obj.AddComponent<T>();
        }
        element.Create();
        mDynamicElements.Add(element);
        return element;
    }

    /// <summary>
    /// 移除动态元素: destroy为false时只隐藏; 为true时销毁, 保留前keepCount个(隐藏)
    /// </summary>
    public void RemoveDynamicElements(bool destroy = false, int keepCount = 0)
    {
        List<UIElement> kept = new List<UIElement>();
        for (int i = 0; i < mDynamicElements.Count; i++)
        {
            UIElement element = mDynamicElements[i];
            if (element == null)
            {
                continue;
            }
            // The index counts null entries too. For example, destroy with keepCount 2 over [a,
            // null, c, d] hides and keeps a, drops the null at index 1, and destroys c and d.
            if (destroy && i >= keepCount)
            {
                Destroy(element.gameObject);
                continue;
            }
            element.gameObject.SetActive(false);
            kept.Add(element);
        }
        mDynamicElements = kept;
    }
}
