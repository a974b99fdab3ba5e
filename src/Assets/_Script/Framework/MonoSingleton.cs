/*
 * Lazily creates a persistent GameObject named after T that carries a T component; it does not
 * look for an existing T in the scene.
 */
using UnityEngine;
/// <summary>
/// MonoBehaviour单例,没有时创建一个跨场景保留的对象
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T mInstance;

	public static T Instance {
		get {
			if (mInstance == null) {
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				mInstance = obj.AddComponent<T>();
			}
			return mInstance;
		}
	}
}
