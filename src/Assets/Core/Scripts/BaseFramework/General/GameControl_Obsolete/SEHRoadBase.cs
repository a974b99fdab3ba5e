/*
 * Road piece that applies day lightmap data and counts down to its own destruction. Start takes
 * only the first child whose name is a key in pDightMapDataDay. Each MeshRenderer under that child
 * whose name the entry lists gets its lightmap index and scale-offset. The owner calls
 * DestoryLogic each frame; once 8 seconds of deltaTime accumulate, it destroys the object and
 * returns true. ResetTime restarts the count, and ImmediatelyDestory makes the next DestoryLogic
 * call destroy the object.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// SEHRoadBase 普通障碍物基类
/// </summary>
public class SEHRoadBase : MonoBehaviour {

	public Vector3 roadShaderOffset = Vector3.zero;

	private float m_fCurTime;							//当前时间
	private float m_fDestoryTime = 8.0f;				//8秒后销毁

	void Start() {
		System.Collections.Generic.Dictionary<string, SEHLightMapParent> temp = CfgCollectorManager.Instance.pDightMapDataDay;
		string tempRoadLightMapData = string.Empty;
		Transform tempRoad = null;

		//搜寻是否有该阿光的地形
		for (int i = 0; i < base.transform.childCount; i++) {
			if (temp.ContainsKey(base.transform.GetChild(i).name)) {
				tempRoadLightMapData = base.transform.GetChild(i).name;
				tempRoad = base.transform.GetChild(i);
				break;
			}
		}

		if (!string.IsNullOrEmpty (tempRoadLightMapData)) {
			SEHLightMapParent tempLightMapData = temp [tempRoadLightMapData];
			if (tempLightMapData != null) {
				for (int i = 0; i < tempRoad.childCount; i++) {
					MeshRenderer tempRenderer = tempRoad.GetChild(i).GetComponent<MeshRenderer>();
					if (tempRenderer != null) {
						if (tempLightMapData.GetLightMapData().ContainsKey(tempRenderer.name)) {
							SEHLightMapData tempLightMapOneData = tempLightMapData.GetLightMapData()[tempRenderer.name];
							
							//设置
							tempRenderer.lightmapIndex = tempLightMapOneData.lightMapID;
							tempRenderer.lightmapScaleOffset = StringToVector4(tempLightMapOneData.lightMapOffset);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 销毁逻辑
	/// </summary>
	public bool DestoryLogic() {
		m_fCurTime += Time.deltaTime;
		if (m_fCurTime >= m_fDestoryTime) {
			GameObject.Destroy(this.gameObject);
			return true;
		}

		return false;
	}

	public void ImmediatelyDestory() {
		m_fCurTime = m_fDestoryTime;
	}

	public void ResetTime() {
		m_fCurTime = 0f;
	}

	#region 内部函数
	/// <summary>
	/// Parses four '|'-separated floats with the invariant culture, so "0.5|0.5|0.1|0.2" gives
	/// (0.5, 0.5, 0.1, 0.2). Fewer than four parts throws.
	/// </summary>
	private Vector4 StringToVector4(string _pos) {
		string[] temp = _pos.Split ('|');
		return new Vector4 (float.Parse(temp [0], CultureInfo.InvariantCulture), float.Parse(temp [1], CultureInfo.InvariantCulture), float.Parse(temp [2], CultureInfo.InvariantCulture), float.Parse (temp [3], CultureInfo.InvariantCulture));
	}
	#endregion
}
