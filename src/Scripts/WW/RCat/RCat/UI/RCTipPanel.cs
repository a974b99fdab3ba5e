/*
 * Modal tip dialog whose type and text come from SetStateData. OnShow picks the visible buttons by
 * type and pauses the game in the GameScreen level or during play; OnHide resumes it. Confirm and
 * Buy both end in OnConfirm, and each button calls its delegate, if set, before hiding the panel.
 */
using UnityEngine;

public class RCTipPanel : UIBoxBase
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate OnTipConfirm;
	public VoidDelegate OnTipCancel;

	private UIButton mBtnConfirm;
	private UIButton mBtnCancel;
    private UIButton mBtnBuy;
	private UIText mTipText;
    private EnumDataDef.TipType mTipType = EnumDataDef.TipType.ConfirmCancle;
    private UIBoxBase intentPanel;

	protected override void OnCreate()
	{
		mBtnCancel = GetElement<UIButton>("Content/Btns/BtnCancel");
		mBtnCancel.OnBindEventClick(OnCancel);

		mBtnConfirm = GetElement<UIButton>("Content/Btns/BtnConfirm");
		mBtnConfirm.OnBindEventClick(OnConfirm);

        mBtnBuy = GetElement<UIButton>("Content/Btns/BtnBuy");
        mBtnBuy.OnBindEventClick(OnConfirm);

		mTipText = GetElement<UIText>("Content/BG/Text");

	}

    public override void SetStateData(object data, UIBoxBase prePanel = null)
    {
        // Data that is null or not a TipData is ignored, keeping the previous type and text.
        TipData _td = data as TipData;
        if (_td == null)
        {
            return;
        }
        mTipType = _td.type;
        mTipText.SetText(_td.Content);

        intentPanel = _td.intentBox;
    }

	protected override void OnShow()
	{
		base.OnShow();

		RefreshUI();

        if (Application.loadedLevelName == "GameScreen" || ActivityOnlineCtl.Instance.pIsGame)
        {
            TimeManager.Instance.GamePause();
        }

	}

    protected override void OnHide()
    {
        base.OnHide();

          // Resumes on every hide, whether or not OnShow paused.
          TimeManager.Instance.GameResumeSpecial();

       
    }



	void RefreshUI()
	{
		switch(mTipType)
		{
		case EnumDataDef.TipType.ConfirmCancle:
			mBtnCancel.Show();
			mBtnConfirm.Show();
            mBtnBuy.Hide();
			break;
		case EnumDataDef.TipType.Confirm:
			mBtnConfirm.Show();
			mBtnCancel.Hide();
            mBtnBuy.Hide();
			break;
		case EnumDataDef.TipType.Cancle:
			mBtnConfirm.Hide();
			mBtnCancel.Show();
            mBtnBuy.Hide();
			break;
        case EnumDataDef.TipType.BuyCancel:
            mBtnConfirm.Hide();
            mBtnCancel.Show();
            mBtnBuy.Show();
            break;
        case EnumDataDef.TipType.Quit:
            // Quit reports a pause event on show; only OnCancel reports the matching resume, so
            // confirming sends none.
            SingletonNoMono<SystemCaller>.Instance.OnEvent("interrupt", "pause", "1");
			mBtnConfirm.Show();
			mBtnCancel.Show();
            mBtnBuy.Hide();
            break;
		default:
			mBtnCancel.Show();
			mBtnConfirm.Show();
            mBtnBuy.Hide();
			break;
		}
	}

	/// <summary>
	/// The Buy button also routes here, so a handler can tell the two apart only by the GameObject
	/// passed in.
	/// </summary>
	void OnConfirm(GameObject go)
	{
		if ( OnTipConfirm != null)
		{
			OnTipConfirm(go);
		}
		Hide();
	}

	void OnCancel(GameObject go)
	{
		switch(mTipType)
		{
		case EnumDataDef.TipType.Quit:
                SingletonNoMono<SystemCaller>.Instance.OnEvent("interrupt", "resume", "1");
			break;
		}

		if ( OnTipCancel != null)
		{
			OnTipCancel(go);
		}	
		Hide();
	}
}
