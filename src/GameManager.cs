using System.Collections;
using Games.WorldMapTask;
using Shark;
using UnityEngine;

// The start: woken on the boot object, it loads every table, logs in to the game server and
// opens the treasure-hunt panel once the login data is in.
public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    public ServerConfig ServerCfg;
    public PlayerData PlayerDataPool;
    public SoundManager SoundManager;
    public MissionManager MissionManager;

    void Awake()
    {
        gameManager = this;
        ServerCfg = new ServerConfig();
        PlayerDataPool = new PlayerData();
        SoundManager = new SoundManager();
        MissionManager = new MissionManager();
        gameObject.AddComponent<DataProvider>().LoadTables(OnTablesLoaded, false);
        StartCoroutine(ProcessPackets());
    }

    IEnumerator ProcessPackets()
    {
        while (true)
        {
            yield return null;
            NetworkSystem.Instance.ProcessPackets();
        }
    }

    void OnTablesLoaded()
    {
        NetworkSystem.Instance.Connect(new GameServer());
        NetworkSystem.Instance.SendMessage(new CG_Login());
    }

    // Called by the login ret's handler once the player data and server config are filled.
    public void OnLogin()
    {
        UIManager.ShowUI((int) eUIID.SeattleCardTreasureHunt, null);
    }
}
