/*
 * Shows progress toward unlocking scene 1 and then scene 2, with a preview of the unlock award.
 * When SetAction supplied a callback, showing the panel starts a chain. When the first position
 * tween finishes, DisplayAni records the unlock and runs a one-second timer ticked by Update.
 * AniFinish then plays a light effect, and LightFinish starts the RefreshUI coroutine. That
 * coroutine grants the award and opens a get panel whose callback restarts the chain if another
 * scene can now unlock. Closing the panel calls the callback once with true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UGUI;

public class RCTaskPanel : UIBoxBase
{
	private const string PATH = "Image/RCat/RCTaskPanel/{0}";
	private UIButton mBtnClose;
    private UIImage mContent;
    private UIImage mTitle;
    private UIImage mAwardImg;
    private UIImage mDisplaySceneImg;
    private UIText mDetailText;

    //Task
    private int mTaskId;
    private int mTaskCount;

    /// <summary>
    /// When null, DisplayAni does nothing, so the panel only shows progress; OnButtonClick clears
    /// it after calling it.
    /// </summary>
    public Action<bool> mAction;

    //UnlockScene
    private int mOpenSceneID;
    private List<string> LevelScene = new List<string>();
    private Dictionary<string, RoadIDData> RoadIDScene = new Dictionary<string, RoadIDData>();
    private RCPlayerData pd;
    private UITweenPosition mUIPos;
    /// <summary>
    /// Exists only while the lock tween plays; AniFinish destroys it and sets it to null.
    /// </summary>
    private Timer mUnLockTimer;
    private GameObject mDetailObj;
    private GameObject mDisPlayObj;
    private GameObject mOriginObj;
    private GameObject mLightEffectObj;

    /// <summary>
    /// Index 0 is the Content tween whose finish starts the unlock chain.
    /// </summary>
    private List<Tween3DPosition> m3DPos;
    private UITweenAlpha mAlpha;
    private Tween3DScale m3DScale;

	protected override void OnCreate()
	{
		mBtnClose = GetElement<UIButton>("Content/BtnClose");
		mBtnClose.OnBindEventClick(OnButtonClick);
        mContent = GetElement<UIImage>("Content");
        mTitle = GetElement<UIImage>("Content/Title");
        mAwardImg = GetElement<UIImage>("Detail/Image");
        mDisplaySceneImg = GetElement<UIImage>("DisPlay/Scene");
        mDetailText = GetElement<UIText>("Detail/Task");

        mUIPos = transform.FindChild("Content/Lock").GetComponent<UITweenPosition>();
        // The lock tween stays off until DisplayAni turns it on.
        mUIPos.enabled = false;

        mDisPlayObj = transform.FindChild("DisPlay").gameObject;
        mOriginObj = transform.FindChild("Detail/AwardContent/Award").gameObject;
        // Inactive template that Common clones for each award entry.
        mOriginObj.SetActive(false);
        mDetailObj = transform.FindChild("Detail").gameObject;
        m3DPos = new List<Tween3DPosition>();
        m3DPos.Add(mContent.GetComponent<Tween3DPosition>());
        m3DPos.Add(mContent.transform.FindChild("Text").GetComponent<Tween3DPosition>());
        mAlpha = mContent.transform.FindChild("Text").GetComponent <UITweenAlpha>();

        mLightEffectObj = transform.FindChild("EUI_00_04").gameObject;
        mLightEffectObj.SetActive(false);

        pd = RCPlayerData.Instance;
    }

    /// <summary>
    /// Must run before the show tweens finish, because DisplayAni reads both the callback and the
    /// scene id worked out here.
    /// </summary>
    public void SetAction(Action<bool> action = null)
    {
        mAction = action;

        OpenScene();

    }

    private int OpenScene()
    {
        mOpenSceneID = 0;
        // Scene 1 takes priority; the result is 0 when neither scene can unlock.
        if (pd.CanUnlockScene(1))
        {
            mOpenSceneID = 1;
        }
        else if (pd.CanUnlockScene(2))
        {
            mOpenSceneID = 2;
        }
        return mOpenSceneID;
    }

    protected override void OnShow()
    {
        base.OnShow();

        mDisPlayObj.SetActive(false);
        mLightEffectObj.SetActive(false);
        DisplaySceneUI();

        for (int i = 0, max = m3DPos.Count; i < max; ++i)
        {
            m3DPos[i].enabled = true;
            m3DPos[i].ResetToBeginning();
        }
        // FinishPos removes all finish handlers again, so handlers do not pile up across repeated
        // shows.
        m3DPos[0].AddOnFinished(FinishPos);
        mAlpha.enabled = true;
        mAlpha.ResetToBeginning();
    }

    private void FinishPos(UITweenerBase ui)
    {
        m3DPos[0].RemoveAllOnFinished();
        DisplayAni();
    }

    protected override void OnHide()
    {
        base.OnHide();

        mOpenSceneID = 0;
    }

    private void DisplaySceneUI()
    {

        mDetailObj.SetActive(true);
        mUIPos.gameObject.SetActive(true);

        // Describes the first scene not yet unlocked, with its target and current count; for a
        // target of 10 with 3 done, the red part reads 3/10. When both scenes are unlocked, the
        // lock and detail areas are hidden.
        if (!pd.GetUnlockScene(1))
        {
            mContent.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "ysfw")));
            UnLockSceneBase item = pd.GetUnLockSceneBase(1);
            mDetailText.SetText(string.Format("<color=yellow>累积进行{0}次游戏(</color><color=red>{1}/{0}</color><color=yellow>)</color>",ConfigDataT<RCUnlockSceneData>.dataMap[1].target,item.pCurCount));
            Common();
        }
        else if (!pd.GetUnlockScene(2))
        {
            mContent.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, "qcxz")));
            UnLockSceneBase item = pd.GetUnLockSceneBase(2);
            mDetailText.SetText(string.Format("<color=yellow>完成{0}个任务(</color><color=red>{1}/{0}</color><color=yellow>)</color>",ConfigDataT<RCUnlockSceneData>.dataMap[2].target,item.pCurCount));
            Common();
        }
        else
        {
            mUIPos.gameObject.SetActive(false);
            mDetailObj.SetActive(false);
        }
    }

    //Commmon
    private void Common()
    {
        // Rebuilds the award preview as one element for item 20005 with count 3, the same item and
        // amount RefreshUI grants.
        RemoveDynamicElements(true, 1);
        List<UIImageTextDot> awardList = new List<UIImageTextDot>();
        awardList.Add(AddElement<UIImageTextDot>(mOriginObj, "Award" + 0));
        awardList[0].Show();
        awardList[0].refresh("Image/RCat/RCGetPanel/",20005,"3",true ,this);

    }

    
    //Task  
    private void CommonPart()
    {

        CfgCollectorManager cm = CfgCollectorManager.Instance;
        RoadIDScene = cm.pRoadIDEditor;
        LevelScene = GetLevelListScene(cm.pLevelEditor["0"].Grammar);
        mTaskId = int.Parse(RoadIDScene[LevelScene[0]].Task);
        mTaskCount = int.Parse(RoadIDScene[LevelScene[0]].TaskCount);

        mDetailText.SetText(string.Format(ConfigDataT<RCTaskInfoData>.dataMap[mTaskId].content,mTaskCount));

        RemoveDynamicElements(true, 1);
        if (mTaskId == 0)
        {
            return;
        }
        int filtType = 0;
        foreach (KeyValuePair<int, int> item in ConfigDataT<RCTaskInfoData>.dataMap[mTaskId].filtTaskType)
        {
            if (item.Key == 300)
            {
                filtType = item.Value;
            }
        }

        Dictionary<int, int> itemDic = new Dictionary<int, int>();
        string info = ConfigDataT<RCTaskInfoData>.dataMap[mTaskId].getAward[filtType];
        itemDic.Add(int.Parse(info.Split(':')[0]), int.Parse(info.Split(':')[1]));
        List<UIImageTextDot> awardList = new List<UIImageTextDot>();
        int j = 0;
        foreach (KeyValuePair<int, int> item in itemDic)
        {
            awardList.Add(AddElement<UIImageTextDot>(mOriginObj, "Award" + j));
            awardList[j].Show();
            awardList[j].refresh("Image/RCat/RCGetPanel/",item.Key, item.Value.ToString(),true, this);
            ++j;
        }
    }

	

    private List<string> GetLevelListScene(string str)
    {
        return new List<string>(GameEditorData.GetGrammar(str));
    }
    private void DisplayAni()
    {
        if (mAction != null)
        {
            // The unlock is recorded before the animation plays.
            pd.SetUnlockScene(mOpenSceneID);
            mUIPos.enabled = true;
            mUnLockTimer = Timer.CreateTimer(1f, AniFinish, null);
        }
    }

    private void AniFinish(ParamTable pt)
    {

        // Setting the timer to null stops Update from ticking it; when the light effect's scale
        // tween finishes, LightFinish runs.
        mUIPos.enabled = false;
        mUnLockTimer.Destroy();
        mUnLockTimer = null;

        mLightEffectObj.SetActive(true);
        Tween3DScale item = mLightEffectObj.GetComponent<Tween3DScale>();
        item.enabled = true;
        item.ResetToBeginning();
        item.AddOnFinished(LightFinish);
        UITweenAlpha uItween = mLightEffectObj.GetComponent<UITweenAlpha>();
        uItween.enabled = true;
        uItween.ResetToBeginning();
    }

    private void LightFinish(UITweenerBase ui)
    {
        mLightEffectObj.SetActive(false);
        string str = "ysfw";
        // Scene 2 uses its own sprite; any other id uses scene 1's sprite.
        if (mOpenSceneID == 2)
        {
            str = "qcxz";
        }
        mDisplaySceneImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(PATH, str)));

        StartCoroutine(RefreshUI());
    }

    IEnumerator RefreshUI()
    {
        // Shows the unlocked scene image for 0.7 seconds, then redraws the details, which now
        // describe the next locked scene or are hidden.
        mDisPlayObj.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        mDisPlayObj.SetActive(false);
        DisplaySceneUI();
        yield return new WaitForSeconds(0.7f);
        
        Dictionary<int, int> itemDic = new Dictionary<int, int>();
        itemDic.Add(20005, 3);
        foreach (KeyValuePair<int, int> item in itemDic)
        {
            pd.AddAll(item.Key, item.Value);
        }
        // The grant is saved before the get panel opens.
        pd.Save();
        ShowRCGetPanel _dl = null;
        _dl = new ShowRCGetPanel();
        _dl.Init(itemDic, string.Empty, "hdjl", null, (flag) =>
        {
            // Checks again which scene can unlock; if scene 2 also qualifies after scene 1, the
            // chain runs again in the same visit.
            if (OpenScene() != 0)
            {
                DisplayAni();
            }
        });
    }

    void Update()
    {
        if (mUnLockTimer != null)
        {
            // Advanced here with TimeManager.deltaTime while the lock tween plays.
            mUnLockTimer.Update(TimeManager.deltaTime);
        }
    }
    protected override void OnButtonClick(GameObject go)
    {
		if (go == mBtnClose.gameObject)
		{
			// Hides first, then fires the callback once with true and clears it.
			Hide();
            if (mAction != null)
            {
                mAction(true);
                mAction = null;
            }
		}
    }
}
