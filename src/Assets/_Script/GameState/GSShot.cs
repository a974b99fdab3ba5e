/*
 * Shot-mode state: it loads ShotScreen, then after one frame spawns the shot camera and the board
 * prefab, and initializes the board after the camera.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 冰球模式: 相机, 冰球台
/// </summary>
public class GSShot : GameState {
	private const string SCENE_NAME = "ShotScreen";

	public override void JumpGS() {
		base.JumpGS();
		ParamTable t = new ParamTable();
		t.SetString(SCENE_TAG, SCENE_NAME);
		GameSceneManager.Instance.LoadAsyncScene(t);
	}

	protected override IEnumerator OnPreloadingRes() {
		yield return new WaitForEndOfFrame();
		GameObject cameraObj = Object.Instantiate(Resources.Load("Prefabs/Camera/ShotCamera")) as GameObject;
		ShotCamera.Instance = cameraObj.GetComponent<ShotCamera>();
		ShotCamera.Instance.Init();

		GameObject boardObj = Object.Instantiate(Resources.Load("Prefabs/GameScene/Shot/ShotBoard")) as GameObject;
		// The board prefab must carry a ShotSectionManager component.
		boardObj.GetComponent<ShotSectionManager>().Init();
	}
}
