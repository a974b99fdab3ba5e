/*
 * Main-menu state. JumpGS releases the character and effect managers, deletes every UI page on the
 * canvas and loads the GameScreen scene. Preloading rebuilds the road chain and adds a
 * SceneSectionManager, which the base class then steps through. Finishing the load shows the
 * title. The section manager is released when the state is destroyed.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 主界面状态: 重新加载游戏场景, 结束于标题界面, 从主界面开始跑酷(不再加载)
/// </summary>
public class GSMain : GameState {
	private const string SCENE_NAME = "GameScreen";

	public GSMain() {
		mGameState = EGameState.GSMain;
	}

	public override void JumpGS() {
		base.JumpGS();
		SEHCharacterManager.Instance.Release();
		SEHEffectManage.Instance.Release();
		Transform tf = UIManager.Instance.pCanvase.transform;
		// Destroy takes effect at the end of the frame, so childCount stays the same during the
		// loop. Children without a UIBoxBase pass null, which DeleteUI ignores.
		for (int i = 0; i < tf.childCount; i++) {
			UIManager.Instance.DeleteUI(tf.GetChild(i).GetComponent<UIBoxBase>());
		}

		ParamTable t = new ParamTable();
		t.SetString(SCENE_TAG, SCENE_NAME);
		GameSceneManager.Instance.LoadAsyncScene(t);
	}

	protected override IEnumerator OnPreloadingRes() {
		yield return new WaitForEndOfFrame();
		CfgCollectorManager.Instance.UpRoadChain();
		GameObject manager = new GameObject("SceneSectionManager");
		manager.AddComponent<SceneSectionManager>();
		GameSceneManager.Instance.SetTargetProcess(100);
	}

	protected override void OnFinishLoadingScene() {
		base.OnFinishLoadingScene();
		ShowTitle();
	}

	protected override void OnGameStateDestroy() {
		base.OnGameStateDestroy();
		SceneSectionManager.Instance.Release();
	}
}
