using UnityEngine;
/// <summary>
/// 界面基类, 由UIManager创建在Canvas下
/// </summary>
public class UIBoxBase : UIElement
{
    /// <summary>
    ///SetStateData 改变状态的数据
    ///</summary>
    public virtual void SetStateData(object data, UIBoxBase prePanel = null)
    {
    }

    /// <summary>
    ///OnButtonClick 按钮的点击处理
    ///</summary>
    protected virtual void OnButtonClick(GameObject go)
    {
    }
}
