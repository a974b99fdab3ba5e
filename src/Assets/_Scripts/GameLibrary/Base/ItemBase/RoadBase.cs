/*
 * For each direct child whose name is in the light-map table for the sky style, this finds every
 * MeshRenderer below it, inactive ones included. It then looks each renderer up by name and sets
 * its lightmap index and scale-offset.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// 路面: 按天空样式(白天/黄昏/晚上)设置子节点的灯光贴图
public class RoadBase : MonoBehaviour
{
    public void Init(int skyStyle)
    {
        CfgCollectorManager cfg = CfgCollectorManager.Instance;
        // A skyStyle of 1 picks dusk, 2 picks night, and any other value picks day.
        Dictionary<string, SEHLightMapParent> lightMap = skyStyle == 1 ? cfg.pDightMapDataDusk : skyStyle == 2 ? cfg.pDightMapDataNight : cfg.pDightMapDataDay;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform road = transform.GetChild(i);
            if (!lightMap.ContainsKey(road.name))
            {
                continue;
            }

            Dictionary<string, SEHLightMapData> data = lightMap[road.name].GetLightMapData();
            foreach (MeshRenderer renderer in road.GetComponentsInChildren<MeshRenderer>(true))
            {
                if (data.ContainsKey(renderer.name))
                {
                    // The offset text holds four '|'-separated numbers, read with the invariant
                    // culture as scale x, scale y, offset x and offset y.
                    string[] offset = data[renderer.name].lightMapOffset.Split('|');
                    renderer.lightmapIndex = data[renderer.name].lightMapID;
                    renderer.lightmapScaleOffset = new Vector4(float.Parse(offset[0], CultureInfo.InvariantCulture), float.Parse(offset[1], CultureInfo.InvariantCulture), float.Parse(offset[2], CultureInfo.InvariantCulture), float.Parse(offset[3], CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
