/*
 * Drives DataProvider.LoadTables one frame at a time through Host.Frames. The tests judge when
 * each table lands, how often the callback fires, and what client-only loading and a missing file
 * do by the rows held in each DataInstance holder. Start zeroes the callback counter, so counts
 * cover only the latest load.
 */
using Shark;
using UnityEngine;
using Xunit;

public class DataProviderTests
{
    private int m_Calls;

    /// <summary>
    /// The DataInstance&lt;T&gt;.Instance holders are shared by all tests, so each test clears or
    /// seeds the holders it checks before calling this.
    /// </summary>
    private void Start(bool onlyClient)
    {
        Engine.Reset();
        m_Calls = 0;
        new GameObject("Tables").AddComponent<DataProvider>().LoadTables(() => m_Calls++, onlyClient);
    }

    [Fact]
    public void LoadsEveryTableTenAFrameAndCallsBackOnceAfterTheLast()
    {
        DataInstance<Tab_StrDictionary>.Instance.ListData.Clear();
        DataInstance<Tab_VIPLimit>.Instance.ListData.Clear();
        Start(false);
        // StrDictionary is the 105th load, after ten frames; VIPLimit the 621st, after 62.
        Host.Frames(9);
        Assert.Empty(DataInstance<Tab_StrDictionary>.Instance.ListData);
        Host.Frames(1);
        Assert.Equal(17, DataInstance<Tab_StrDictionary>.Instance.ListData.Count);
        Host.Frames(51);
        Assert.Empty(DataInstance<Tab_VIPLimit>.Instance.ListData);
        Host.Frames(1);
        Assert.Equal(4, DataInstance<Tab_VIPLimit>.Instance.ListData.Count);
        // At 66 frames the callback has still not fired. It fires once in frame 67 and not again
        // in the five frames after.
        Host.Frames(4);
        Assert.Equal(0, m_Calls);
        Host.Frames(1);
        Assert.Equal(1, m_Calls);
        Host.Frames(5);
        Assert.Equal(1, m_Calls);

        var shows = DataInstance<Tab_CardXunBaoShow>.Instance;
        Assert.Equal(12, shows.ListData.Count);
        Assert.Equal(2001, shows.ListData[0].ID);
        Assert.Equal((int) CardGameData.eCardType.Fish, shows.GetDataById(2006).CardType);
        Assert.Equal(1, shows.GetDataById(2006).CardShow);
        Assert.Null(shows.GetDataById(4242));
        Assert.Equal("Golden Koi", DataInstance<Tab_CardBase>.Instance.GetDataById(2006).Name);
        Assert.Equal(20, DataInstance<Tab_ShopItem>.Instance.GetDataById(501).PayGold);
    }

    [Fact]
    public void LoadsOnlyTheClientTablesAndLeavesThePublicOnes()
    {
        // The extra row seeded here must survive a client-only load, so that load neither clears
        // nor refills the shop table.
        DataInstance<Tab_ShopItem>.Instance.ListData.Add(new Tab_ShopItem { ID = 77 });
        int shopRows = DataInstance<Tab_ShopItem>.Instance.ListData.Count;
        DataInstance<Tab_UIInfo>.Instance.ListData.Clear();
        Start(true);
        // A client-only load fills UIInfo within 11 frames and calls back in the 12th.
        Host.Frames(11);
        Assert.Equal(0, m_Calls);
        Assert.Equal(3, DataInstance<Tab_UIInfo>.Instance.ListData.Count);
        Host.Frames(1);
        Assert.Equal(1, m_Calls);
        Assert.Equal(shopRows, DataInstance<Tab_ShopItem>.Instance.ListData.Count);
        Assert.Equal("CardTreasureHuntPanel", DataInstance<Tab_UIInfo>.Instance.GetDataById(1).Path);
    }

    [Fact]
    public void AMissingFileEmptiesItsHolderAndAReloadDoesNotDoubleTheRows()
    {
        // This seeded row must be gone after the load, so the holder is emptied even when nothing
        // is read into it.
        DataInstance<Tab_Bullet>.Instance.ListData.Add(new Tab_Bullet { ID = 5 });
        Start(true);
        Host.Frames(12);
        // The second Start zeroes m_Calls, so the count below covers this load only. 17
        // StrDictionary rows, the same as after one load, show that a reload replaces rows rather
        // than appending them.
        Start(true);
        Host.Frames(12);
        Assert.Equal(1, m_Calls);
        Assert.Empty(DataInstance<Tab_Bullet>.Instance.ListData);
        Assert.Equal(17, DataInstance<Tab_StrDictionary>.Instance.ListData.Count);
    }
}
