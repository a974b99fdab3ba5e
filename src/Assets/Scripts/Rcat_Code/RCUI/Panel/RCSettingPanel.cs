/*
 * A close panel with one extra button that opens the about page. base.OnCreate binds the close
 * button first, and base.OnButtonClick runs on every click so closing keeps working.
 */
using UnityEngine;

/// <summary>
/// 设置界面: 可打开关于界面
/// </summary>
public class RCSettingPanel : RCClosePanel
{
    private UIButton mBtnAbout;

    protected override void OnCreate()
    {
        base.OnCreate();
        mBtnAbout = GetElement<UIButton>("BtnAbout");
        mBtnAbout.OnBindEventClick(OnButtonClick);
    }

    protected override void OnButtonClick(GameObject go)
    {
        base.OnButtonClick(go);
        if (go == mBtnAbout.gameObject)
        {
            // If the page cannot be created, the click does nothing.
            RCAboutPanel aboutPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCAboutPanel>();
            if (aboutPanel != null)
            {
                aboutPanel.Show();
            }
        }
    }
}
