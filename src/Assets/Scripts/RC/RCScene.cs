/*
 * Loads a house scene prefab for a role id and finds its "Struct", "Roof" and "Plant" anchors. It
 * fills each anchor with the piece named in the player's RoleHouseBase, fetched from
 * SceneResourceManager. Refresh swaps one part by recycling the current piece and attaching a new
 * one. ReleaseAll destroys the whole instance.
 */
using UnityEngine;

#region public enum
/// <summary>
/// Picks which anchor Refresh changes; None matches no case, so no anchor is cleared or filled.
/// </summary>
public enum EHousePart
{
    None,
    Struct,
    Roof,
    Plant
}
#endregion

public class UIScene
{
    #region private
    /// <summary>
    /// InitScene fills in "H_" plus the id: "1101" gives "Prefabs/GameScene/Scene/H_1101". The same
    /// format is passed to GetScene for the part pieces.
    /// </summary>
    private const string PATH = "Prefabs/GameScene/Scene/{0}";
    private GameObject mSceneObj;
    private Transform mTransform;
    private string mName;
    private Transform mStructTrans;
    private Transform mRoofTrans;
    private Transform mPlantTrans;
    #endregion
    #region property
    public GameObject pSceneObj
    {
        get { return mSceneObj; }
    }
    public Transform pTransform
    {
        get { return mTransform; }
        set { mTransform = value; }
    }
    #endregion
    /// <summary>
    /// Returns false when the prefab did not instantiate. InitHouse runs either way, and it parses
    /// the id with int.Parse, so a non-numeric id throws a FormatException.
    /// </summary>
    public bool InitScene(string id)
    {
        bool flag = false;
        mName = id;
        string res = string.Format(PATH, "H_"+mName);
        mSceneObj = Object.Instantiate(UnityEngine.Resources.Load(res)) as GameObject;
        if (mSceneObj != null)             
        {
            flag = true;
            mTransform = mSceneObj.transform;
            mStructTrans = mTransform.FindChild("Struct");
            mRoofTrans = mTransform.FindChild("Roof");
            mPlantTrans = mTransform.FindChild("Plant");
        }
        InitHouse();
        return flag;
    }

    private void InitHouse()
    {
        RCPlayerData pd = RCPlayerData.Instance;
        RoleHouseBase rb = pd.GetRoleHouseBase(int.Parse(mName));
        // Parts with an empty prefab name are left with an empty anchor.
        if (rb.pStructPrefabName != string.Empty)
        {
            CommonPart(rb.pStructPrefabName, mStructTrans);
        }
        if (rb.pRoofPrefabName != string.Empty)
        {
            CommonPart(rb.pRoofPrefabName, mRoofTrans);
        }
        if (rb.pPlantPrefabName != string.Empty)
        {
            CommonPart(rb.pPlantPrefabName, mPlantTrans);
        }
    }

    /// <summary>
    /// Attaches the piece to its anchor with identity local position, rotation and scale, so the
    /// anchor alone decides where the piece sits.
    /// </summary>
    private void CommonPart(string prefabName, Transform parentTrans)
    {
        GameObject go = SceneResourceManager.Instance.GetScene(prefabName, PATH);
        go.transform.parent = parentTrans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Does nothing when no scene is loaded or it is already active.
    /// </summary>
    public void Show()
    {
        if (mSceneObj == null)
        {
            return;
        }
        if(mSceneObj.activeSelf)
        {
            return;
        }
        mSceneObj.SetActive(true);
    }

    /// <summary>
    /// Does nothing when no scene is loaded or it is already inactive.
    /// </summary>
    public void Hide()
    {
        if (mSceneObj == null)
        {
            return;
        }
        if (mSceneObj.activeSelf == false)
        {
            return;
        }
        mSceneObj.SetActive(false);
    }

    public void Refresh(EHousePart hp, string name)
    {
        GameObject go = SceneResourceManager.Instance.GetScene(name, PATH);
        // When no piece is found for the name, the part is only cleared. For example,
        // Refresh(EHousePart.Roof, name) with an unknown name leaves the roof anchor empty.
        if (go == null)
        {
            switch (hp)
            {
                case EHousePart.Struct:
                    RemovePart(mStructTrans);
                    break;
                case EHousePart.Roof:
                    RemovePart(mRoofTrans);
                    break;
                case EHousePart.Plant:
                    RemovePart(mPlantTrans);
                    break;
            }
            return;
        }
        GameObject house = go;
        if (house != null)
        {
            switch (hp)
            {
                case EHousePart.Struct:
                    // The old piece is recycled before the new one is attached, so each anchor
                    // keeps at most one child.
                    RemovePart(mStructTrans);
                    house.transform.parent = mStructTrans;
                    break;
                case EHousePart.Roof:
                    RemovePart(mRoofTrans);
                    house.transform.parent = mRoofTrans;
                    break;
                case EHousePart.Plant:
                    RemovePart(mPlantTrans);
                    house.transform.parent = mPlantTrans;
                    break;
            }
            house.transform.localPosition = Vector3.zero;
            house.transform.localRotation = Quaternion.identity;
            house.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Recycles only the first child, which matches the rule of one piece per anchor.
    /// </summary>
    private void RemovePart(Transform parent)
    {
        if (parent.childCount > 0)
        {
            SceneResourceManager.Instance.Recycle(parent.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Destroys the instance with all attached pieces instead of recycling them; later calls find a
    /// null object and do nothing.
    /// </summary>
    public void ReleaseAll()
    {
        if (mSceneObj != null)
        {
            Object.Destroy(mSceneObj);
            mSceneObj = null;
            mTransform = null;
            mStructTrans = null;
            mRoofTrans = null;
            mPlantTrans = null;
        }
    }
}
