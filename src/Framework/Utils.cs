/*
 * Shared helpers: text lookup in Tab_StrDictionary with formatting, a bit mask for item show
 * types, a StringBuilder pool, a server clock derived from the login time, and platform checks.
 */
using System.Collections.Generic;
using System.Text;
using Shark;
using UnityEngine;

public static class StrDictionary
{
    // The Tab_StrDictionary text formatted with args; "" for an id the table lacks.
    public static string GetClientDictionaryString(int id, params object[] args)
    {
        Tab_StrDictionary row = DataInstance<Tab_StrDictionary>.Instance.GetDataById(id);
        if (row == null)
        {
            return "";
        }
        // With no args the content is returned as is, so braces in it are not parsed.
        return args.Length > 0 ? string.Format(row.Content, args) : row.Content;
    }
}

public static class Utils
{
    public static string Day { get { return StrDictionary.GetClientDictionaryString(1100); } }
    public static string Hour { get { return StrDictionary.GetClientDictionaryString(1101); } }
    public static string Minute { get { return StrDictionary.GetClientDictionaryString(1102); } }

    public static int GetBitNumOfItemShowTypeList(E_BitType type)
    {
        // One bit per type: DontShowGetPath, 3, gives 1 << 3 = 8.
        return 1 << (int)type;
    }
}

// A pool of StringBuilders.
public static class MyStrBuilder
{
    private static readonly Stack<StringBuilder> m_stkFree = new Stack<StringBuilder>();

    public static StringBuilder Get()
    {
        return m_stkFree.Count > 0 ? m_stkFree.Pop() : new StringBuilder();
    }

    public static void Recycle(StringBuilder sb)
    {
        // Cleared on return, so Get hands out an empty builder; the caller must not use sb after
        // this.
        sb.Clear();
        m_stkFree.Push(sb);
    }
}

// Server time in ms on DateTime's tick scale: the time sent at login plus the local time since.
public static class ServerTimeHelper
{
    private static long m_LoginMs;
    private static double m_LocalAtLogin;

    public static long CurServerTime
    {
        // For example, SetServerTime(1000) at local time 5.0 s, read at 7.25 s, gives 1000 + 2250
        // = 3250.
        get { return m_LoginMs + (long)((Time.timeAsDouble - m_LocalAtLogin) * 1000); }
    }

    public static void SetServerTime(long ms)
    {
        m_LoginMs = ms;
        m_LocalAtLogin = Time.timeAsDouble;
    }
}

public static class EnvUtils
{
    public static bool IsUnity_Editor()
    {
        return Application.isEditor;
    }

    public static bool IsUNITY_STANDALONE()
    {
        RuntimePlatform p = Application.platform;
        // Editor platforms are not in this list, so this returns false in the editor.
        return p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.LinuxPlayer;
    }
}
