/*
 * Streams road segments and props ahead of the player and recycles them behind it, driven once per
 * frame by SectionUpdate. Three cursors (curLevelList, curRoadIDList, curRoadUnitList) walk
 * SectionData's level, road-group and unit tables. Each road placed advances curRoadUnitList
 * through UpRoadUnitList, which rolls over into UpRoadIDList and then UpLevelList. Roads are
 * chained end to end through RecordEndRoadPosition, and PropLogic anchors each road group's props
 * at that same point. InitExternalData must come before InitData, which creates the tracking
 * lists. RecycleAll returns everything to GameSpawnManager and halts SectionUpdate until InitData
 * runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class SectionLogic
{
    //  Road Logic
    public enum RoadMode
    {
        /// <summary>
        /// Normal: when a level's road groups are used up, UpLevelList moves straight on to the
        /// next level.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// TaskCycle: the level is replayed through the road ID chain until TaskCalManager reports
        /// the finish point, and then it advances like Normal.
        /// </summary>
        TaskCycle = 1
    }

    /// <summary>
    /// At most this many roads are live at once; RoadLogic adds one per call while curRoadCount is
    /// below it.
    /// </summary>
    private const int MaxRoadCount = 3;
    /// <summary>
    /// Props more than this far behind the role on z are recycled; for example, with the role at z
    /// 100, props below z 40 are dropped.
    /// </summary>
    private const float ClearPropsDis = 60f;
    /// <summary>
    /// Roads are kept much longer than props: with the role at z 500, only a road whose origin is
    /// below z 180 is recycled.
    /// </summary>
    private const float ClearRoadDis = 320f;
    /// <summary>
    /// Together with CameraZOff, this keeps bullets inside a square of ±40 on x and ±40 on z around
    /// PlaneCamera's position.
    /// </summary>
    private const int CameraXOff = 40;
    private const int CameraZOff = 40;

    /// <summary>
    /// This is where the first road is placed. InitData copies it into both end records, so
    /// InitExternalData has to be called before InitData.
    /// </summary>
    private Vector3 StartOffsetPositon;

    private int RoleState;
    /// <summary>
    /// Number of units skipped by EditorStyleDataFile for the last prop batch; it is added to
    /// curPropIDList together with the batch itself.
    /// </summary>
    private int PropFilterCount;

    // Chain
    private string RoadIDSceneDList;
    private string RoadGroupRandomID;
    /// <summary>
    /// Z distance requested by ChangeRoadPropData. ResetRoadPropData applies it once, at the end of
    /// the next SectionUpdate.
    /// </summary>
    private float ChangeSpaceDistance;

    private string curRoadID;
    private int curRoadIDChain;
    /// <summary>
    /// Role and camera state received each SectionUpdate and passed on to the ItemBase of every
    /// prop and bullet.
    /// </summary>
    private Vector3 RolePosition;
    private Vector3 CameraPosition;

    /// <summary>
    /// Count of live roads: both road creators increment it, and RoadLogic decrements it when it
    /// recycles a road.
    /// </summary>
    private int curRoadCount;
    /// <summary>
    /// Cursors into SectionData: the level, the road group within that level, and the unit within
    /// that group's road list. curPropIDList trails curRoadIDList so that each group's props are
    /// spawned once.
    /// </summary>
    private int curLevelList; 
    private int curRoadIDList;
    private int curPropIDList;
    private int curRoadUnitList;

    /// <summary>
    /// Set by InitData and whenever the road-group cursor rolls into a new level; it tells
    /// PropLogic to restart curPropIDList at 0.
    /// </summary>
    private bool ResetRoadIDList;
    /// <summary>
    /// Once RecycleAll sets this, SectionUpdate does nothing until InitData clears it.
    /// </summary>
    private bool RecycleAllFlag;
    private bool ChangeSpaceDistanceFlag;

    /// <summary>
    /// World point where the next chained road's origin goes; each chained road adds its end point
    /// offset to it.
    /// </summary>
    private Vector3 RecordEndRoadPosition;
    /// <summary>
    /// Anchor for the current prop batch, copied from RecordEndRoadPosition before each batch.
    /// </summary>
    private Vector3 RecordEndPropPosition;

    private List<GameObject> mListRoad;
    private List<GameObject> mListProp;
    private List<GameObject> mListBullet;

    /// <summary>
    /// Props queued by ClearAroundProps; PropLogic recycles them on its next pass.
    /// </summary>
    private List<GameObject> mAroundRemoveProp;
    private List<GameObject> mPreAroundRemoveProp;
    private List<GameObject> mRemoveProp;
    private List<GameObject> mPreRemoveProp;
    private List<GameObject> mRemoveBullet;
    private List<GameObject> mPreRemoveBullet;

    private List<GameObject> mListPropAnimation;
    /// <summary>
    /// Holds at most one road per RoadLogic pass and is cleared right after that road is recycled.
    /// </summary>
    private GameObject mRemoveRoadObj;

    #region "初始内存"

    /// <summary>
    /// Must run before InitData, which reads StartOffsetPositon into both end records.
    /// </summary>
    public void InitExternalData(Vector3 startPos)
    {
        StartOffsetPositon = startPos;
    }

    /// <summary>
    /// Puts every cursor back to the first unit of level 0. An empty RoadIDSceneDList selects
    /// level-indexed lookups instead of the chain.
    /// </summary>
    public void InitData()
    {
        curRoadCount = 0;
        curLevelList = 0;
        curRoadIDList = 0;
        curPropIDList = 0;
        curRoadUnitList = 0;

        ResetRoadIDList = true;

        RecycleAllFlag = false;
        ChangeSpaceDistanceFlag = false;

        RolePosition = Vector3.zero;
        RoadIDSceneDList = string.Empty;

        RecordEndRoadPosition = StartOffsetPositon;
        RecordEndPropPosition = StartOffsetPositon;

        mListRoad = new List<GameObject>();
        mListProp = new List<GameObject>();
        mListBullet = new List<GameObject>();

        mAroundRemoveProp = new List<GameObject>();
        mPreAroundRemoveProp = new List<GameObject>();
        mRemoveProp = new List<GameObject>();
        mPreRemoveProp = new List<GameObject>();
        mRemoveBullet = new List<GameObject>();
        mPreRemoveBullet = new List<GameObject>();
    }

    /// <summary>
    /// Props go first: PropLogic anchors the batch at RecordEndRoadPosition before RoadLogic moves
    /// that record past the new road.
    /// </summary>
    public void InitRoadProp()
    {
        PropLogic();
        RoadLogic();
    }

    // Old 
    public void InitThirdRoadStep()
    {
        Init_Before_Opt();
    }

    /// <summary>
    /// Places every unit of the scene entry keyed "1" at its stored transform. CIDs that sort
    /// before RoadDetailMaxID become roads; every other CID, including one equal to it, becomes a
    /// prop. These roads leave RecordEndRoadPosition and the unit cursor unchanged.
    /// </summary>
    public void Init_Before_Opt()
    {
        UnitInfoDetail useData = SectionData.Instance.MainUnitInfoScene["1"];
        foreach (UnitInfoData thirdUnit in useData.Data)
        {
            UnitInfoData tInfo = thirdUnit;
            tInfo.Init();
            if (tInfo.CID.CompareTo(GameEditorData.RoadDetailMaxID) < 0)
            {
                CreateSingleUnitPath_Road(tInfo.CID, SectionData.Instance.GetUnitPathScene_Path(tInfo.CID), tInfo.BaseData, tInfo.RouteData, tInfo.OperateData, tInfo.GetPosition(), tInfo.GetRotation(), tInfo.GetScale());
            }
            else
            {
                AddProp(tInfo.CID, SectionData.Instance.GetUnitPathScene_Path(tInfo.CID), tInfo.GetPosition());                
            }
        }
    }

    /// <summary>
    /// Preloads each prop entry (CID at or after RoadDetailMaxID) whose Amo parses to a positive
    /// number; int.Parse throws on an Amo that is not numeric.
    /// </summary>
    public void Init_Before_Props()
    {
        Dictionary<string, UnitPathData> usePath = SectionData.Instance.UnitPathScene;
        foreach(KeyValuePair< string, UnitPathData> kv in usePath)
        {
            if(kv.Key.CompareTo( GameEditorData.RoadDetailMaxID) >= 0)
            {
                int Amo = int.Parse( kv.Value.Amo );
                if(Amo > 0)
                {
                    PreloadProp(kv.Key, kv.Value.Path);
                }
            }
        }
    }

    public void InitRoadPropStep()
    {
        PropLogic();
        RoadLogic();
    }

    /// <summary>
    /// Spawns through GameSpawnManager and despawns at once, so nothing is added to this class's
    /// lists or counters.
    /// </summary>
    public void PreloadRoad(string name, string path, int count = MaxRoadCount)
    {
        GameObject go = GameSpawnManager.Instance.SpawnRoad(name, path, count).gameObject; ;
        if (go == null)
        {
            return;
        }

        GameSpawnManager.Instance.DespawnRoad(go);
    }

    /// <summary>
    /// Same spawn-then-despawn pattern as PreloadRoad, but through the prop pool.
    /// </summary>
    public void PreloadProp(string name, string path, int count = 1)
    {
        GameObject go = GameSpawnManager.Instance.SpawnProp(name, path, count).gameObject; ;
        if (go == null)
        {
            return;
        }

        GameSpawnManager.Instance.DespawnProp(go);
    }

    #endregion

    #region "驱动游戏"

    /// <summary>
    /// Runs each frame in this order: animate props, spawn and cull props, spawn and cull roads,
    /// update and cull bullets, then apply any pending z shift. Because the shift runs last,
    /// objects spawned during this call are moved as well.
    /// </summary>
    public void SectionUpdate(Vector3 pos,int state ,Vector3 camPos)
    {
        if (RecycleAllFlag)
        {
            return;
        }

        RolePosition = pos;
        RoleState = state;
        CameraPosition = camPos;

        PropAnimation();

        PropLogic();

        RoadLogic();

        BulletLogic();

        ResetRoadPropData();
    }

    /// <summary>
    /// Only drops the references. The objects are not despawned; RecycleAll is the call that
    /// returns them to their pools.
    /// </summary>
    public void ClearSection()
    {
        mListRoad.Clear();
        mListProp.Clear();
        mListBullet.Clear();

        mAroundRemoveProp.Clear();
        mPreAroundRemoveProp.Clear();
        mRemoveProp.Clear();
        mPreRemoveProp.Clear();
        mRemoveBullet.Clear();
        mPreRemoveBullet.Clear();
    }

    /// <summary>
    /// Only records the shift; ResetRoadPropData applies it at the end of the next SectionUpdate.
    /// </summary>
    public void ChangeRoadPropData(float minusZ)
    {
        ChangeSpaceDistanceFlag = true;
        ChangeSpaceDistance = minusZ;
    }

    /// <summary>
    /// Subtracts ChangeSpaceDistance from the z of every tracked road, prop and bullet and from
    /// RecordEndRoadPosition, so the chain stays contiguous. For example, minusZ 1000 moves a road
    /// at z 1200 to z 200. RecordEndPropPosition is not shifted, because PropLogic copies it again
    /// from the road record before the next batch.
    /// </summary>
    public void ResetRoadPropData()
    {
        if(ChangeSpaceDistanceFlag)
        {
            ChangeSpaceDistanceFlag = false;
             
            foreach (GameObject prop in mListProp)
            {
                Vector3 tmpV3 = prop.transform.position;
                prop.transform.position = new Vector3(tmpV3.x, tmpV3.y, tmpV3.z - ChangeSpaceDistance);
            }

            foreach (GameObject road in mListRoad)
            {
                Vector3 tmpV3 = road.transform.position;
                road.transform.position = new Vector3(tmpV3.x, tmpV3.y, tmpV3.z - ChangeSpaceDistance);
            }

            foreach (GameObject bullet in mListBullet)
            {
                Vector3 tmpV3 = bullet.transform.position;
                bullet.transform.position = new Vector3(tmpV3.x, tmpV3.y, tmpV3.z - ChangeSpaceDistance);
            }

            Vector3 posTmp = RecordEndRoadPosition;
            RecordEndRoadPosition = new Vector3(posTmp.x, posTmp.y, posTmp.z - ChangeSpaceDistance);
        }
    }

    /// <summary>
    /// Spawns the props of any unit detail key relative to pos, without touching the cursors; only
    /// CIDs that sort after RoadDetailMaxID are used.
    /// </summary>
    public void CreateProps(Vector3 pos , string key)
    {
        List<UnitInfoData> propList = SectionData.Instance.GetUnitInfoDetail_Key(key).Data;
        foreach (UnitInfoData pInfo in propList)
        {
            if (pInfo.CID.CompareTo(GameEditorData.RoadDetailMaxID) > 0)
            {
                pInfo.Init();
                CreateUnitPath_Prop(pInfo.CID, SectionData.Instance.GetUnitPathScene_Path(pInfo.CID), pInfo.BaseData, pInfo.RouteData, pInfo.OperateData, pInfo.GetPosition(), pInfo.GetRotation(), pInfo.GetScale(), pos);
            }
        }
    }

    /// <summary>
    /// Puts a prop at pos with zero rotation and unit scale; it is tracked and culled like streamed
    /// props.
    /// </summary>
    public Transform AddProp(string name, string path, Vector3 pos)
    {
        return CreateUnitPath_Prop(name, path, string.Empty, string.Empty, string.Empty, Vector3.zero, Vector3.zero, Vector3.one, pos);
    }

    /// <summary>
    /// Spawns a bullet through the Pool1 spawner; it is tracked in mListBullet and culled by
    /// BulletLogic.
    /// </summary>
    public Transform AddBullet(string name, string path, Vector3 pos)
    {
        return CreateUnit_Bullet(name, path, string.Empty, string.Empty, string.Empty, Vector3.zero, Vector3.zero, Vector3.one, pos);
    }

    /// <summary>
    /// Each list is copied first, because removing from a List while enumerating it with foreach
    /// throws InvalidOperationException.
    /// </summary>
    public void RecycleAll()
    {
        RecycleAllFlag = true;

        List<GameObject> tmpProp = new List<GameObject>();
        List<GameObject> tmpRoad = new List<GameObject>();
        List<GameObject> tmpBullet = new List<GameObject>();

        List<GameObject> removesProp = new List<GameObject>();
        List<GameObject> removesRoad = new List<GameObject>();
        List<GameObject> removesBullet = new List<GameObject>();

        foreach (GameObject prop in mListProp)
        {
            tmpProp.Add(prop);
        }

        if (tmpProp != null && tmpProp.Count > 0)
        {
            removesProp = tmpProp;
            foreach (GameObject rem in removesProp)
            {
                mListProp.Remove(rem);
                RecycleProp(rem);
            }
            tmpProp.Clear();
        }

        foreach (GameObject road in mListRoad)
        {
            tmpRoad.Add(road);
        }

        if (tmpRoad != null && tmpRoad.Count > 0)
        {
            removesRoad = tmpRoad;
            foreach (GameObject rem in removesRoad)
            {
                mListRoad.Remove(rem);
                RecycleRoad(rem);
            }
            tmpRoad.Clear();
        }

        foreach (GameObject bullet in mListBullet)
        {
            tmpBullet.Add(bullet);
        }

        if (tmpBullet != null && tmpBullet.Count > 0)
        {
            removesBullet = tmpBullet;
            foreach (GameObject rem in removesBullet)
            {
                mListBullet.Remove(rem);
                RecycleBullet(rem);
            }
            tmpBullet.Clear();
        }
    }

    // 道具动画管理
    private void PropAnimation()
    {
        // Every prop must carry an ItemBase; the current level index is passed to it as the
        // section.
        for (int i = 0; i < mListProp.Count; i++)
        {
            ItemBase itemBase = mListProp[i].GetComponent<ItemBase>();
            itemBase.UpdateSectionState(Time.deltaTime, RolePosition, RoleState, curLevelList , CameraPosition);
        }
    }

    #endregion

    #region "道具"

    // get data: PropUnitInfoData
    // get size: mListProp
    // create: CreateUnitPath_Prop
    private void PropLogic()
    {
        // Spawns the current road group's props once and skips this while curPropIDList is already
        // past curRoadIDList. For example, with both at 2 a batch spawns and curPropIDList becomes
        // 3, so nothing more spawns until the road cursor reaches 3.
        if (curPropIDList > curRoadIDList && !ResetRoadIDList)
        {
            // do nothing
        }
        else
        {
            if (ResetRoadIDList)
            {
                ResetRoadIDList = false;
                curPropIDList = 0;
            }

            // This batch's props are offset from where the next road will start.
            RecordEndPropPosition = RecordEndRoadPosition;

            // May advance the unit cursor past units filtered out by style; the skipped count is
            // added to curPropIDList below.
            PropFilterCount = EditorStyleDataFile();

            UnitInfoDetail useUnitDetail;
            // A non-empty chain string, set by RepeatSectionData, switches lookups to the split
            // table.
            if (RoadIDSceneDList != string.Empty)
            {
                useUnitDetail = SectionData.Instance.GetUnitInfoDetail_Split(RoadIDSceneDList, curRoadIDList);
            }
            else
            {
                useUnitDetail = SectionData.Instance.GetUnitInfoDetail(curLevelList, curRoadIDList);
            }

            PropUnitInfoData(useUnitDetail);
            curPropIDList = curPropIDList + 1 + PropFilterCount; ;
        }

        foreach (GameObject prop in mListProp)
        {
            // Props behind the role or deactivated are collected first and removed in a second
            // loop, because the list cannot change during foreach.
            if ((RolePosition.z - ClearPropsDis > prop.transform.position.z) || !prop.activeSelf)
            {
                mRemoveProp.Add(prop);
            }
        }

        if (mRemoveProp != null && mRemoveProp.Count > 0)
        {
            mPreRemoveProp = mRemoveProp;
            foreach (GameObject rem in mPreRemoveProp)
            {
                mListProp.Remove(rem);
                RecycleProp(rem);
            }
            mRemoveProp.Clear();
        }

        // Removes the props queued by ClearAroundProps since the last pass.
        if (mAroundRemoveProp != null && mAroundRemoveProp.Count > 0)
        {
            mPreAroundRemoveProp = mAroundRemoveProp;
            foreach (GameObject rem in mPreAroundRemoveProp)
            {
                mListProp.Remove(rem);
                RecycleProp(rem);
            }
            mAroundRemoveProp.Clear();
        }
    }

    /// <summary>
    /// Queues props whose z is within x of pos.z and whose ItemBase.ClearOut is set. For example,
    /// pos.z 100 with x 10 covers z 90 to 110, ends excluded. The props are removed on the next
    /// PropLogic pass.
    /// </summary>
    public void ClearAroundProps(Vector3 pos,float x)
    {
        foreach (GameObject prop in mListProp)
        {
            if (Mathf.Abs(pos.z - prop.transform.position.z) < x)
            {
                ItemBase pInfo = prop.GetComponent<ItemBase>();
                if (pInfo.ClearOut)
                {
                    mAroundRemoveProp.Add(prop);
                }
            }
        }        
    }

    /// <summary>
    /// Only CIDs that sort after RoadDetailMaxID count as props; each is placed at its stored
    /// position plus the batch anchor.
    /// </summary>
    private void PropUnitInfoData(UnitInfoDetail _uiDetail)
    {
        List<UnitInfoData> propList = _uiDetail.Data;
        foreach (UnitInfoData pInfo in propList)
        {
            if (pInfo.CID.CompareTo(GameEditorData.RoadDetailMaxID) > 0)
            {
                pInfo.Init();
                CreateUnitPath_Prop(pInfo.CID, SectionData.Instance.GetUnitPathScene_Path(pInfo.CID), pInfo.BaseData, pInfo.RouteData, pInfo.OperateData, pInfo.GetPosition(), pInfo.GetRotation(), pInfo.GetScale(), RecordEndPropPosition);
            }
        }
    }

    /// <summary>
    /// The spawned object must have BaseBase and ItemBase, and it is added to mListProp before
    /// either of them is initialised.
    /// </summary>
    private Transform CreateUnitPath_Prop(string name,string path, string BaseData, string RouteData, string OperateData, Vector3 position, Vector3 rotation, Vector3 scale , Vector3 relativePos)
    {
        Transform prop = GameSpawnManager.Instance.SpawnProp(name, path);
        prop.position = position + relativePos; ;
        prop.eulerAngles = rotation;
        prop.localScale = scale;

        mListProp.Add(prop.gameObject);

        BaseBase bTemp = prop.GetComponent<BaseBase>();
        bTemp.InitBaseData(BaseData, RouteData, OperateData);

        ItemBase iTemp = prop.GetComponent<ItemBase>();
        iTemp.Init();

        return prop;
    }

    /// <summary>
    /// Returns the object to the prop pool; a null argument is ignored.
    /// </summary>
    private void RecycleProp(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        GameSpawnManager.Instance.DespawnProp(go);
    }

    #endregion

    #region "路面"

    // get data: RoadUnitInfoData
    // get size: MaxRoadCount
    // create: CreateUnitPath_Road
    private void RoadLogic()
    {
        // Adds at most one road per call, and only while fewer than MaxRoadCount roads are live.
        if (curRoadCount < MaxRoadCount)
        {
            UnitInfoDetail useUnitDetail;
            if (RoadIDSceneDList != string.Empty)
            {                
                useUnitDetail = SectionData.Instance.GetUnitInfoDetail_Split(RoadIDSceneDList, curRoadIDList);
            }
            else
            {
                useUnitDetail = SectionData.Instance.GetUnitInfoDetail(curLevelList, curRoadIDList);
            }
            
            RoadUnitInfoData(useUnitDetail);
        }

        // Only the first expired road found is recycled per call, so several expired roads leave
        // over several frames.
        foreach (GameObject road in mListRoad)
        {
            if ((RolePosition.z - ClearRoadDis > road.transform.position.z) || !road.activeSelf)
            {
                mRemoveRoadObj = road;
                break;
            }
        }

        if (mRemoveRoadObj != null)
        {
            mListRoad.Remove(mRemoveRoadObj);
            RecycleRoad(mRemoveRoadObj);
            mRemoveRoadObj = null;

            // Frees a slot, so the next RoadLogic call can chain a new road.
            curRoadCount--;
        }
    }


    private void RoadUnitInfoData(UnitInfoDetail _uiDetail)
    {
        // Only the unit at curRoadUnitList is considered. If its CID does not sort before
        // RoadDetailMaxID, no road is made and the cursor stays where it is.
        UnitInfoData useData = _uiDetail.Data[curRoadUnitList];
        if (useData.CID.CompareTo(GameEditorData.RoadDetailMaxID) < 0)
        {
            useData.Init();
            CreateUnitPath_Road(useData.CID, SectionData.Instance.GetUnitPathScene_Path(useData.CID), useData.BaseData, useData.RouteData, useData.OperateData, useData.GetPosition(), useData.GetRotation(), useData.GetScale());
        }
    }

    private void CreateUnitPath_Road(string name, string path, string BaseData, string RouteData, string OperateData, Vector3 position, Vector3 rotation, Vector3 scale)
    {        
        Transform road = GameSpawnManager.Instance.SpawnRoad(name, path);

        // The prefab needs a Point/EndPoint child. Its world position is read before the road is
        // moved, so it is measured from where the spawner left the road. If that is the origin and
        // EndPoint sits at z 100, a road placed at z 200 moves the record to z 300.
        Transform endPoint = road.FindChild("Point/EndPoint");
        Vector3 endOffsetPos = endPoint.position;

        road.position = RecordEndRoadPosition;
        road.eulerAngles = rotation;
        road.localScale = scale;

        BaseBase bTemp = road.GetComponent<BaseBase>();
        bTemp.InitBaseData(BaseData, RouteData, OperateData);

        RoadBase rTemp = road.GetComponent<RoadBase>();
        rTemp.Init(SkyBoxLogic.Instance.GetSkyStyle());
        
        RecordEndRoadPosition = RecordEndRoadPosition + endOffsetPos; ;
        
        curRoadCount++;

        mListRoad.Add(road.gameObject);

        // Advances the unit cursor, which may roll into the next road group or the next level.
        UpRoadUnitList();
    }

    /// <summary>
    /// Places a road at an explicit position without touching RecordEndRoadPosition or the cursors,
    /// but the road still takes up one of the MaxRoadCount slots.
    /// </summary>
    private void CreateSingleUnitPath_Road(string name, string path, string BaseData, string RouteData, string OperateData, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        Transform road = GameSpawnManager.Instance.SpawnRoad(name, path);        
        road.position = position;
        road.eulerAngles = rotation;
        road.localScale = scale;

        BaseBase bTemp = road.GetComponent<BaseBase>();
        bTemp.InitBaseData(BaseData, RouteData, OperateData);

        RoadBase rTemp = road.GetComponent<RoadBase>();
        rTemp.Init(SkyBoxLogic.Instance.GetSkyStyle());
        
        curRoadCount++;

        mListRoad.Add(road.gameObject);
    }


    public void RecycleRoad(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        GameSpawnManager.Instance.DespawnRoad(go);
    }

    #endregion

    #region "子弹"

    /// <summary>
    /// If there is no PlaneCamera, bullets are neither updated nor culled.
    /// </summary>
    private void BulletLogic()
    {
        if (PlaneCamera.Instance == null)
        {
            return;
        }

        for (int i = 0; i < mListBullet.Count; i++)
        {
            ItemBase itemBase = mListBullet[i].GetComponent<ItemBase>();
            itemBase.UpdateSectionState(Time.deltaTime, RolePosition, RoleState, curLevelList , CameraPosition);
        }

        // Culling uses PlaneCamera's own position rather than the camPos passed to SectionUpdate.
        // For example, a camera at x 10 culls bullets beyond x 50 or below x -30.
        Vector3 cameraPos = PlaneCamera.Instance.transform.position;
        foreach (GameObject bullet in mListBullet)
        {
            Vector3 bulletPos = bullet.transform.position;
            if ((bulletPos.x > cameraPos.x + CameraXOff || bulletPos.x < cameraPos.x - CameraXOff || bulletPos.z > cameraPos.z + CameraZOff || bulletPos.z < cameraPos.z - CameraZOff) || !bullet.activeSelf)
            {
                mRemoveBullet.Add(bullet);
            }
        }

        if (mRemoveBullet != null && mRemoveBullet.Count > 0)
        {
            mPreRemoveBullet = mRemoveBullet;
            foreach (GameObject rem in mPreRemoveBullet)
            {
                mListBullet.Remove(rem);
                RecycleBullet(rem);
            }
            mRemoveBullet.Clear();
        }
    }

    /// <summary>
    /// Bullets come from the Pool1 spawner and must go back through DespawnPool1, as RecycleBullet
    /// does.
    /// </summary>
    private Transform CreateUnit_Bullet(string name, string path, string BaseData, string RouteData, string OperateData, Vector3 position, Vector3 rotation, Vector3 scale, Vector3 relativePos)
    {
        Transform prop = GameSpawnManager.Instance.SpawnPool1(name, path);
        prop.position = position + relativePos;
        prop.eulerAngles = rotation;
        prop.localScale = scale;

        mListBullet.Add(prop.gameObject);

        BaseBase bTemp = prop.GetComponent<BaseBase>();
        bTemp.InitBaseData(BaseData, RouteData, OperateData);

        ItemBase eTemp = prop.GetComponent<ItemBase>();
        eTemp.Init();

        return prop;
    }

    private void RecycleBullet(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        GameSpawnManager.Instance.DespawnPool1(go);
    }

    #endregion

    #region "数据处理"

    /// <summary>
    /// With useFilter, the next level is pSection + 1. It wraps to 0 and resets the player's
    /// pSection once it reaches GetLevelSceneLength; for example, a length of 5 with pSection 4
    /// gives 0. Either way, the road group chain restarts.
    /// </summary>
    public void LevelListDataFilter(int pSection, bool useFilter = false)
    {
        if (useFilter)
        {
            curLevelList = pSection + 1;
            if (curLevelList >= SectionData.Instance.GetLevelSceneLength())
            {
                curLevelList = 0;
                RCPlayerData.Instance.pSection = 0;
            }

        }

        RoadGroupRandomID = SectionData.Instance.GetRoadIDSceneSplit_First(curLevelList);
        curRoadIDChain = 0;
    }

    /// <summary>
    /// Advances the unit cursor for up to 10 consecutive units whose Style string sorts after the
    /// player's road style, stops at the first that does not, and returns how many were skipped.
    /// Lookups always use the level-indexed table, even in chain mode.
    /// </summary>
    private int EditorStyleDataFile()
    {
        int nRet = 0;
        for (int i = 0; i < 10; i++)
        {
            UnitInfoDetail useUnitDetail = SectionData.Instance.GetUnitInfoDetail(curLevelList, curRoadIDList);
            if (useUnitDetail.Style.CompareTo(RCPlayerData.Instance.pRoadStyle.ToString()) > 0)
            {
                UpRoadUnitList();
                nRet++;
            }
            else
            {
                break;
            }
        }
        return nRet;
    }

    /// <summary>
    /// Starts the current level from its first road group and unit and resets the chain position.
    /// </summary>
    private void UpSectionData()
    {
        curRoadIDList = 0;
        curRoadUnitList = 0;

        RoadGroupRandomID = SectionData.Instance.GetRoadIDSceneSplit_First(curLevelList);
        curRoadIDChain = 0;
    }


    /// <summary>
    /// Replays the level through the chain; curRoadIDChain is passed by ref so that SectionData can
    /// move it.
    /// </summary>
    private void RepeatSectionData()
    {
        RoadIDSceneDList = SectionData.Instance.GetLevelFilter_RoadIDScene_Chain(curLevelList, ref curRoadIDChain);
        curRoadIDList = 0;
        curRoadUnitList = 0;
    }

    /// <summary>
    /// Clearing the chain string returns lookups to the level-indexed table.
    /// </summary>
    private void NextSectionData()
    {
        RoadIDSceneDList = string.Empty;

        SectionData.Instance.UpSectionPlayerData();

        curLevelList = curLevelList + 1;
        UpSectionData();
    }


    /// <summary>
    /// After the last level, play continues from level 1, not level 0.
    /// </summary>
    private void EndlessSection()
    {
        SectionData.Instance.UpSectionPlayerData();

        curLevelList = 1;
        UpSectionData();
    }

    #endregion

    #region "判断变量"

    /// <summary>
    /// Called when a level's road groups are used up; GetLevelSceneCount decides whether another
    /// level exists.
    /// </summary>
    private void UpLevelList()
    {
        if (curLevelList < SectionData.Instance.GetLevelSceneCount())
        {
            switch ((RoadMode)SectionData.Instance.GetRoadMode(curLevelList))
            {
                case RoadMode.Normal:
                    NextSectionData();
                    break;
                case RoadMode.TaskCycle:
                    if (TaskCalManager.Instance.GetFinishPoint())
                    {
                        TaskCalManager.Instance.CleanTaskInfo();
                        NextSectionData();
                    }
                    else
                    {
                        RepeatSectionData();
                    }
                    break;
            }
        }
        else
        {
            EndlessSection();
        }
    }

    /// <summary>
    /// In chain mode, the group count is the number of '|'-separated entries; for a|b|c, indices 0
    /// to 2 are used before the level advances. Otherwise the index can reach GetRoadIDListCount
    /// itself before the level advances.
    /// </summary>
    private void UpRoadIDList()
    {
        if (RoadIDSceneDList != string.Empty)
        {
            int useLen = RoadIDSceneDList.Split('|').Length;
            if (curRoadIDList < useLen - 1)
            {
                curRoadIDList++;
                curRoadUnitList = 0;
            }
            else
            {
                UpLevelList();
                // Set after UpLevelList so that the next PropLogic pass restarts its prop cursor
                // for the new level.
                ResetRoadIDList = true;
            }
        }
        else
        {
            if (curRoadIDList < SectionData.Instance.GetRoadIDListCount(curLevelList))
            {
                curRoadIDList++;
                curRoadUnitList = 0;
            }
            else
            {
                UpLevelList();
                ResetRoadIDList = true;
            }
        }
    }

    /// <summary>
    /// Steps to the next unit, and after the last entry of the group's road list moves on to the
    /// next group; for example, with 4 roads, units 0 to 3 are used.
    /// </summary>
    private void UpRoadUnitList()
    {
        UnitInfoDetail useUnitDetail = SectionData.Instance.GetUnitInfoDetail(curLevelList, curRoadIDList);
        useUnitDetail.GetUnitList();
        if (curRoadUnitList < useUnitDetail.GetRoadList().Count - 1)
        {
            curRoadUnitList++;
        }
        else
        {
            UpRoadIDList();
        }
    }

    #endregion
}
