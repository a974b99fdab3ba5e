/*
 * Base for closable panels: OnCreate binds BtnClose. Hiding by any path fires the SetAction
 * callback with true, and clearing it first makes it run at most once per SetAction. Subclasses
 * call base.OnCreate and base.OnButtonClick to keep the close button working.
 */
using System;
using UnityEngine;

/// <summary>
/// 从主界面打开的界面: BtnClose关闭, 关闭时调用SetAction给的回调
/// </summary>
public class RCClosePanel : UIBoxBase
{
    private UIButton mBtnClose;
    private Action<bool> mAction;

    protected override void OnCreate()
    {
        mBtnClose = GetElement<UIButton>("BtnClose");
        mBtnClose.OnBindEventClick(OnButtonClick);
    }

    public void SetAction(Action<bool> action)
    {
        mAction = action;
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (mAction != null)
        {
            Action<bool> action = mAction;
            mAction = null;
            action(true);
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            Hide();
        }
    }
}
