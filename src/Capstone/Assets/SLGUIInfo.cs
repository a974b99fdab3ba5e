/*
 * Shows the current model's SLG mood. On each show it reads the player's role id and that role's
 * mood, picks a happy, normal or bad statue sprite, and sets the text to the role name followed by
 * the mood's line from RCSLGInfoData. The back button forwards to OnCloseBtn.
 */
using UnityEngine;

public class SLGUIInfo : UIElement
{
	public delegate void VoidDelegate ();
	/// <summary>
	/// Set by the owner; clicks are ignored while it is null.
	/// </summary>
	public VoidDelegate OnCloseBtn;

	private const string PATH = "Image/RCat/RCSLGPanel/{0}";

	private UIButton mBtnClose;
	private UIImage mStatue;
	private UIText mText;

	protected override void OnCreate ()
	{
		mBtnClose = GetElement<UIButton> ("BtnBack");
		mBtnClose.OnBindEventClick (ButtonClick);

		mStatue = GetElement<UIImage> ("Statue");
		mText = GetElement<UIText> ("TopBG/Text");
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		RCPlayerData playerData = RCPlayerData.Instance;

		int roleID = playerData.pInGameModelName;

		SLGBase cSLGBase = playerData.GetSLGBase (roleID);
		if (cSLGBase.pMood == ESLGMood.Happy) {
			mStatue.SetSprit (ObjectLoader.GetSpriteBySpriteHolder (string.Format (PATH, "Happy")));
			// roleID must be a key in RCSLGInfoData, or the lookup throws.
			mText.SetText (ConfigDataT<RCSLGInfoData>.dataMap [roleID].name + ConfigDataT<RCSLGInfoData>.dataMap [roleID].happyContent);
		} else if (cSLGBase.pMood == ESLGMood.Normal) {
			mStatue.SetSprit (ObjectLoader.GetSpriteBySpriteHolder (string.Format (PATH, "Normal")));
			mText.SetText (ConfigDataT<RCSLGInfoData>.dataMap [roleID].name + ConfigDataT<RCSLGInfoData>.dataMap [roleID].normalContent);
		} else {
			mStatue.SetSprit (ObjectLoader.GetSpriteBySpriteHolder (string.Format (PATH, "Bad")));
			if (cSLGBase.pMood == ESLGMood.Bored) {
				mText.SetText (ConfigDataT<RCSLGInfoData>.dataMap [roleID].name + ConfigDataT<RCSLGInfoData>.dataMap [roleID].boredContent);
			} else if (cSLGBase.pMood == ESLGMood.Dirty) {
				mText.SetText (ConfigDataT<RCSLGInfoData>.dataMap [roleID].name + ConfigDataT<RCSLGInfoData>.dataMap [roleID].dirtyContent);
			} else if (cSLGBase.pMood == ESLGMood.Hungry) {
				mText.SetText (ConfigDataT<RCSLGInfoData>.dataMap [roleID].name + ConfigDataT<RCSLGInfoData>.dataMap [roleID].hungryContent);
			}
		}
	}

	private void ButtonClick (GameObject go)
	{
		if (go == mBtnClose.gameObject && OnCloseBtn != null) {
			OnCloseBtn ();
		}
	}

}
