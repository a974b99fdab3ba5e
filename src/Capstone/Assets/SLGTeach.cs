/*
 * Shows the SLG tutorial panel with a scale-in tween; the close button starts a scale-out tween
 * whose completion calls Hide.
 */
using UnityEngine;
using GameUtils;

/// <summary>
/// SLG玩法教学
/// </summary>
public class SLGTeach : UIElement
{
	private UIButton mBtnClose;
	private UGUI.UITweenScale mInAni;
	private UGUI.UITweenScale mOutAni;
	protected override void OnCreate ()
	{
		mBtnClose = GetElement<UIButton> ("Content/BtnClose");
		mBtnClose.OnBindEventClick (OnButtonClick);
		// The first UITweenScale on Content is the opening tween and the second is the closing
		// one, so the component order on the prefab must match.
		mInAni = transform.FindChild ("Content").GetComponents<UGUI.UITweenScale> () [0];
		mOutAni = transform.FindChild ("Content").GetComponents<UGUI.UITweenScale> () [1];
		mOutAni.enabled = false;
		mOutAni.AddOnFinished (HidePanel);
	}

	void HidePanel (UGUI.UITweenerBase ui)
	{
		Hide ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		mInAni.enabled = true;
		mInAni.ResetToBeginning ();
		mOutAni.enabled = false;
	}
		
	void OnButtonClick (GameObject go)
	{
		if (go == mBtnClose.gameObject) {
			mOutAni.enabled = true;
			mOutAni.ResetToBeginning ();
		}
	}
}
