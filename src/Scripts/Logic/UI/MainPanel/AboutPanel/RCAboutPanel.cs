/*
 * Shows a text panel whose content is fetched again from SystemCaller on every show, and hides
 * itself when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关于面板
/// </summary>
public class RCAboutPanel : UIBoxBase
{
    private UIButton mBtnClose;     // 关闭按钮
    private UIText mContent;        // 关于面板文本信息
    protected override void OnCreate()
    {
        this.mBtnClose = this.GetElement<UIButton>("BtnClose");
        this.mBtnClose.OnBindEventClick(this.OnButtonClick);

        this.mContent = this.GetElement<UIText>("Content/Text");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Refilled on each show, so the text follows the current AboutInfo result rather than a
        // value cached at creation.
        this.mContent.SetText(SystemCaller.Instance.AboutInfo());
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == this.mBtnClose.gameObject)
            this.Hide();
    }
}
