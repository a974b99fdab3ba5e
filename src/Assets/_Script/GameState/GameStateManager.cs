/// <summary>
/// 游戏状态管理: 经GSLoading切换到目标状态
/// </summary>
public class GameStateManager {
	/// <summary>
	/// A lazily created single instance that holds the current, previous and target states.
	/// </summary>
	private static GameStateManager mInstance;
	public static GameStateManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameStateManager();
			}
			return mInstance;
		}
	}

	private GameState mCurrentGS;
	private GameState mPreGS;
	private GameState mTargetGS;

	public GameState pCurrentGS {
		get { return mCurrentGS; }
	}

	/// <summary>
	/// Every switch goes through a new GSLoading. The target is stored, and the old state is kept
	/// in mPreGS until ClearSwitchGS unloads it.
	/// </summary>
	public void ChangeGS<T>() where T : GameState, new() {
		mTargetGS = new T();
		mPreGS = mCurrentGS;
		SetCurrentGS(new GSLoading());
	}

	// 卸载切换前的状态
	public void ClearSwitchGS() {
		if (mPreGS != null) {
			mPreGS.Unload();
			mPreGS = null;
		}
	}

	// 从GSLoading跳到目标状态
	public void JmpToGS() {
		// The target is cleared first, and the loading state is unloaded before the target's Init
		// and JumpGS run.
		GameState target = mTargetGS;
		mTargetGS = null;
		mCurrentGS.Unload();
		SetCurrentGS(target);
	}

	private void SetCurrentGS(GameState gs) {
		mCurrentGS = gs;
		// Init always runs before JumpGS.
		gs.Init();
		gs.JumpGS();
	}
}
