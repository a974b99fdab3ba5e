/*
 * Drives a role model rendered into a UI raw image for the SLG screen. It builds the idle model,
 * an effect holder and prop anchor nodes, then plays mood and care animations with matching
 * effects, voice lines and props. InitIdle must run first, because every other entry point returns
 * early while mIdleUnit is null. Each animation call first clears running coroutines, visible
 * effects and spawned props through HideSLGAllEfect, then starts fresh timed coroutines to hide
 * them again. Mood animations reschedule themselves every nine seconds while the model stays
 * shown, and Release returns pooled objects and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class SLGRoleManager : MonoBehaviour
{
	/// <summary>
	/// Format path passed to SceneResourceManager.GetScene, filled with each effect resource name
	/// from the role's effect config.
	/// </summary>
	private const string EFFECTPATH = "Prefabs/Effects/{0}";
	/// <summary>
	/// Child names looked up under mEffectTrans, role name first and state second, so state
	/// "Happy1" gives "Escence_03_{role}_Happy1(Clone)".
	/// </summary>
	private const string EFFECTNAME = "Escence_03_{0}_{1}(Clone)";
	private Vector3 mIdlePos = new Vector3 (0f, -0.99f, 0f);
	private Vector3 mIdleRota = new Vector3 (-10f, 0f, 0f);
	/// <summary>
	/// Default prop lifetime for care animations; plus 3.5 it also gives the 9-second repeat
	/// interval of the mood animations.
	/// </summary>
	private const float mHideModelTime = 5.5f;
	/// <summary>
	/// Seconds an effect stays active before its delayed hide coroutine turns it off.
	/// </summary>
	private const float mHideEffectTime = 6f;

	private RenderIdleUnit mIdleUnit;
	private Animator mAnimator;
	private string mRoleName;
	private Transform mEffectTrans;
	private Transform mSLGPropTrans;
	private Transform mSLGBathTrans;
	private Transform mSLGFeedTrans;
	private Transform mSLGPlayTrans;
	private GameObject mSLGBG;
	private GameObject m1101BoneEffect;
	/// <summary>
	/// True between ShowIdle and HideIdle; the mood animations do nothing while it is false.
	/// </summary>
	private bool mActive = false;

	private void OnDestroy ()
	{
		Release ();
	}

	public void Release ()
	{
		// The bone effect goes first because it was moved off mEffectTrans onto a model bone, so
		// RecycleEffect, which only walks mEffectTrans, would not reach it.
		ResetBoneEffect ();
		RecycleEffect ();
		if (mIdleUnit != null) {
			mIdleUnit.ReleaseSourse ();
			mIdleUnit = null;
		}
		mAnimator = null;
		mEffectTrans = null;

		Destroy (gameObject);
		
	}

	private void ResetBoneEffect ()
	{
		if (m1101BoneEffect != null) {
			SceneResourceManager.Instance.Recycle (m1101BoneEffect);
			m1101BoneEffect = null;
		}
	}

	/// <summary>
	/// Destroying the SLGProp root also removes its three anchor children, so only their references
	/// need clearing.
	/// </summary>
	private void ResetPropTrans ()
	{
		if (mSLGPropTrans != null) {
			Destroy (mSLGPropTrans.gameObject);
		}
		mSLGPropTrans = null;
		mSLGBathTrans = null;
		mSLGFeedTrans = null;
		mSLGPlayTrans = null;
	}

	/// <summary>
	/// Builds the render unit for rawImg from the player's in-game model and leaves it hidden; the
	/// effects are not created until ActiveIdle.
	/// </summary>
	public void InitIdle (UIRawImage rawImg)
	{
		ResetBoneEffect ();
		ResetPropTrans ();
		mIdleUnit = new RenderIdleUnit (rawImg);
		mIdleUnit.ClearIdles (-0.5f);
		mIdleUnit.pRenderTexObj.pCameraOrthographicSize = 2.7f;
		string modelstr = RCPlayerData.Instance.pInGameModelName.ToString ();
		
		// Model 1101 loads a variant whose name has SEHCharacterManager.s_ModelName appended.
		modelstr = modelstr == "1101" ? modelstr + SEHCharacterManager.s_ModelName : modelstr;
		
		mAnimator = mIdleUnit.AddIdle (modelstr, mIdlePos);
		mIdleUnit.pIdleTrans.localEulerAngles = mIdleRota;
		// mRoleName comes from the render unit, not from modelstr, and must parse as an int for
		// the config lookups, since int.Parse throws otherwise.
		mRoleName = mIdleUnit.GetIdleName ();
		CreateSLGPropNode ();
		
		HideIdle ();
	}

	public void ActiveIdle (string roleName)
	{
		if (mIdleUnit == null) {
			return;
		}
		// 先显示: 换上的模型在隐藏时取不到它的Animator
		ShowIdle ();
		// The check happens before the 1101 suffix is added; on a change, effects, props and the
		// bone effect tied to the old model are torn down and the new model is loaded.
		if (mRoleName != roleName) {
			RecycleEffect ();
			if (mEffectTrans != null) {
				Destroy (mEffectTrans.gameObject);
				mEffectTrans = null;
			}
			ResetPropTrans ();
			ResetBoneEffect ();
			mIdleUnit.ClearIdles (-0.5f);
			roleName = roleName == "1101" ? roleName + SEHCharacterManager.s_ModelName : roleName;
			mAnimator = mIdleUnit.AddIdle (roleName, mIdlePos);
			mIdleUnit.pIdleTrans.localEulerAngles = mIdleRota;
			mRoleName = mIdleUnit.GetIdleName ();

			CreateSLGPropNode ();
		}
	
		// Effects are built lazily on first activation, or again after a role change has cleared
		// mEffectTrans.
		if (mEffectTrans == null) {
			CreateSelfEffects ();
		}
	}

	private void RecycleEffect ()
	{
		if (mSLGBG != null) {
			SceneResourceManager.Instance.Recycle (mSLGBG);
			mSLGBG = null;
		}
		if (mEffectTrans == null) {
			return;
		}
		// The child count is captured before the loop and each pass recycles the current first
		// child rather than child i.
		for (int i = 0,max = mEffectTrans.childCount; i < max; i++) {
			Transform child = mEffectTrans.GetChild (0);
			SceneResourceManager.Instance.Recycle (child.gameObject);
		}
	}

	private void CreateSelfEffects ()
	{
		if (mIdleUnit == null) {
			return;
		}
		if (mSLGBG == null) {
			// The background is loaded once and kept until RecycleEffect, parented beside the
			// model rather than under it.
			mSLGBG = SceneResourceManager.Instance.GetScene ("SLGBG", "Prefabs/GameScene/{0}");
			if (mSLGBG != null) {
				mSLGBG.transform.parent = mIdleUnit.pIdleTrans.parent;
				mSLGBG.transform.localPosition = new Vector3 (0, 0.5f, 6f);
				mSLGBG.transform.localRotation = Quaternion.identity;
				mSLGBG.transform.localScale = new Vector3 (3.089871f, mHideModelTime, 2.999826f);
			}
		}

		// Order matters: SpecialBoneEffect searches mEffectTrans for a clone that
		// CommondNodeEffect creates.
		CommondNodeEffect ();
		SpecialBoneEffect ();
	}

	private void CommondNodeEffect ()
	{
		if (mEffectTrans == null) {
			GameObject go = new GameObject ("Effect");
			go.transform.parent = mIdleUnit.pIdleTrans.parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			mEffectTrans = go.transform;
		}
		if (mEffectTrans != null) {
			// The effect list comes from RCSLGEffectData keyed by the numeric role id, and a
			// missing key throws; every loaded effect starts inactive and is switched on by
			// PlayEffect.
			RCSLGEffectData rCSLGEffectData = ConfigDataT<RCSLGEffectData>.dataMap [int.Parse (mRoleName)];
			System.Collections.Generic.List<string> effects = rCSLGEffectData.effect;
			foreach (string res in effects) {
				GameObject eff = SceneResourceManager.Instance.GetScene (res, EFFECTPATH);
				if (eff != null) {
					eff.transform.SetParent (mEffectTrans);
					eff.transform.localPosition = Vector3.zero;
					eff.transform.localRotation = Quaternion.identity;
					eff.transform.localScale = Vector3.one;
					eff.SetActive (false);
				}
			}
		}
	}

	private void SpecialBoneEffect ()
	{
		switch (mRoleName) {
		case "1101":
			// For role 1101 the happy bone effect is moved off the shared effect node onto this
			// bone under the model's first child, so it follows the animation.
			Transform v = mIdleUnit.pIdleTrans.GetChild (0).FindChild ("Bip001/Bip001 Pelvis/Bone001/Bone002/Bone003/Bone004/Bone005");
			if (v != null && mEffectTrans != null) {
				Transform bone = mEffectTrans.FindChild ("Escence_03_1101_Happy1_Bone005(Clone)");
				m1101BoneEffect = bone != null ? bone.gameObject : null;
				if (m1101BoneEffect != null) {
					m1101BoneEffect.transform.SetParent (v);
					m1101BoneEffect.transform.localPosition = Vector3.zero;
					m1101BoneEffect.transform.localRotation = Quaternion.identity;
					m1101BoneEffect.transform.localScale = Vector3.one;
					m1101BoneEffect.SetActive (false);
				}
			}
			break;
		}
	}

	private void CreateSLGPropNode ()
	{
		if (mIdleUnit == null) {
			return;
		}
		// Built once per model; ResetPropTrans clears it on a role change so a new one is made.
		if (mSLGPropTrans == null) {
			GameObject go = new GameObject ("SLGProp");
			go.transform.SetParent (mIdleUnit.pIdleTrans.parent);
			go.transform.localPosition = mIdlePos;
			go.transform.localEulerAngles = mIdleRota;
			go.transform.localScale = Vector3.one;
			mSLGPropTrans = go.transform;

			CreateSLGPropChildNode ();
		}
	}

	private void CreateSLGPropChildNode ()
	{
		if (mSLGPropTrans == null) {
			return;
		}

		// The role index selects the play, feed and bath anchor positions, so all three
		// MainSceneDef arrays need an entry at that index.
		int index = SingletonNoMono<MainSceneDef>.Instance.GetRoleIndex (int.Parse (mRoleName));

		GameObject go = new GameObject ("SLGPlay");
		go.transform.SetParent (mSLGPropTrans);
		go.transform.localPosition = SingletonNoMono<MainSceneDef>.Instance.pPlayPropPos [index];
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		mSLGPlayTrans = go.transform;

		go = new GameObject ("SLGFeed");
		go.transform.SetParent (mSLGPropTrans);
		go.transform.localPosition = SingletonNoMono<MainSceneDef>.Instance.pFeedPropPos [index];
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		mSLGFeedTrans = go.transform;

		go = new GameObject ("SLGBath");
		go.transform.SetParent (mSLGPropTrans);
		go.transform.localPosition = SingletonNoMono<MainSceneDef>.Instance.pBathPropPos [index];
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		mSLGBathTrans = go.transform;
	}

	public void HideIdle ()
	{
		if (mIdleUnit == null) {
			return;
		}
		mActive = false;
		mIdleUnit.ShowHideRenderIdle (false);
		
	}

	public void ShowIdle ()
	{
		if (mIdleUnit == null) {
			return;
		}
		mActive = true;
		mIdleUnit.ShowHideRenderIdle (true);
	}

	/// <summary>
	/// 轮询 一段时间之后调用
	/// </summary>
	/// <param name="action">Action.</param>
	private IEnumerator LoopAni (System.Action<bool> action, float startTime)
	{
		yield return new WaitForSeconds (startTime);
		if (null != action) {
			action (true);
			action = null;
		}
	}

	public void PlayerAnimHappy ()
	{
		if (mAnimator == null) {
			return;
		}
		if (!mActive) {
			return;
		}
		// CommonCrossFade stops all coroutines, including the pending repeat, so each call leaves
		// exactly one repeat scheduled.
		CommonCrossFade ("Happy");

		PlayRoleSLGAudio (true);

		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Happy1"), mHideEffectTime);
		
		// 角色身上的特效
		PlayBoneEffect (m1101BoneEffect, mHideEffectTime);

		float t = SingletonNoMono<MainSceneDef>.Instance.GetHappyTime (int.Parse (mRoleName));
		// Repeats after 5.5 + 3.5 = 9 seconds while the effects hide after 6; the cycle ends once
		// mActive is false, since the re-entered call then returns early.
		StartCoroutine (LoopAni ((action) => {
			PlayerAnimHappy ();
		}, mHideModelTime + 3.5f));


	}

	public void PlayerAnimNormal ()
	{
		if (mAnimator == null) {
			return;
		}

		// Only switches the state: no audio, effect or repeat, and it runs even while the model is
		// hidden.
		CommonCrossFade ("Normal1");
	}

	public void PlayerAnimBored ()
	{
		if (mAnimator == null) {
			return;
		}
		if (!mActive) {
			return;
		}

		CommonCrossFade ("Boring1");
		
		PlayRoleSLGAudio (false);
		
		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Boring1"), mHideEffectTime);
		
		float t = SingletonNoMono<MainSceneDef>.Instance.GetBoredTime (int.Parse (mRoleName));
		StartCoroutine (LoopAni ((action) => {
			PlayerAnimBored ();
		}, mHideModelTime + 3.5f));
	}

	public void PlayerAnimDirty ()
	{
		if (mAnimator == null) {
			return;
		}
		if (!mActive) {
			return;
		}
		
		CommonCrossFade ("Dirty1");
		
		PlayRoleSLGAudio (false);
		
		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Dirty1"), mHideEffectTime);
		
		float t = SingletonNoMono<MainSceneDef>.Instance.GetDirtyTime (int.Parse (mRoleName));
		StartCoroutine (LoopAni ((action) => {
			PlayerAnimDirty ();
		}, mHideModelTime + 3.5f));
	}

	public void PlayerAnimHungry ()
	{
		if (mAnimator == null) {
			return;
		}
		if (!mActive) {
			return;
		}
		
		CommonCrossFade ("Hunger1");
		
		PlayRoleSLGAudio (false);
		
		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Hunger1"), mHideEffectTime);
		
		float t = SingletonNoMono<MainSceneDef>.Instance.GetHungryTime (int.Parse (mRoleName));
		StartCoroutine (LoopAni ((action) => {
			PlayerAnimHungry ();
		}, mHideModelTime + 3.5f));


	}
	/// <summary>
	/// 一些公共的操作
	/// </summary>
	/// <param name="aniName">名称</param>
	private void CommonPart (string aniName)
	{
		HideSLGAllEfect ();
		string triggerStr = aniName + "Trigger";
		mAnimator.SetTrigger (triggerStr);
	}

	private void CommonCrossFade (string stateName)
	{
		HideSLGAllEfect ();
		// A zero-second fixed transition jumps straight to the state; HideSLGAllEfect runs first
		// so leftovers from the previous animation are cleared.
		mAnimator.CrossFadeInFixedTime (stateName, 0f);
	}

	// 洗澡
	public void PlayerAnimShower (float time = mHideModelTime)
	{
		if (mAnimator == null) {
			return;
		}

		CommonCrossFade ("Shower");

		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Bathe"), mHideEffectTime);
		
		if (mSLGBathTrans == null) {
			return;
		}
		int roleID = int.Parse (mRoleName);
		StartCoroutine (CommonInitProp (mSLGBathTrans, ConfigDataT<RCSLGPropData>.dataMap [roleID].showerTub, time));
	}

	// 玩耍
	public void PlayerAnimPlay (float time = mHideModelTime)
	{
		if (mAnimator == null) {
			return;
		}

		CommonCrossFade ("Play");
		
		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Play"), mHideEffectTime);
		
		if (mSLGPlayTrans == null) {
			return;
		}
		int roleID = int.Parse (mRoleName);
		StartCoroutine (CommonInitProp (mSLGPlayTrans, ConfigDataT<RCSLGPropData>.dataMap [roleID].playProp, time));
	}

	// 喂食
	public void PlayerAnimFeed (float time = mHideModelTime)
	{
		if (mAnimator == null) {
			return;
		}
		CommonCrossFade ("Feed");

		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Eat"), mHideEffectTime);
		
		if (mSLGFeedTrans == null) {
			return;
		}
		int roleID = int.Parse (mRoleName);
		StartCoroutine (CommonInitProp (mSLGFeedTrans, ConfigDataT<RCSLGPropData>.dataMap [roleID].foodProp, time));
	}

	// 变身
	public void PlayerAnimTransition ()
	{
		if (mAnimator == null) {
			return;
		}
		CommonCrossFade ("Transition");
		PlayEffect (string.Format (EFFECTNAME, mRoleName, "Transition"), mHideEffectTime);
	}

	/// <summary>
	/// The prop is loaded from the Develop prefab folder, turned 180 degrees about Y under its
	/// anchor, and recycled after hideTime.
	/// </summary>
	private IEnumerator CommonInitProp (Transform parentNode, string propName, float hideTime)
	{
		GameObject go = SceneResourceManager.Instance.GetScene (propName, "Prefabs/GameScene/Develop/{0}");
		if (go != null) {
			go.transform.SetParent (parentNode);
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
			go.transform.localScale = Vector3.one;
		}
		yield return new WaitForSeconds (hideTime);
		
		if (go != null) {
			SceneResourceManager.Instance.Recycle (go);
		}
	}

	private void PlayEffect (string name, float hideTime = 6f)
	{
		if (mEffectTrans == null) {
			return;
		}
		// Finds the effect by its exact clone name; a name this role's config lacks is skipped,
		// but the hide is still scheduled.
		Transform go = mEffectTrans.FindChild (name);
		if (go != null) {
			go.gameObject.SetActive (true);
		}
		HideEffect (name, hideTime);
	}

	private void HideEffect (string name, float hideTime)
	{
		StartCoroutine (DealyHideEffect (name, hideTime));
	}

	private IEnumerator DealyHideEffect (string name, float time)
	{
		yield return new WaitForSeconds (time);
		Transform go = mEffectTrans.FindChild (name);
		if (go != null) {
			go.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows go, then hides it after hideTime; a null go, as for roles without a bone effect, does
	/// nothing.
	/// </summary>
	public void PlayBoneEffect (GameObject go, float hideTime = 6f)
	{
		if (go == null) {
			return;
		}
		go.SetActive (true);
		StartCoroutine (DealyHideBoneEffect (go, hideTime));
	}

	private IEnumerator DealyHideBoneEffect (GameObject go, float hideTime)
	{
		yield return new WaitForSeconds (hideTime);
		go.SetActive (false);
	}

	public void HideSLGAllEfect ()
	{
		if (mIdleUnit == null) {
			return;
		}
		// Stops every pending hide, repeat and prop coroutine, then hides the effects at once and
		// pools the props, so nothing from the previous animation lingers.
		StopAllCoroutines ();
		HideNodeEffect ();
		HideBoneEffect ();
		RecycleProp ();
	}

	private void HideNodeEffect ()
	{
		if (mEffectTrans == null) {
			return;
		}
		for (int i = 0, max = mEffectTrans.childCount; i < max; i++) {
			Transform child = mEffectTrans.GetChild (i);
			child.gameObject.SetActive (false);
		}
	}

	private void HideBoneEffect ()
	{
		if (m1101BoneEffect != null) {
			m1101BoneEffect.SetActive (false);
		}
	}

	// 停掉协程后, 回收还挂着的道具
	private void RecycleProp ()
	{
		if (mSLGPropTrans == null) {
			return;
		}
		// For each anchor (play, feed, bath), recycles as many first children as it held at the
		// start.
		for (int i = 0, max = mSLGPropTrans.childCount; i < max; i++) {
			Transform node = mSLGPropTrans.GetChild (i);
			for (int j = 0, count = node.childCount; j < count; j++) {
				SceneResourceManager.Instance.Recycle (node.GetChild (0).gameObject);
			}
		}
	}

	/// <summary>
	/// 播放角色特性有SLG对话语音
	/// </summary>
	private void PlayRoleSLGAudio (bool isGoodMood = true)
	{
		string res = string.Empty;
		int roleID = int.Parse (mRoleName);
		if (isGoodMood) {
			// The counter cycle 1, 2, 3 picks voice 1, 2, 2 and then wraps to 1; starting at 0
			// picks voice 1 and moves to 1.
			if (MonoSingleton<ActivityOnlineCtl>.Instance.pInSLGPanelCount < 2) {
				res = ConfigDataT<RCRoleInfoData>.dataMap [roleID].goodAudio1;
			} else {
				res = ConfigDataT<RCRoleInfoData>.dataMap [roleID].goodAudio2;
			}
		} else {
			if (MonoSingleton<ActivityOnlineCtl>.Instance.pInSLGPanelCount < 2) {
				res = ConfigDataT<RCRoleInfoData>.dataMap [roleID].badAudio1;
			} else {
				res = ConfigDataT<RCRoleInfoData>.dataMap [roleID].badAudio2;
			}
		}
		
		SEHAudioManager.Instance.PlayAudio (res, false, true, AudioType.Sound);
		
		if (MonoSingleton<ActivityOnlineCtl>.Instance.pInSLGPanelCount >= 3) {
			MonoSingleton<ActivityOnlineCtl>.Instance.pInSLGPanelCount = 1;
		} else {
			MonoSingleton<ActivityOnlineCtl>.Instance.pInSLGPanelCount ++;
		}
	}
}
