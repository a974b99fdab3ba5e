/*
 * Chooses the skybox material from the config's sky map by index. At start it picks a random style
 * from 0 to 2, reward sections use a special entry, and restore goes back to the remembered style.
 * SkyPrepareInit must run first so that pSkyMapData is filled. The class also moves the scene's
 * sky node to a given height.
 */
using UnityEngine;

// 天空: 样式 0白天 1黄昏 2晚上(与路面灯光贴图对应), 奖励关卡使用特殊天空
public class SkyBoxLogic
{
    public static SkyBoxLogic Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SkyBoxLogic();
            }
            return mInstance;
        }
    }
    private static SkyBoxLogic mInstance = null;

    private const int SkyStyleCount = 3;
    private const int SkySpecailID = 4;

    private int mSkyStyle;

    public void SkyPrepareInit()
    {
        CfgCollectorManager.Instance.InitSkyMapData();
    }

    public void SetSkyInit()
    {
        SetSky(RandomHelper.GetRandom(0, SkyStyleCount));
    }

    public void SetSky(int style)
    {
        mSkyStyle = style;
        RenderSettings.skybox = CfgCollectorManager.Instance.pSkyMapData[style] as Material;
    }

    public void SetSkySpecail()
    {
        // Entry 4 is read directly, so the sky map needs an entry there. mSkyStyle is left
        // unchanged so that SetSkyRestore can go back to it.
        RenderSettings.skybox = CfgCollectorManager.Instance.pSkyMapData[SkySpecailID] as Material;
    }

    public void SetSkyRestore()
    {
        SetSky(mSkyStyle);
    }

    // 空中关卡时天空随玩家升高
    public void SetSkyHeight(float height)
    {
        if (SkyBoxSubLogic.Instance != null)
        {
            Vector3 pos = SkyBoxSubLogic.Instance.transform.position;
            SkyBoxSubLogic.Instance.transform.position = new Vector3(pos.x, height, pos.z);
        }
    }

    public int GetSkyStyle()
    {
        return mSkyStyle;
    }
}
