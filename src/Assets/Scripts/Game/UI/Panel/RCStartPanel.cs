/*
 * Runs the start panel. On show it sets the certification button, creates the main panel and its
 * scene, starts the camera loop, adds one to achievement 4 on a new login day, and after 0.7
 * seconds may open the official-account panel. Pressing start registers a camera callback, zooms
 * in and hides this panel. When that callback fires, the main panel is shown, pIsFirstEnter is
 * cleared and, once the guide is finished, a gift list with 212 is offered, followed by the extra
 * gift when its conditions hold.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RCStartPanel : UIBoxBase {
	private UIButton mBtnStart;
	private UIButton mBtnCer;

	/// <summary>
	/// Created in OnShow and shown by the camera callback after the start button is pressed.
	/// </summary>
	private RCMainPanel mMainPanel ;
    /// <summary>
    /// Set in OnShow; the start-button callback reads it, so OnShow must have run first.
    /// </summary>
    private RCPlayerData pd;
	protected override void OnCreate(){
		mBtnStart = GetElement<UIButton>("BtnStart");
		mBtnStart.OnBindEventClick(OnButtonClick);
		mBtnCer = GetElement<UIButton>("BtnCer");
		mBtnCer.OnBindEventClick(OnButtonClick);
	}


	protected override void OnButtonClick(GameObject go){ //开始按钮和认证按钮

		if(go == mBtnStart.gameObject){

            // Registered before PlayCameraZoomIn starts.
            UISceneCameraManager.Instance.SetAction((flag) =>
            {
			    if(mMainPanel != null){ //开始游戏播出界面按钮的动画
				    mMainPanel.Show();
                    
                    pd.pIsFirstEnter = false ; 

                    if (pd.pIsFinishGuide){
                        List<int> giftList = new List<int>();
                        giftList.Add(212);
                        UIManager.Instance.GiftClickList(giftList , (flag2) =>{
                            // The extra gift appears only when pExtraGift is 2 and ExtraGiftCtl
                            // returns 1.
                            if (pd.pExtraGift == 2 && SingletonNoMono<SystemCaller>.Instance.ExtraGiftCtl() == 1)
                            {
                                mMainPanel.ExtraGift();
                            }
                        }, 0);
                    }

                }
            });

            UISceneCameraManager.Instance.PlayCameraZoomIn(2.55f);
            Hide();

		}else if(go == mBtnCer.gameObject){ //认证
			SingletonNoMono<SystemCaller>.Instance.MMCertificationClick(); 
		}
	}

	protected override void OnShow(){
		base.OnShow();
		SingletonNoMono<SystemCaller>.Instance.ShowAndroidTip();

		mBtnCer.Hide();
		// The certification button is visible only when MMCertificationCtl returns 1.
		if(SingletonNoMono<SystemCaller>.Instance.MMCertificationCtl() == 1 ){
			mBtnCer.Show();
		}

        pd = RCPlayerData.Instance;

        if (pd.pIsFirstGame)
        {
            pd.pIsFirstGame = false;
        }


        //重新生成RCMainPage, 预设设置为SetActive(false)
        mMainPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCMainPanel>(null, null);
        if (mMainPanel != null)
        {
            mMainPanel.CreateMainScene();
        }

        UISceneCameraManager.Instance.PlayCameraLoopAni(1f);



        //if a newday phone turn to this,reset
        System.DateTime loginDate = System.DateTime.Parse(pd.pLoginDate);
        System.DateTime loginToday = System.DateTime.Now;
        // A new day is a later day-of-year or a later year than the stored login date. The
        // login-days achievement process rises by one, and only a rank increase, for example 1 to
        // 2, is added to the temp list.
        if (loginToday.DayOfYear > loginDate.DayOfYear || loginToday.Year > loginDate.Year) //new day
        {
            pd.pLoginDate = loginToday.ToString();
            AchieveBase logindaysAchieveBase = pd.GetAchieveBase(4);
            int currank = logindaysAchieveBase.GetCurRank();
            logindaysAchieveBase.pAchieveProcess++;
            pd.SetAchieveBase(logindaysAchieveBase);
            int currank2 = logindaysAchieveBase.GetCurRank();
            if (currank2 > currank)
            {
                MonoSingleton<ActivityOnlineCtl>.Instance.AddDataInTempList(logindaysAchieveBase.pAchieveType, currank2);
            }
            pd.Save();
        }

        StartCoroutine(DisplayOfficalPanel());
    }

    IEnumerator DisplayOfficalPanel()
    {
        SingletonNoMono<SystemCaller>.Instance.ShowAndroidTip();
        yield return new WaitForSeconds(0.7f);
        // Keeps only bit 0 of the control value, so 3 gives 1 and 2 gives 0.
        int temp = SingletonNoMono<SystemCaller>.Instance.OfficialAccount_Control() & 1;
        
        // The official-account panel opens only when that bit is set and WeChatGift is 0.
        if (temp == 1 && pd.WeChatGift == 0)
        {
            XCOfficialPanel officialPanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<XCOfficialPanel>(null, null);
            if (officialPanel != null)
            {
                officialPanel.Show();
            }
        }
    }

    private void Test(){
		FunctionTest ();
	}



	private void FunctionTest(){
	}
}
