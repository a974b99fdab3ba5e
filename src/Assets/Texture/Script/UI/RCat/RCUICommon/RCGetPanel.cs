/*
 * Shows a reward pop-up that lists item ids with their counts. ShowRCGetPanel.Init packs its
 * arguments into a GetPropContextInfo, asks the current game state to create an RCGetPanel with
 * it, and shows the panel. SetStateData then picks the title sprite and clones a hidden template
 * row for each dictionary entry. OnShow plays a sound, starts an auto-close timer that Update
 * advances, and pauses the game on the game screen or during an online activity game. Closing by
 * the button or by the timer notifies the listener and then calls Hide; OnHide removes the rows,
 * fires the callback and resumes time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 领取物品上下文信息
/// </summary>
public class GetPropContextInfo : AbstractStruct
{
    public Dictionary<int, int> dictionary;    //物品道具对应的数量字典
    public string ImgName;                          //界面标题名
    public string Path;                             //界面标题图片路径
    public IOnGetRewardFinish mListener;        //事件监听
    /// <summary>
    /// RCGetPanel.OnHide invokes this with true after removing the rows, then clears it.
    /// </summary>
    public System.Action<bool> action;
    public GetPropContextInfo(Dictionary<int, int> _dictionary, string path="",string imgName="",IOnGetRewardFinish listener = null,System.Action<bool> _SAction=null)
    {
        dictionary = _dictionary;
        Path = path;
        ImgName = imgName;
        mListener=listener;
        action=_SAction;
    }
}

/// <summary>
/// ShowRCGetPanel 显示领取物品界面的操作类
///</summary>
public class ShowRCGetPanel
{
    /// <summary>
    ///constructor 构造函数
    ///</summary>
    public ShowRCGetPanel() { }

    #region PUBLIC_METHOD
    /// <summary>
    ///create 创建(初始化)领取物品界面的入口
    ///</summary>
    public void Init(Dictionary<int, int> _dict, string _path, string _title, IOnGetRewardFinish listener=null,System.Action<bool> _SAction=null)
    {
        // The context object built here is the data that RCGetPanel.SetStateData casts back; any
        // other type makes SetStateData return early.
        RCGetPanel getpanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetPanel>(new GetPropContextInfo(_dict, _path, _title, listener,_SAction));
        if (null != getpanel)
        {
            getpanel.Show();
        }
    }

    #endregion
}

/// <summary>
/// RCGetPanel 领取物品界面的面板类
///</summary>
public class RCGetPanel : UIBoxBase {
    #region CONST_MEMBER
    private const string PATH = "Image/RCat/RCGetPanel/";


    #endregion
    #region PRIVATE_MEMBER
    //UIImage格式的控件元素
    private UIImage mTitleImg;          //本界面的标题
    private GameObject mPropContent;
    private GameObject mOrginProp;
    private UIButton mBtnSure;

    private GetPropContextInfo mGetPropContextInfo;
    private List<UIImageTextDot> mImgTextList = new List<UIImageTextDot>();

    public int automaticHideTime = 2;//默认两秒之后自动关闭，自动关闭为0时，代表不自动关闭，Integer类型
    public Timer panelHideTimer;
    #endregion

    /// <summary>
    ///constructor 构造函数
    ///</summary>
    public RCGetPanel() { }

    #region PUBLIC_METHOD
   
    /// <summary>
    /// OnCreate 创建和得到UI上的状态数据
    ///</summary>
    protected override void OnCreate()
    {
        mTitleImg = GetElement<UIImage>("Content/Title");
        mPropContent = transform.FindChild("Content/Item").gameObject;
        // Child "1" is a hidden template row, and SetStateData clones it once for each dictionary
        // entry.
        mOrginProp = mPropContent.transform.FindChild("1").gameObject;
        mOrginProp.gameObject.SetActive(false);
        mBtnSure = GetElement<UIButton>("Content/BtnSure");
        mBtnSure.OnBindEventClick(OnButtonClick);
    }


    /// <summary>
    ///SetStateData 改变状态的数据
    ///</summary>
    public override void SetStateData(object data,UIBoxBase prePanel = null)
    {
        mGetPropContextInfo = data as GetPropContextInfo;
        if (mGetPropContextInfo==null)
        {
            return;
        }
        // Only the exact name "hdjl" selects that title sprite, and every other value shows
        // "gmcg".
        if (mGetPropContextInfo.ImgName == "hdjl")
        {
            mTitleImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format("{0}{1}",PATH,"hdjl")));
        }
        else
        {
            mTitleImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format("{0}{1}",PATH, "gmcg")));
        }
        // Each key is passed to refresh as the item id and each value is passed as text, so
        // {101:3, 205:1} produces rows ContextInfo0 and ContextInfo1 showing "3" and "1".
        Dictionary<int, int>.Enumerator tor = mGetPropContextInfo.dictionary.GetEnumerator();
        int index = 0;
        while (tor.MoveNext())
        {
            // The index counts from 0 and is also used as a position in mImgTextList, so it only
            // matches the new rows if OnHide has emptied the list before this call.
            mImgTextList.Add(AddElement<UIImageTextDot>(mOrginProp, "ContextInfo" + index));
            mImgTextList[index].gameObject.SetActive(true);
            mImgTextList[index].refresh(PATH, tor.Current.Key, tor.Current.Value.ToString(), true,this);
            index++;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        SEHAudioManager.Instance.PlayAudio("GetReward", false, true, AudioType.Sound);
        // A value of 0 turns auto-close off; with the default of 2, panelHideAction runs after two
        // seconds.
        if (automaticHideTime != 0)
        {
            panelHideTimer = Timer.CreateTimer(automaticHideTime, panelHideAction, null);
            panelHideTimer.Start();
        }
        // The game is paused only in these two cases, while OnHide resumes time unconditionally.
        if (Application.loadedLevelName== EWindow.GameScreen.ToString() || MonoSingleton<ActivityOnlineCtl>.Instance.pIsGame)
        {
            TimeManager.Instance.GamePause();   
        }
    }



    /// <summary>
    ///OnHide 隐藏该面板
    ///</summary>
    protected override void OnHide()
    {
        // Removes the cloned rows so that the next SetStateData starts from an empty content area.
        RemoveDynamicElements(true, 1);
        if (mImgTextList!=null)
        {
            mImgTextList.Clear();
        }
        // The caller's callback runs after the rows are removed, and the context is then dropped.
        if (mGetPropContextInfo.action!=null)
        {
            mGetPropContextInfo.action(true);
            mGetPropContextInfo.action = null;
        }
        mGetPropContextInfo = null;
        TimeManager.Instance.GameResumeSpecial();
    }
    void Update()
    {
        if (automaticHideTime!=0)
        {
            // Unscaled time keeps the countdown running while OnShow has the game paused.
            panelHideTimer.Update(Time.unscaledDeltaTime);
        }
        
    }
    private void panelHideAction(ParamTable pd)
    {
        // The timer is stopped and destroyed before Hide so that it does not fire a second time.
        panelHideTimer.Stop();
        panelHideTimer.Destroy();
        if (mGetPropContextInfo != null && mGetPropContextInfo.mListener != null)
        {
            mGetPropContextInfo.mListener.onFinish();
        }
        Hide();
    }
    #endregion
    #region OnUiClickHandler

    /// <summary>
    ///OnButtonClick 按钮的点击处理
    ///</summary>
	protected override void OnButtonClick(GameObject go)
    {
        if (go == mBtnSure.gameObject)
        {
            // This follows the same order as panelHideAction: the listener is notified first, and
            // then Hide runs OnHide and the action callback.
            if (mGetPropContextInfo != null && mGetPropContextInfo.mListener!=null)
            {
                mGetPropContextInfo.mListener.onFinish();              
            }
            Hide();
        }

    }



    #endregion
}
