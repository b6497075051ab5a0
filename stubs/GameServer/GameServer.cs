// Stand-in for the game's server: a plain in-process far end of NetworkSystem, not the real
// server. It is the authority on its own copy of the player's bag and money. At login it reads
// the settings file (key=value lines, '#' comments, later keys win; times in minutes from now).
using System;
using System.Collections.Generic;
using System.IO;
using Shark;
using UnityEngine;

public class GameServer
{
    public static string SettingsPath = Path.Combine(AppContext.BaseDirectory, "GameServer.txt");
    // A fixed seed for the draws (null: random).
    public static int? Seed;

    private readonly Random m_Random = Seed.HasValue ? new Random(Seed.Value) : new Random();
    private readonly Dictionary<int, int> m_Items = new Dictionary<int, int>();
    private readonly Dictionary<int, int> m_Money = new Dictionary<int, int>();
    private int m_VipLevel;
    private bool m_FiftyOpen;

    public void Receive(PacketBase packet, Queue<PacketBase> replies)
    {
        if (packet is CG_Login)
        {
            replies.Enqueue(Login());
        }
        else if (packet is CG_CardXunBao_Ask ask)
        {
            Draw(ask.Type, replies);
        }
    }

    GC_LoginRet Login()
    {
        Dictionary<string, string> s = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(SettingsPath))
        {
            int eq = line.IndexOf('=');
            if (!line.TrimStart().StartsWith("#") && eq > 0)
            {
                s[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        DateTime now = DateTime.Now;
        m_Items[TokenId] = int.Parse(s["Tokens"]);
        m_Money[(int) MONEYTYPE.MONEYTYPE_BindMoney] = int.Parse(s["BindMoney"]);
        m_Money[(int) MONEYTYPE.MONEYTYPE_BindYuanBao] = int.Parse(s["BindYuanBao"]);
        m_Money[(int) MONEYTYPE.MONEYTYPE_YUANBAO] = int.Parse(s["YuanBao"]);
        m_VipLevel = int.Parse(s["VipLevel"]);
        m_FiftyOpen = bool.Parse(s["FiftyDrawOpen"]);
        GC_LoginRet ret = new GC_LoginRet();
        ret.Items = new Dictionary<int, int>(m_Items);
        ret.Money = new Dictionary<int, int>(m_Money);
        ret.FreeBagSlots = int.Parse(s["FreeBagSlots"]);
        ret.VipLevel = m_VipLevel;
        ret.Level2PwdStage = bool.Parse(s["Level2PwdStage"]);
        ret.CardTreasureHuntEndTime = now.AddMinutes(int.Parse(s["EventEndMinutes"]));
        ret.FestivalShopStart3 = now.AddMinutes(int.Parse(s["ShopStartMinutes"]));
        ret.FestivalShopEnd3 = now.AddMinutes(int.Parse(s["ShopEndMinutes"]));
        ret.FestivalShopActivityRefreshType3 = int.Parse(s["ShopRefreshType"]);
        ret.CardTreasureHuntFiftyOpen = m_FiftyOpen;
        ret.ServerTime = now.Ticks / 10000;
        return ret;
    }

    static int TokenId
    {
        get { return DataInstance<Tab_CardXunBaoBase>.Instance.GetDataById(1).NeedItemId; }
    }

    // Type: one card for 1 token, ten cards for 8, or the VIP bulk count for 80% of it.
    // Missing tokens cost the token's shop price each in bind money.
    void Draw(int type, Queue<PacketBase> replies)
    {
        Tab_VIPLimit vip = DataInstance<Tab_VIPLimit>.Instance.GetDataById(m_VipLevel);
        int bulk = vip != null && vip.CardXunBaoTimes > 0 ? vip.CardXunBaoTimes : 50;
        int count = type == (int) TreasureHuntEnum.OneTreaHunt ? 1
            : type == (int) TreasureHuntEnum.TenTreaHunt ? 10 : bulk;
        int need = type == (int) TreasureHuntEnum.OneTreaHunt ? 1
            : type == (int) TreasureHuntEnum.TenTreaHunt ? 8 : (int) (bulk * 0.8f);
        if (type == (int) TreasureHuntEnum.FiftyTreaHunt && !m_FiftyOpen)
        {
            Debug.LogWarning("GameServer: bulk draws are off");
            return;
        }
        Tab_CardXunBaoBase baseRow = DataInstance<Tab_CardXunBaoBase>.Instance.GetDataById(1);
        int token = baseRow.NeedItemId;
        int bind = (int) MONEYTYPE.MONEYTYPE_BindMoney;
        int taken = Math.Min(m_Items[token], need);
        int cost = (need - taken) * DataInstance<Tab_ShopItem>.Instance.GetDataById(baseRow.ShopItemId).PayGold;
        if (m_Money[bind] < cost)
        {
            Debug.LogWarning("GameServer: not enough bind money for the draw");
            return;
        }
        m_Items[token] -= taken;
        m_Money[bind] -= cost;
        GC_CardXunBao_Ret ret = new GC_CardXunBao_Ret();
        ret.Type = type;
        List<Tab_CardXunBaoShow> cards = DataInstance<Tab_CardXunBaoShow>.Instance.ListData;
        List<int> changed = new List<int> { token };
        for (int i = 0; i < count; i++)
        {
            int id = cards[m_Random.Next(cards.Count)].ID;
            m_Items[id] = m_Items.GetValueOrDefault(id) + 1;
            ret.CardIds.Add(id);
            ret.Counts.Add(1);
            if (!changed.Contains(id))
            {
                changed.Add(id);
            }
        }
        foreach (int id in changed)
        {
            replies.Enqueue(new GC_UpdateItem { ItemId = id, Count = m_Items[id] });
        }
        if (cost > 0)
        {
            replies.Enqueue(new GC_UpdateMoney { MoneyType = bind, Value = m_Money[bind] });
        }
        replies.Enqueue(ret);
    }
}
