/// <summary>
/// 日志
/// </summary>
public static class Logger {
	public static void Error(string msg) {
		UnityEngine.Debug.LogError(msg);
	}
}
