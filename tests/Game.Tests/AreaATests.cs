using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AreaATests : GameTest
{
    [Fact]
    public void HidePrefabsHidesItsObjectAfterHideTimeAndNotBefore()
    {
        string assets = Path.Combine(Path.GetTempPath(), "rcat-assets-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(assets, "Resources", "Effects"));
        File.WriteAllText(Path.Combine(assets, "Resources", "Effects", "Flash.prefab"), "Flash HidePrefabs HidePrefabs.hideTime=2\n");
        Environment.SetEnvironmentVariable("RCAT_ASSETS_PATH", assets);
        try
        {
            var flash = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Flash"));
            mHost.Wait(1.9f);
            Assert.True(flash.activeSelf);
            mHost.Wait(0.2f);
            Assert.False(flash.activeSelf);
        }
        finally
        {
            Environment.SetEnvironmentVariable("RCAT_ASSETS_PATH", null);
            Directory.Delete(assets, true);
        }
    }

    [Fact]
    public void LoadJsonManageFillsTheLightMapDataFromItsTextAsset()
    {
        var data = LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson") as SEHLightMapDataMangage;

        SEHLightMapParent parent = data.lstLightMapParent[0];
        Assert.Equal("TTM_kc_Scenes_1", parent.name);
        Assert.Equal("Terrain_10", parent.lstLightMapData[0].name);
        Assert.Equal(0, parent.lstLightMapData[0].lightMapID);
        Assert.Equal("-1452.6|-228.3599|-0.7666016|0.695191", parent.lstLightMapData[0].lightMapOffset);
        Assert.Null(LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/NoSuchFile"));
    }
}
