/*
 * Coordinates which of three section logics (common, space and award/subway) drives the level, and
 * holds the route data those logics read. SceneSectionManager is brought up through its numbered
 * InitStep methods, which forward staged loading to CfgCollectorManager, SkyBoxLogic and
 * CommonSectionLogic, and InitStep7 ends in the Common state. Update does nothing until
 * SetActionStart(true) has been called and a player exists. After that, each frame it hands the
 * player's position and skill to the space, award or common logic, chosen by two flags, while the
 * prop, clearing and distance calls are routed by mSectionState instead. Entering space or award
 * mode saves the player's position, lifts player and camera to TheGlobalVariable.SpaceHeight and
 * swaps the music, and the return methods undo this. SectionData is a lazily created singleton
 * that holds the route list (LevelScene) and the editor tables taken from CfgCollectorManager, and
 * it resolves them into per-road values by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SceneSectionManager : MonoBehaviour
{
    /// <summary>
    /// Passed unchanged to the active section logic every frame. It starts at Vector3.zero and
    /// nothing in this class reassigns it.
    /// </summary>
    Vector3 CameraPosition = Vector3.zero;

    /// <summary>
    /// 金币数量
    /// </summary>
    int mPickCoin;
    /// <summary>
    /// Like the other pick and hit counters below, it is reset to 0 by InitStep1 and otherwise
    /// changes only through its property setter.
    /// </summary>
    public int pPickCoin { get { return mPickCoin; } set { mPickCoin = value; } }

    int mPickMagent;
    public int pPickMagent { get { return mPickMagent; } set { mPickMagent = value; } }
    /// <summary>
    /// 被撞的障碍数目
    /// </summary>
    int mSideImpact;
    public int pSideImpact { get { return mSideImpact; } set { mSideImpact = value; } }
    /// <summary>
    /// 跳板数目
    /// </summary>
    int mTrampoline;
    public int pTrampoline { get { return mTrampoline; } set { mTrampoline = value; } }
    /// <summary>
    /// 道具加速数目
    /// </summary>
    int mSprint;
    public int pSprint { get { return mSprint; } set { mSprint = value; } }

    /// <summary>
    /// 角色状态
    /// </summary>
    int RoleState;
    /// <summary>
    /// 角色位置
    /// </summary>
    Vector3 RolePosition;
    /// <summary>
    /// Player position copied from the latest RolePosition sample when entering space or award
    /// mode. RealWorldSectionSpace and Real_Role use it to put the player back on the common road.
    /// </summary>
    Vector3 CommonRolePosition;

    /// <summary>
    /// Selects the completion rule in RandomPropFunc: 3 needs bits 0, 1 and 2, and any other value
    /// needs bit 0 alone.
    /// </summary>
    public int RandomPropMax = 1;
    /// <summary>
    /// Checked before AwardSectionFlag in Update, so if both were set the space logic would be the
    /// one updated.
    /// </summary>
    bool SpaceSectionFlag = false;
    bool AwardSectionFlag = false;

    /// <summary>
    /// Gate for Update: it is false until SetActionStart(true), and Release sets it back to false.
    /// </summary>
    bool ActionStart = false;
    public void SetActionStart(bool flag)
    {
        ActionStart = flag;
    }
    /// <summary>
    /// Assigned in InitStep1, so Instance returns null until that first call.
    /// </summary>
    static SceneSectionManager mInstance = null;
    public static SceneSectionManager Instance
    {
        get { return mInstance; }
    }
    /// <summary>
    /// Changed only through SetSectionStateFunc. It decides the target of ChangeRoadPropData,
    /// ClearAroundProps, TriggerProp and AddProp.
    /// </summary>
    SectionState mSectionState;
    /// <summary>
    /// Bitmask of random-prop types seen so far in the current round, built by RandomPropFunc.
    /// </summary>
    public int RandomPropGroup;
    /// <summary>
    /// Set true by RandomPropFunc when a round completes, and cleared by InitStep1 and
    /// Prepare_Role.
    /// </summary>
    public bool RandomPropFlag;
    public SectionState pSectionState { get { return mSectionState; } }

    /// <summary>
    /// Must run first: it registers the singleton and zeroes every counter, both mode flags and the
    /// random-prop state, then starts the first light map stage and clears task info.
    /// </summary>
    public void InitStep1()
    {
        mInstance = this;
        mPickCoin = 0;
        mSideImpact = 0;
        mTrampoline = 0;
        mSprint = 0;
        mPickMagent = 0;
        SpaceSectionFlag = false;
        AwardSectionFlag = false;
        RandomPropGroup = 0;
        RandomPropFlag = false;
        CfgCollectorManager.Instance.InitLightMapData();
        TaskCalManager.Instance.CleanTaskInfo();
    }
    /// <summary>
    /// Each InitStep1_x forwards one numbered light map stage and keeps no state of its own, so the
    /// stages can be spread over separate calls.
    /// </summary>
    public void InitStep1_1()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep1();
    }

    public void InitStep1_2()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep2();
    }
    public void InitStep1_3()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep3();
    }
    public void InitStep1_4()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep4();
    }

    public void InitStep1_5()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep5();
    }

    public void InitStep1_6()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep6();
    }

    public void InitStep1_7()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep7();
    }

    public void InitStep1_8()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep8();
    }

    public void InitStep1_9()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep9();
    }

    public void InitStep1_10()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep10();
    }
    public void InitStep1_11()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep11();
    }
    public void InitStep1_12()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep12();
    }
    public void InitStep1_13()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep13();
    }
    public void InitStep1_14()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep14();
    }
    public void InitStep1_15()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep15();
    }
    public void InitStep1_16()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep16();
    }
    public void InitStep1_17()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep17();
    }
    public void InitStep1_18()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep18();
    }
    /// <summary>
    /// Runs stage 19 together with its 19_1 sub-stage.
    /// </summary>
    public void InitStep1_19()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep19();
        CfgCollectorManager.Instance.InitLightMapDataStep19_1();
    }

    public void InitStep1_20()
    {
        CfgCollectorManager.Instance.InitLightMapDataStep20();
    }

    /// <summary>
    /// Sky setup is split in two: preparation here, then InitStep2_1 applies it.
    /// </summary>
    public void InitStep2()
    {
        SkyBoxLogic.Instance.SkyPrepareInit();
    }
    public void InitStep2_1()
    {
        SkyBoxLogic.Instance.SetSkyInit();
    }
    /// <summary>
    /// Starts the common section logic with argument 0. InitStep4 through InitStep7 continue its
    /// staged setup.
    /// </summary>
    public void InitStep3()
    {
        CommonSectionLogic.Instance.InitStep1(0);
    }

    public void InitStep4()
    {
        CommonSectionLogic.Instance.InitStep2();
    }

    public void InitStep4_1()
    {
        CommonSectionLogic.Instance.InitStep2_1();
    }
    public void InitStep4_2()
    {
        CommonSectionLogic.Instance.InitStep2_2();
    }
    public void InitStep4_3()
    {
        CommonSectionLogic.Instance.InitStep2_3();
    }
    public void InitStep4_4()
    {
        CommonSectionLogic.Instance.InitStep2_4();
    }
    public void InitStep4_5()
    {
        CommonSectionLogic.Instance.InitStep2_5();
    }
    public void InitStep4_6()
    {
        CommonSectionLogic.Instance.InitStep2_6();
    }
    public void InitStep4_7()
    {
        CommonSectionLogic.Instance.InitStep2_7();
    }
    public void InitStep4_8()
    {
        CommonSectionLogic.Instance.InitStep2_8();
    }
    public void InitStep4_9()
    {
        CommonSectionLogic.Instance.InitStep2_9();
    }
    public void InitStep4_10()
    {
        CommonSectionLogic.Instance.InitStep2_10();
    }
    public void InitStep4_11()
    {
        CommonSectionLogic.Instance.InitStep2_11();
    }
    public void InitStep4_12()
    {
        CommonSectionLogic.Instance.InitStep2_12();
    }
    public void InitStep4_13()
    {
        CommonSectionLogic.Instance.InitStep2_13();
    }
    public void InitStep4_14()
    {
        CommonSectionLogic.Instance.InitStep2_14();
    }
    public void InitStep5()
    {
        CommonSectionLogic.Instance.InitStep3();
    }
    public void InitStep6()
    {
        CommonSectionLogic.Instance.InitStep4();
    }
    /// <summary>
    /// Final stage: it finishes common logic setup and enters the Common state, which also sets
    /// SectionData's style.
    /// </summary>
    public void InitStep7()
    {
        CommonSectionLogic.Instance.InitStep5();

        SetSectionStateFunc(SectionState.Common);
    }

    /// <summary>
    /// Per-frame driver. It returns early while ActionStart is false or no player exists, so
    /// section logic never sees a null player.
    /// </summary>
    void Update()
    {
        if(!ActionStart)
        {
            return;
        }

        if (SEHCharacterManager.Instance.pPlayer == null)
        {
            return;
        }
        
        // Sampled every frame; ChangeSectionSpace and Prepare_Role copy the latest sample into
        // CommonRolePosition.
        RolePosition = SEHCharacterManager.Instance.pPlayer.transform.position;
        RoleState = SEHCharacterManager.Instance.pPlayer.pCharacterLogic.GetSkill();

        // Dispatch here uses the two flags, not mSectionState; the enter and return methods change
        // both together so they stay in step.
        if (SpaceSectionFlag)
        {
            SpaceSectionLogic.Instance.SectionLogicUpdate(RolePosition,RoleState,CameraPosition);
        }
        else if(AwardSectionFlag)
        {
            SubwaySectionLogic.Instance.SectionLogicUpdate(RolePosition, RoleState, CameraPosition);
        }
        else
        {
            CommonSectionLogic.Instance.SectionLogicUpdate(RolePosition, RoleState, CameraPosition);
        }
    }

    /// <summary>
    /// Stops Update and clears all three section logics. Counters and mode flags are left as they
    /// are until InitStep1 resets them.
    /// </summary>
    public void Release()
    {
        ActionStart = false;
        CommonSectionLogic.Instance.ClearSectionLogic();
        SpaceSectionLogic.Instance.ClearSectionLogic();
        SubwaySectionLogic.Instance.ClearSectionLogic();
    }

    /// <summary>
    /// Forwards the z shift to the logic for the current state; a state matching no case does
    /// nothing.
    /// </summary>
    public void ChangeRoadPropData(float minusZ)
    {
        switch (mSectionState)
        {
            case SectionState.Common:
                CommonSectionLogic.Instance.ChangeRPDistance(minusZ);
                break;
            case SectionState.Space:
                SpaceSectionLogic.Instance.ChangeRPDistance(minusZ);
                break;
            case SectionState.Award:
                SubwaySectionLogic.Instance.ChangeRPDistance(minusZ);
                break;
        }
    }


    public void ClearAroundProps(Vector3 pos, float x)
    {
        switch (mSectionState)
        {
            case SectionState.Common:
                CommonSectionLogic.Instance.ClearRoleRoundProps(pos, x);
                break;
            case SectionState.Space:
                SpaceSectionLogic.Instance.ClearRoleRoundProps(pos, x);
                break;
            case SectionState.Award:
                SubwaySectionLogic.Instance.ClearRoleRoundProps(pos, x);
                break;
        }
    }


    /// <summary>
    /// Static, so it is computed once, when the type is initialized, from
    /// TheGlobalVariable.SpaceHeight.
    /// </summary>
    static Vector3 SpaceRolePosition = new Vector3(0, TheGlobalVariable.SpaceHeight, 0);
    /// <summary>
    /// Enters space mode: flag and state first, then space logic init with mode 1, then position
    /// saving, music, player placement, sky height and camera height.
    /// </summary>
    public void ChangeSectionSpace(int baseData)
    {        
        SpaceSectionFlag = true;

        SetSectionStateFunc(SectionState.Space);

        SpaceSectionLogic.Instance.Init(1,baseData);

        // Saved before ChangeModelPos moves the player, so the return trip can restore the
        // common-road position.
        CommonRolePosition = this.RolePosition;

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("Background_dilao", true, false, AudioType.BgMusic);

        SEHCharacterManager.Instance.SetPlayInfoInSpace();

        SEHCharacterManager.Instance.pPlayer.ChangeModelPos(SpaceRolePosition,true);

        SkyBoxLogic.Instance.SetSkyHeight(TheGlobalVariable.SpaceHeight);

        SEHCameraManage.Instance.SetCameraHeight(TheGlobalVariable.SpaceHeight);
    }

    /// <summary>
    /// Initializes the award logic with mode 2. Prepare_Role switches into award state but does not
    /// initialize that logic itself, so this call has to come first.
    /// </summary>
    public void Prepare_Section(int baseData)
    {
        SubwaySectionLogic.Instance.Init(2, baseData);
    }

    public void Prepare_Role()
    {
        AwardSectionFlag = true;

        SetSectionStateFunc(SectionState.Award);

        CommonRolePosition = this.RolePosition;

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("Background_dilao", true, false, AudioType.BgMusic);
              
        SEHCharacterManager.Instance.SetPlayInfoInSpace();

        // Same space position as ChangeSectionSpace but with false as the second argument. Unlike
        // ChangeSectionSpace, the sky height is left unchanged here.
        SEHCharacterManager.Instance.pPlayer.ChangeModelPos(SpaceRolePosition, false);

        SEHCameraManage.Instance.SetCameraHeight(TheGlobalVariable.SpaceHeight);

        RandomPropFlag = false;

        TaskCalManager.Instance.SetTaskHide();
    }

    /// <summary>
    /// Reverses ChangeSectionSpace: state back to Common, space logic cleared, common logic
    /// re-initialized with (0, 0), and music, player, sky and camera returned to height 0.
    /// </summary>
    public void RealWorldSectionSpace()
    {
        SetSectionStateFunc(SectionState.Common);
        SpaceSectionLogic.Instance.ClearSectionLogic();
        CommonSectionLogic.Instance.Init(0,0);

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);

        SEHCharacterManager.Instance.SetPlayInfoOutSpace();
        SEHCharacterManager.Instance.pPlayer.ChangeModelPos(this.CommonRolePosition, true);

        SkyBoxLogic.Instance.SetSkyHeight(0);
        
        SEHCameraManage.Instance.SetCameraHeight(0);

        SpaceSectionFlag = false;
    }

    public void Real_Role()
    {
        SetSectionStateFunc(SectionState.Common);
        SubwaySectionLogic.Instance.ClearSectionLogic();
        CommonSectionLogic.Instance.Init(0, 0);

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("background1", true, false, AudioType.BgMusic);

        SEHCharacterManager.Instance.SetPlayInfoOutSpace();
        // The player is placed 15 units further along z than the saved position; for example, a
        // saved (1, 0, 200) becomes (1, 0, 215).
        SEHCharacterManager.Instance.pPlayer.ChangeModelPos(this.CommonRolePosition +new Vector3(0,0,15) , false);

        SkyBoxLogic.Instance.SetSkyHeight(0);

        SEHCameraManage.Instance.SetCameraHeight(0);

        AwardSectionFlag = false;

        SEHCameraManage.Instance.ShowAwardSpaceSpeedLine(false);

        TaskCalManager.Instance.SetTaskRestore();
    }

    /// <summary>
    /// Single place where the state changes. It keeps SectionData's style equal to
    /// (int)mSectionState, which UpSectionPlayerData compares with its level constants.
    /// </summary>
    void SetSectionStateFunc(SectionState state)
    {
        mSectionState = state;
        SectionData.Instance.SetSectionStyle((int)mSectionState);
    }
    public void TriggerProp(Vector3 pos, string key)
    {
        switch (mSectionState)
        {
            case SectionState.Common:
                CommonSectionLogic.Instance.CreateProps(pos, key);
                break;
            case SectionState.Space:
                SpaceSectionLogic.Instance.CreateProps(pos, key);
                break;
            case SectionState.Award:
                SubwaySectionLogic.Instance.CreateProps(pos, key);
                break;
        }
    }

    /// <summary>
    /// Returns null when mSectionState matches none of the three cases.
    /// </summary>
    public Transform AddProp(string name, string path, Vector3 pos)
    {
        switch (mSectionState)
        {
            case SectionState.Common:
                return CommonSectionLogic.Instance.AddProp(name, path, pos);
            case SectionState.Space:
                return SpaceSectionLogic.Instance.AddProp(name, path, pos);
            case SectionState.Award:
                return SubwaySectionLogic.Instance.AddProp(name, path, pos);
        }
        return null;
    }

    public void SetSky(int style)
    {
        SkyBoxLogic.Instance.SetSky(style);
    }

    public void SetSkySpecail()
    {
        SkyBoxLogic.Instance.SetSkySpecail();
    }

    public void SetSkyRestore()
    {
        SkyBoxLogic.Instance.SetSkyRestore();
    }

    /// <summary>
    /// Spawns through GameSpawnManager, then forces the position, a zero rotation and unit scale
    /// before Init. The spawned object must carry an EffectBase, because Init is called on
    /// GetComponent's result without a check.
    /// </summary>
    public void Effect(Vector3 v3, string name, string path)
    {
        Transform effect = GameSpawnManager.Instance.SpawnEffect(name, path, 1);
        effect.position = v3;
        effect.eulerAngles = Vector3.zero;
        effect.localScale = Vector3.one;
        effect.GetComponent<EffectBase>().Init();
    }

    /// <summary>
    /// Only the "GamePanel" name is handled, and any other panel name does nothing. The effect
    /// plays only when the panel exists and is currently shown.
    /// </summary>
    public void EffectUI(string uiPanel, string name)
    {
        switch (uiPanel)
        {
            case "GamePanel":
                RCGamePanel gamePanel = GameStateManager.Instance.pCurrentGS.CreateAndGetUIPage<RCGamePanel>(null, null);
                if (gamePanel && gamePanel.pIsShow)
                {
                    gamePanel.PlayEffectUI(name, string.Empty);
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the level along a shorter path: Release, counter reset, only the last light map
    /// stage, sky apply, and common logic stages 1, 2, 3 and 5, ending in Common state. Release
    /// clears ActionStart, so Update stays idle until SetActionStart(true) is called again.
    /// </summary>
    public void Reload()
    {
        Release();
        InitStep1();
        InitStep1_20();
        InitStep2_1();
        InitStep3();
        InitStep4();
        InitStep5();
        InitStep7();
    }

    /// <summary>
    /// Records a random-prop type as a bit and signals completion through RandomPropFlag once the
    /// required set is reached.
    /// </summary>
    public void RandomPropFunc(int typeData)
    {
        // Sets bit typeData, and repeating a type changes nothing. For example, types 0, 2 and 1
        // give masks 1, 5 and then 7.
        RandomPropGroup = RandomPropGroup | (1 << typeData);
        // With RandomPropMax 3, a round completes once types 0, 1 and 2 have all been seen; the
        // mask then resets to 0 for the next round.
        if (RandomPropMax == 3)
        {
            if (RandomPropGroup == 7)
            {
                RandomPropFlag = true;
                RandomPropGroup = 0;
            }
        }
        else
        {
            // Otherwise a round completes only when the mask is exactly 1, meaning type 0 was
            // reported while no other bit was set.
            if (RandomPropGroup == 1)
            {
                RandomPropFlag = true;
                RandomPropGroup = 0;
            }
        }
    }
}

/// <summary>
/// Plain singleton, not a MonoBehaviour, holding the level route and the editor tables that turn
/// each route entry into road and unit data.
/// </summary>
public class SectionData
{
	/// <summary>
	/// 普通关卡
	/// </summary>
	const int NormalLevel = 0;
	/// <summary>
	/// 天空关卡
	/// </summary>
	const int SkyLevel = 1;
    /// <summary>
    /// 地铁关卡
    /// </summary>
    const int SubwayLevel = 2;
	/// <summary>
	/// 水面关卡
	/// </summary>
	const int WaterLevel = 3;

	/// <summary>
	/// Replaced by CfgCollectorManager's table in Init; the initial empty dictionary only matters
	/// for lookups made before Init.
	/// </summary>
	public Dictionary<string, LevelIDData> LevelIDScene = new Dictionary<string, LevelIDData>();
	/// <summary>
	/// 关卡顺序列表
	/// </summary>
    public List<string> LevelScene;
    /// <summary>
    /// Route built by Init. LevelScene starts as a copy of it, so the Change methods can swap
    /// LevelScene and RecoverLevelScene can go back.
    /// </summary>
    public List<string> OriginalLevelScene;
	/// <summary>
	/// These tables are reassigned to CfgCollectorManager's own instances in Init, so both sides
	/// share the same dictionaries.
	/// </summary>
	public Dictionary<string, RoadIDData> RoadIDScene = new Dictionary<string, RoadIDData>();
	public Dictionary<string, List<string>> RoadChainScene = new Dictionary<string, List<string>>();
    public Dictionary<string, UnitInfoDetail> UnitInfoScene = new Dictionary<string, UnitInfoDetail>();
    public Dictionary<string, UnitPathData> UnitPathScene = new Dictionary<string, UnitPathData>();
    public Dictionary<string, UnitInfoDetail> MainUnitInfoScene = new Dictionary<string, UnitInfoDetail>();

    /// <summary>
    /// Created on the first access to Instance.
    /// </summary>
    private static SectionData mInstance = null;
	public static SectionData Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new SectionData();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// 初始化读表数据ID编号
	/// level为0是普通场景，1是空中场景
	/// </summary>
	public void Init(int level = 0)
	{
		CfgCollectorManager collectorInstance = CfgCollectorManager.Instance;

		LevelIDScene = collectorInstance.pLevelEditor;
		// Level 0 draws a random route key from RandomHelper.GetRandom(10001, 10021), and any
		// other value is used directly as the key. A key missing from LevelIDScene throws
		// KeyNotFoundException.
		if (level == 0)
		{
			int rid = RandomHelper.GetRandom(10001, 10021);
			OriginalLevelScene = GetLevelListScene(LevelIDScene[rid.ToString()].Grammar);
		}
		else
		{
			OriginalLevelScene = GetLevelListScene(LevelIDScene[level.ToString()].Grammar);
		}
        // A separate copy, so in-place edits to LevelScene leave OriginalLevelScene intact.
        LevelScene = new List<string>(OriginalLevelScene);
		
        RoadIDScene = collectorInstance.pRoadIDEditor;
		RoadChainScene = collectorInstance.pRoadChainEditor;
        UnitInfoScene = collectorInstance.pUnitRoadEditor;
        UnitPathScene = collectorInstance.pUnitPathEditor;
        MainUnitInfoScene = collectorInstance.pMainUnitRoadEditor;
	}

    /// <summary>
    /// Stores the caller's list itself, not a copy.
    /// </summary>
    public void ChangeLevelScene(List<string> _levelscene)
    {
        LevelScene = _levelscene;
    }

    /// <summary>
    /// A nonzero baseData is used as the key directly. Otherwise the key is (100 + level) * 100 +
    /// 1, so level 1 gives 10101 and level 3 gives 10301.
    /// </summary>
    public void ChangeToSkySection(int level = 1, int baseData = 0)
    {
        if (baseData != 0)
        {
            LevelScene = GetLevelListScene(LevelIDScene[baseData.ToString()].Grammar);
        }
        else
        {
            int rid = (100 + level) * 100 + 1;
            LevelScene = GetLevelListScene(LevelIDScene[rid.ToString()].Grammar);
        }
    }



    /// <summary>
    /// Builds its key exactly as ChangeToSkySection does, with a nonzero baseData taking
    /// precedence.
    /// </summary>
    public void ChangeToSubwaySection(int level = 1, int baseData = 0)
    {
        if (baseData != 0)
        {
            LevelScene = GetLevelListScene(LevelIDScene[baseData.ToString()].Grammar);
        }
        else
        {
            int rid = (100 + level) * 100 + 1;
            LevelScene = GetLevelListScene(LevelIDScene[rid.ToString()].Grammar);
        }
    }


	/// <summary>
	/// Uses the WaterLevel constant, so the lookup key is "3".
	/// </summary>
	public void ChangeToWaterSection()
	{
		LevelScene = GetLevelListScene(LevelIDScene[WaterLevel.ToString()].Grammar);
	}
    /// <summary>
    /// Assigns the same list instance, so afterwards in-place edits to either field show in both.
    /// </summary>
    public void RecoverLevelScene()
    {
        LevelScene = OriginalLevelScene;
    }

    /// <summary>
    /// 通过通过key值获取对应road信息
    /// </summary>
    /// <param name="key">Key</param>
    /// <returns>当前Key值对应的道路信息</returns>
    public UnitInfoDetail GetUnitInfoDetail_Key(string key)
    {
        // Throws KeyNotFoundException for an unknown key.
        return UnitInfoScene[key];
    }
    
    /// <summary>
    /// 获取道路的单个信息
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <param name="curRoadIDList">当前的RoadID编号列表</param>
    /// <returns>获取道路信息</returns>
    public UnitInfoDetail GetUnitInfoDetail(int curLevelList, int curRoadIDList)
    {
        // Resolves in four lookups: route entry curLevelList gives a road id, RoadIDScene gives
        // its entry, pDList() at curRoadIDList gives a unit key, and UnitInfoScene gives the
        // detail. Any out-of-range index or missing key throws.
        return UnitInfoScene[RoadIDScene[LevelScene[curLevelList]].pDList()[curRoadIDList]];
    }

    /// <summary>
    /// 获取道路的单个信息
    /// </summary>
    /// <param name="RoadIDSceneDList">分割DList字符</param>
    /// <param name="curRoadIDList">当前的RoadID编号列表</param>
    /// <returns>道路单个信息</returns>
    public UnitInfoDetail GetUnitInfoDetail_Split(string RoadIDSceneDList, int curRoadIDList)
    {
        // Same final lookup, but it takes the raw '|'-separated string; for example, "a|b|c" with
        // index 1 looks up "b".
        return UnitInfoScene[RoadIDSceneDList.Split('|')[curRoadIDList]];
    }

    /// <summary>
    /// 获取单个道路模式 0是普通道路 1是原路道路 2是旋转道路 3是外道路
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>罗德模式</returns>
    public int GetRoadMode(int curLevelList)
    {
        // Mode is stored as text, and int.Parse throws FormatException on non-numeric text.
        return int.Parse(RoadIDScene[LevelScene[curLevelList]].Mode);
    }

    /// <summary>
    /// 获取当前道路RoadIDKey
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>获取单个道路RoadIDKey</returns>
    public string GetRoadIDKey(int curLevelList)
    {
        return LevelScene[curLevelList];
    }

    /// <summary>
    /// 获取道路中的任务
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>道路中存在的任务</returns>
    public int GetTask(int curLevelList)
    {
        // Task and TaskCount are also stored as text and parsed on every call.
        return int.Parse(RoadIDScene[LevelScene[curLevelList]].Task);
    }
    /// <summary>
    /// 获取道路任务的个数
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>道路任务的个数</returns>
    public int GetTaskCount(int curLevelList)
    {
        return int.Parse(RoadIDScene[LevelScene[curLevelList]].TaskCount);
    }
   
    /// <summary>
    /// 分割过后的道路ID编号
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>分割过后的道路ID编号字符串组</returns>
    public string[] GetRoadIDSceneSplit(int curLevelList)
    {
        // Splits Group on '*'; a Group with no '*' yields a single element.
        return RoadIDScene[LevelScene[curLevelList]].Group.Split('*');
    }
    /// <summary>
    /// 获取第一段分割过后的道路编号
    /// </summary>
    /// <param name="curLevelList">当前的剧本方式路线列表</param>
    /// <returns>道路编号</returns>
    public string GetRoadIDSceneSplit_First(int curLevelList)
    {
        // Returns the text before the first '*', or the whole Group when it has none.
        return RoadIDScene[LevelScene[curLevelList]].Group.Split('*')[0];
    }

    /// <summary>
    /// 获取文本路径
    /// </summary>
    /// <param name="CID">获取模式对应key值</param>
    /// <returns>道路模式的路径值</returns>
    public string GetUnitPathScene_Path(string CID)
    {
        return UnitPathScene[CID].Path;
    }

    /// <summary>
    /// 获取当前剧本方式下道路的长度，也就是所有道路ID编号组
    /// </summary>
    /// <param name="curLevelList">当前剧本方式路线编号</param>
    /// <returns>道路ID编号的长度值</returns>
    public int GetRoadIDListCount(int curLevelList)
    {
        // Returns the last valid index (Count - 1), not the count, so an empty DList gives -1.
        return RoadIDScene[LevelScene[curLevelList]].pDList().Count - 1;
    }

    /// <summary>
    /// 剧本方式路线长度
    /// </summary>
    /// <returns>剧本长度</returns>
    public int GetLevelSceneCount()
    {
        // Also the last valid index: for example, 5 route entries give 4.
        return LevelScene.Count - 1;
    }

    /// <summary>
    /// 随机出剧本路线中某个关卡ID编号下的所有的DList
    /// </summary>
    /// <param name="randroad">剧本路线</param>
    /// <returns>DList的字符串</returns>
    public string GetLevelFilter_RoadIDScene(List<string> randroad)
    {
        // Picks a random route id from the list and returns that road's raw DList string.
        string rid = GetLevelFilter(randroad);
        return RoadIDScene[rid].DList;
    }

    /// <summary>
    /// Round-robin through the chain list for this route entry: the index is chain modulo the list
    /// length, then chain is incremented for the caller. For example, 3 entries and chain 4 give
    /// index 1 and leave chain at 5. An empty list throws DivideByZeroException.
    /// </summary>
    public string GetLevelFilter_RoadIDScene_Chain(int curLevelList, ref int chain)
    {
        List<string> cidlist = RoadChainScene[LevelScene[curLevelList]];
        int cid = chain % cidlist.Count;
        chain++;
        
        return RoadIDScene[cidlist[cid]].DList;
    }

    /// <summary>
    /// 随机出剧本路线中除排除值以外的剧本ID编号中的某个剧本下的所有的DList
    /// </summary>
    /// <param name="randroad">剧本路线</param>
    /// <param name="exceptID">排除ID</param>
    /// <returns>DList的字符串</returns>
    public string GetLevelFilter_RoadIDScene_Except(List<string> randroad, ref string exceptID)
    {
        // Writes the picked id back into exceptID, so the next call with the same variable avoids
        // picking it again.
        string rid = GetLevelFilter_Except(randroad, exceptID);
        exceptID = rid;
        return RoadIDScene[rid].DList;
    }

    /// <summary>
    /// 存储道路类型
    /// </summary>
    int curSectionStyle;
    /// <summary>
    /// 设置道路类型
    /// </summary>
    /// <param name="sectionStyle"></param>
    public void SetSectionStyle(int sectionStyle)
    {
        curSectionStyle = sectionStyle;
    }

    /// <summary>
    /// Advances the saved progress counter for the current style and wraps it to 0 when it reaches
    /// LevelScene.Count; with Count 4, 2 becomes 3 and 3 becomes 0. Styles other than 0, 1 and 2
    /// change no counter, but Save still runs.
    /// </summary>
    public void UpSectionPlayerData()
    {
        RCPlayerData playerData = RCPlayerData.Instance;
        switch (curSectionStyle)
        {
            case NormalLevel:
                playerData.pSection++;
                if (playerData.pSection >= this.LevelScene.Count)
                {
                    playerData.pSection = 0;
                }
                break;
            case SkyLevel:
                playerData.pSpaceSection++;
                if (playerData.pSpaceSection >= this.LevelScene.Count)
                {
                    playerData.pSpaceSection = 0;
                }
                break;
            case SubwayLevel:
                playerData.pSubwaySection++;
                if (playerData.pSubwaySection >= this.LevelScene.Count)
                {
                    playerData.pSubwaySection = 0;
                }
                break;
        }
        playerData.Save();
    }

    public int GetLevelSceneLength()
    {
        return this.LevelScene.Count;
    }

    /// <summary>
    /// 获取剧本路线
    /// </summary>
    /// <param name="str">字符串</param>
    /// <returns>剧本路线列表</returns>
    public List<string> GetLevelListScene(string str)
    {
        // Wraps GetGrammar's result in a new list, so each caller gets its own copy.
        return new List<string>(GameEditorData.GetGrammar(str));
    }

    /// <summary>
    /// 过滤出剧本中的ID编号
    /// </summary>
    /// <param name="list"></param>
    /// <returns>剧本对应的ID编号</returns>
    public string GetLevelFilter(List<string> list)
    {
        // Picks a random element; indexing an empty list throws.
        return list[RandomHelper.GetRandom(0, list.Count)];
    }

    /// <summary>
    /// 过滤出除某个编号以外的剧本中的ID编号
    /// </summary>
    /// <param name="list">剧本路线</param>
    /// <param name="exceptID">排除的ID</param>
    /// <returns>剧本对应的ID编号</returns>
    public string GetLevelFilter_Except(List<string> list, string exceptID)
    {
        // Keeps every entry not equal to exceptID, duplicates included. If nothing remains,
        // indexing the empty list throws.
        List<string> _list = new List<string>();
        foreach (string _ID in list)
        {
            if (!_ID.Equals(exceptID))
            {
                _list.Add(_ID);
            }
        }
        return _list[RandomHelper.GetRandom(0, _list.Count)];
    }
}
