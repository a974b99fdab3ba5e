/*
 * Plane-mode state: it loads PlaneScreen, then during preloading spawns the plane camera, a
 * PlaneSectionManager, and the player plane with two wingmen. Each singleton Instance is assigned
 * before its Init runs.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 飞机模式: 相机, 关卡管理, 玩家飞机
/// </summary>
public class GSPlane : GameState {
	private const string SCENE_NAME = "PlaneScreen";

	public override void JumpGS() {
		base.JumpGS();
		ParamTable t = new ParamTable();
		t.SetString(SCENE_TAG, SCENE_NAME);
		GameSceneManager.Instance.LoadAsyncScene(t);
	}

	protected override IEnumerator OnPreloadingRes() {
		// Waits one frame after the scene load before instantiating anything.
		yield return new WaitForEndOfFrame();
		GameObject cameraObj = Object.Instantiate(Resources.Load("Prefabs/Camera/PlaneCamera")) as GameObject;
		PlaneCamera.Instance = cameraObj.GetComponent<PlaneCamera>();
		PlaneCamera.Instance.Init();

		new GameObject("PlaneSectionManager").AddComponent<PlaneSectionManager>().Init();

		GameObject planeObj = Object.Instantiate(Resources.Load("Prefabs/GameScene/Plane/PlanePlayer")) as GameObject;
		PlanePlayer.Instance = planeObj.GetComponent<PlanePlayer>();
		PlanePlayer.Instance.Init();
		PlanePlayer.Instance.AddWingman();
		PlanePlayer.Instance.AddWingman();
	}
}
