/*
 * Shows a daily sign-in panel whose day slots are bound, in config order, to the RCSignData
 * entries. Each show refreshes every slot and uses IsCanSign to show either the sign button or the
 * close button; IsCanSign also restarts the count at zero once it has reached 7. Signing stores
 * the current time, increments pSignCount, animates that day's slot and, after 0.4 seconds, grants
 * the config rewards for the new count and opens a reward panel whose callback hides this panel.
 * Hiding invokes the SetAction callback once with false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;


public class RCSignPanel : UIBoxBase {
	private UIButton mBtnSign;
	private UIButton mBtnClose;
	private Action<bool> mAction;
	/// <summary>
	/// Slot i is the i-th child under Content/Props and is bound to the i-th config key.
	/// </summary>
	private List<SignDay> mSignDayList = new List<SignDay>();

	protected override void OnCreate(){
		mBtnSign = GetElement<UIButton>("BtnSign");
		mBtnSign.OnBindEventClick(OnButtonClick);

		mBtnClose = GetElement<UIButton>("BtnClose");
		mBtnClose.OnBindEventClick(OnButtonClick);

		InitProp();
	}

	/// <summary>初始化签到天数</summary>
	private void InitProp(){	
		// Content/Props needs at least as many children as there are config entries, otherwise
		// GetChild fails for the missing index.
		mSignDayList =new List<SignDay>();

		Transform trans = transform.FindChild("Content/Props");

		SignDay day = null ;
		for(int i = 0, length = ConfigDataT<RCSignData>.dataMap.Count; i < length ; i++){
			GameObject game = trans.GetChild(i).gameObject;
			day = game.AddComponent<SignDay>();
			mSignDayList.Add(day);
		}

		int index = 0 ; 
		// Keys are bound in dictionary enumeration order; signing uses slot pSignCount − 1 and
		// config key pSignCount, so keys are expected to run 1, 2, 3 … in that order.
		foreach(var tab in ConfigDataT<RCSignData>.dataMap.Keys){
			if(index < mSignDayList.Count){
				mSignDayList[index].SetParam(tab);
				index ++ ;
			}
		}
	}

	public void SetAction(Action<bool> action){
		mAction = action ;
	}

	protected override void OnShow(){
		base.OnShow ();
		RefreshUI();

		// IsCanSign may reset pSignCount, so it runs after RefreshUI and decides which of the two
		// buttons is visible.
		if(!IsCanSign()){
			mBtnSign.Hide();
			mBtnClose.Show();
		}else{
			mBtnSign.Show();
			mBtnClose.Hide();
		}
	}

	protected override void OnHide(){
		base.OnHide();
		if(mAction != null){
			mAction(false);
			mAction = null ;
		}
	}
	/// <summary>刷新界面</summary>
	private void RefreshUI(){
		foreach(SignDay day in mSignDayList){
			day.RefreshUI();
			day.Show();
		}
	}

	protected override void OnButtonClick(GameObject go){
		if(go == mBtnClose.gameObject){
			Hide();
		}else if(go == mBtnSign.gameObject){
			// Checked again because pPreSignDate is set below; a second press on the same day
			// returns here.
			if(!IsCanSign()){
				return ;
			}

			RCPlayerData pd = RCPlayerData.Instance;
			pd.pPreSignDate = System.DateTime .Now .ToString();
			pd.pSignCount ++ ; //签到天数+1
			StartCoroutine(Dealy(pd));
            // pSignCount − 1 is the slot just signed: a count of 3 animates index 2, the third
            // slot.
            mSignDayList[pd.pSignCount -1].RefreshUI(true);
            mBtnSign.Hide();
		}
	}

	/// <summary>引导期间用来解决Content大小为零的问题 刷新大小的问题</summary>
	/// <returns>The dealy.</returns>
	/// <param name="pd">Pd.</param>
	IEnumerator Dealy(RCPlayerData pd){
		yield return new WaitForSeconds(0.4f);
		// The new count is the config key, so the third sign grants the items of key 3.
		Dictionary<int ,int> itemDic = ConfigDataT<RCSignData>.dataMap[pd.pSignCount].getItem ;

		List<int> listCB = new List<int>();
		
		foreach(KeyValuePair<int ,int> item in itemDic){
			pd.AddAll(item.Key , item.Value);
			listCB.Add(item.Key);
		}

		SingletonNoMono<RCUILogic>.Instance.SetPlayerData(pd);
        //前期没有第二套道具了,判断一下
        if(pd.IsPropInfo(pd.FirstKey(itemDic))){
            ShowRCGetPanel panel = new ShowRCGetPanel();
            panel.Init(itemDic , string.Empty ,"hdjl" , null , (flag)=>{
                DisplayGift();
            });
        }else{
            RCGetRolePanel panel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGetRolePanel>(null, null);
            if(listCB.Count != 0) {
                panel.setparam(0,listCB, null, (flag)=>{
                    DisplayGift();
                });
                if(panel != null){
                    panel.Show();
                }
            }
        }

	}

    private void DisplayGift(){
		Hide (); //客户的需求说签到过后不需要
    }

	/// <summary>检测是否到签到时间 是否已经签到过了</summary>
	private bool CheckSignDate(){
		bool isNull = false ; //false表示没过一天
		System.DateTime dateTime = System.DateTime.Parse(RCPlayerData.Instance.pPreSignDate);
		if(System.DateTime.Now.Year > dateTime.Year){ //隔了年
			isNull = true ;
		}else if(System.DateTime.Now.DayOfYear > dateTime.DayOfYear){
			isNull = true ;
		}
		return isNull ;
	}

	/// <summary>在Gs_Game下判断是否能签到和重置签到信息</summary>
	public bool IsCanSign()
    {
        bool isNull = CheckSignDate(); //每天的的第一个小时签到时刷新
		if(isNull){
			ResetSign();
		}
		return isNull;
	}

	private void ResetSign(){
		RCPlayerData pd = RCPlayerData.Instance;
		// At a count of 7 or more the cycle restarts at 0, is saved, and every slot is redrawn so
		// its mark clears.
		if(pd.pSignCount >= 7){ //超过最大可签天数则重头签到
			pd.pSignCount = 0;
			pd.Save();
			for(int i = 0 ; i < mSignDayList.Count ; i++){
				mSignDayList[i].RefreshUI();
			}
		}
	}

	/// <summary>一天的数据绑定</summary>
	private class SignDay : UIElement{
		private const string SIGNPATH = "Image/RCat/RCSignPanel/{0}";
		private UIImage mBG;
		private UIImage mHadImg ;
		private UIImage mDayImg;
		private UIText mNumTxt ;
		private int mDayId ;
		/// <summary>设置传入的天数</summary>
		/// <param name="day">Day.</param>
		public void SetParam(int day){
			mBG = GetElement<UIImage>(string.Empty); //背景
			mNumTxt = GetElement<UIText>("Num");
			mHadImg = GetElement<UIImage>("Had");
			mDayImg = GetElement<UIImage>("Day/Image");
			mDayId = day ;
			RefreshUI();
		}

		/// <summary>刷新签到界面</summary>
		public void RefreshUI(bool isPlayAni = false){
			// An empty propNum hides the number text.
			string num = ConfigDataT<RCSignData>.dataMap[mDayId].propNum;
			
			if(num != string.Empty){
				mNumTxt.Show();
				mNumTxt.SetText(num);
			}else{
				mNumTxt.Hide();
			}
			
			mBG.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(SIGNPATH , ConfigDataT<RCSignData>.dataMap[mDayId].artId)));
			//显示一天的素材
			if(RCPlayerData.Instance.pSignCount >= mDayId){
				UGUI.UITweenScale tweener = mHadImg.GetComponent<UGUI.UITweenScale>();
				tweener.enabled = false ;

				mHadImg.Show();
				
				// Only the slot just signed plays the tween; the others show the mark directly at
				// full scale.
				if(isPlayAni){
					tweener.enabled = true ;
					tweener.ResetToBeginning();
				}else{
					mHadImg.transform.localScale = Vector3.one ;
				}
			}else{
				mHadImg.Hide();
			}
			mDayImg.SetSprit(ObjectLoader.GetSpriteBySpriteHolder(string.Format(SIGNPATH , ConfigDataT<RCSignData>.dataMap[mDayId].dayName)));
		}
	}
}
