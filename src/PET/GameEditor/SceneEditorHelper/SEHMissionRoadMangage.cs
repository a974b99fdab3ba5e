/*
 * Maps mission IDs to road entries: a manager holds mission parents, each with a list of road data
 * rows whose roadID string lists road IDs.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡对应道路数据管理类
/// </summary>
public class SEHMissionRoadMangage {

    public List<SEHMissionRoadParent> lstMissionRoadParent;

	public SEHMissionRoadMangage()
	{}
}

/// <summary>
/// 关卡对应道路数据父类
/// </summary>
public class SEHMissionRoadParent {

    public string missionID;

    public List<SEHMissionRoadData> lstMissionRoadData;

	public SEHMissionRoadParent()
	{}
}

/// <summary>
/// 关卡对应道路数据
/// </summary>
public class SEHMissionRoadData {

	public string ID;

	public string style;

	public string difficulty;

    public string roadID;

    private List<string> lstRoadID;

	public SEHMissionRoadData()
	{ }

    /// <summary>
    /// Splits roadID on '|' at every call, stores the new list in lstRoadID and returns it.
    /// </summary>
    public List<string> GetLstRoadID()
    {
        return lstRoadID = new List<string>(roadID.Split('|'));
    }
}
