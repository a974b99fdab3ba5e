/*
 * One shop entry. InitItem looks up the shop config by id and fills in the amount and the price.
 * Clicking buy only forwards the id through OnItemBuy and leaves the purchase to whoever set the
 * callback. DisplayHadUI swaps the buy button for the bought mark, and being public it can be
 * rerun after a purchase.
 */
using UnityEngine;
using System;

/// <summary>商店的一个商品: 得到的数量, 价格, 已购买的限购商品不能再买</summary>
public class RCShopItem : UIElement {
	public Action<int> OnItemBuy;
	private UIButton mBtnBuy;
	private UIText mNumText;
	private UIText mPriceText;
	private UIImage mHadImg;
	private int mShopId;

	public int pShopId {
		get { return mShopId; }
	}

	protected override void OnCreate(){
		mBtnBuy = GetElement<UIButton>("BtnBuy");
		mBtnBuy.OnBindEventClick(OnBuy);
		mNumText = GetElement<UIText>("Num");
		mPriceText = GetElement<UIText>("BtnBuy/Price");
		mHadImg = GetElement<UIImage>("Had");
	}

	public void InitItem(int shopId){
		mShopId = shopId;
		RCShopData data = ConfigDataT<RCShopData>.dataMap[shopId];
		// Shows the amount stored in getItem under the key that FirstKey returns for it.
		mNumText.SetText(data.getItem[RCPlayerData.Instance.FirstKey(data.getItem)].ToString());
		mPriceText.SetText(data.price + "元");
		DisplayHadUI();
	}

	/// <summary>限购商品已购买(pListShopProp中为"id|1")时显示已购买</summary>
	public void DisplayHadUI(){
		bool had = false;
		foreach(string prop in RCPlayerData.Instance.pListShopProp){
			string[] info = prop.Split('|');
			// Only the first entry with this id counts. Entries are "id" or "id|flag", and only
			// flag "1" marks the item bought. A non-numeric id part throws.
			if(int.Parse(info[0]) == mShopId){
				had = info.Length > 1 && info[1] == "1";
				break;
			}
		}
		if(had){
			mBtnBuy.Hide();
			mHadImg.Show();
		}else{
			mBtnBuy.Show();
			mHadImg.Hide();
		}
	}

	private void OnBuy(GameObject go){
		if(OnItemBuy != null){
			OnItemBuy(mShopId);
		}
	}
}
