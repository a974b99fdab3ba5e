/*
 * Builds the four role houses and shadows under this object and keeps four parallel lists, where
 * index i belongs to ROLES[i]. Init must run before any other call. GetCurID then sets, through
 * MainSceneDef.GetRoleIndex, the index that the animation and house calls act on. Each Animator
 * and UISpecificAni is taken from the child named after the role inside its scene. Destroy
 * releases the scenes and the shadows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主界面场景中的角色: 每个角色一个房子(UIScene, 角色模型在其中)和影子; 动作和房子作用于当前角色
/// </summary>
public class CJRoleManage : MonoBehaviour
{
    /// <summary>
    /// Same order as MainSceneDef's ROLES, so the index GetCurID gets from there selects the
    /// matching entries here.
    /// </summary>
    private static readonly string[] ROLES = { "1101", "2101", "3101", "4101" };
    private List<UIScene> mModelList = new List<UIScene>();
    private List<RCMainShadow> mShadowList = new List<RCMainShadow>();
    private List<Animator> mAnimatorList = new List<Animator>();
    private List<UISpecificAni> mSpecificAniList = new List<UISpecificAni>();
    private int mCurIndex;

    public List<UIScene> pModelList
    {
        get { return mModelList; }
    }

    public void Init()
    {
        for (int i = 0; i < ROLES.Length; i++)
        {
            UIScene scene = new UIScene();
            scene.InitScene(ROLES[i]);
            scene.pTransform.SetParent(transform, false);
            // If the scene has no child named after the role, role is null and the GetComponent
            // call throws.
            Transform role = scene.pTransform.FindChild(ROLES[i]);
            mAnimatorList.Add(role.GetComponent<Animator>());
            mSpecificAniList.Add(role.GetComponent<UISpecificAni>());
            mModelList.Add(scene);

            RCMainShadow shadow = new RCMainShadow();
            // Each shadow receives its role id and its slot i.
            shadow.InitShadow(ROLES[i], i);
            mShadowList.Add(shadow);
        }
    }

    public void ShowAllModel()
    {
        foreach (UIScene scene in mModelList)
        {
            scene.Show();
        }
    }

    // 设置当前角色
    public void GetCurID(string roleId)
    {
        // An id missing from MainSceneDef maps to index 0, the first role. A non-numeric string
        // throws.
        mCurIndex = SingletonNoMono<MainSceneDef>.Instance.GetRoleIndex(int.Parse(roleId));
    }

    public void PlayerAniHappy()
    {
        // Each animation call plays a fixed state name on the current role's Animator only.
        mAnimatorList[mCurIndex].Play("Happy");
    }

    public void PlayerAniNormal()
    {
        mAnimatorList[mCurIndex].Play("Normal1");
    }

    public void PlayerAniBored()
    {
        mAnimatorList[mCurIndex].Play("Boring1");
    }

    public void PlayerAniDirty()
    {
        mAnimatorList[mCurIndex].Play("Dirty1");
    }

    public void PlayerAniHungry()
    {
        mAnimatorList[mCurIndex].Play("Hunger1");
    }

    // 待机动画的语音事件只对该角色生效
    public void PlayCurRoleAudio(int index)
    {
        // index is a list position, not a role id; a value out of range turns audio off for every
        // role.
        for (int i = 0; i < mSpecificAniList.Count; i++)
        {
            mSpecificAniList[i].pIsCanAudio = i == index;
        }
    }

    public void StopAllRoleAudio()
    {
        foreach (UISpecificAni ani in mSpecificAniList)
        {
            ani.pIsCanAudio = false;
        }
        // Stopping the idle audio goes through entry 0 alone, so Init must have filled the list.
        mSpecificAniList[0].StopAllIdleAudio();
    }

    public void RefreshHouse(EHousePart housePart, string name)
    {
        mModelList[mCurIndex].Refresh(housePart, name);
    }

    public void Destroy()
    {
        foreach (UIScene scene in mModelList)
        {
            scene.ReleaseAll();
        }
        foreach (RCMainShadow shadow in mShadowList)
        {
            shadow.Release();
        }
    }
}
