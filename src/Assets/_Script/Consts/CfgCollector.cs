// 配置集合基类, 由CfgCollectorManager统一加载和销毁
public abstract class CfgCollector {
	/// <summary>
	/// Subclasses read their configuration data here.
	/// </summary>
	public abstract void LoadCfg();

	/// <summary>
	/// Subclasses release what LoadCfg loaded.
	/// </summary>
	public abstract void Destroy();
}
