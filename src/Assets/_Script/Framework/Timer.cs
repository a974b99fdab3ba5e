/*
 * Counts elapsed time against a duration and fires its callback once with the stored ParamTable.
 * mIsRunning gates updates, and Destroy also drops the callback and its parameter.
 */
using System;
/// <summary>
/// 计时器: 由持有者在Update中调用Update(deltaTime)推进, 到时回调一次; 创建后即开始计时, Start从头计时
/// </summary>
public class Timer {
	private float mTime;
	private float mPassTime;
	private bool mIsRunning;
	private Action<ParamTable> mCallback;
	private ParamTable mParam;

	public static Timer CreateTimer(float time, Action<ParamTable> callback, ParamTable param) {
		Timer timer = new Timer();
		timer.mTime = time;
		timer.mCallback = callback;
		timer.mParam = param;
		timer.Start();
		return timer;
	}

	public void Start() {
		mPassTime = 0;
		mIsRunning = true;
	}

	public void Stop() {
		mIsRunning = false;
	}

	public void Destroy() {
		Stop();
		mCallback = null;
		mParam = null;
	}

	public void Update(float deltaTime) {
		if (!mIsRunning) {
			return;
		}
		mPassTime += deltaTime;
		if (mPassTime >= mTime) {
			// The running flag is cleared before the callback, so the callback can call Start to
			// run the timer again. Example: a time of 1 with 0.4 s steps fires on the third
			// Update, because 1.2 ≥ 1.
			mIsRunning = false;
			if (mCallback != null) {
				mCallback(mParam);
			}
		}
	}
}
