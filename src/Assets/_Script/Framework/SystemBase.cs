/// <summary>
/// 系统基类,由GameInterface驱动
/// </summary>
public class SystemBase {
	/// <summary>
	/// The public entry points only forward to the virtual hooks, which do nothing unless a
	/// subclass overrides them.
	/// </summary>
	public void Init() {
		OnSystemInit();
	}

	public void LateUpdate(float deltaTime) {
		OnSystemLateUpdate(deltaTime);
	}

	public void Destroy() {
		OnSystemDestroy();
	}

	protected virtual void OnSystemInit() {
	}

	protected virtual void OnSystemLateUpdate(float deltaTime) {
	}

	protected virtual void OnSystemDestroy() {
	}
}
