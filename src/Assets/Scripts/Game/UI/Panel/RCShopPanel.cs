/*
 * Runs a four-tab shop whose pages hold diamond, gold, role and gift entries built from the
 * player's shop list and the RCShopData config table. On show it registers for purchase and
 * player-info notifications, fills both currency counts, selects the tab set by SetShowType and
 * rebuilds the entries by cloning a hidden template on each page. A buy click starts one
 * PurchaseManager order, and mIsPay blocks new orders until onPurchaseSuccessed or
 * onPurchaseFailed clears it. A matching success grants the configured items, opens a reward
 * panel, records shop limits and pushes the player data so UpdatePlayerInfo refreshes the counts
 * and the bought entry. Hiding unregisters both notifications, resets the tab and flag and invokes
 * the SetAction callback with true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class RCShopPanel : UIBoxBase ,IPurchase,IUpdateInfo{
	/// <summary>
	/// Compared with RectTransform.sizeDelta.y in CommonSetWidth, so a page's content never becomes
	/// shorter than this.
	/// </summary>
	private const float TOTALHEIGHT = 721 ; //最少高度，不管有几个道具， 
	private UIButton mBtnClose;
	private UIButton mBtnRole;
	private UIButton mBtnGift;
	private UIButton mBtnGold;
	private UIButton mBtnDiamond;
	private List<RCShopItem> mShopItemList;
	/// <summary>
	/// Each template is the "Item" child of a page's scroll content; InitGood clones it per entry
	/// and then deactivates it, but it stays a child of the content.
	/// </summary>
	private GameObject mroleItem;
	private GameObject mgiftItem; //礼物
	private GameObject mgoldItem; //猫币
	private GameObject mdiamondItem; //钞票 
	/// <summary>
	/// Last shop id passed to OnItemBuy; onPurchaseSuccessed uses it to match the callback type,
	/// and UpdatePlayerInfo uses it to find the entry to refresh.
	/// </summary>
	private int mShopId;
	private UIText mDiamondText;
	private UIText mCoinText;
	/// <summary>
	/// Tab index 0 to 3 applied on the next OnShow; OnHide puts it back to 0.
	/// </summary>
	private int mShowType;
	private Action<bool> mAction;
	/// <summary>
	/// True while an order is outstanding; cleared by either purchase callback and on every show
	/// and hide.
	/// </summary>
	private bool mIsPay = false ;
	/// <summary>
	/// Both lists are filled in the same order (diamond, gold, role, gift), so index i means the
	/// same tab in each and matches the indices used by OnButtonClick.
	/// </summary>
	private List<UIImage> mBtnTypeIsShowList = new List<UIImage> ();
	private List<GameObject> mShopContentList = new List<GameObject> ();
	
	protected override void OnCreate(){
		mBtnClose = GetElement<UIButton>("Content/BtnClose");
		mBtnClose.OnBindEventClick(OnButtonClick);

		mBtnRole = GetElement<UIButton>("Content/Top/RoleBtn");
		mBtnRole.OnBindEventClick(OnButtonClick);
		
		mBtnGift = GetElement<UIButton>("Content/Top/GiftBtn");
		mBtnGift.OnBindEventClick(OnButtonClick);

		mBtnGold = GetElement<UIButton>("Content/Top/GoldBtn");
		mBtnGold.OnBindEventClick(OnButtonClick);

		mBtnDiamond = GetElement<UIButton>("Content/Top/DiamondBtn");
		mBtnDiamond.OnBindEventClick(OnButtonClick);

		GameObject tab = null ;
		tab = transform.FindChild("Content/Mask/Role/Viewport/Content/Item").gameObject ;
		mroleItem = tab ;

		tab = transform.FindChild("Content/Mask/Gift/Viewport/Content/Item").gameObject ;
		mgiftItem = tab ;
		
		tab = transform.FindChild("Content/Mask/Gold/Viewport/Content/Item").gameObject ;
		mgoldItem = tab ;
		
		tab = transform.FindChild("Content/Mask/Diamond/Viewport/Content/Item").gameObject ;
		mdiamondItem = tab ;


		tab = transform.FindChild("Content/Mask/Diamond").gameObject;
		mShopContentList.Add(tab);
		tab = transform.FindChild("Content/Mask/Gold").gameObject;
		mShopContentList.Add(tab);
		tab = transform.FindChild("Content/Mask/Role").gameObject;
		mShopContentList.Add(tab);
		tab = transform.FindChild("Content/Mask/Gift").gameObject;
		mShopContentList.Add(tab);

		UIImage img ;
		img = GetElement<UIImage>("Content/Top/DiamondBtn/1");
		mBtnTypeIsShowList.Add(img);
		img = GetElement<UIImage>("Content/Top/GoldBtn/1");
		mBtnTypeIsShowList.Add(img);
		img = GetElement<UIImage>("Content/Top/RoleBtn/1");
		mBtnTypeIsShowList.Add(img);
		img = GetElement<UIImage>("Content/Top/GiftBtn/1");
		mBtnTypeIsShowList.Add(img);
		// Start with only the diamond page active.
		for(int i = 0 ; i < mShopContentList.Count ; i++){
			mShopContentList[i].gameObject.SetActive(false);
		}
		
		mShopContentList[0].gameObject.SetActive(true) ;

		mDiamondText = GetElement<UIText>("Content/Money/Diamond/Text") ;

		mCoinText = GetElement<UIText>("Content/Money/Dou/Text") ;
	}

	/// <summary>
	/// Call before Show; the value indexes mShopContentList, so it must be 0 to 3.
	/// </summary>
	public void SetShowType(int indexType = 0){
		mShowType = indexType ;
	}

	//通过第一个参数标记打开买道具面板是从签到还是什么
	public void SetAction(Action<bool> action = null){
		mAction = action ;
	}

	protected override void OnShow(){
		base.OnShow ();

		// Paired with UnRegisterNotify in OnHide, so callbacks only arrive while the panel is
		// visible.
		PurchaseManager.Instance.RegisterNotify(this);
		SingletonNoMono<SystemCaller>.Instance.OnEvent("showshop","Shop","1");

		SingletonNoMono<RCUILogic>.Instance.RegisterNotify(this);
		
		// Cleared here so an order left pending from an earlier showing does not block buying.
		mIsPay = false ;

		RCPlayerData pd = RCPlayerData.Instance;
		mDiamondText.SetText(pd.GetPropNum(20005).ToString()); //钻石
		mCoinText.SetText(pd.GetPropNum(20004).ToString());

		InitCurContent(mShowType);
		InitGood ();
	}

	protected override void OnHide(){
		base.OnHide ();
		PurchaseManager.Instance.UnRegisterNotify(this);
		SingletonNoMono<RCUILogic>.Instance.UnregisterNotify(this);
		mShowType = 0;
		mIsPay = false ;
		if(mAction != null){
			mAction(true);
		}
		mAction = null ;
	}

	/// <summary>
	/// The index passed for each tab button follows the order of mShopContentList: diamond 0, gold
	/// 1, role 2, gift 3.
	/// </summary>
	protected override void OnButtonClick(GameObject go){
		if(go == mBtnClose.gameObject){
			Hide();
		}else if(go == mBtnRole.gameObject){
			InitCurContent(2);
		}else if(go == mBtnGift.gameObject){
			InitCurContent(3);
		}else if(go == mBtnGold.gameObject){
			InitCurContent(1);
		}else if(go == mBtnDiamond.gameObject){
			InitCurContent(0);
		}
	}

	/// <summary>点击顶部切换显示某些类型道具</summary>
	private void InitCurContent(int index){
		if(mShopContentList[index].gameObject.activeSelf == true){ //已经显示了,就不操作滚动条了
			return ;
		}

		for(int i = 0 ; i < mShopContentList.Count ; i ++){
			if(i == index){
				mShopContentList[i].gameObject.SetActive(true);
			}else{
				mShopContentList[i].gameObject.SetActive(false);
			}
		}
		ChangeBtnTypeIsShow(index); 
	}

	/// <summary>选中顶部道具种类的选中效果</summary>
	private void ChangeBtnTypeIsShow(int index){
		for(int i = 0 ; i < mBtnTypeIsShowList.Count ; i ++){
			if(i != index){
				mBtnTypeIsShowList[i].Hide(); //选中效果
			}else{
				mBtnTypeIsShowList[i].Show();
			}
		}
		
	}


	/// <summary>
	/// Each pListShopProp entry is a '|'-separated string whose first field is the shop id. The
	/// config type of that id picks the page: for "21|..." with type 2, the gold template is cloned
	/// as "Item21".
	/// </summary>
	private void InitGood(){
		// The list is reused across shows; Clear only drops the references held here.
		if(mShopItemList == null){
			mShopItemList = new List<RCShopItem>();
		}else{
			mShopItemList.Clear();
		}

		for(int i = 0 ; i < RCPlayerData.Instance.pListShopProp.Count ; i++){
			int shopId = int.Parse(RCPlayerData.Instance.pListShopProp[i].Split('|')[0]);
			// Ids 42 and 43 are skipped whenever the matching SystemCaller switch returns 0.
			if(shopId == 42 && SingletonNoMono<SystemCaller>.Instance.NewHand_Function() == 0){
				continue ;
			}
			if(shopId == 43 && SingletonNoMono<SystemCaller>.Instance.LimitGift_Function() == 0){
				continue ;
			}

			RCShopItem item = null ; 
			int type = ConfigDataT<RCShopData>.dataMap[shopId].type ;
			switch(type){
			case 1:
				item = AddElement<RCShopItem>(mdiamondItem ,string.Format("Item{0}",shopId));
				break;
			case 2:
				item = AddElement<RCShopItem>(mgoldItem ,string.Format("Item{0}",shopId));
				break;
			case 3:
				item = AddElement<RCShopItem>(mroleItem ,string.Format("Item{0}",shopId));
				break;
			case 4:
				item = AddElement<RCShopItem>(mgiftItem ,string.Format("Item{0}",shopId));
				break;
			// An unknown type leaves item null, so the id is logged and gets no entry.
			default:
				Debug.LogError("Shop id=" + shopId + "  错误");
				break;
			}

			if(item != null){
				item.InitItem(shopId);
				item.OnItemBuy = OnItemBuy ;
				item.Show();
				mShopItemList.Add(item);
			}
		}
		// Templates are hidden after cloning so they do not appear as entries. CommonSetWidth
		// discounts them by subtracting one from the child count.
		mroleItem.SetActive(false);
		mgiftItem.SetActive(false);
		mgoldItem.SetActive(false);
		mdiamondItem.SetActive(false);

		SetEachContentWidth();

	}

	/// <summary> 弹出购买界面,然后根据配置表生成相应的物品</summary>
	private void OnItemBuy(int shopId){
		Debug.Log("ShopID=" + shopId);
		mShopId = shopId ;
		// Only one order may be outstanding; a click during a pending order only updates mShopId
		// and the log.
		if(mIsPay == true){
			return ;
		}

		mIsPay = true ;
		switch(mShopId){
			//钻石
			case 11:
				PurchaseManager.Instance.OrderItem(6); //钻石 1
				break;
			case 12:
				PurchaseManager.Instance.OrderItem(7); //钻石 2
				break;
			case 13:
				PurchaseManager.Instance.OrderItem(8); //钻石 3
				break;
			case 14:
				PurchaseManager.Instance.OrderItem(9); //钻石 4
				break;
			case 15:
				PurchaseManager.Instance.OrderItem(10); //钻石 5
				break;

				//猫币
			case 21:
				PurchaseManager.Instance.OrderItem(1);//猫币 1
				break;
			case 22:
				PurchaseManager.Instance.OrderItem(2); //猫币 2
				break;
			case 23:
				PurchaseManager.Instance.OrderItem(3); //猫币 3
				break;
			case 24:
				PurchaseManager.Instance.OrderItem(4); //猫币 4
				break;
			case 25:
				PurchaseManager.Instance.OrderItem(5); //猫币 5
				break;

			//角色
			case 31:
				PurchaseManager.Instance.OrderItem(11);
				break;
			case 32:
				PurchaseManager.Instance.OrderItem(12);
				break;
			case 33:
				PurchaseManager.Instance.OrderItem(13);
				break;

			//礼物
			case 41:
				PurchaseManager.Instance.OrderItem(14);
				break;
			case 42:
				PurchaseManager.Instance.OrderItem(15);
				break;
			case 43:
				PurchaseManager.Instance.OrderItem(16);
				break; 
			default :
				break;
		}
	}

	private void SetEachContentWidth(){
		CommonSetWidth(mroleItem);
		CommonSetWidth(mgiftItem);
		CommonSetWidth(mgoldItem);
		CommonSetWidth(mdiamondItem);
	}

	/// <summary>动态设置每个Content的尺寸</summary>
	private void CommonSetWidth( GameObject item){
		RectTransform rect = item.transform.parent.GetComponent<RectTransform>();
		float y = rect.GetComponent<GridLayoutGroup>().spacing.y ;
		float height = rect.GetComponent<GridLayoutGroup>().cellSize.y;
		Vector2 deltaSize = rect.sizeDelta;
		deltaSize.y = (rect.childCount - 1) * (height + y ) ;				//根据实际的集装箱大小重置ScrollView的实际大小
		if(deltaSize.y < TOTALHEIGHT){
			deltaSize.y = TOTALHEIGHT ;
		}
		rect.sizeDelta = deltaSize;
	}

	/// <summary>
	/// The type must be the order number OnItemBuy sent for the current mShopId (for example type 7
	/// with id 12); any other pair grants nothing but still clears mIsPay.
	/// </summary>
	public void onPurchaseSuccessed(int type){
		mIsPay = false ;
		 //猫币购买 type 分别为1,2,3,4,5  //钻石购买  type为 6,7,8,9,10 购买角色11,12,13 购买能力14,15,16
		if(type == 1 && mShopId == 21 || type == 2 && mShopId == 22 || type == 3 && mShopId == 23 || type == 4 && mShopId == 24
		   || type == 5 && mShopId == 25 || type == 6 && mShopId == 11 || type == 7 && mShopId == 12 || type == 8 && mShopId == 13
		   || type == 9 && mShopId == 14 || type == 10 && mShopId == 15 || type == 11 && mShopId == 31  || type == 12 && mShopId == 32
		   || type == 13 && mShopId == 33 || type == 14 && mShopId == 41 || type == 15 && mShopId == 42 || type == 16 && mShopId == 43){ //购买成功
			// getItem maps item id to count; every pair is added to the player and its id
			// collected for the role panel.
			Dictionary<int ,int> dic =  ConfigDataT<RCShopData>.dataMap[mShopId].getItem ;

			RCPlayerData pd = RCPlayerData.Instance;
			
			List<int> listCB = new List<int>();
			foreach(var item in dic){
				pd.AddAll (item.Key,item.Value);
				listCB.Add(item.Key);
			}

			// The first granted id decides the panel: IsPropInfo true opens the generic reward
			// panel, otherwise the role panel opens.
			if(pd.IsPropInfo(pd.FirstKey(dic))){
				ShowRCGetPanel panel = new ShowRCGetPanel();
				panel.Init(dic, string.Empty, "Title", null, null);
			}else{
				// Outside a game the main-screen model becomes the first granted id and the camera
				// intro plays for 1.5 seconds.
				if(!MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame){
					pd.pInGameModelName = listCB[0]; //改变目前在主界面的猫猫
					UISceneCameraManager.Instance.PlayCameraInAni(pd.pInGameModelName.ToString(), 1.5f);
				}
				
				RCGetRolePanel panel  = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetRolePanel>(null, null);
				if(listCB.Count != 0) {
					panel.setparam(ConfigDataT<RCShopData>.dataMap[mShopId].giftid, listCB, null, null);
					if(panel != null){
						panel.Show();
					}
				}
			}

			// Only these ids are recorded through SetShopLimit.
			if(mShopId == 31 || mShopId == 32 || mShopId == 33 || mShopId == 42 || mShopId == 43){
				pd.SetShopLimit(mShopId);
			}

			// Pushes the data to RCUILogic, where this panel is registered for UpdatePlayerInfo.
			SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);
		}


	


	}

	

	/// <summary>
	/// A failure grants nothing and only re-enables buying.
	/// </summary>
	public void onPurchaseFailed(){
		mIsPay = false ;
	}


	/// <summary>
	/// Refreshes both counts, then calls DisplayHadUI on the first entry whose pShopId equals
	/// mShopId.
	/// </summary>
	public void UpdatePlayerInfo(RCPlayerData pd){
		mDiamondText.SetText(pd.GetPropNum(20005).ToString()); //钻石
		mCoinText.SetText(pd.GetPropNum(20004).ToString());
		if(mShopItemList.Count > 0){
			for(int i = 0 ; i < mShopItemList.Count ; i++){
				if(mShopItemList[i].pShopId == mShopId){
					mShopItemList[i].DisplayHadUI();
					break;
				}
			}
		}
	}

}
