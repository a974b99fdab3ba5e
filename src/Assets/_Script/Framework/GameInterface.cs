/*
 * Entry MonoBehaviour that lives across scenes. Awake loads player data, initializes the config
 * and time systems in list order, and creates the persistent UI root whose Canvas UIManager uses.
 * Every LateUpdate passes unscaled delta time to each system, and OnDestroy tears the systems down
 * in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 游戏入口: 跨场景保留, 驱动各系统, 创建UI根节点, 进入第一个游戏状态
/// </summary>
public class GameInterface : MonoBehaviour {
	public static GameInterface Instance { get; private set; }

	private List<SystemBase> mSystems = new List<SystemBase>();

	void Awake() {
		Instance = this;
		DontDestroyOnLoad(gameObject);
		RCPlayerData.Load();

		mSystems.Add(CfgCollectorManager.Instance);
		mSystems.Add(TimeManager.Instance);
		foreach (SystemBase system in mSystems) {
			system.Init();
		}

		GameObject uiRoot = Instantiate(Resources.Load("UI/UICamera")) as GameObject;
		uiRoot.name = "UICamera";
		DontDestroyOnLoad(uiRoot);
		// This must happen before any page is created, because UIManager instantiates pages under
		// this Canvas.
		UIManager.Instance.pCanvase = uiRoot.transform.Find("Canvas").GetComponent<Canvas>();
	}

	// 没有指定其他模式时进入游戏
	void Start() {
		if (GameStateManager.Instance.pCurrentGS == null) {
			GameStateManager.Instance.ChangeGS<GSGame>();
		}
	}

	void LateUpdate() {
		foreach (SystemBase system in mSystems) {
			system.LateUpdate(Time.unscaledDeltaTime);
		}
	}

	void OnDestroy() {
		foreach (SystemBase system in mSystems) {
			system.Destroy();
		}
	}

	public void DoCoroutine(MonoCoroutine coroutine, ParamTable pt = null) {
		// Coroutines run on this persistent object, so they survive scene loads.
		StartCoroutine(coroutine(pt));
	}

	// 切换状态时清理资源
	public void OnLevelGoingUnload() {
		Resources.UnloadUnusedAssets();
		// Unused assets are unloaded first, then a full garbage collection runs.
		System.GC.Collect();
	}
}
