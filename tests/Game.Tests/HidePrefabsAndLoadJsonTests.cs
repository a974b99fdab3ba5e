/*
 * Checks HidePrefabs and LoadJsonManage against test assets: a prefab with hideTime=2 is
 * deactivated once two seconds of game time pass, and Load fills fields and lists from a JSON text
 * asset, returning null for a path with no asset.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HidePrefabsAndLoadJsonTests : GameTest
{
    [Fact]
    public void HidePrefabsHidesItsObjectAfterHideTimeAndNotBefore()
    {
        UseAssets(new string[0], "Effects/Flash.prefab", "Flash HidePrefabs HidePrefabs.hideTime=2\n");
        var flash = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Flash"));

        // The two waits straddle hideTime: the object is still shown at 1.9 s and hidden by 2.1 s.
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

    public class ListsData
    {
        public List<int> ids { get; set; }
        public List<string> names { get; set; }
    }

    [Fact]
    public void LoadJsonManageFillsListsOfNumbersAndTexts()
    {
        // The asset is registered with its .txt name and loaded below without the extension.
        UseAssets(new string[0], "Data/Json/Lists.txt", "{\"ids\":[3,5],\"names\":[\"a\",\"b\"]}");
        var data = (ListsData)LoadJsonManage.Load(new ListsData(), "Data/Json/Lists");

        Assert.Equal(new[] { 3, 5 }, data.ids);
        Assert.Equal(new[] { "a", "b" }, data.names);
    }
}
