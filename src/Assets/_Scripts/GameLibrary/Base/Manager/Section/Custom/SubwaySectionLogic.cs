/*
 * Sets up the subway section in the same way, using ChangeToSubwaySection and the player's
 * pSubwaySection, and then swaps in the special sky. ClearSectionLogic runs the base cleanup and
 * then puts the previous sky style back.
 */
using UnityEngine;

// 奖励(地铁)关卡: 在空中高度重新生成一段路, 天空换成奖励天空
public class SubwaySectionLogic : SceneSectionLogic
{
    public static SubwaySectionLogic Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SubwaySectionLogic();
            }
            return mInstance;
        }
    }
    private static SubwaySectionLogic mInstance = null;

    private static Vector3 StartOffsetPositon = new Vector3(0, TheGlobalVariable.SpaceHeight, 0);

    public override void Init(int level = 0, int baseData = 0)
    {
        base.Init(level, baseData);
        SectionData.Instance.ChangeToSubwaySection(level, baseData);

        sLogic = new SectionLogic();
        sLogic.InitExternalData(StartOffsetPositon);
        sLogic.InitData();
        sLogic.LevelListDataFilter(RCPlayerData.Instance.pSubwaySection, false);
        SectionStateFlag = true;

        // Called after the road is built. SetSkySpecail does not touch the stored style, so
        // SetSkyRestore in ClearSectionLogic can return to it.
        SkyBoxLogic.Instance.SetSkySpecail();
    }

    public override void ClearSectionLogic()
    {
        base.ClearSectionLogic();
        SkyBoxLogic.Instance.SetSkyRestore();
    }
}
