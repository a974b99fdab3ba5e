/*
 * A closable panel that tells the player which currency is short. Its shop button hides the panel
 * and opens the shop on the matching tab. SetGoodType must be called before Show, because OnShow
 * reads the flag to choose the text.
 */
using UnityEngine;

/// <summary>猫币或钻石不足时的小商店: 去商店打开相应的页签</summary>
public class RCMiniShopPanel : RCClosePanel {
	private UIButton mBtnShop;
	private UIText mText;
	private bool mIsCoin;

	protected override void OnCreate(){
		base.OnCreate();
		mBtnShop = GetElement<UIButton>("BtnShop");
		mBtnShop.OnBindEventClick(OnButtonClick);
		mText = GetElement<UIText>("Text");
	}

	/// <summary>true为猫币(20004), false为钻石(20005)</summary>
	public void SetGoodType(bool isCoin){
		mIsCoin = isCoin;
	}

	protected override void OnShow(){
		base.OnShow();
		mText.SetText(mIsCoin ? "猫币不足" : "钻石不足");
	}

	protected override void OnButtonClick(GameObject go){
		// The base call handles the close button, so both checks run on every click.
		base.OnButtonClick(go);
		if(go == mBtnShop.gameObject){
			Hide();
			RCShopPanel shopPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCShopPanel>();
			if(shopPanel != null){
				// Coin opens shop tab 1 and diamond opens tab 0.
				shopPanel.SetShowType(mIsCoin ? 1 : 0);
				shopPanel.Show();
			}
		}
	}
}
