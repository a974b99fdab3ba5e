/*
 * Checks the config tables loaded from the shipped XML and the player's save file. One test saves
 * changed player data, resets the engine and starts a new host to prove the values come back from
 * disk. Another writes a save that cannot be converted and checks that it is kept as a .bak copy
 * beside the new player's first save. The last test shows IsPropEnough both checking and spending.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigAndPlayerDataTests : GameTest
{
    [Fact]
    public void ConfigRowsLoadFromTheShippedXml()
    {
        ConfigDataT<RCSignData>.LoadConfig();
        ConfigDataT<SEHCharacterData>.LoadConfig();

        // The sign table must hold exactly days 1 to 7, in this order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, ConfigDataT<RCSignData>.dataMap.Keys);
        foreach (int cat in new[] { 1101, 2101, 3101, 4101, 105 })
            Assert.True(ConfigDataT<SEHCharacterData>.dataMap.ContainsKey(cat), "cat " + cat);
        Assert.Equal(20, ConfigDataT<RCShopData>.dataMap[11].getItem[20005]);
    }

    [Fact]
    public void PlayerDataSurvivesARestart()
    {
        mHost.Start();
        RCPlayerData pd = RCPlayerData.Instance;
        pd.AddAll(20004, 1500);
        pd.AddAll(20005, 40);
        pd.AddAll(2101, 1);
        AchieveBase run = pd.GetAchieveBase(5);
        run.pAchieveProcess = 1234;
        pd.SetAchieveBase(run);
        pd.pSignCount = 3;
        pd.pIsFinishGuide = true;
        pd.SetRoleHouseShopUnLock(1101, 2);
        pd.Save();

        // Resetting the engine and starting a new Host stands for a restart of the game; the new
        // player data can come only from the saved file.
        EngineLoop.Reset();
        new Host(mOutput).Start();

        Assert.NotSame(pd, RCPlayerData.Instance);
        pd = RCPlayerData.Instance;
        Assert.Equal(1500, pd.GetPropNum(20004));
        Assert.Equal(40, pd.GetPropNum(20005));
        Assert.True(pd.GetRoleUnlock(2101));
        Assert.Equal(1234, pd.GetAchieveBase(5).pAchieveProcess);
        Assert.Equal(3, pd.pSignCount);
        Assert.True(pd.pIsFinishGuide);
        Assert.True(pd.GetRoleHouseShopUnLock(1101, 2));
    }

    // A save the game cannot read (one field that does not convert) is kept aside before the new player's first save.
    [Fact]
    public void AnUnreadableSaveIsKeptBeforeTheNewPlayersSave()
    {
        string path = Path.Combine(Application.persistentDataPath, "RCPlayerData.json");
        string save = "{\"mPropDic\":{\"20004\":1500},\"mGameCount\":\"five\"}";
        File.WriteAllText(path, save);

        // Loaded without a host; the bad mGameCount makes the whole save unreadable.
        RCPlayerData.Load();
        RCPlayerData.Instance.Save();

        // Zero coins, even though the mPropDic part of the save was readable: the player starts
        // anew.
        Assert.Equal(0, RCPlayerData.Instance.GetPropNum(20004));
        Assert.Equal(save, File.ReadAllText(path + ".bak"));
    }

    [Fact]
    public void IsPropEnoughSpendsOnlyWhenThereIsEnough()
    {
        RCPlayerData.Load();
        RCPlayerData pd = RCPlayerData.Instance;
        pd.AddAll(20005, 50);

        // 50 diamonds minus 30 leaves 20; the second call finds 20 < 30, answers false and spends
        // nothing.
        Assert.True(pd.IsPropEnough(20005, 30));
        Assert.Equal(20, pd.GetPropNum(20005));
        Assert.False(pd.IsPropEnough(20005, 30));
        Assert.Equal(20, pd.GetPropNum(20005));
    }
}
