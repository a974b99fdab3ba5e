/*
 * Sets up and drives one runner character. Init finds the animated model child, its skinned meshes
 * and the named trigger children, loads config data by the object's numeric name, records the
 * CharacterController shape and hands itself to an SEHCharacterLogic. Start, Update and
 * FixedUpdate are then forwarded to that logic. InitCharacterLogic and SetIsAIPlayer must be
 * called before Init, since Init uses both. Other methods resize, toggle or create trigger
 * colliders for rolling and super sprint, hide the model, fade its shaders and relay positioning,
 * sound and guide calls to the logic.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Copy of the CharacterController's center, radius and height taken in Init, so RollResetColData
/// can put the controller back to them.
/// </summary>
public class SEHCharacterControllerData
{
    public Vector3 Center;
    public float Radius;
    public float Height;
}


public class SEHCharacter : MonoBehaviour
{
    private SEHCharacterLogic mCharacterLogic;
    private GameObject mModelObj;
    private GameObject mShadowObj;
    private CharacterController mController;
    private Animator mAnimator;
    private SEHCharacterAnimator mCharacterAnim;
    private SEHCharacterAloneData mCharacterAloneData;
    private SEHCharacterData mCharacterData;
    private SEHCharacterControllerData mCharacterControllerData;
    private Transform mCamarePoint;
    /// <summary>
    /// Read by Init and by the trigger toggles, and set only through SetIsAIPlayer, which has to
    /// run before Init for the AI setup branch to apply.
    /// </summary>
    private bool m_bIsAIPlayer;
    private List<SkinnedMeshRenderer> m_lstSkinnedMeshRenderer;
    private GameObject m_LSideTriggerObj;
    private GameObject m_RSideTriggerObj;
    private GameObject m_FrontTriggerObj;
    private GameObject m_StrikeAITriggerObj;
    private GameObject m_WaterTriggerObj;
    private GameObject m_PropTriggerObj;

    private BoxCollider m_FrontBoxCol;
    private BoxCollider m_LSideCol;
    private BoxCollider m_RSideCol;

    private GameObject m_SuperSprintTriggerObj;

    /// <summary>
    /// True while ActiveModel(false) has hidden the model; FixedUpdate then calls only the logic's
    /// Translate instead of its full FixedUpdate.
    /// </summary>
    private bool m_bIsNotUpdate;



    /// <summary>
    /// Only stored and exposed through pInSpaceDis; this class never reads it itself.
    /// </summary>
    private float mInSpaceDis;

    private float mChangeDistanceOffset;

    private bool mIsDisplay;



    public SEHCharacterLogic pCharacterLogic { get { return this.mCharacterLogic; } }

    public GameObject pModelObj { get { return this.mModelObj; } }

    public GameObject pShadowObj { get { return this.mShadowObj; } }

    public CharacterController pController { get { return this.mController; } }

    public Animator pAnimator { get { return this.mAnimator; } }

    public SEHCharacterAnimator pCharacterAnim { get { return this.mCharacterAnim; } }

    public SEHCharacterAloneData pCharacterAloneData { get { return this.mCharacterAloneData; } }

    public SEHCharacterData pCharacterData { get { return this.mCharacterData; } }

    public Transform pCamarePoint { get { return this.mCamarePoint; } }

    public bool pIsAiPlayer { get { return m_bIsAIPlayer; } }

    public float pInSpaceDis
    {
        get{ return this.mInSpaceDis; }
        set { this.mInSpaceDis = value; }
    }

    public float pChangeDistanceOffset
    {
        get { return this.mChangeDistanceOffset; }
        set { this.mChangeDistanceOffset = value; }
    }

    /// <summary>
    /// Scans direct children and keeps the last one that carries an Animator as the model, so a
    /// later such child replaces an earlier one. Only direct children of that model are checked for
    /// SkinnedMeshRenderer, and these are the renderers SetShaderAlpha later fades.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {
            Animator anim = gameObject.transform.GetChild(i).GetComponent<Animator>();
            if (anim != null)
            {
                mModelObj = gameObject.transform.GetChild(i).gameObject;
                mAnimator = anim;
            }
        }

        m_lstSkinnedMeshRenderer = new List<SkinnedMeshRenderer>();
        for (int j = 0; j < mModelObj.transform.childCount; ++j)
        {
            SkinnedMeshRenderer skinMesh = mModelObj.transform.GetChild(j).GetComponent<SkinnedMeshRenderer>();
            if (skinMesh != null)
            {
                m_lstSkinnedMeshRenderer.Add(skinMesh);
            }
        }

        // The prefab must have children with these exact names, since each Find result is
        // dereferenced at once.
        mCamarePoint = transform.Find("CamarePoint");

        m_LSideTriggerObj = transform.Find("LeftSideTrigger").gameObject;
        m_RSideTriggerObj = transform.Find("RightSideTrigger").gameObject;
        m_FrontTriggerObj = transform.Find("FrontTrigger").gameObject;
        m_StrikeAITriggerObj = transform.Find("StrikeAITrigger").gameObject;
        m_PropTriggerObj = transform.Find("PropTrigger").gameObject;

        m_FrontBoxCol = m_FrontTriggerObj.GetComponent<BoxCollider>();
        m_LSideCol = m_LSideTriggerObj.GetComponent<BoxCollider>();
        m_RSideCol = m_RSideTriggerObj.GetComponent<BoxCollider>();

        m_WaterTriggerObj = transform.Find("WaterTrigger").gameObject;

        // The object's name must be a config id. The one name built from 1101 plus
        // SEHCharacterManager.s_ModelName maps to entry 1101, and any other name is parsed as an
        // integer key; for example, a name of 1203 reads dataMap[1203].
        if (this.gameObject.name == ("1101" + SEHCharacterManager.s_ModelName))
            mCharacterData = ConfigDataT<SEHCharacterData>.dataMap[1101];
        else
            mCharacterData = ConfigDataT<SEHCharacterData>.dataMap[int.Parse(this.gameObject.name)];

        mController = gameObject.GetComponent<CharacterController>();

        mCharacterAloneData = gameObject.GetComponent<SEHCharacterAloneData>();

        // Snapshot taken before any resizing, so RollResetColData has the prefab's own controller
        // shape to return to.
        mCharacterControllerData = new SEHCharacterControllerData();
        mCharacterControllerData.Center = mController.center;
        mCharacterControllerData.Height = mController.height;
        mCharacterControllerData.Radius = mController.radius;

        mCharacterAnim = new SEHCharacterAnimator();
        mCharacterAnim.SetData(mAnimator);

        m_bIsNotUpdate = false;

        // Puts the front and side triggers into their standing layout; RollResetColData makes the
        // same two calls to restore it after a roll.
        FrontBoxData();
        SideBoxData();

        // AI players keep only the water and prop-free setup: their triggers are switched off and
        // the root, model, water trigger and first skinned mesh child move to the AIPlayer layer.
        // The single-trigger toggles below then leave AI players untouched.
        if (m_bIsAIPlayer)
        {
            m_PropTriggerObj.SetActive(false);
            m_FrontTriggerObj.SetActive(false);
            m_LSideTriggerObj.SetActive(false);
            m_RSideTriggerObj.SetActive(false);
            m_StrikeAITriggerObj.SetActive(false);

            gameObject.layer = (int)ELayers.AIPlayer;
            mModelObj.layer = (int)ELayers.AIPlayer;
            m_WaterTriggerObj.layer = (int)ELayers.AIPlayer;
            mModelObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.layer = (int)ELayers.AIPlayer;
        }
        else
        {

        }

        // The logic gets its back-reference before its own Init, so it can reach this character
        // while initialising.
        mCharacterLogic.SetCharacter(this);
        mCharacterLogic.Init();

    }

    void Start()
    {
        mCharacterLogic.Start();
    }

    public void InitCharacterLogic(SEHCharacterLogic _script)
    {
        this.mCharacterLogic = _script;
    }

    public void SetShadowObj(GameObject _obj)
    {
        this.mShadowObj = _obj;
    }
    void FixedUpdate()
    {
        if (m_bIsNotUpdate)
        {
            mCharacterLogic.Translate();
        }
        else
        {
            mCharacterLogic.FixedUpdate();
        }
    }

    void Update()
    {
        mCharacterLogic.Update();

    }



    /// <summary>
    /// Hiding the model also switches FixedUpdate to the reduced Translate path; showing it again
    /// restores the full logic update.
    /// </summary>
    public void ActiveModel(bool _active)
    {
        mModelObj.SetActive(_active);
        m_bIsNotUpdate = !_active;
    }

    /// <summary>
    /// Sets _Alpha on each renderer gathered in Init. Renderer.material gives each renderer its own
    /// material instance, so the change does not reach other objects that share the asset.
    /// </summary>
    public void SetShaderAlpha(float _Alpha)
    {
        foreach (var item in m_lstSkinnedMeshRenderer)
        {
            item.material.SetFloat("_Alpha", _Alpha);
        }
    }

    /// <summary>
    /// The single-trigger toggles do nothing for AI players, whose triggers Init already switched
    /// off.
    /// </summary>
    public void ActiveSideLeftTrigger(bool _b)
    {
        if (!m_bIsAIPlayer)
        {
            m_LSideTriggerObj.SetActive(_b);
        }
    }

    public void ActiveSideRightTrigger(bool _b)
    {
        if (!m_bIsAIPlayer)
        {
            m_RSideTriggerObj.SetActive(_b);
        }
    }

    public void ActiveStrikeAITrigger(bool _b)
    {
        if (!m_bIsAIPlayer)
        {
            m_StrikeAITriggerObj.SetActive(_b);
        }
    }

    public void ActiveFrontTrigger(bool _b)
    {
        if (!m_bIsAIPlayer)
        {
            m_FrontTriggerObj.SetActive(_b);
        }
    }

    /// <summary>
    /// Switches the strike, water, front and both side triggers together; the prop trigger is not
    /// included. AI players are skipped, so their water trigger stays as Init left it.
    /// </summary>
    public void AllTriggerActive(bool _b)
    {
        if (!m_bIsAIPlayer)
        {
            m_StrikeAITriggerObj.SetActive(_b);
            m_WaterTriggerObj.SetActive(_b);
            m_FrontTriggerObj.SetActive(_b);
            m_LSideTriggerObj.SetActive(_b);
            m_RSideTriggerObj.SetActive(_b);
        }
    }


    /// <summary>
    /// Flattens the front and side boxes into slabs 0.1 high for rolling. With the front object at
    /// local y 0.9 from FrontBoxData, a center of -0.6 puts the box at y 0.3, covering 0.25 to
    /// 0.35. The side objects sit at 1.05, so their boxes end up at 0.45. Only the colliders'
    /// center and size change here; the object positions stay.
    /// </summary>
    public void RollSetColData()
    {

        m_FrontBoxCol.center = new Vector3(0, -0.6f, 0);
        m_FrontBoxCol.size = new Vector3(0.65f, 0.1f, 0.1f);

        m_LSideCol.center = new Vector3(0, -0.6f, 0);
        m_LSideCol.size = new Vector3(0.3f, 0.1f, 1.0f);

        m_RSideCol.center = new Vector3(0, -0.6f, 0);
        m_RSideCol.size = new Vector3(0.3f, 0.1f, 1.0f);

    }

    /// <summary>
    /// Returns the controller to the values recorded in Init and rebuilds the standing trigger
    /// layout.
    /// </summary>
    public void RollResetColData()
    {
        this.mController.height = mCharacterControllerData.Height;
        this.mController.radius = mCharacterControllerData.Radius;
        this.mController.center = mCharacterControllerData.Center;

        FrontBoxData();
        SideBoxData();

    }

    /// <summary>
    /// Creates the super sprint trigger on first use and reuses it afterwards. It is a child on the
    /// Player layer at local (0, 3.7, 0.4), with a FrontTrigger component and a 0.65 x 1.2 x 0.5
    /// trigger box. Each later call just reactivates it.
    /// </summary>
    public void SuperSprintSetColData()
    {
        if (m_SuperSprintTriggerObj == null)
        {
            m_SuperSprintTriggerObj = new GameObject("SuperSprintTrigger");
            m_SuperSprintTriggerObj.layer = (int)ELayers.Player;
            m_SuperSprintTriggerObj.transform.parent = this.transform;
            m_SuperSprintTriggerObj.transform.localPosition = new Vector3(0, 3.7f, 0.4f);
            m_SuperSprintTriggerObj.AddComponent<FrontTrigger>();
            BoxCollider boxcol = m_SuperSprintTriggerObj.AddComponent<BoxCollider>();
            boxcol.isTrigger = true;
            boxcol.center = Vector3.zero;
            boxcol.size = new Vector3(0.65f, 1.2f, 0.5f);
        }
        m_SuperSprintTriggerObj.SetActive(true);
    }

    /// <summary>
    /// Must follow at least one SuperSprintSetColData call, since the trigger object is only
    /// created there.
    /// </summary>
    public void SuperSprintResetColData()
    {
        m_SuperSprintTriggerObj.SetActive(false);
    }

    public void SetIsAIPlayer(bool _b)
    {
        m_bIsAIPlayer = _b;
    }

    /// <summary>
    /// Standing front trigger: the object at local (0, 0.9, 0.4) plus a collider center of 0.17
    /// puts the box middle at height 1.07. Its height of 1.55 then spans about 0.295 to 1.845 above
    /// the root.
    /// </summary>
    void FrontBoxData()
    {
        m_FrontBoxCol.transform.localPosition = new Vector3(0f, 0.9f, 0.4f);
        m_FrontBoxCol.center = new Vector3(0, 0.17f, 0f);
        m_FrontBoxCol.size = new Vector3(0.6f, 1.55f, 0.5f);
    }

    /// <summary>
    /// The standing side triggers mirror each other at x -0.6 and 0.6, centered at height 1.05 with
    /// a height of 1.3, so they cover 0.4 to 1.7. These lines also put back the collider center and
    /// size that RollSetColData changes.
    /// </summary>
    void SideBoxData()
    {
        m_LSideTriggerObj.transform.localPosition = new Vector3(-0.6f, 1.05f, 0f);
        m_LSideCol.center = new Vector3(0, 0f, 0f);
        m_LSideCol.size = new Vector3(0.3f, 1.3f, 1f);

        m_RSideTriggerObj.transform.localPosition = new Vector3(0.6f, 1.05f, 0f);
        m_RSideCol.center = new Vector3(0, 0f, 0f);
        m_RSideCol.size = new Vector3(0.3f, 1.3f, 1f);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the component can still remove itself from
    /// the manager's AI list afterwards.
    /// </summary>
    public void DestoryObject()
    {
        Object.Destroy(this.gameObject);
        SEHCharacterManager.Instance.pLstAIPlayer.Remove(this);
    }

    /// <summary>
    /// Lifts the target by 0.02 on y; for example, (3, 5, 10) becomes (3, 5.02, 10). The logic's
    /// magma road change runs unless the caller passes false.
    /// </summary>
    public void ChangeModelPos(Vector3 _pos, bool _isMagmaRoad = true)
    {
        this.transform.position = new Vector3(_pos.x, _pos.y + 0.02f, _pos.z);
        if (_isMagmaRoad == true)
        {
            pCharacterLogic.ChangeMagmaRoad();
        }
    }

    /// <summary>
    /// Plays the clip named in StartRunAuido from this prefab's SEHCharacterAloneData.
    /// </summary>
    public void GameBeginPlayerSound()
    {
        SEHAudioManager.Instance.PlayAudio(mCharacterAloneData.StartRunAuido, false, true);
    }

    public void SetGuideUseObject()
    {
        mCharacterLogic.IsReturnClick(true);
    }

    public void ResetGuideUseObject()
    {
        mCharacterLogic.IsReturnClick(false);
    }

    void OnGUI()
    {
    }
}
