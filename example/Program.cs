using System;
using System.Globalization;
using UnityEngine;

// The host: does the engine's part. It makes the boot object with GameManager, then reads
// commands on standard input, one a line:
//   frames N | click NAME | press X Y | release | print | quit
// An optional first argument names the game server stand-in's settings file.
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            GameServer.SettingsPath = args[0];
        }
        new GameObject("GameManager").AddComponent<GameManager>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string cmd = p.Length > 0 ? p[0] : "";
            string arg = p.Length > 1 ? p[1].Trim() : "";
            if (cmd == "quit")
            {
                return;
            }
            if (cmd == "frames")
            {
                for (int i = int.Parse(arg); i > 0; i--)
                {
                    Engine.RunFrame(1 / 60f);
                }
            }
            else if (cmd == "click")
            {
                GameObject go = GameObject.Find(arg);
                if (go == null)
                {
                    Console.WriteLine("not found: " + arg);
                }
                else
                {
                    UICamera.Click(go);
                }
            }
            else if (cmd == "press")
            {
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture),
                    float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                Input.SetMouseButton(0, true);
            }
            else if (cmd == "release")
            {
                Input.SetMouseButton(0, false);
            }
            else if (cmd == "print")
            {
                Print(UIManager.UIRoot.transform, 0);
            }
            else if (cmd.Length > 0)
            {
                Console.WriteLine("unknown command: " + line.Trim());
            }
        }
    }

    // Each active object under t, indented by depth, with its text or sprite and world position.
    static void Print(Transform t, int depth)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            UILabel label = child.GetComponent<UILabel>();
            UISprite sprite = child.GetComponent<UISprite>();
            string shown = label != null ? " \"" + label.text + "\"" : sprite != null ? " [" + sprite.spriteName + "]" : "";
            Console.WriteLine(new string(' ', depth * 2) + child.name + shown + " " + child.position);
            Print(child, depth + 1);
        }
    }
}
