/*
 * Lets the player dress the current model's house in three parts (structure, roof, plant), each
 * shown in its own tab with a scroll list of HouseItem entries built from RCHouseData config.
 * OnShow takes the role manager from the main scene, opens tab 0 and builds the items. A select
 * click marks one item per config id as chosen and rebuilds that part of the scene house at once.
 * A buy click unlocks the item if the player has enough of its cost prop, or else opens the mini
 * shop. OnHide writes each chosen item's resource name back into the player's RoleHouseBase and
 * then shows the main panel again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RCHousePanel : UIBoxBase
{
    private UIButton mBtnClose;
    private UIButton mBtnStruct;
    private UIButton mBtnRoof;
    private UIButton mBtnPlant;

    private GameObject mStructOrigin;
    private GameObject mRoofOrigin;
    private GameObject mPlantOrigin;


    /// <summary>
    /// Taken from the main scene on each show, and used to rebuild the scene house live while items
    /// are being selected.
    /// </summary>
    private CJRoleManage mRoleManager;
    private RCPlayerData pd;
    /// <summary>
    /// Holds the items of all three parts together; each part is told apart by its config id.
    /// </summary>
    private List<HouseItem> mHouseItemList;
    /// <summary>
    /// Tab highlight images, in the same order as mScrollList, so one index picks both a scroll
    /// list and its tab image.
    /// </summary>
    private List<UIImage> mBtnImgsList;
    private List<GameObject> mScrollList;

    protected override void OnCreate()
    {
        mBtnClose = GetElement<UIButton>("BtnClose");
        mBtnClose.OnBindEventClick(OnButtonClick);

        mBtnStruct = GetElement<UIButton>("House/BtnStruct");
        mBtnStruct.OnBindEventClick(OnButtonClick);

        mBtnRoof = GetElement<UIButton>("House/BtnRoof");
        mBtnRoof.OnBindEventClick(OnButtonClick);

        mBtnPlant = GetElement<UIButton>("House/BtnPlant");
        mBtnPlant.OnBindEventClick(OnButtonClick);

        mStructOrigin = transform.FindChild("House/ScrollStruct/Content/Item").gameObject;
        mRoofOrigin = transform.FindChild("House/ScrollRoof/Content/Item").gameObject;
        mPlantOrigin = transform.FindChild("House/ScrollPlant/Content/Item").gameObject;

        mBtnImgsList = new List<UIImage>();
        UIImage uiImage = GetElement<UIImage>("House/BtnStruct/Image");
        mBtnImgsList.Add(uiImage);
        uiImage = GetElement<UIImage>("House/BtnRoof/Image");
        mBtnImgsList.Add(uiImage);
        uiImage = GetElement<UIImage>("House/BtnPlant/Image");
        mBtnImgsList.Add(uiImage);


        mScrollList = new List<GameObject>();
        GameObject tempGam = transform.FindChild("House/ScrollStruct").gameObject;
        mScrollList.Add(tempGam);
        tempGam = transform.FindChild("House/ScrollRoof").gameObject;
        mScrollList.Add(tempGam);
        tempGam = transform.FindChild("House/ScrollPlant").gameObject;
        mScrollList.Add(tempGam);
        // Every tab starts hidden; DisplayContent returns early for an already active tab, so this
        // lets the first DisplayContent(0) take effect.
        for (int i = 0, max = mScrollList.Count; i < max; i++)
        {
            mScrollList[i].SetActive(false);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        RCMainScene mainScene = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainScene>();
        // If the main scene page is missing, mRoleManager keeps its previous value.
        if (mainScene != null)
        {
            mRoleManager = mainScene.pRoleManager;
        }
        DisplayContent(0);
        // Must run before any OnHide, because OnHide reads pd and mHouseItemList, and both are set
        // in InitGoods.
        InitGoods();
    }

    protected override void OnHide()
    {
        // Only selected items are written, so a part with no selected item keeps its saved prefab
        // name.
        RoleHouseBase roleHouseBase = pd.GetRoleHouseBase(pd.pInGameModelName);
        for (int i = 0, max = mHouseItemList.Count; i < max; i++)
        {
            if (mHouseItemList[i].pIsSelect)
            {
                switch (mHouseItemList[i].pHousePart)
                {
                    case EHousePart.Struct:
                        roleHouseBase.pStructPrefabName = mHouseItemList[i].GetItemResName();
                        break;
                    case EHousePart.Roof:
                        roleHouseBase.pRoofPrefabName = mHouseItemList[i].GetItemResName();
                        break;
                    case EHousePart.Plant:
                        roleHouseBase.pPlantPrefabName = mHouseItemList[i].GetItemResName();
                        break;
                }
            }
        }
        pd.SetRoleHouseBase(roleHouseBase);
        // Dynamic elements are removed only after the loop above has read the selections from the
        // items.
        RemoveDynamicElements(true, 1);
        RCMainPanel mainPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>();
        if (mainPanel != null)
            mainPanel.Show();
    }


    protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnClose.gameObject)
        {
            Hide();
        }
        else if (go == mBtnStruct.gameObject)
        {
            DisplayContent(0);
        }
        else if (go == mBtnRoof.gameObject)
        {
            DisplayContent(1);
        }
        else if (go == mBtnPlant.gameObject)
        {
            DisplayContent(2);
        }
    }


    #region Display

    /// <summary>
    /// Index 0, 1 and 2 are structure, roof and plant, matching the order the lists were filled in
    /// OnCreate. If that tab is already active, nothing happens.
    /// </summary>
    private void DisplayContent(int index)
    {
        if (mScrollList[index].activeSelf)
        {
            return;
        }
        for (int i = 0, max = mScrollList.Count; i < max; i++)
        {
            if (i != index)
            {
                mScrollList[i].SetActive(false);
            }
            else
            {
                mScrollList[i].SetActive(true);
            }
        }

        for (int i = 0, max = mBtnImgsList.Count; i < max; i++)
        {
            if (i != index)
            {
                mBtnImgsList[i].Hide();
            }
            else
            {
                mBtnImgsList[i].Show();
            }
        }
    }

    #endregion

    private void InitGoods()
    {
        pd = RCPlayerData.Instance;
        mHouseItemList = new List<HouseItem>();

        // The config id is the model name's string form with a part suffix joined to it, so that
        // string must be numeric: model "3" gives "311", "312" and "313", which parse to 311, 312
        // and 313.
        int id = int.Parse(pd.pInGameModelName.ToString() + 11);
        Dictionary<int, string> tempDic = ConfigDataT<RCHouseData>.dataMap[id].type;
        CommonPart(id, tempDic, EHousePart.Struct, mStructOrigin);

        id = int.Parse(pd.pInGameModelName.ToString() + 12);
        tempDic = ConfigDataT<RCHouseData>.dataMap[id].type;
        CommonPart(id, tempDic, EHousePart.Roof, mRoofOrigin);

        id = int.Parse(pd.pInGameModelName.ToString() + 13);
        tempDic = ConfigDataT<RCHouseData>.dataMap[id].type;
        CommonPart(id, tempDic, EHousePart.Plant, mPlantOrigin);


        // The templates are switched off once the items have been added, so only the built entries
        // show in each list.
        mStructOrigin.SetActive(false);
        mRoofOrigin.SetActive(false);
        mPlantOrigin.SetActive(false);
    }

    /// <summary>
    /// Adds one item per key of the part's type dictionary, named "item" plus the key. Each item
    /// gets the shared id, its own key as type, and this panel's select and buy handlers.
    /// </summary>
    private void CommonPart(int id, Dictionary<int, string> tempDic, EHousePart tempHousePart, GameObject originObj)
    {
        HouseItem item = null;
        foreach (var tempData in tempDic)
        {
            item = AddElement<HouseItem>(originObj, "item" + tempData.Key);
            if (item != null)
            {
                item.InitItem(id, tempData.Key, tempHousePart);
                item.OnItemSelect = OnItemSelect;
                item.OnItemBuy = OnItemBuy;
                item.Show();
                mHouseItemList.Add(item);
            }
        }
    }

    /// <summary>
    /// Only items with the same id (the same part) are affected. The clicked one becomes selected
    /// and the others under that id are deselected, so clicking type 2 under id 312 clears the
    /// other 312 items and leaves 311 and 313 alone. Clicking an item that is already selected does
    /// not call the role manager again.
    /// </summary>
    private void OnItemSelect(int id, int type)
    {
        Debug.Log(" id=" + id + "   type=" + type);
        for (int i = 0, max = mHouseItemList.Count; i < max; i++)
        {
            if (mHouseItemList[i].pId == id && mHouseItemList[i].pType == type)
            {
                if (!mHouseItemList[i].pIsSelect)
                {
                    mHouseItemList[i].pIsSelect = true;
                    mHouseItemList[i].RefreshUI();
                    // The scene house shows the new part right away; it is saved to player data
                    // only in OnHide.
                    mRoleManager.RefreshHouse(mHouseItemList[i].pHousePart, mHouseItemList[i].GetItemResName());
                }
            }
            else
            {
                if (mHouseItemList[i].pId == id)
                {
                    mHouseItemList[i].pIsSelect = false;
                    mHouseItemList[i].RefreshUI();
                }
            }
        }
    }

    /// <summary>
    /// Acts on the first item whose id and type match, then stops the loop. An item that is already
    /// unlocked is left as is.
    /// </summary>
    private void OnItemBuy(int id, int type)
    {
        for (int i = 0, max = mHouseItemList.Count; i < max; i++)
        {
            if (mHouseItemList[i].pId == id && mHouseItemList[i].pType == type)
            {
                // The unlock state is looked up by model and type only, without the id.
                if (!pd.GetRoleHouseShopUnLock(pd.pInGameModelName, type))
                {
                    int costType = mHouseItemList[i].GetItemCostType();
                    int costValue = mHouseItemList[i].GetItemCostValue();
                    if (pd.IsPropEnough(costType, costValue))
                    {
                        pd.SetRoleHouseShopUnLock(pd.pInGameModelName, type);
                        mHouseItemList[i].RefreshUI();
                    }
                    else
                    {
                        RCMiniShopPanel miniShopPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMiniShopPanel>();
                        if (miniShopPanel != null)
                        {
                            // Cost type 20004 opens the shop with SetGoodType(true) and 20005 with
                            // SetGoodType(false); any other cost type shows the shop without
                            // setting a good type.
                            switch (costType)
                            {
                                case 20004:
                                    miniShopPanel.SetGoodType(true);
                                    break;
                                case 20005:
                                    miniShopPanel.SetGoodType(false);
                                    break;
                            }
                            miniShopPanel.Show();
                        }
                    }
                }
                break;
            }
        }
    }

    #region Inner Class
    /// <summary>
    /// One entry in a part's list. It keeps its config id and type key, shows a buy button while
    /// locked or a select button once unlocked, and sends both clicks back to the panel through the
    /// delegates.
    /// </summary>
    private class HouseItem : UIElement
    {
        private const string PATH = "Image/RCat/RCHousePanel/{0}";
        ///<summary>
        ///小道具
        ///</summary>
        private UIImage mItem;
        ///<summary>
        ///选择按钮
        ///</summary>
        private UIButton mBtnSelect;
        ///<summary>
        ///购买按钮
        ///</summary>
        private UIButton mBtnBuy;
        private int mId;
        private int mType;
        private bool mIsSelect;
        private bool mIsUnlock;
        public VoidDelegate OnItemSelect;
        public VoidDelegate OnItemBuy;
        private EHousePart mEHousePart = EHousePart.None;
        /// <summary>
        /// Callbacks receive the item's config id and type key.
        /// </summary>
        public delegate void VoidDelegate(int id, int type);

        public int pId
        {
            get { return mId; }
        }

        public int pType
        {
            get { return mType; }
        }

        public EHousePart pHousePart
        {
            get { return mEHousePart; }
        }

        public bool pIsSelect
        {
            get { return mIsSelect; }
            set { mIsSelect = value; }
        }

        public bool pIsUnlock
        {
            get { return mIsUnlock; }
        }


        protected override void OnCreate()
        {
            mBtnSelect = GetElement<UIButton>("BtnSelect");
            mBtnSelect.OnBindEventClick(OnSelect);

            mBtnBuy = GetElement<UIButton>("BtnBuy");
            mBtnBuy.OnBindEventClick(OnBuy);

            mItem = GetElement<UIImage>(string.Empty);
        }

        public void InitItem(int id, int type, EHousePart housePart)
        {
            mId = id;
            mType = type;
            mEHousePart = housePart;
            InitState();
            RefreshUI();
        }

        /// <summary>
        /// Only ever sets selection to true: an item starts selected when its resource name equals
        /// the prefab name saved for its part.
        /// </summary>
        private void InitState()
        {
            RCPlayerData pd = RCPlayerData.Instance;
            RoleHouseBase roleHouseBase = pd.GetRoleHouseBase(pd.pInGameModelName);
            switch (mEHousePart)
            {
                case EHousePart.Struct:
                    if (roleHouseBase.pStructPrefabName == GetItemResName())
                    {
                        mIsSelect = true;
                    }
                    break;
                case EHousePart.Roof:
                    if (roleHouseBase.pRoofPrefabName == GetItemResName())
                    {
                        mIsSelect = true;
                    }
                    break;
                case EHousePart.Plant:
                    if (roleHouseBase.pPlantPrefabName == GetItemResName())
                    {
                        mIsSelect = true;
                    }
                    break;
            }
        }


        /// <summary>
        /// 刷新UI
        /// </summary>
        public void RefreshUI()
        {
            RCPlayerData pd = RCPlayerData.Instance;
            // The unlock state is read again from player data on each refresh, so a purchase shows
            // up once RefreshUI runs.
            mIsUnlock = pd.GetRoleHouseShopUnLock(pd.pInGameModelName, mType);

            if (!mIsUnlock)
            {
                mBtnBuy.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ljgm")));
                mBtnBuy.Show();
                mBtnSelect.Hide();
            }
            else
            {
                mBtnBuy.Hide();
                mBtnSelect.Show();
            }


            // The select button's sprite shows whether the item is selected, even while that
            // button is hidden.
            if (mIsSelect)
            {
                mBtnSelect.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "yxz")));
            }
            else
            {
                mBtnSelect.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "xz")));
            }
        }

        /// <summary>
        /// The config value has the form "name*costType*costValue", so "name*1*50" gives the
        /// resource name "name", cost type 1 and cost value 50. A value without all three parts
        /// makes the cost getters throw.
        /// </summary>
        public string GetItemResName()
        {
            return ConfigDataT<RCHouseData>.dataMap[mId].type[mType].Split('*')[0];
        }

        public int GetItemCostType()
        {
            return int.Parse(ConfigDataT<RCHouseData>.dataMap[mId].type[mType].Split('*')[1]);
        }

        public int GetItemCostValue()
        {
            return int.Parse(ConfigDataT<RCHouseData>.dataMap[mId].type[mType].Split('*')[2]);
        }

        private void OnSelect(GameObject go)
        {
            // If no callback is assigned, the click is ignored.
            if (OnItemSelect != null)
            {
                OnItemSelect.Invoke(mId, mType);
            }
        }

        private void OnBuy(GameObject go)
        {
            if (OnItemBuy != null)
            {
                OnItemBuy.Invoke(mId, mType);
            }
        }
    }
    #endregion
}
