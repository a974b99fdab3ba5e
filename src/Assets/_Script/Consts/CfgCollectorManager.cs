/*
 * Loads and holds the game's configuration data. This covers JSON-driven dictionaries (levels,
 * roads, units, robot actions, tasks, tips, bullets, routes and day/dusk/night light-map layouts)
 * and Unity assets from Resources for water, lightmaps and skyboxes. A lazily created singleton
 * exposes every dictionary through a property that returns the live object. OnSystemInit runs
 * CreateCfg, which fills the JSON dictionaries and the water assets, then LoadCfg over the
 * registered collectors. Lightmap textures are loaded one index per step method after
 * InitLightMapData creates their dictionary. Step20 or Step20_1 then hands them to
 * LightmapSettings.
 */
using JsonFx.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置读取管理类
/// </summary>
public class CfgCollectorManager : SystemBase {
	/// <summary>
	/// 灯光贴图数据
	/// </summary>
	private const string LIGHTMAP_DATA_PATH = "Data/Json/LightMapJson";
	/// <summary>
	/// CreateCfg feeds the second path into the dusk dictionary and the third into the night
	/// dictionary.
	/// </summary>
	private const string LIGHTMAP_DATA_PATH1 = "Data/Json/LightMapJson1";
	private const string LIGHTMAP_DATA_PATH2 = "Data/Json/LightMapJson2";

	/// <summary>
	/// 场景配置机合
	/// </summary>
	private List<CfgCollector> mCfgList;
	/// <summary>
	/// Only the collector list is created here; all configuration data stays unset or empty until
	/// OnSystemInit runs CreateCfg.
	/// </summary>
	public CfgCollectorManager() {
		mCfgList = new List<CfgCollector>();
	}

	private static object mLock = new object();
	private static CfgCollectorManager mInstance = null;
	/// <summary>
	/// The lock makes the null check and the creation one step, so concurrent first reads of this
	/// property still produce a single instance.
	/// </summary>
	public static CfgCollectorManager Instance {
		get {
			lock (mLock) {
				if (mInstance == null) {
					mInstance = new CfgCollectorManager();
				}

				return mInstance;
			}
		}
	}

	/// <summary>
	/// 白天灯光贴图
	/// </summary>
	private Dictionary<string, SEHLightMapParent> m_dicLightMapDataDay;

	/// <summary>
	/// Returns the live dictionary, so a caller's changes are seen by every other user; it is null
	/// until CreateCfg has run.
	/// </summary>
	public Dictionary<string, SEHLightMapParent> pDightMapDataDay {
		get {
			return m_dicLightMapDataDay;
		}
	}

	/// <summary>
	/// 黄昏灯光贴图
	/// </summary>
	private Dictionary<string, SEHLightMapParent> m_dicLightMapDataDusk;

	public Dictionary<string, SEHLightMapParent> pDightMapDataDusk {
		get {
			return m_dicLightMapDataDusk;
		}
	}

	/// <summary>
	/// 晚上灯光贴图
	/// </summary>
	private Dictionary<string, SEHLightMapParent> m_dicLightMapDataNight;

	public Dictionary<string, SEHLightMapParent> pDightMapDataNight {
		get {
			return m_dicLightMapDataNight;
		}
	}

	//水面的三个状态
	string[] WaterMapDataName = new string[] {
		 "SkyBox/Water_day","SkyBox/Water_sunset", "SkyBox/Water_night",
	};
	/// <summary>
	/// Keys are indices into WaterMapDataName: 0 day, 1 sunset, 2 night.
	/// </summary>
	Dictionary<int, Object> WaterMapData;

	string[] LightMapDataName = new string[] {
		 "LightMap/Road1_0_0","LightMap/Road1_0_1","LightMap/Road1_0_2",
		 "LightMap/Road1_1_0","LightMap/Road1_1_1","LightMap/Road1_1_2",
		 "LightMap/Road1_2_0","LightMap/Road1_2_1","LightMap/Road1_2_2",
		 "LightMap/Road2_0_0","LightMap/Road2_0_1","LightMap/Road2_0_2",
		 "LightMap/Road2_1_0","LightMap/Road2_1_1","LightMap/Road2_1_2",
		 "LightMap/Road2_2_0","LightMap/Road2_2_1","LightMap/Road2_2_2",
		 "LightMap/Road3_0_0","LightMap/RoadMain"
	};
	/// <summary>
	/// Keys are indices 0 to 19 into LightMapDataName, one added by each step method; key 19 is
	/// RoadMain, which Step20_1 uses alone.
	/// </summary>
	Dictionary<int, Object> LightMapData;



	string[] SkyMapDataName = new string[] {
		 "SkyBox/TTM_Sky_model0","SkyBox/TTM_Sky_model1","SkyBox/TTM_Sky_model2","SkyBox/dl_skybox","SkyBox/aw_skybox"
	};
	Dictionary<int, Object> SkyMapData;

	/// <summary>
	/// aryData has one slot per entry in LightMapDataName (20); mainRoad holds only the RoadMain
	/// lightmap.
	/// </summary>
	LightmapData[] aryData;
	LightmapData[] mainRoad;
	public Dictionary<int, Object> pWaterMapData {
		get {
			return WaterMapData;
		}
	}
	/// <summary>
	/// Null until InitLightMapData or InitLightMapDataStep19_1 has run.
	/// </summary>
	public Dictionary<int, Object> pLightMapData {
		get {
			return LightMapData;
		}
	}
	/// <summary>
	/// Null until InitSkyMapData runs.
	/// </summary>
	public Dictionary<int, Object> pSkyMapData {
		get {
			return SkyMapData;
		}
	}


	/// <summary>
	/// 关卡配置
	/// </summary>
	private Dictionary<string, LevelIDData> LevelEditor = new Dictionary<string, LevelIDData>();

	/// <summary>
	/// These initial empty dictionaries are replaced wholesale by CreateCfg, so a reference taken
	/// before initialization keeps pointing at the old empty object.
	/// </summary>
	public Dictionary<string, LevelIDData> pLevelEditor {
		get {
			return LevelEditor;
		}
	}


	/// <summary>
	/// RoadID配置里面放置的是一段关卡模块信息
	/// </summary>
	private Dictionary<string, RoadIDData> RoadIDEditor = new Dictionary<string, RoadIDData>();
	public Dictionary<string, RoadIDData> pRoadIDEditor {
		get {
			return RoadIDEditor;
		}
	}


	/// <summary>
	/// RoadChain读取的是RoadID的每一关卡模块下聚集一起的东西。
	/// </summary>
	private Dictionary<string, List<string>> RoadChainEditor = new Dictionary<string, List<string>>();
	/// <summary>
	/// Built from RoadIDEditor by UpRoadChain and replaced on each call, not updated in place.
	/// </summary>
	public Dictionary<string, List<string>> pRoadChainEditor {
		get {
			return RoadChainEditor;
		}
	}


	/// <summary>
	/// 编辑单位信息
	/// </summary>
	private Dictionary<string, UnitInfoDetail> UnitRoadEditor = new Dictionary<string, UnitInfoDetail>();
	public Dictionary<string, UnitInfoDetail> pUnitRoadEditor {
		get {
			return UnitRoadEditor;
		}
	}


	/// <summary>
	/// 编辑单位移动路线
	/// </summary>
	private Dictionary<string, UnitPathData> UnitPathEditor = new Dictionary<string, UnitPathData>();
	public Dictionary<string, UnitPathData> pUnitPathEditor {
		get {
			return UnitPathEditor;
		}
	}


	/// <summary>
	/// 编辑机器人行动AI
	/// </summary>
	private Dictionary<string, List<RobotAction>> UnitRobotEditor = new Dictionary<string, List<RobotAction>>();
	public Dictionary<string, List<RobotAction>> pUnitRobotEditor {
		get {
			return UnitRobotEditor;
		}
	}


	/// <summary>
	/// 编辑任务数据
	/// </summary>
	private Dictionary<string, TaskIDData> TaskIDEditor = new Dictionary<string, TaskIDData>();
	public Dictionary<string, TaskIDData> pTaskIDEditor {
		get {
			return TaskIDEditor;
		}
	}


	/// <summary>
	/// 编辑加载关卡时的提示
	/// </summary>
	private Dictionary<string, LoadTipData> LoadTipEditor = new Dictionary<string, LoadTipData>();
	public Dictionary<string, LoadTipData> pLoadTipEditor {
		get {
			return LoadTipEditor;
		}
	}




	/// <summary>
	/// 主线单位
	/// </summary>
	private Dictionary<string, UnitInfoDetail> MainUnitRoadEditor = new Dictionary<string, UnitInfoDetail>();
	public Dictionary<string, UnitInfoDetail> pMainUnitRoadEditor {
		get {
			return MainUnitRoadEditor;
		}
	}



	/// <summary>
	/// 子弹组
	/// </summary>
	private Dictionary<string, BulletGroupData> BulletGroupEditor = new Dictionary<string, BulletGroupData>();
	public Dictionary<string, BulletGroupData> pBulletGroupEditor {
		get {
			return BulletGroupEditor;
		}
	}


	/// <summary>
	/// 子弹具体配置
	/// </summary>
	private Dictionary<string, List<BulletInfo>> BulletInfoEditor = new Dictionary<string, List<BulletInfo>>();
	public Dictionary<string, List<BulletInfo>> pBulletInfoEditor {
		get {
			return BulletInfoEditor;
		}
	}


	/// <summary>
	/// 子弹移动路径
	/// </summary>
	private Dictionary<string, UnitPathData> BulletPathEditor = new Dictionary<string, UnitPathData>();
	public Dictionary<string, UnitPathData> pBulletPathEditor {
		get {
			return BulletPathEditor;
		}
	}


	/// <summary>
	/// 子弹样式
	/// </summary>
	private Dictionary<string, List<Vector3>> BulletStypeEditor = new Dictionary<string, List<Vector3>>();
	public Dictionary<string, List<Vector3>> pBulletStypeEditor {
		get {
			return BulletStypeEditor;
		}
	}


	/// <summary>
	/// 路线具体配置
	/// </summary>
	private Dictionary<string, List<RouteInfo>> RouteInfoEditor = new Dictionary<string, List<RouteInfo>>();
	public Dictionary<string, List<RouteInfo>> pRouteInfoEditor {
		get {
			return RouteInfoEditor;
		}
	}


	/// <summary>
	/// 路线组
	/// </summary>
	private Dictionary<string, RouteGroupData> RouteGroupEditor = new Dictionary<string, RouteGroupData>();
	public Dictionary<string, RouteGroupData> pRouteGroupEditor {
		get {
			return RouteGroupEditor;
		}
	}


	// 启动时初始化
	//-------------------------------------------------------
	protected override void OnSystemInit() {
		base.OnSystemInit();
		// CreateCfg must finish before LoadCfg so the JSON data exists before the collectors load.
		CreateCfg();
		LoadCfg();
	}

	//-------------------------------------------------------
	protected override void OnSystemDestroy() {
		base.OnSystemDestroy();
		// Releases the registered collectors; the JSON dictionaries themselves are left as they
		// are.
		ClearCfg();
	}



	/// <summary>
	/// Order matters. RoadIDEditor must be loaded before UpRoadChain, which derives the chain from
	/// it. Several loaders take the raw result of another loader as input: robot AI into actions,
	/// bullet style into Vector3 lists, unit bullets into bullet info, and unit routes into route
	/// lists.
	/// </summary>
	private void CreateCfg() {
		ConfigDataT<SEHCharacterData>.LoadConfig();
		ConfigDataT<SEHCreateRoadData>.LoadConfig();
		ConfigDataT<SEHSceneData>.LoadConfig();
		ConfigDataT<SEHRoleData>.LoadConfig();
		// The three light-map variants share one loader and differ only in the JSON path.
		m_dicLightMapDataDay = LoadLightMapDataJson1(LIGHTMAP_DATA_PATH);
		m_dicLightMapDataDusk = LoadLightMapDataJson1(LIGHTMAP_DATA_PATH1);
		m_dicLightMapDataNight = LoadLightMapDataJson1(LIGHTMAP_DATA_PATH2);
		LevelEditor = GameEditorData.LoadJson_LevelID();
		RoadIDEditor = GameEditorData.LoadJson_RoadID("Data/Json/RoadID");
		// Must stay after the RoadID load; run earlier, it would build the chain from the empty
		// initial dictionary.
		UpRoadChain();

		UnitRoadEditor = GameEditorData.LoadJson_UnitRoad("Data/Json/UnitRoad");
		UnitPathEditor = GameEditorData.LoadJson_UnitPath("Data/Json/UnitPath");
		UnitRobotEditor = GameEditorData.LoadJson_RobotAction(GameEditorData.LoadJson_RobotAI());
		TaskIDEditor = GameEditorData.LoadJson_TaskID();
		LoadTipEditor = GameEditorData.LoadJson_LoadTip();
		// MainRoad goes through the same UnitRoad loader under another path, so it must use the
		// same UnitInfoDetail layout.
		MainUnitRoadEditor = GameEditorData.LoadJson_UnitRoad("Data/Json/MainRoad");
		BulletStypeEditor = GameEditorData.LoadJson_BulletStypeV3(GameEditorData.LoadJson_BulletStype());
		BulletGroupEditor = GameEditorData.LoadJson_BulletGroup();

		#region + 子弹json配置信息
		BulletInfoEditor = GameEditorData.LoadJson_BulletInfo(GameEditorData.LoadJson_UnitBullet());
		BulletPathEditor = GameEditorData.LoadJson_UnitPath("Data/Json/BulletPath");

		// 路线json配置信息
		RouteGroupEditor = GameEditorData.LoadJson_RouteGroup();
		RouteInfoEditor = GameEditorData.LoadJson_UnitRouteList(GameEditorData.LoadJson_UnitRoute());
		#endregion - 子弹json配置信息

		// Water assets are loaded eagerly here, while lightmaps and skyboxes wait for explicit
		// calls.
		InitWaterMapData();
	}


	/// <summary>
	/// 路段配置，第1步。
	/// </summary>
	public void UpRoadChain() {
		// The dictionary is rebuilt from the current RoadIDEditor, so GSGame calls this again
		// before creating the scene-section manager.
		RoadChainEditor = GameEditorData.LoadJson_RoadChain(RoadIDEditor);
	}

	/// <summary>
	/// 加载灯光贴图配置文件
	/// </summary>
	/// <returns></returns>
	private Dictionary<string, SEHLightMapParent> LoadLightMapDataJson1(string _path) {
		// Deserializes a manager object from the JSON at _path. For each parent, it indexes the
		// parent's lstLightMapData into the parent's own GetLightMapData dictionary by data name.
		// It then maps the parent name to the parent. A duplicate data name inside one parent, or
		// a duplicate parent name, makes Dictionary.Add throw ArgumentException.
		Dictionary<string, SEHLightMapParent> result = new Dictionary<string, SEHLightMapParent>();
		SEHLightMapDataMangage mSEHLightMapDataMangage = new SEHLightMapDataMangage();
		// The 'as' cast yields null if Load returns another type, and the Count read on the next
		// line then throws NullReferenceException.
		mSEHLightMapDataMangage = LoadJsonManage.Load(mSEHLightMapDataMangage, _path) as SEHLightMapDataMangage;
		for (int i = 0; i < mSEHLightMapDataMangage.lstLightMapParent.Count; i++) {
			foreach (SEHLightMapData data in mSEHLightMapDataMangage.lstLightMapParent[i].lstLightMapData) {
				mSEHLightMapDataMangage.lstLightMapParent[i].GetLightMapData().Add(data.name, data);
			}
			result.Add(mSEHLightMapDataMangage.lstLightMapParent[i].name, mSEHLightMapDataMangage.lstLightMapParent[i]);
		}
		return result;
	}

	public void InitWaterMapData() {
		// A new dictionary on every call, so calling again replaces the entries instead of
		// throwing on duplicate keys; a path Resources.Load cannot find is stored as null.
		WaterMapData = new Dictionary<int, Object>();
		for (int i = 0; i < WaterMapDataName.Length; i++) {
			Object obj = Resources.Load(WaterMapDataName[i]);
			WaterMapData.Add(i, obj);
		}
	}
	public void InitLightMapData() {
		// Creates the dictionary only once, so later step calls add to the same one. Steps 1 to 19
		// read LightMapData without a null check and need this call first; only Step19_1 creates
		// the dictionary itself.
		if (LightMapData == null) {
			LightMapData = new Dictionary<int, Object>();
		}
	}
	/// <summary>
	/// Step N loads LightMapDataName[N-1]. For example, Step10 loads index 9, "LightMap/Road2_0_0".
	/// The ContainsKey guard turns a repeat call into a no-op.
	/// </summary>
	public void InitLightMapDataStep1() {
		int i = 0;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep2() {
		int i = 1;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep3() {
		int i = 2;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep4() {
		int i = 3;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep5() {
		int i = 4;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep6() {
		int i = 5;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep7() {
		int i = 6;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep8() {
		int i = 7;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}

	public void InitLightMapDataStep9() {
		int i = 8;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep10() {
		int i = 9;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep11() {
		int i = 10;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep12() {
		int i = 11;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep13() {
		int i = 12;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}

	public void InitLightMapDataStep14() {
		int i = 13;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}

	public void InitLightMapDataStep15() {
		int i = 14;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}

	public void InitLightMapDataStep16() {
		int i = 15;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep17() {
		int i = 16;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep18() {
		int i = 17;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep19() {
		int i = 18;
		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep19_1() {
		// Index 19 is the last entry, "LightMap/RoadMain".
		int i = 19;
		if (LightMapData == null) {
			LightMapData = new Dictionary<int, Object>();
		}

		if (!LightMapData.ContainsKey(i)) {
			Object obj = Resources.Load(LightMapDataName[i]);
			LightMapData.Add(i, obj);
		}
	}
	public void InitLightMapDataStep20() {
		// Sizes the array to all 20 names and places each loaded texture at its key's slot, so
		// unloaded indices stay as null entries. A loaded object that is not a Texture2D gives a
		// null lightmapFar through the 'as' cast. Assigning LightmapSettings.lightmaps replaces
		// the scene's whole lightmap set, and renderers' lightmap indices refer to positions in
		// this array.
		aryData = new LightmapData[LightMapDataName.Length];
		foreach (KeyValuePair<int, Object> item in LightMapData) {
			LightmapData data = new LightmapData();
			data.lightmapFar = item.Value as Texture2D;
			aryData[item.Key] = data;
		}
		LightmapSettings.lightmaps = aryData;
	}
	public void InitLightMapDataStep20_1() {
		mainRoad = new LightmapData[1];
		LightmapData data = new LightmapData();
		// Reads key 19 directly and throws KeyNotFoundException if Step19_1 has not loaded it. The
		// scene is left with a one-entry array, so RoadMain sits at lightmap index 0.
		data.lightmapFar = LightMapData[19] as Texture2D;
		mainRoad[0] = data;
		LightmapSettings.lightmaps = mainRoad;
	}
	public void InitSkyMapData() {
		// Loads the skyboxes only on the first call; later calls see the dictionary and do
		// nothing.
		if (SkyMapData == null) {
			SkyMapData = new Dictionary<int, Object>();
			for (int i = 0; i < SkyMapDataName.Length; i++) {
				Object obj = Resources.Load(SkyMapDataName[i]);
				SkyMapData.Add(i, obj);
			}
		}
	}

	private void LoadCfg() {
		// Runs LoadCfg on each collector registered through AddCfg, which skips null.
		for (int i = 0; i < mCfgList.Count; i++) {
			mCfgList[i].LoadCfg();
		}
	}

	/// <summary>
	/// Each collector is destroyed before the list is cleared, so a later init starts with no
	/// collectors.
	/// </summary>
	private void ClearCfg() {
		for (int i = 0; i < mCfgList.Count; i++) {
			mCfgList[i].Destroy();
		}

		mCfgList.Clear();
	}

	private void AddCfg(CfgCollector cfg) {
		if (cfg != null) {
			mCfgList.Add(cfg);
		}
	}
}
