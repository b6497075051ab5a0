using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for the tests, as the example host does: the boot object, frames of
/// 1/60 s, clicks through NGUI and mouse presses through Input.
/// </summary>
public static class Host
{
    /// <summary>
    /// Boots GameManager against a server settings file with the given keys changed, and runs
    /// frames until the treasure-hunt panel is open.
    /// </summary>
    public static GameObject Boot(params string[] settings)
    {
        Engine.Reset();
        var lines = new List<string>(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "GameServer.txt")));
        lines.AddRange(settings);
        string path = Path.Combine(Path.GetTempPath(), "GameServer.test.txt");
        File.WriteAllLines(path, lines);
        GameServer.SettingsPath = path;
        new GameObject("GameManager").AddComponent<GameManager>();
        for (int i = 0; i < 200 && UIManager.GetUI((int) eUIID.SeattleCardTreasureHunt) == null; i++)
        {
            Engine.RunFrame(1 / 60f);
        }

        Assert.NotNull(UIManager.GetUI((int) eUIID.SeattleCardTreasureHunt));
        return UIManager.GetUI((int) eUIID.SeattleCardTreasureHunt);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(1 / 60f);
        }
    }

    public static void Seconds(float seconds)
    {
        Frames((int) Math.Ceiling(seconds * 60));
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name + " is not on screen");
        UICamera.Click(go);
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>Presses the mouse over an object's world position and holds it for a frame.</summary>
    public static void Press(GameObject go)
    {
        Vector3 world = go.transform.position;
        Input.mousePosition = new Vector3(world.x + Screen.width / 2f, world.y + Screen.height / 2f, 0);
        Input.SetMouseButton(0, true);
        Frames(1);
    }

    public static void Release()
    {
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    public static int Tokens => GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(30001);
}
