/*
 * Defines the messages exchanged with the game server. Those the server sends apply themselves in
 * Handle when NetworkSystem processes them each frame, either writing into the player data and
 * server config or firing an event.
 */
using System;
using System.Collections.Generic;
using Games.LevelPwdStage;

public class CG_Login : PacketBase
{
}

// The player's data and the server config, sent once at login.
public class GC_LoginRet : PacketBase
{
    public Dictionary<int, int> Items = new Dictionary<int, int>();
    public Dictionary<int, int> Money = new Dictionary<int, int>();
    public int FreeBagSlots;
    public int VipLevel;
    public bool Level2PwdStage;
    public DateTime CardTreasureHuntEndTime;
    public DateTime FestivalShopStart3;
    public DateTime FestivalShopEnd3;
    public int FestivalShopActivityRefreshType3;
    public bool CardTreasureHuntFiftyOpen;
    // Milliseconds on DateTime's tick scale (Ticks / 10000).
    public long ServerTime;

    public override void Handle()
    {
        GameManager gm = GameManager.gameManager;
        ServerConfig cfg = gm.ServerCfg;
        cfg.FestivalShopActivityRefreshType3 = FestivalShopActivityRefreshType3;
        cfg.CardTreasureHuntEndTime = CardTreasureHuntEndTime;
        cfg.FestivalShopStart3 = FestivalShopStart3;
        cfg.FestivalShopEnd3 = FestivalShopEnd3;
        cfg.CardTreasureHuntFiftyOpen = CardTreasureHuntFiftyOpen;
        // Each entry goes through SetItemCount, so the update event fires once per item here and
        // once per money type below.
        foreach (KeyValuePair<int, int> item in Items)
        {
            gm.PlayerDataPool.BackPack.SetItemCount(item.Key, item.Value);
        }
        foreach (KeyValuePair<int, int> money in Money)
        {
            gm.PlayerDataPool.Money.SetMoney(money.Key, money.Value);
        }
        gm.PlayerDataPool.BackPack.SetCanContainerSize(FreeBagSlots);
        gm.PlayerDataPool.VipLevel = VipLevel;
        gm.MissionManager.Missions.SetMissionFlag(EMissionFlagId.EMF_Level2PwdStage, Level2PwdStage);
        // Local time is paired with ServerTime here, when the packet is handled, and CurServerTime
        // counts from that moment.
        ServerTimeHelper.SetServerTime(ServerTime);
        // OnLogin comes last, so the panel it opens reads filled player data and config.
        gm.OnLogin();
    }
}

// Type is a TreasureHuntEnum value.
public class CG_CardXunBao_Ask : PacketBase
{
    /// <summary>
    /// For example, TenTreaHunt sends 2.
    /// </summary>
    public int Type;
}

// CardIds and Counts are parallel.
public class GC_CardXunBao_Ret : PacketBase
{
    public int Type;
    public List<int> CardIds = new List<int>();
    public List<int> Counts = new List<int>();

    public override void Handle()
    {
        // A handler must be registered as Action<int, List<int>, List<int>> to receive this, and
        // it gets this packet's own lists.
        CEventManager.Instance.FireEvent<int, List<int>, List<int>>(EEventType.Event_ShowCardTreasureResult,
            Type, CardIds, Counts);
    }
}

// The new count of an item in the player's bag.
public class GC_UpdateItem : PacketBase
{
    public int ItemId;
    public int Count;

    public override void Handle()
    {
        // The count is replaced, not added to, and SetItemCount fires the update event.
        GameManager.gameManager.PlayerDataPool.BackPack.SetItemCount(ItemId, Count);
    }
}

// The new amount of a money type (MONEYTYPE).
public class GC_UpdateMoney : PacketBase
{
    public int MoneyType;
    public int Value;

    public override void Handle()
    {
        // As with items, the value replaces the old amount and fires the update event.
        GameManager.gameManager.PlayerDataPool.Money.SetMoney(MoneyType, Value);
    }
}
