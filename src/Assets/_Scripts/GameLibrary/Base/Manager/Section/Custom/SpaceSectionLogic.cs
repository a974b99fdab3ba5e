/*
 * Sets up the sky section. It runs the base setup and switches the section data to the sky
 * variant. It then builds a new SectionLogic that starts at the space height, passes the player's
 * pSpaceSection to LevelListDataFilter, and marks the section as active.
 */
using UnityEngine;

// 空中关卡: 在空中高度重新生成一段路
public class SpaceSectionLogic : SceneSectionLogic
{
    public static SpaceSectionLogic Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SpaceSectionLogic();
            }
            return mInstance;
        }
    }
    private static SpaceSectionLogic mInstance = null;

    private static Vector3 StartOffsetPositon = new Vector3(0, TheGlobalVariable.SpaceHeight, 0);

    public override void Init(int level = 0, int baseData = 0)
    {
        base.Init(level, baseData);
        SectionData.Instance.ChangeToSkySection(level, baseData);

        sLogic = new SectionLogic();
        sLogic.InitExternalData(StartOffsetPositon);
        sLogic.InitData();
        sLogic.LevelListDataFilter(RCPlayerData.Instance.pSpaceSection, false);
        SectionStateFlag = true;
    }
}
