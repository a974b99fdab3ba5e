/// <summary>
/// 非MonoBehaviour单例
/// </summary>
public class SingletonNoMono<T> where T : class, new() {
	private static T mInstance;

	/// <summary>
	/// T is created with its parameterless constructor on first access; the same instance is
	/// returned afterwards.
	/// </summary>
	public static T Instance {
		get {
			if (mInstance == null) {
				mInstance = new T();
			}
			return mInstance;
		}
	}
}
