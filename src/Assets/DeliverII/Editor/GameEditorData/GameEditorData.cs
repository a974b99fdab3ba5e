/*
 * Reads game tables from JSON text assets into dictionaries keyed by ID, lets the editor add rows,
 * and writes the tables back under the project's Assets folder. Most tables follow one pattern.
 * LoadJson_X reads the asset with Resources.Load using the short path and copies each element of
 * jd[0] into a dictionary. AddJson clones the row with the highest numeric ID into ID max+1.
 * SaveJson rebuilds a manager object, serializes it with LitJson and overwrites the long path,
 * which names the same file. Other helpers expand packed strings (groups, chains, grammars, robot
 * actions) into lists with random picks, capture scene objects as UnitInfoData rows, and validate
 * robot action strings.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

public static class GameEditorData
{
    /// <summary>
    /// Upper ID bounds are kept as strings because they are passed as the cap argument of
    /// GetMaxKey(List&lt;string&gt;, string), which parses them. AddJson for UnitRoad takes the
    /// highest existing key not above the chosen cap (19999 or 29999) and adds one.
    /// </summary>
    public static string UnitRoadMaxID = 19999.ToString();
    public static string UnitPropMaxID = 29999.ToString();
    /// <summary>
    /// These are the same kind of cap for UnitPath rows: AddJson(UnitPathData) uses 39999 when Type
    /// is 0 and 49999 for any other Type.
    /// </summary>
    public static string RoadDetailMaxID = 39999.ToString();
    public static string PropDetailMaxID = 49999.ToString();

    //Path_Start
    //Editor
    private const string LevelID_Path = "/Resources/Data/Json/LevelID.txt";
    private const string RoadID_Path = "/Resources/Data/Json/RoadID.txt";
    private const string UnitRoad_Path = "/Resources/Data/Json/UnitRoad.txt";
    private const string Unit_Path = "/Resources/Data/Json/UnitPath.txt";
    private const string UnitRobot_Path = "/Resources/Data/Json/UnitRobot.txt";
    private const string TaskID_Path = "/Resources/Data/Json/TaskID.txt";
    private const string LoadTip_Path = "/Resources/Data/Json/LoadTip.txt";
    private const string TextClass_Path = "/Resources/Data/Json/TextClass.txt";
    private const string UnitRoute_Path = "/Resources/Data/Json/UnitRoute.txt";
    private const string RouteGroup_Path = "/Resources/Data/Json/RouteGroup.txt";
    public const string BulletPath_Path = "/Resources/Data/Json/BulletPath.txt";
    private const string UnitBullet_Path = "/Resources/Data/Json/UnitBullet.txt";
    private const string BulletGroup_Path = "/Resources/Data/Json/BulletGroup.txt";
    private const string BulletStype_Path = "/Resources/Data/Json/BulletStype.txt";
    public const string MainRoad_Path = "/Resources/Data/Json/MainRoad.txt";
    private const string LightMap_EditorPath = "/Resources/Data/Json/LightMapEditor.txt";
    //MobilePath
    private const string LevelID_MobilePath = "Data/Json/LevelID";
    private const string RoadID_MobilePath = "Data/Json/RoadID";
    private const string UnitRoad_MobilePath = "Data/Json/UnitRoad";
    private const string Unit_MobilePath = "Data/Json/UnitPath";
    private const string UnitRobot_MobilePath = "Data/Json/UnitRobot";
    private const string TaskID_MobilePath = "Data/Json/TaskID";
    private const string LoadTip_MobilePath = "Data/Json/LoadTip";
    private const string TextClass_MobilePath = "Data/Json/TextClass";
    private const string UnitRoute_MobilePath = "Data/Json/UnitRoute";
    private const string RouteGroup_MobilePath = "Data/Json/RouteGroup";
    public const string BulletPath_MobilePath = "Data/Json/BulletPath";
    private const string UnitBullet_MobilePath = "Data/Json/UnitBullet";
    private const string BulletGroup_MobilePath = "Data/Json/BulletGroup";
    private const string BulletStype_MobilePath = "Data/Json/BulletStype";
    public const string MainRoad_MobilePath = "Data/Json/MainRoad";
    private const string LightMap_EditorMobilePath = "Data/Json/LightMapEditor";

    public const string Parent = "Parent";
    public const string LevelIDName = "LevelID";//GameObject.Name
    public const string RoadIDName = "RoadID";

    public const string UnitRoadName = "UnitRoad";
    /// <summary>
    /// SaveJson_Node and SaveJson_Node_UnSafe look this object up with GameObject.Find. That only
    /// finds active objects, so if it is missing or inactive in the open scene both methods return
    /// without changing anything.
    /// </summary>
    public static string LevelIDParent = "LevelIDParent";//Parent.name
    public static string RoadIDParent = "RoadIDParent";
    public static string UnitRoadParent = "UnitRoadParent";
    /// <summary>
    /// These are child names searched directly under UnitRoadParent with FindChild. The children of
    /// RoadItem and PropItem are the objects that become UnitInfoData rows.
    /// </summary>
    public const string PrefabPropItem = "PropItem";//UnitRoadPrefab
    public const string PrefabRoadItem = "RoadItem";
    public const string PrefabNodeEndPoint = "Point/EndPoint";

    #region LevelID
    /// <summary>
    /// Returns null when LoadJsonBaseData does. Otherwise each element of the first root member
    /// becomes one entry keyed by its ID, and a repeated ID makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, LevelIDData> LoadJson_LevelID()
    {
        JsonData jd = LoadJsonBaseData(LevelID_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, LevelIDData> IDM = new Dictionary<string, LevelIDData>();
        // jd[0] is the first member of the root object. It is expected to be the entry list that
        // SaveJson writes through the manager's list field, read here by position rather than by
        // name.
        for (int i = 0; i < jd[0].Count; i++)
        {
            LevelID ld = new LevelID();
            ld.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            ld.Data.Grammar = jdData["Grammar"].ToString();
            ld.Data.Des = jdData["Des"].ToString();
            ld.Data.InRandom = jdData["InRandom"].ToString();
            IDM.Add(ld.ID, ld.Data);
        }
        return IDM;
    }

    /// <summary>
    /// Rows are copied into new LevelID objects inside a LevelIDManager, so the file keeps the
    /// ID/Data shape that LoadJson_LevelID reads back.
    /// </summary>
    public static void SaveJson(Dictionary<string, LevelIDData> IDM)
    {
        LevelIDManager ldm = new LevelIDManager();
        List<string> ldKey = new List<string>(IDM.Keys);
        // String order is not numeric order: keys "9" and "10" are written as "10" then "9".
        // Loading is not affected, because rows are looked up by ID rather than by position.
        ldKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in ldKey)
        {
            LevelID ld = new LevelID();
            ld.ID = key;
            ld.Data.Grammar = IDM[key].Grammar;
            ld.Data.Des = IDM[key].Des;
            ld.Data.InRandom = IDM[key].InRandom;
            ldm.ManagerList.Add(ld);
        }
        string strJson = JsonMapper.ToJson(ldm);
        SaveJsonBaseData(strJson, LevelID_Path);
    }

    /// <summary>
    /// Clones the row with the highest numeric key into key max+1. For example, keys "1", "2" and
    /// "7" give a new row "8" copied from "7". With no keys, GetMaxKey returns 0 and IDM["0"]
    /// throws unless a row "0" exists.
    /// </summary>
    public static void AddJson(ref Dictionary<string, LevelIDData> IDM)
    {
        LevelID ld = new LevelID();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        ld.ID = (max + 1).ToString();
        ld.Data.Grammar = IDM[maxStr].Grammar;
        ld.Data.Des = IDM[maxStr].Des;
        ld.Data.InRandom = IDM[maxStr].InRandom;
        //AddJson
        IDM.Add(ld.ID, ld.Data);
    }
    #endregion

    #region RoadGroup
    /// <summary>
    /// Builds an index from group name to the road IDs that list it. Each road's Group string is
    /// split on '*', and "0" means no group and is skipped. Example: road "101" with Group "2*5"
    /// and road "102" with Group "5" give {"2": [101], "5": [101, 102]}.
    /// </summary>
    public static Dictionary<string, RoadGroup> LoadJson_RoadGroup(

        Dictionary<string, RoadIDData> RoadIDManager)
    {
        Dictionary<string, RoadGroup> data = new Dictionary<string, RoadGroup>();
        foreach (KeyValuePair<string, RoadIDData> kvp in RoadIDManager)
        {
            // Split always returns at least one part. An empty Group string therefore yields the
            // group name "", which is indexed like any other name, and a road naming the same
            // group twice is added to it twice.
            List<string> list = new List<string>(kvp.Value.Group.Split('*'));
            foreach (string group in list)
            {
                if (group.Equals("0"))
                {
                }
                else
                {
                    // The first road seen for a group creates its RoadGroup and later roads append
                    // to it, so road IDs follow the enumeration order of RoadIDManager.
                    if (!data.ContainsKey(group))
                    {
                        data.Add(group, new RoadGroup());
                        data[group].Data.Add(kvp.Key);
                    }
                    else
                    {
                        data[group].Data.Add(kvp.Key);
                    }
                }
            }
        }
        return data;
    }
    #endregion

    #region RoadChain
    /// <summary>
    /// For every road, expands its Chain string into a concrete sequence. The string is split into
    /// segments on '|'; a segment with several '*' options gets one random pick, and a
    /// single-option segment is copied as is.
    /// </summary>
    public static Dictionary<string, List<string>> LoadJson_RoadChain(Dictionary<string, RoadIDData> RoadIDManager)
    {
        Dictionary<string, List<string>> data = new Dictionary<string, List<string>>();
        foreach (KeyValuePair<string, RoadIDData> kvp in RoadIDManager)
        {
            List<string> list = new List<string>();
            // An empty Chain string gives one empty segment, which is copied as the single road
            // "".
            string[] strList = kvp.Value.Chain.Split('|');
            List<string> strList2 = new List<string>(strList);
            // last holds the previous random pick, so consecutive choice segments avoid repeating
            // the same road; fixed segments never update it. Example: Chain "1|2*3|3*4" adds "1",
            // then picks "2" or "3"; if "3" was picked, the last segment can only give "4".
            string last = string.Empty;
            foreach (string str in strList2)
            {
                List<string> roadList = new List<string>(str.Split('*'));
                if (roadList.Count > 1)
                {
                    List<string> templist = new List<string>();
                    foreach (string item in roadList)
                    {
                        // If every option equals last (for example "3*3" right after a pick of
                        // "3"), templist stays empty and the indexer below throws.
                        if (!item.Equals(last))
                        {
                            templist.Add(item);
                        }
                    }
                    // The index comes from RandomHelper.GetRandom over 0 and templist.Count. The
                    // chosen road also becomes last for the next segment.
                    last = templist[RandomHelper.GetRandom(0, templist.Count)];
                    list.Add(last);
                }
                else
                {
                    list.Add(roadList[0]);
                }
            }
            data.Add(kvp.Key, list);
        }
        return data;
    }
    #endregion

    #region RoadID
    /// <summary>
    /// path defaults to the RoadID asset but can name any Resources asset with the same layout.
    /// Returns null under the same conditions as LoadJsonBaseData.
    /// </summary>
    public static Dictionary<string, RoadIDData> LoadJson_RoadID(string path = RoadID_MobilePath)
    {
        JsonData jd = LoadJsonBaseData(path);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, RoadIDData> IDM = new Dictionary<string, RoadIDData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            RoadID rd = new RoadID();
            rd.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            rd.Data.Diff = jdData["Diff"].ToString();
            rd.Data.Style = jdData["Style"].ToString();
            rd.Data.Task = jdData["Task"].ToString();
            rd.Data.TaskCount = jdData["TaskCount"].ToString();
            rd.Data.Env = jdData["Env"].ToString();
            rd.Data.Mode = jdData["Mode"].ToString();
            rd.Data.Des = jdData["Des"].ToString();
            rd.Data.DList = jdData["DList"].ToString();
            rd.Data.Group = jdData["Group"].ToString();
            rd.Data.Chain = jdData["Chain"].ToString();
            IDM.Add(rd.ID, rd.Data);
        }
        return IDM;
    }

    /// <summary>
    /// path must be a write path relative to Application.dataPath. Use the file that the Resources
    /// key given to LoadJson_RoadID names, or the edited table lands in a different file.
    /// </summary>
    public static void SaveJson(Dictionary<string, RoadIDData> IDM, string path = RoadID_Path)
    {
        RoadIDManager rdm = new RoadIDManager();
        List<string> rdKey = new List<string>(IDM.Keys);
        rdKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in rdKey)
        {
            RoadID rd = new RoadID();
            rd.ID = key;
            rd.Data.Diff = IDM[key].Diff;
            rd.Data.Style = IDM[key].Style;
            rd.Data.Task = IDM[key].Task;
            rd.Data.TaskCount = IDM[key].TaskCount;
            rd.Data.Env = IDM[key].Env;
            rd.Data.Mode = IDM[key].Mode;
            rd.Data.Des = IDM[key].Des;
            rd.Data.DList = IDM[key].DList;
            rd.Data.Group = IDM[key].Group;
            rd.Data.Chain = IDM[key].Chain;
            rdm.ManagerList.Add(rd);
        }
        string strJson = JsonMapper.ToJson(rdm);
        SaveJsonBaseData(strJson, path);
    }

    /// <summary>
    /// Copies all ten fields of the highest-ID road into ID max+1. Every field is a string, so the
    /// clone can be edited without touching the source row.
    /// </summary>
    public static void AddJson(ref Dictionary<string, RoadIDData> IDM)
    {
        RoadID rm = new RoadID();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        rm.ID = (max + 1).ToString();
        rm.Data.Diff = IDM[maxStr].Diff;
        rm.Data.Style = IDM[maxStr].Style;
        rm.Data.Task = IDM[maxStr].Task;
        rm.Data.TaskCount = IDM[maxStr].TaskCount;
        rm.Data.Env = IDM[maxStr].Env;
        rm.Data.Mode = IDM[maxStr].Mode;
        rm.Data.Des = IDM[maxStr].Des;
        rm.Data.DList = IDM[maxStr].DList;
        rm.Data.Group = IDM[maxStr].Group;
        rm.Data.Chain = IDM[maxStr].Chain;
        //AddJson
        IDM.Add(rm.ID, rm.Data);
    }
    #endregion

    #region UnitRoad
    /// <summary>
    /// Each unit row has Des, Style and Lock plus a Data array of placed items. Each item (CID,
    /// BaseData, RouteData, OperateData and the packed transform DMatrix) becomes a UnitInfoData in
    /// file order.
    /// </summary>
    public static Dictionary<string, UnitInfoDetail> LoadJson_UnitRoad(string path = UnitRoad_MobilePath)
    {
        JsonData jd = LoadJsonBaseData(path);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, UnitInfoDetail> IDM = new Dictionary<string, UnitInfoDetail>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            UnitInfo ui = new UnitInfo();
            ui.ID = jd[0][i]["ID"].ToString();
            ui.Detail.Des = jd[0][i]["Detail"]["Des"].ToString();
            ui.Detail.Style = jd[0][i]["Detail"]["Style"].ToString();
            ui.Detail.Lock = jd[0][i]["Detail"]["Lock"].ToString();
            JsonData jdData = jd[0][i]["Detail"]["Data"];
            for (int j = 0; j < jdData.Count; j++)
            {
                UnitInfoData uid = new UnitInfoData();
                uid.CID = jdData[j]["CID"].ToString();
                uid.BaseData = jdData[j]["BaseData"].ToString();
                uid.RouteData = jdData[j]["RouteData"].ToString();
                uid.OperateData = jdData[j]["OperateData"].ToString();
                uid.DMatrix = jdData[j]["DMatrix"].ToString();
                ui.Detail.Data.Add(uid);
            }
            IDM.Add(ui.ID, ui.Detail);
        }
        return IDM;
    }

    /// <summary>
    /// Makes a fresh UnitInfoData copy of every placed item, so the serialized manager does not
    /// share item objects with IDM.
    /// </summary>
    public static void SaveJson(Dictionary<string, UnitInfoDetail> IDM, string path = UnitRoad_Path)
    {
        UnitInfoManager uim = new UnitInfoManager();
        List<string> uiKey = new List<string>(IDM.Keys);
        uiKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in uiKey)
        {
            UnitInfo ui = new UnitInfo();
            ui.ID = key;
            ui.Detail.Des = IDM[key].Des;
            ui.Detail.Style = IDM[key].Style;
            ui.Detail.Lock = IDM[key].Lock;
            foreach (UnitInfoData item in IDM[key].Data)
            {
                UnitInfoData uid = new UnitInfoData();
                uid.CID = item.CID;
                uid.DMatrix = item.DMatrix;
                uid.BaseData = item.BaseData;
                uid.RouteData = item.RouteData;
                uid.OperateData = item.OperateData;
                ui.Detail.Data.Add(uid);
            }
            uim.ManagerList.Add(ui);
        }
        string strJson = JsonMapper.ToJson(uim);
        SaveJsonBaseData(strJson, path);
    }

    /// <summary>
    /// Type 0 searches up to UnitRoadMaxID and any other Type up to UnitPropMaxID. Example: keys
    /// 10005, 10010 and 20003 give 10011 for Type 0 and 20004 for Type 1. The new row gets the same
    /// Data list object as its source, not a copy, so item changes on one row show on the other
    /// until one is given a new list, as SaveJson_Node does.
    /// </summary>
    public static void AddJson(ref Dictionary<string, UnitInfoDetail> IDM, int Type)
    {
        UnitInfo ui = new UnitInfo();
        //AddData
        string search = Type == 0 ? UnitRoadMaxID : UnitPropMaxID;
        int max = GetMaxKey(new List<string>(IDM.Keys), search);
        string maxStr = max.ToString();
        ui.ID = (max + 1).ToString();
        ui.Detail.Data = IDM[maxStr].Data;
        ui.Detail.Des = IDM[maxStr].Des;
        ui.Detail.Style = IDM[maxStr].Style;
        ui.Detail.Lock = IDM[maxStr].Lock;
        //AddJson
        IDM.Add(ui.ID, ui.Detail);
    }

    /// <summary>
    /// Captures the scene layout of unit key. RoadItem contributes only its first child, then every
    /// child of PropItem is appended, so a captured road entry always comes first in Data. Data is
    /// replaced only when at least one item was captured, and key must already exist in IDM or the
    /// indexer throws.
    /// </summary>
    public static void SaveJson_Node(string key, ref Dictionary<string, UnitInfoDetail> IDM)
    {
        GameObject parent = GameObject.Find(UnitRoadParent);
        if (parent == null)
        {
            return;
        }
        else
        {
            UnitInfoDetail uid = new UnitInfoDetail();
            Transform trans_road = parent.transform.FindChild(PrefabRoadItem);
            if (trans_road != null)
            {
                GetSingleData(trans_road, ref uid.Data);
            }
            Transform trans_prop = parent.transform.FindChild(PrefabPropItem);
            if (trans_prop != null)
            {
                GetData(trans_prop, ref uid.Data);
            }
            if (uid.Data.Count > 0)
            {
                IDM[key].Data = uid.Data;
            }
        }
    }

    /// <summary>
    /// Works like SaveJson_Node, except that every child of RoadItem is read through GetData, not
    /// only the first, so a unit can end up with several road entries ahead of its props.
    /// </summary>
    public static void SaveJson_Node_UnSafe(string key, ref Dictionary<string, UnitInfoDetail> IDM)
    {
        GameObject parent = GameObject.Find(UnitRoadParent);
        if (parent == null)
        {
            return;
        }
        else
        {
            UnitInfoDetail uid = new UnitInfoDetail();
            Transform trans_road = parent.transform.FindChild(PrefabRoadItem);
            if (trans_road != null)
            {
                GetData(trans_road, ref uid.Data);
            }
            Transform trans_prop = parent.transform.FindChild(PrefabPropItem);
            if (trans_prop != null)
            {
                GetData(trans_prop, ref uid.Data);
            }
            if (uid.Data.Count > 0)
            {
                IDM[key].Data = uid.Data;
            }
        }
    }
    #endregion

    #region UnitPath
    /// <summary>
    /// Reads rows keyed by ID with Path, Type, CType, Use, Amo and Consumption strings. Returns
    /// null under the same conditions as LoadJsonBaseData.
    /// </summary>
    public static Dictionary<string, UnitPathData> LoadJson_UnitPath(string path = Unit_MobilePath)
    {
        JsonData jd = LoadJsonBaseData(path);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, UnitPathData> IDM = new Dictionary<string, UnitPathData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            UnitPath up = new UnitPath();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.Path = jdData["Path"].ToString();
            up.Data.Type = jdData["Type"].ToString();
            up.Data.CType = jdData["CType"].ToString();
            up.Data.Use = jdData["Use"].ToString();
            up.Data.Amo = jdData["Amo"].ToString();
            // Consumption is read through ValueStr on a throwaway JsonData instead of ToString, as
            // Light is in LoadJson_LightMap; the other fields use ToString.
            JsonData null_injson_problem = new JsonData();
            up.Data.Consumption = null_injson_problem.ValueStr(jdData["Consumption"]);
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, UnitPathData> IDM, string path = Unit_Path)
    {
        UnitPathManager upm = new UnitPathManager();
        List<string> upKey = new List<string>(IDM.Keys);
        upKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in upKey)
        {
            UnitPath up = new UnitPath();
            up.ID = key;
            up.Data.Path = IDM[key].Path;
            up.Data.Type = IDM[key].Type;
            up.Data.CType = IDM[key].CType;
            up.Data.Use = IDM[key].Use;
            up.Data.Amo = IDM[key].Amo;
            up.Data.Consumption = IDM[key].Consumption;
            upm.ManagerList.Add(up);
        }
        string strJson = JsonMapper.ToJson(upm);
        SaveJsonBaseData(strJson, path);
    }

    /// <summary>
    /// Type 0 takes the highest ID up to RoadDetailMaxID and any other value up to PropDetailMaxID,
    /// then clones that row into ID max+1.
    /// </summary>
    public static void AddJson(ref Dictionary<string, UnitPathData> IDM, int Type = 0)
    {
        UnitPath up = new UnitPath();
        string search = Type == 0 ? RoadDetailMaxID : PropDetailMaxID;
        int max = GetMaxKey(new List<string>(IDM.Keys), search);
        string maxStr = max.ToString();
        up.ID = (max + 1).ToString();
        up.Data.Path = IDM[maxStr].Path;
        up.Data.Type = IDM[maxStr].Type;
        up.Data.CType = IDM[maxStr].CType;
        up.Data.Use = IDM[maxStr].Use;
        up.Data.Amo = IDM[maxStr].Amo;
        up.Data.Consumption = IDM[maxStr].Consumption;
        IDM.Add(up.ID, up.Data);
    }
    #endregion

    #region RobotAction

    /// <summary>
    /// Parses each robot's Action string "type:parameter|type:parameter" into RobotAction objects,
    /// keeping the order of the string. Example: "0:5|1:120" gives (0,5) then (1,120). A part
    /// without ':' makes actionItem[1] throw, and parts after a second ':' are ignored;
    /// RobotDataCheck rejects both shapes.
    /// </summary>
    public static Dictionary<string, List<RobotAction>> LoadJson_RobotAction(Dictionary<string, RobotAIData> data)
    {
        Dictionary<string, List<RobotAction>> IDM = new Dictionary<string, List<RobotAction>>();
        foreach (KeyValuePair<string, RobotAIData> kvp in data)
        {
            string key = kvp.Key;
            string strData = kvp.Value.Action;
            List<RobotAction> action = new List<RobotAction>();
            // The list is registered before it is filled; IDM[key] below returns this same list.
            IDM.Add(key, action);
            List<string> robotActionAll = new List<string>(strData.Split('|'));
            foreach (string robotAction in robotActionAll)
            {
                List<string> actionItem = new List<string>(robotAction.Split(':'));
                RobotAction rat = new RobotAction();
                rat.Type = actionItem[0];
                rat.Parameter = actionItem[1];
                IDM[key].Add(rat);
            }
        }
        return IDM;
    }
    #endregion

    #region RobotAI
    /// <summary>
    /// Loads UnitRobot rows whose only field is the packed Action string, later parsed by
    /// LoadJson_RobotAction and RobotDataCheck.
    /// </summary>
    public static Dictionary<string, RobotAIData> LoadJson_RobotAI()
    {
        JsonData jd = LoadJsonBaseData(UnitRobot_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, RobotAIData> IDM = new Dictionary<string, RobotAIData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            RobotAI up = new RobotAI();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.Action = jdData["Action"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, RobotAIData> IDM)
    {
        RobotAIManager upm = new RobotAIManager();
        List<string> upKey = new List<string>(IDM.Keys);
        upKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in upKey)
        {
            RobotAI up = new RobotAI();
            up.ID = key;
            up.Data.Action = IDM[key].Action;
            upm.ManagerList.Add(up);
        }
        string strJson = JsonMapper.ToJson(upm);
        SaveJsonBaseData(strJson, UnitRobot_Path);
    }

    public static void AddJson(ref Dictionary<string, RobotAIData> IDM)
    {
        RobotAI up = new RobotAI();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        up.ID = (max + 1).ToString();
        up.Data.Action = IDM[maxStr].Action;
        //AddJson
        IDM.Add(up.ID, up.Data);
    }
    #endregion

    #region TaskClass
    /// <summary>
    /// Each TaskID row carries eight string fields read with ToString, so numeric values in the
    /// file come back as their text.
    /// </summary>
    public static Dictionary<string, TaskIDData> LoadJson_TaskID()
    {
        JsonData jd = LoadJsonBaseData(TaskID_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, TaskIDData> IDM = new Dictionary<string, TaskIDData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            TaskID ti = new TaskID();
            ti.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            ti.Data.TaskStyle = jdData["TaskStyle"].ToString();
            ti.Data.TaskCount = jdData["TaskCount"].ToString();
            ti.Data.UseCompound = jdData["UseCompound"].ToString();
            ti.Data.CompoundStyle = jdData["CompoundStyle"].ToString();
            ti.Data.CompoundCount = jdData["CompoundCount"].ToString();
            ti.Data.UseMany = jdData["UseMany"].ToString();
            ti.Data.ManyStyle = jdData["ManyStyle"].ToString();
            ti.Data.ManyCount = jdData["ManyCount"].ToString();
            IDM.Add(ti.ID, ti.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, TaskIDData> IDM)
    {
        TaskIDManager uim = new TaskIDManager();
        List<string> uiKey = new List<string>(IDM.Keys);
        uiKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in uiKey)
        {
            TaskID ti = new TaskID();
            ti.ID = key;
            ti.Data.TaskStyle = IDM[key].TaskStyle;
            ti.Data.TaskCount = IDM[key].TaskCount;
            ti.Data.UseCompound = IDM[key].UseCompound;
            ti.Data.CompoundStyle = IDM[key].CompoundStyle;
            ti.Data.CompoundCount = IDM[key].CompoundCount;
            ti.Data.UseMany = IDM[key].UseMany;
            ti.Data.ManyStyle = IDM[key].ManyStyle;
            ti.Data.ManyCount = IDM[key].ManyCount;
            uim.ManagerList.Add(ti);
        }
        string strJson = JsonMapper.ToJson(uim);
        SaveJsonBaseData(strJson, TaskID_Path);
    }

    public static void AddJson(ref Dictionary<string, TaskIDData> IDM)
    {
        TaskID ti = new TaskID();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        ti.ID = (max + 1).ToString();
        ti.Data.TaskStyle = IDM[maxStr].TaskStyle;
        ti.Data.TaskCount = IDM[maxStr].TaskCount;
        ti.Data.UseCompound = IDM[maxStr].UseCompound;
        ti.Data.CompoundStyle = IDM[maxStr].CompoundStyle;
        ti.Data.CompoundCount = IDM[maxStr].CompoundCount;
        ti.Data.UseMany = IDM[maxStr].UseMany;
        ti.Data.ManyStyle = IDM[maxStr].ManyStyle;
        ti.Data.ManyCount = IDM[maxStr].ManyCount;

        //AddJson
        IDM.Add(ti.ID, ti.Data);
    }
    #endregion

    #region LoadTip
    public static Dictionary<string, LoadTipData> LoadJson_LoadTip()
    {
        JsonData jd = LoadJsonBaseData(LoadTip_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, LoadTipData> IDM = new Dictionary<string, LoadTipData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            LoadTipID ltd = new LoadTipID();
            ltd.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            ltd.Data.Tip = jdData["Tip"].ToString();
            IDM.Add(ltd.ID, ltd.Data);
        }
        return IDM;
    }

    /// <summary>
    /// Returns the tip IDs only. If the asset cannot be loaded it returns an empty list rather than
    /// null, so callers can iterate without a null check.
    /// </summary>
    public static List<string> LoadJson_LoadTipList()
    {
        Dictionary<string, LoadTipData> data = LoadJson_LoadTip();
        return data == null ? new List<string>() : new List<string>(data.Keys);
    }

    /// <summary>
    /// Unlike the other SaveJson methods, keys are parsed to int and sorted numerically, so "9" is
    /// written before "10". Every key must be an integer, or int.Parse throws FormatException.
    /// </summary>
    public static void SaveJson(Dictionary<string, LoadTipData> IDM)
    {
        LoadTipManager jm = new LoadTipManager();
        List<string> Key = new List<string>(IDM.Keys);
        List<int> intKey = GetIntList(Key);
        intKey.Sort();//Json存储的时候按照ID排序存储
        foreach (int key in intKey)
        {
            LoadTipID jd = new LoadTipID();
            jd.ID = key.ToString();
            jd.Data.Tip = IDM[key.ToString()].Tip;
            jm.ManagerList.Add(jd);
        }
        string strJson = JsonMapper.ToJson(jm);
        SaveJsonBaseData(strJson, LoadTip_Path);
    }
    private static List<int> GetIntList(List<string> str)
    {
        List<int> k = new List<int>();
        foreach (string item in str)
        {
            k.Add(int.Parse(item));
        }
        return k;
    }

    public static void AddJson(ref Dictionary<string, LoadTipData> IDM)
    {
        LoadTipID ltd = new LoadTipID();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        ltd.ID = (max + 1).ToString();
        ltd.Data.Tip = IDM[maxStr].Tip;
        //AddJson
        IDM.Add(ltd.ID, ltd.Data);
    }
    #endregion

    #region BulletPath
    /// <summary>
    /// Turns each UnitBulletData into its bullet list. Init is called on every entry before
    /// GetBulletList; the BulletStype and UnitRoute converters below use the same order.
    /// </summary>
    public static Dictionary<string, List<BulletInfo>> LoadJson_BulletInfo(Dictionary<string, UnitBulletData> dicData)
    {
        Dictionary<string, List<BulletInfo>> data = new Dictionary<string, List<BulletInfo>>();
        foreach (KeyValuePair<string, UnitBulletData> kvp in dicData)
        {
            kvp.Value.Init();
            data.Add(kvp.Key, kvp.Value.GetBulletList());
        }
        return data;
    }
    #endregion

    #region UnitBullet
    /// <summary>
    /// Bullet rows hold one packed CData string, which is expanded later through
    /// LoadJson_BulletInfo.
    /// </summary>
    public static Dictionary<string, UnitBulletData> LoadJson_UnitBullet()
    {
        JsonData jd = LoadJsonBaseData(UnitBullet_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, UnitBulletData> IDM = new Dictionary<string, UnitBulletData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            UnitBullet up = new UnitBullet();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.CData = jdData["CData"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, UnitBulletData> IDM)
    {
        UnitBulletManager upm = new UnitBulletManager();
        List<string> upKey = new List<string>(IDM.Keys);
        upKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in upKey)
        {
            UnitBullet up = new UnitBullet();
            up.ID = key;
            up.Data.CData = IDM[key].CData;
            upm.ManagerList.Add(up);
        }
        string strJson = JsonMapper.ToJson(upm);
        SaveJsonBaseData(strJson, UnitBullet_Path);
    }

    public static void AddJson(ref Dictionary<string, UnitBulletData> IDM)
    {
        UnitBullet up = new UnitBullet();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        up.ID = (max + 1).ToString();
        up.Data.CData = IDM[maxStr].CData;
        //AddJson
        IDM.Add(up.ID, up.Data);
    }
    #endregion

    #region BulletGroup
    /// <summary>
    /// Bullet group rows hold a single CData string, stored as is.
    /// </summary>
    public static Dictionary<string, BulletGroupData> LoadJson_BulletGroup()
    {
        JsonData jd = LoadJsonBaseData(BulletGroup_MobilePath);
        if (jd == null)
        {
            return null;
        }

        Dictionary<string, BulletGroupData> IDM = new Dictionary<string, BulletGroupData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            BulletGroup up = new BulletGroup();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.CData = jdData["CData"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, BulletGroupData> IDM)
    {
        BulletGroupManager data = new BulletGroupManager();
        List<string> keys = new List<string>(IDM.Keys);
        keys.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in keys)
        {
            BulletGroup bullet = new BulletGroup();
            bullet.ID = key;
            bullet.Data.CData = IDM[key].CData;
            data.ManagerList.Add(bullet);
        }
        string strJson = JsonMapper.ToJson(data);
        SaveJsonBaseData(strJson, BulletGroup_Path);
    }

    public static void AddJson(ref Dictionary<string, BulletGroupData> IDM)
    {
        BulletGroup bullet = new BulletGroup();
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        bullet.ID = (max + 1).ToString();
        bullet.Data.CData = IDM[maxStr].CData;
        IDM.Add(bullet.ID, bullet.Data);
    }
    #endregion

    #region BulletStype
    /// <summary>
    /// Expands every BulletStypeData into a list of Vector3 values by calling Init and then
    /// GetBulletStypeList on each entry.
    /// </summary>
    public static Dictionary<string, List<Vector3>> LoadJson_BulletStypeV3(Dictionary<string, BulletStypeData> dicData)
    {
        Dictionary<string, List<Vector3>> data = new Dictionary<string, List<Vector3>>();
        foreach (KeyValuePair<string, BulletStypeData> kvp in dicData)
        {
            kvp.Value.Init();
            data.Add(kvp.Key, kvp.Value.GetBulletStypeList());
        }
        return data;
    }

    public static Dictionary<string, BulletStypeData> LoadJson_BulletStype()
    {
        JsonData jd = LoadJsonBaseData(BulletStype_MobilePath);
        if (jd == null)
        {
            return null;
        }
        Dictionary<string, BulletStypeData> IDM = new Dictionary<string, BulletStypeData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            BulletStype up = new BulletStype();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.CData = jdData["CData"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, BulletStypeData> IDM)
    {
        BulletStypeManager data = new BulletStypeManager();
        List<string> keys = new List<string>(IDM.Keys);
        keys.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in keys)
        {
            BulletStype bt = new BulletStype();
            bt.ID = key;
            bt.Data.CData = IDM[key].CData;
            // The manager's list field is named ManangerList, and JsonMapper writes that field
            // name into the file. Loading reads jd[0] by position, so the name does not matter
            // there.
            data.ManangerList.Add(bt);
        }
        string strJson = JsonMapper.ToJson(data);
        SaveJsonBaseData(strJson, BulletStype_Path);
    }

    public static void AddJson(ref Dictionary<string, BulletStypeData> IDM)
    {
        BulletStype bt = new BulletStype();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        bt.ID = (max + 1).ToString();
        bt.Data.CData = IDM[maxStr].CData;
        //AddJson
        IDM.Add(bt.ID, bt.Data);
    }
    #endregion

    #region UnitRoute
    /// <summary>
    /// Expands every UnitRouteData into its RouteInfo list, again calling Init before GetRouteList.
    /// </summary>
    public static Dictionary<string, List<RouteInfo>> LoadJson_UnitRouteList(Dictionary<string, UnitRouteData> dicData)
    {
        Dictionary<string, List<RouteInfo>> data = new Dictionary<string, List<RouteInfo>>();
        foreach (KeyValuePair<string, UnitRouteData> kvp in dicData)
        {
            kvp.Value.Init();
            data.Add(kvp.Key, kvp.Value.GetRouteList());
        }
        return data;
    }

    /// <summary>
    /// Unit route rows hold one CData string, which LoadJson_UnitRouteList expands.
    /// </summary>
    public static Dictionary<string, UnitRouteData> LoadJson_UnitRoute()
    {
        JsonData jd = LoadJsonBaseData(UnitRoute_MobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, UnitRouteData> IDM = new Dictionary<string, UnitRouteData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            UnitRoute up = new UnitRoute();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.CData = jdData["CData"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, UnitRouteData> IDM)
    {
        UnitRouteManager upm = new UnitRouteManager();
        List<string> upKey = new List<string>(IDM.Keys);
        upKey.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in upKey)
        {
            UnitRoute up = new UnitRoute();
            up.ID = key;
            up.Data.CData = IDM[key].CData;
            upm.ManagerList.Add(up);
        }
        string strJson = JsonMapper.ToJson(upm);
        SaveJsonBaseData(strJson, UnitRoute_Path);
    }

    public static void AddJson(ref Dictionary<string, UnitRouteData> IDM)
    {
        UnitRoute up = new UnitRoute();
        //AddData
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        up.ID = (max + 1).ToString();
        up.Data.CData = IDM[maxStr].CData;
        //AddJson
        IDM.Add(up.ID, up.Data);
    }
    #endregion

    #region RouteGroup
    public static Dictionary<string, RouteGroupData> LoadJson_RouteGroup()
    {
        JsonData jd = LoadJsonBaseData(RouteGroup_MobilePath);
        if (jd == null)
        {
            return null;
        }

        Dictionary<string, RouteGroupData> IDM = new Dictionary<string, RouteGroupData>();
        for (int i = 0; i < jd[0].Count; i++)
        {
            RouteGroup up = new RouteGroup();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.CData = jdData["CData"].ToString();
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    public static void SaveJson(Dictionary<string, RouteGroupData> IDM)
    {
        RouteGroupManager data = new RouteGroupManager();
        List<string> keys = new List<string>(IDM.Keys);
        keys.Sort();//Json存储的时候按照ID排序存储
        foreach (string key in keys)
        {
            RouteGroup bullet = new RouteGroup();
            bullet.ID = key;
            bullet.Data.CData = IDM[key].CData;
            data.ManagerList.Add(bullet);
        }
        string strJson = JsonMapper.ToJson(data);
        SaveJsonBaseData(strJson, RouteGroup_Path);
    }

    public static void AddJson(ref Dictionary<string, RouteGroupData> IDM)
    {
        RouteGroup bullet = new RouteGroup();
        int max = GetMaxKey(new List<string>(IDM.Keys));
        string maxStr = max.ToString();
        bullet.ID = (max + 1).ToString();
        bullet.Data.CData = IDM[maxStr].CData;
        IDM.Add(bullet.ID, bullet.Data);
    }
    #endregion

    #region TextClass
    /// <summary>
    /// Loads through LoadJsonManage.Load into a TextClassManager instead of reading JsonData by
    /// hand. It then fills each TextClass's map from its ListData, keyed by item ID, and indexes
    /// the classes by name. A null result from the loader returns null, and two classes with the
    /// same name make dataMap.Add throw.
    /// </summary>
    public static Dictionary<string, TextClass> LoadJson_TextClass()
    {
        Dictionary<string, TextClass> dataMap = new Dictionary<string, TextClass>();
        TextClassManager data = new TextClassManager();
        data = LoadJsonManage.Load(data, TextClass_MobilePath) as TextClassManager;
        if (data == null)
        {
            return null;
        }
        for (int i = 0; i < data.ManagetList.Count; i++)
        {
            foreach (TextClassData item in data.ManagetList[i].ListData)
            {
                data.ManagetList[i].GetMapData().Add(item.ID, item);
            }
            dataMap.Add(data.ManagetList[i].name, data.ManagetList[i]);
        }
        return dataMap;
    }

    private static void DicFunc(IDictionary dic)
    {

    }

    /// <summary>
    /// Writes classes in dictionary enumeration order, without sorting. Only name and ListData are
    /// set on the copies, and ListData is the same list object as in IDM.
    /// </summary>
    public static void SaveJson(Dictionary<string, TextClass> IDM)
    {
        TextClassManager data = new TextClassManager();
        //遍历
        foreach (KeyValuePair<string, TextClass> kvp in IDM)
        {
            TextClass item = new TextClass();
            item.name = kvp.Key;
            item.ListData = kvp.Value.ListData;
            data.ManagetList.Add(item);
        }
        string strJson = JsonMapper.ToJson(data);
        SaveJsonBaseData(strJson, TextClass_Path);
    }
    #endregion

    #region LightMap
    /// <summary>
    /// One helper JsonData is created outside the loop and reused for every row's Light value.
    /// </summary>
    public static Dictionary<string, LightMapEditorData> LoadJson_LightMap()
    {
        JsonData jd = LoadJsonBaseData(LightMap_EditorMobilePath);
        if (jd == null)
        {
            return null;
        }
        //再Load
        Dictionary<string, LightMapEditorData> IDM = new Dictionary<string, LightMapEditorData>();
        JsonData null_injson_problem = new JsonData();
        for (int i = 0; i < jd[0].Count; i++)
        {
            LightMapEditor up = new LightMapEditor();
            up.ID = jd[0][i]["ID"].ToString();
            JsonData jdData = jd[0][i]["Data"];
            up.Data.Light = null_injson_problem.ValueStr(jdData["Light"]);
            IDM.Add(up.ID, up.Data);
        }
        return IDM;
    }

    /// <summary>
    /// Clones the highest-ID Light value into ID max+1, the same way as the other AddJson methods,
    /// and needs a non-empty IDM for the lookup.
    /// </summary>
    public static void AddJson(ref Dictionary<string, LightMapEditorData> IDM)
    {
        LightMapEditor up = new LightMapEditor();
        int max = GetMaxKey(new List<string>(IDM.Keys));
        up.ID = (max + 1).ToString();
        up.Data.Light = IDM[max.ToString()].Light;
        IDM.Add(up.ID, up.Data);
    }

    /// <summary>
    /// Rows are written in dictionary enumeration order rather than sorted by ID; loading does not
    /// depend on the order.
    /// </summary>
    public static void SaveJson(Dictionary<string, LightMapEditorData> IDM)
    {
        LightMapEditorManager upm = new LightMapEditorManager();
        foreach (KeyValuePair<string, LightMapEditorData> item in IDM)
        {
            LightMapEditor up = new LightMapEditor();
            up.ID = item.Key;
            up.Data.Light = item.Value.Light;

            upm.ManagerList.Add(up);
        }

        string strJson = JsonMapper.ToJson(upm);
        SaveJsonBaseData(strJson, LightMap_EditorPath);
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// Reads a text asset through Resources.Load, so path must be relative to a Resources folder
    /// and lack the extension. Returns null when nothing is found, when the asset is not a
    /// TextAsset (also logged as an error), when its text is empty, or when the parsed root has no
    /// members.
    /// </summary>
    public static JsonData LoadJsonBaseData(string path)
    {
        Object o = Resources.Load(path);
        if (o == null)
        {
            return null;
        }
        TextAsset v = (o as TextAsset);
        if (v == null)
        {
            Debug.LogError("Error:LoadJson");
            return null;
        }
        if (string.IsNullOrEmpty(v.text))
        {
            return null;
        }
        JsonData jd = JsonMapper.ToObject(v.text);
        if (jd == null)
        {
            return null;
        }
        // Callers index jd[0] directly, so an empty root must stop here.
        if (jd.Count <= 0)
        {
            return null;
        }
        return jd;
    }

    /// <summary>
    /// Reads straight from disk at Application.dataPath + path, so it takes the write-path
    /// constants, not the Resources keys. A missing file makes FileMode.Open throw
    /// FileNotFoundException; empty text or an empty root returns null, as in LoadJsonBaseData.
    /// </summary>
    public static JsonData LoadJsonFileStream(string path)
    {
        FileStream fs = new FileStream(Application.dataPath + path, FileMode.Open, FileAccess.ReadWrite);
        StreamReader sr = new StreamReader(fs);
        string str_Json = sr.ReadToEnd();
        sr.Close();
        fs.Close();
        if (string.IsNullOrEmpty(str_Json))
        {
            return null;
        }
        JsonData jd = JsonMapper.ToObject(str_Json);
        if (jd == null)
        {
            return null;
        }
        if (jd.Count <= 0)
        {
            return null;
        }
        return jd;
    }

    /// <summary>
    /// FileMode.Create overwrites any existing file, so each save replaces the whole table. The
    /// target folder must already exist.
    /// </summary>
    public static void SaveJsonBaseData(string strJson, string path)
    {
        FileStream fs = new FileStream(Application.dataPath + path, FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(strJson);
        sw.Flush();
        sw.Close();
        fs.Close();
    }

    /// <summary>
    /// Returns the largest key parsed as int, starting from 0, so an empty list or a list of only
    /// negative keys gives 0. Every key must parse as an int or int.Parse throws.
    /// </summary>
    public static int GetMaxKey(List<string> keys)
    {
        int max = 0;
        foreach (string key in keys)
        {
            int tempKey = int.Parse(key);
            if (tempKey > max)
            {
                max = tempKey;
            }
        }
        return max;
    }

    /// <summary>
    /// Same search over int keys, again with 0 as the floor.
    /// </summary>
    public static int GetMaxKey(List<int> keys)
    {
        int max = 0;
        foreach (int key in keys)
        {
            int tempKey = key;
            if (tempKey > max)
            {
                max = tempKey;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the largest key that does not exceed max, or 0 when none qualifies. Example: keys
    /// "10005", "10010", "20003" with max "19999" give 10010, while max "29999" gives 20003. max is
    /// parsed again for every key, so it must also be an integer string.
    /// </summary>
    public static int GetMaxKey(List<string> keys, string max)
    {
        int curmax = 0;
        foreach (string key in keys)
        {
            if (int.Parse(key).CompareTo(int.Parse(max)) > 0)
            {
                continue;
            }
            else
            {
                int tempKey = int.Parse(key);
                if (tempKey > curmax)
                {
                    curmax = tempKey;
                }
            }
        }
        return curmax;
    }

    /// <summary>
    /// Int version of the capped search: keys greater than max are skipped and 0 is the floor.
    /// </summary>
    public static int GetMaxKey(List<int> keys, int max)
    {
        int curmax = 0;
        foreach (int key in keys)
        {
            if (key.CompareTo(max) > 0)
            {
                continue;
            }
            else
            {
                int tempKey = key;
                if (tempKey > curmax)
                {
                    curmax = tempKey;
                }
            }
        }
        return curmax;
    }

    /// <summary>
    /// Packs a transform into "px*py*pz^rx*ry*rz^sx*sy*sz" using the invariant culture, so the
    /// decimal separator is '.' whatever the machine's locale. Example: position (1, 2.5, 0),
    /// rotation (0, 90, 0) and scale (1, 1, 1) give "1*2.5*0^0*90*0^1*1*1".
    /// </summary>
    public static string GetCompress(Vector3 pos, Vector3 rot, Vector3 scale)
    {
        return
            pos.x.ToString(CultureInfo.InvariantCulture) + "*" + pos.y.ToString(CultureInfo.InvariantCulture) + "*" + pos.z.ToString(CultureInfo.InvariantCulture)
            + "^" +
            rot.x.ToString(CultureInfo.InvariantCulture) + "*" + rot.y.ToString(CultureInfo.InvariantCulture) + "*" + rot.z.ToString(CultureInfo.InvariantCulture)
            + "^" +
            scale.x.ToString(CultureInfo.InvariantCulture) + "*" + scale.y.ToString(CultureInfo.InvariantCulture) + "*" + scale.z.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads only the first child of Item into a UnitInfoData and appends it. An Item with no
    /// children, or whose first child's name has no numeric prefix, adds nothing.
    /// </summary>
    public static void GetSingleData(Transform Item, ref List<UnitInfoData> list)
    {
        UnitInfoData uid = new UnitInfoData();
        int childCount = Item.childCount;
        if (childCount > 0)
        {
            int ID;
            Transform tMain = Item.GetChild(0);
            // The CID is the number before the first '_', or failing that before the first space:
            // "10023_copy" and "10023 (1)" both give 10023, while "Road10023" is skipped. A
            // matching child must carry a BaseBase component, whose three values are stored
            // through ToString.
            if (int.TryParse(tMain.name.Split('_')[0], out ID) || int.TryParse(tMain.name.Split(' ')[0], out ID))
            {
                uid.CID = ID.ToString();
                uid.BaseData = tMain.GetComponent<BaseBase>().BaseData.ToString();
                uid.RouteData = tMain.GetComponent<BaseBase>().RouteData.ToString();
                uid.OperateData = tMain.GetComponent<BaseBase>().OperateData.ToString();
                // Position and rotation are world values and scale is local.
                uid.DMatrix = GetCompress(tMain.position, tMain.eulerAngles, tMain.localScale);
                list.Add(uid);
            }
        }
    }

    /// <summary>
    /// Does the same capture as GetSingleData for every child of Item in sibling order, skipping
    /// children whose names have no numeric prefix.
    /// </summary>
    public static void GetData(Transform Item, ref List<UnitInfoData> list)
    {
        for (int i = 0; i < Item.childCount; i++)
        {
            UnitInfoData uid = new UnitInfoData();
            int ID;
            Transform tMain = Item.GetChild(i);
            if (int.TryParse(tMain.name.Split('_')[0], out ID) || int.TryParse(tMain.name.Split(' ')[0], out ID))
            {
                uid.CID = ID.ToString();
                uid.BaseData = tMain.GetComponent<BaseBase>().BaseData.ToString();
                uid.RouteData = tMain.GetComponent<BaseBase>().RouteData.ToString();
                uid.OperateData = tMain.GetComponent<BaseBase>().OperateData.ToString();
                uid.DMatrix = GetCompress(tMain.position, tMain.eulerAngles, tMain.localScale);
                list.Add(uid);
            }
        }
    }

    /// <summary>
    /// Resolves a '|'-separated grammar in which a segment such as "a*b*c" is a choice. With no '*'
    /// anywhere, the split segments are returned unchanged. Otherwise fixed segments are copied and
    /// clear the remembered picks, and within a run of choice segments the recent picks are passed
    /// to RandomHelper.GetRandom together with the new options.
    /// </summary>
    public static List<string> GetGrammar(string grammar)
    {
        List<string> returnList = new List<string>();
        int count = grammar.IndexOf('|');
        List<string> s1 = new List<string>(grammar.Split('|'));
        string temp1 = string.Empty;
        string temp2 = string.Empty;
        int lasttag = 0;
        if (grammar.Contains('*'.ToString()))
        {
            foreach (string item in s1)
            {
                if (item.Contains('*'.ToString()))
                {
                    List<string> data = new List<string>(item.Split('*'));
                    // This is the first choice after the start or after a fixed segment: a plain
                    // pick with Random.Range, whose int upper bound is exclusive.
                    if (temp1.Equals(string.Empty) && temp2.Equals(string.Empty))
                    {
                        temp1 = data[UnityEngine.Random.Range(0, data.Count)];
                        returnList.Add(temp1);
                        lasttag = 1;
                    }
                    else if (temp1.Equals(string.Empty) && !temp2.Equals(string.Empty) ||
                        !temp1.Equals(string.Empty) && temp2.Equals(string.Empty))
                    {
                        // This is the second choice of a run: the one earlier pick is passed along
                        // with the options.
                        if (!temp1.Equals(string.Empty))
                        {
                            temp2 = RandomHelper.GetRandom(data, temp1);
                            returnList.Add(temp2);
                        }
                        else if (!temp2.Equals(string.Empty))
                        {
                            temp1 = RandomHelper.GetRandom(data, temp2);
                            returnList.Add(temp1);
                        }
                    }
                    else if (lasttag == 1)
                    {
                        lasttag = 2;
                        temp1 = RandomHelper.GetRandom(data, temp1, temp2);
                        returnList.Add(temp1);
                    }
                    else if (lasttag == 2)
                    {
                        lasttag = 1;
                        temp2 = RandomHelper.GetRandom(data, temp1, temp2);
                        returnList.Add(temp2);
                    }
                }
                else
                {
                    // A fixed segment ends the run, so the next choice segment is picked without
                    // reference to earlier ones.
                    temp1 = string.Empty;
                    temp2 = string.Empty;
                    returnList.Add(item);
                }
            }
            return returnList;
        }
        else
        {
            return s1;
        }
    }

    /// <summary>
    /// Applies the same pick rules as GetGrammar, to every segment even when no '*' occurs, and
    /// joins the result back into one '|'-separated string. For example, "A|B*C" gives "A|B" or
    /// "A|C".
    /// </summary>
    public static string GetGrammarForRandom(string grammar)
    {
        List<string> returnList = new List<string>();
        List<string> s1 = new List<string>(grammar.Split('|'));
        string temp1 = string.Empty;
        string temp2 = string.Empty;
        int lasttag = 0;
        foreach (string item in s1)
        {
            if (item.Contains('*'.ToString()))
            {
                List<string> data = new List<string>(item.Split('*'));
                if (temp1.Equals(string.Empty) && temp2.Equals(string.Empty))
                {
                    temp1 = data[UnityEngine.Random.Range(0, data.Count)];
                    returnList.Add(temp1);
                    lasttag = 1;
                }
                else if (temp1.Equals(string.Empty) && !temp2.Equals(string.Empty) ||
                    !temp1.Equals(string.Empty) && temp2.Equals(string.Empty))
                {
                    if (!temp1.Equals(string.Empty))
                    {
                        temp2 = RandomHelper.GetRandom(data, temp1);
                        returnList.Add(temp2);
                    }
                    else if (!temp2.Equals(string.Empty))
                    {
                        temp1 = RandomHelper.GetRandom(data, temp2);
                        returnList.Add(temp1);
                    }
                }
                else if (lasttag == 1)
                {
                    lasttag = 2;
                    temp1 = RandomHelper.GetRandom(data, temp1, temp2);
                    returnList.Add(temp1);
                }
                else if (lasttag == 2)
                {
                    lasttag = 1;
                    temp2 = RandomHelper.GetRandom(data, temp1, temp2);
                    returnList.Add(temp2);
                }
            }
            else
            {
                temp1 = string.Empty;
                temp2 = string.Empty;
                returnList.Add(item);
            }
        }
        string returnStr = string.Empty;
        foreach (string item in returnList)
        {
            returnStr += item + "|";
        }
        // Drops the trailing '|' added by the loop. Split always yields at least one segment, so
        // returnStr is never empty here.
        returnStr = returnStr.Substring(0, returnStr.Length - 1);
        return returnStr;
    }

    /// <summary>
    /// Picks one option per segment, with no memory of earlier picks. In a segment with ':', only
    /// the part before the first ':' supplies options: "1*2:3|4" gives "1" or "2", then "4". A
    /// segment with '*' but no ':' picks among all its options, and a plain segment is kept.
    /// </summary>
    public static List<string> GetGrammarFormat(string grammar)
    {
        List<string> returnList = new List<string>();
        List<string> s1 = new List<string>(grammar.Split('|'));
        foreach (string item in s1)
        {
            if (item.Contains(':'.ToString()))
            {
                List<string> str1 = new List<string>(item.Split(':'));
                List<string> str2 = new List<string>(str1[0].Split('*'));
                int rd = UnityEngine.Random.Range(0, str2.Count);
                returnList.Add(str2[rd]);
            }
            else if (item.Contains('*'.ToString()))
            {
                List<string> str2 = new List<string>(item.Split('*'));
                int rd = UnityEngine.Random.Range(0, str2.Count);
                returnList.Add(str2[rd]);
            }
            else
            {
                returnList.Add(item);
            }
        }
        return returnList;
    }

    /// <summary>
    /// Checks every ':' segment of a LevelID grammar: it must contain exactly one ':' and the part
    /// after it must be an integer greater than 1. "1*2:3" passes, while "1*2:1", "1*2:x" and
    /// "1:2:3" each log "Error Format LevelID ID=" with key, and checking continues through the
    /// rest.
    /// </summary>
    public static List<int> GetGrammarFormatCount(string grammar, string key)
    {
        List<int> returnList = new List<int>();
        List<string> s1 = new List<string>(grammar.Split('|'));
        foreach (string item in s1)
        {
            if (item.Contains(':'.ToString()))
            {
                List<string> str1 = new List<string>(item.Split(':'));
                if (str1.Count == 2)
                {
                    int data;
                    if (int.TryParse(str1[1], out data))
                    {
                        if (data <= 1)
                        {
                            Debug.LogError("Error Format LevelID ID=" + key);
                        }
                    }
                    else
                    {
                        Debug.LogError("Error Format LevelID ID=" + key);
                    }
                }
                else
                {
                    Debug.LogError("Error Format LevelID ID=" + key);
                }
            }
        }
        return returnList;
    }
    #endregion

    /// <summary>
    /// Finds every UnitPath ID whose Path ends in name after the last '/', and returns them joined
    /// by spaces with a trailing space, or "Error." when none match. Example: Paths
    /// "Prefab/Road/R01" for 20001 and "Other/R01" for 20005, with name "R01", give "20001 20005 "
    /// in dictionary order.
    /// </summary>
    public static string GetSearchID(string name, Dictionary<string, UnitPathData> unitPath)
    {
        string returnValue = string.Empty;
        Dictionary<string, string> aData = GetDicUnitPath(unitPath);
        // Several IDs can share the same file name, so every match is collected, not just the
        // first.
        List<string> ListAID = aData.Where(d => d.Value.Equals(name)).Select(d => d.Key).ToList();
        if (ListAID != null && ListAID.Count > 0)
        {
            foreach (string item in ListAID)
            {
                returnValue += item + " ";
            }
            return returnValue;
        }
        return "Error.";
    }

    private static Dictionary<string, string> GetDicUnitPath(Dictionary<string, UnitPathData> data)
    {
        Dictionary<string, string> returnValue = new Dictionary<string, string>();
        foreach (KeyValuePair<string, UnitPathData> kvp in data)
        {
            string temp = kvp.Value.Path;
            // Takes the text after the last '/'. A Path without '/' gives LastIndexOf -1 and keeps
            // the whole string.
            string returnValue_String = temp.Substring(temp.LastIndexOf("/") + 1, temp.Length - temp.LastIndexOf("/") - 1);
            returnValue.Add(kvp.Key, returnValue_String);
        }
        return returnValue; ;
    }
    /// <summary>
    /// 对编辑器中动作添加功能进行检查
    /// </summary>
    public static string RobotDataCheck(Dictionary<string, RobotAIData> IDM)
    {
        // Stops at the first malformed row and returns a message naming its ID. It returns
        // "Success." only when every part of every Action string is "type:value" with two
        // integers, type from 0 to 5 and value in the allowed range. Example: "1:120|3:1" passes,
        // "1:400" fails as "Error Data 1" and "0:a" fails as "Error Data Value Not Int".
        foreach (KeyValuePair<string, RobotAIData> eitem in IDM)
        {
            string strData = eitem.Value.Action;
            List<string> robotActionAll = new List<string>(strData.Split('|'));
            if (robotActionAll.Count < 1)
            {
                return "Error Data Lacking ID =" + eitem.Key;
            }
            foreach (string robotAction in robotActionAll)
            {
                List<string> actionItem = new List<string>(robotAction.Split(':'));
                // An empty Action string also lands here, because it splits into one part with no
                // ':'.
                if (actionItem.Count != 2)
                {
                    return "Error Data Child ID =" + eitem.Key;
                }
                int type;
                if (!int.TryParse(actionItem[0], out type))
                {
                    return "Error Data Key Not Int ID =" + eitem.Key; ;
                }
                int value;
                if (!int.TryParse(actionItem[1], out value))
                {
                    return "Error Data Value Not Int ID =" + eitem.Key;
                }
                if (type != 0 && type != 1 && type != 2 && type != 3 && type != 4 && type != 5)
                {
                    return "Error Data Type ID=" + eitem.Key;
                }
                // Limits per type: type 0 needs a value below 10, types 1 and 2 a value below 400,
                // and types 3 to 5 exactly 1. Negative values pass the upper-bound checks.
                if (type == 0)
                {
                    if (!(value < 10))
                    {
                        return "Error Data 0 ID=" + eitem.Key;
                    }
                }
                else if (type == 1)
                {
                    if (!(value < 400))
                    {
                        return "Error Data 1 ID=" + eitem.Key;
                    }
                }
                else if (type == 2)
                {
                    if (!(value < 400))
                    {
                        return "Error Data 2 ID=" + eitem.Key;
                    }
                }
                else if (type == 3)
                {
                    if (!(value == 1))
                    {
                        return "Error Data 3 ID=" + eitem.Key;
                    }
                }
                else if (type == 4)
                {
                    if (!(value == 1))
                    {
                        return "Error Data 4 ID=" + eitem.Key;
                    }
                }
                else if (type == 5)
                {
                    if (!(value == 1))
                    {
                        return "Error Data 5 ID=" + eitem.Key;
                    }
                }
            }
        }
        return "Success.";
    }
}
