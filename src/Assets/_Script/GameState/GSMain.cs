/// <summary>
/// 主界面状态: 重新加载游戏场景
/// </summary>
public class GSMain : GameState {
	private const string SCENE_NAME = "GameScreen";

	public GSMain() {
		mGameState = EGameState.GSMain;
	}

	public override void JumpGS() {
		base.JumpGS();
		ParamTable t = new ParamTable();
		t.SetString(SCENE_TAG, SCENE_NAME);
		GameSceneManager.Instance.LoadAsyncScene(t);
	}
}
