/*
 * Holds the client's copy of the player's state. GC_LoginRet and the update packets write into
 * ServerConfig, BackPack, PlayerMoney and the mission flags, and each item or money write fires
 * Event_UpdateNeedItemInformation so views such as the title bar redraw. SoundManager and
 * MissionFlags are plain sets of ids.
 */
using System;
using System.Collections.Generic;
using Games.LevelPwdStage;

// What the server sends at login; GameManager.gameManager holds these.
public class ServerConfig
{
    public int FestivalShopActivityRefreshType3;
    public DateTime CardTreasureHuntEndTime;
    public DateTime FestivalShopStart3;
    public DateTime FestivalShopEnd3;
    public bool CardTreasureHuntFiftyOpen;
}

public class PlayerData
{
    public BackPack BackPack = new BackPack();
    public PlayerMoney Money = new PlayerMoney();
    public CardGameData CardGameData = new CardGameData();
    public int VipLevel;
}

public class BackPack
{
    /// <summary>
    /// Maps item data id to count; an id never set reads as 0.
    /// </summary>
    private readonly Dictionary<int, int> m_dicItemCount = new Dictionary<int, int>();
    private int m_CanContainerSize;

    public int GetItemCountByDataId(int dataId)
    {
        int count;
        return m_dicItemCount.TryGetValue(dataId, out count) ? count : 0;
    }

    public int GetCanContainerSize()
    {
        return m_CanContainerSize;
    }

    public void SetItemCount(int dataId, int count)
    {
        m_dicItemCount[dataId] = count;
        // Fires once per call, so a login with three item entries fires the event three times.
        CEventManager.Instance.FireEvent(EEventType.Event_UpdateNeedItemInformation);
    }

    public void SetCanContainerSize(int size)
    {
        // Unlike the counts, this fires no event.
        m_CanContainerSize = size;
    }
}

public class PlayerMoney
{
    private readonly Dictionary<int, int> m_dicMoney = new Dictionary<int, int>();

    public int GetMoneyByType(int type)
    {
        int value;
        return m_dicMoney.TryGetValue(type, out value) ? value : 0;
    }

    public void SetMoney(int type, int value)
    {
        // Like SetItemCount, each call fires the update event, and its handlers read the new value
        // from here.
        m_dicMoney[type] = value;
        CEventManager.Instance.FireEvent(EEventType.Event_UpdateNeedItemInformation);
    }
}

// No audio here: it only keeps which sound effects are playing.
public class SoundManager
{
    private readonly HashSet<int> m_setPlaying = new HashSet<int>();

    public void PlaySoundEffect(int id, float volume)
    {
        // A set, so playing an id twice and then stopping it once leaves it not playing.
        m_setPlaying.Add(id);
    }

    public void StopSoundEffect(int id)
    {
        m_setPlaying.Remove(id);
    }

    public bool IsPlaying(int id)
    {
        return m_setPlaying.Contains(id);
    }
}

namespace Games.WorldMapTask
{
    public class MissionManager
    {
        public MissionFlags Missions = new MissionFlags();
    }

    public class MissionFlags
    {
        private readonly HashSet<EMissionFlagId> m_setOn = new HashSet<EMissionFlagId>();

        public bool GetMissionFlagById(EMissionFlagId id)
        {
            return m_setOn.Contains(id);
        }

        /// <summary>
        /// Setting a flag already on, or clearing one already off, leaves the set unchanged.
        /// </summary>
        public void SetMissionFlag(EMissionFlagId id, bool on)
        {
            if (on)
            {
                m_setOn.Add(id);
            }
            else
            {
                m_setOn.Remove(id);
            }
        }
    }
}
