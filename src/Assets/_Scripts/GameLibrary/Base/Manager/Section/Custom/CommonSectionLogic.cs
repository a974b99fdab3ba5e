/*
 * Lazily created singleton that builds the road section logic in numbered steps, so a caller can
 * spread loading across calls. InitStep1 disables updates and loads level data, and InitStep2
 * creates the SectionLogic that every later step uses. Each InitStep2_x step preloads one road
 * prefab or prepares props. InitStep3 sets the start offset, the data and the level filter, and
 * InitStep5 finishes the roads and re-enables SectionLogicUpdate.
 */
using UnityEngine;

public class CommonSectionLogic : SceneSectionLogic
{
    public static CommonSectionLogic Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CommonSectionLogic();
            }
            return mInstance;
        }
    }
    private static CommonSectionLogic mInstance = null;

    private static Vector3 StartOffsetPositon = new Vector3(0, 0, 107);
    /// <summary>
    /// Parallel arrays: RoadIDName[i] is preloaded together with RoadDataName[i], so both must keep
    /// the same length and order (13 entries).
    /// </summary>
    private string[] RoadIDName = new string[] { "30001", "30002", "30003", "30004", "30005", "30006", "30012", "30013", "30014", "30015", "30016", "30017", "30019" };
    private string[] RoadDataName = new string[] { "Prefabs/GameScene/Road/Road1_0", "Prefabs/GameScene/Road/Road1_1", "Prefabs/GameScene/Road/Road1_2", 
                                                   "Prefabs/GameScene/Road/Road2_0", "Prefabs/GameScene/Road/Road2_1", "Prefabs/GameScene/Road/Road2_2", 
                                                   "Prefabs/GameScene/Road/Road_10030", "Prefabs/GameScene/Road/Road_10031", "Prefabs/GameScene/Road/Road_10032",
                                                   "Prefabs/GameScene/Road/Road_10033", "Prefabs/GameScene/Road/Road_10034", "Prefabs/GameScene/Road/Road_10035", 
                                                   "Prefabs/GameScene/Road/Road_Award"};

    public CommonSectionLogic()
    {
    }

    public override void Init(int level = 0, int baseData = 0)
    {
        base.Init(level, baseData);
        // Runs after the base Init, which does nothing in SceneSectionLogic.
        SectionData.Instance.RecoverLevelScene();
    }

    public void InitStep1(int level = 0)
    {
        // Cleared first, so SectionLogicUpdate skips every frame until InitStep5 sets the flag
        // again.
        SectionStateFlag = false;
        SectionData.Instance.Init(level);
    }

    public void InitStep2()
    {
        // Must run before any later step, since they all call sLogic; calling this again replaces
        // the previous SectionLogic.
        sLogic = new SectionLogic();

    }
    public void InitStep2_1()
    {
        // Each of these steps preloads one road with the same argument, 3. Indices 0 to 11 come
        // before Init_Before_Props and index 12 comes after it.
        sLogic.PreloadRoad(RoadIDName[0], RoadDataName[0], 3);
    }
    public void InitStep2_2()
    {
        sLogic.PreloadRoad(RoadIDName[1], RoadDataName[1], 3);
    }
    public void InitStep2_3()
    {
        sLogic.PreloadRoad(RoadIDName[2], RoadDataName[2], 3);
    }
    public void InitStep2_4()
    {
        sLogic.PreloadRoad(RoadIDName[3], RoadDataName[3], 3);
    }
    public void InitStep2_5()
    {
        sLogic.PreloadRoad(RoadIDName[4], RoadDataName[4], 3);
    }
    public void InitStep2_6()
    {
        sLogic.PreloadRoad(RoadIDName[5], RoadDataName[5], 3);
    }
    public void InitStep2_7()
    {
        sLogic.PreloadRoad(RoadIDName[6], RoadDataName[6], 3);
    }
    public void InitStep2_8()
    {
        sLogic.PreloadRoad(RoadIDName[7], RoadDataName[7], 3);
    }
    public void InitStep2_9()
    {
        sLogic.PreloadRoad(RoadIDName[8], RoadDataName[8], 3);
    }
    public void InitStep2_10()
    {
        sLogic.PreloadRoad(RoadIDName[9], RoadDataName[9], 3);
    }
    public void InitStep2_11()
    {
        sLogic.PreloadRoad(RoadIDName[10], RoadDataName[10], 3);
    }
    public void InitStep2_12()
    {
        sLogic.PreloadRoad(RoadIDName[11], RoadDataName[11], 3);
    }
    public void InitStep2_13()
    {
        sLogic.Init_Before_Props();
    }
    public void InitStep2_14()
    {
        sLogic.PreloadRoad(RoadIDName[12], RoadDataName[12], 3);
    }
    public void InitStep3()
    {
        sLogic.InitExternalData(StartOffsetPositon);

        sLogic.InitData();

        // Post-increment: the current pSection is filtered and the stored value grows by one, so 4
        // is passed and 5 is kept.
        sLogic.LevelListDataFilter(RCPlayerData.Instance.pSection++, false);
    }
    public void InitStep4()
    {

    }
    public void InitStep5()
    {
        sLogic.InitThirdRoadStep();
        // Enables SectionLogicUpdate only after the third road step is done.
        SectionStateFlag = true;
    }
}
