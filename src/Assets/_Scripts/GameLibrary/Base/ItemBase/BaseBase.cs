/*
 * Holds three editor data strings for a road or prop prefab; ItemBase reads BaseData as an integer
 * for its colliders.
 */
using UnityEngine;

//道路和道具预设上的编辑器数据(基础/路线/操作)
public class BaseBase : MonoBehaviour
{
    public string BaseData = string.Empty;
    public string RouteData = string.Empty;
    public string OperateData = string.Empty;

    public void InitBaseData(string baseData, string routeData, string operateData)
    {
        BaseData = baseData;
        RouteData = routeData;
        OperateData = operateData;
    }
}
