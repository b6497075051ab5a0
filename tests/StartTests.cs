/*
 * Boots the game the plain way, from the unmodified settings file. It checks that the panel
 * appears under UI Root between frames 67 and 69, that the player starts with 10 tokens, and that
 * the strip shows seven distinct cards with ids from 2001 to 2008.
 */
using Shark;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheBootObjectLoadsTheTablesLogsInAndOpensThePanelWithItsFeaturedCards()
    {
        Engine.Reset();
        GameServer.SettingsPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameServer.txt");
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Frames(66);
        Assert.Null(GameObject.Find("SeattleCardTreasureHunt"));
        Host.Frames(3);

        GameObject panel = GameObject.Find("SeattleCardTreasureHunt");
        Assert.Same(GameObject.Find("UI Root").transform, panel.transform.parent);
        Assert.Equal(10, Host.Tokens);
        var names = Host.Find("WrapContent").transform.Cast<Transform>().Select(t => t.name).ToList();
        Assert.Equal(7, names.Distinct().Count());
        Assert.All(names, n => Assert.Matches("^CardItem_200[1-8]$", n));
    }
}
