using UnityEngine;
using Xunit;

public class AreaATests : GameTest
{
    [Fact]
    public void HidePrefabsHidesItsObjectAfterHideTimeAndNotBefore()
    {
        UseAssets(new string[0], "Effects/Flash.prefab", "Flash HidePrefabs HidePrefabs.hideTime=2\n");
        var flash = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Flash"));

        mHost.Wait(1.9f);
        Assert.True(flash.activeSelf);
        mHost.Wait(0.2f);
        Assert.False(flash.activeSelf);
    }

    [Fact]
    public void LoadJsonManageFillsTheLightMapDataFromItsTextAsset()
    {
        var data = LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/LightMapJson") as SEHLightMapDataMangage;

        SEHLightMapParent parent = data.lstLightMapParent[1];
        Assert.Equal("Road1_1", parent.name);
        Assert.Equal("Ground", parent.lstLightMapData[0].name);
        Assert.Equal(3, parent.lstLightMapData[0].lightMapID);
        Assert.Equal("1|1|0|0", parent.lstLightMapData[0].lightMapOffset);
        Assert.Null(LoadJsonManage.Load(new SEHLightMapDataMangage(), "Data/Json/NoSuchFile"));
    }
}
