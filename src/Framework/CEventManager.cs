/*
 * Routes events by type to handlers kept in per-type lists. Register adds a delegate unless an
 * equal one is already there, UnRegister removes it, and FireEvent calls each handler of the
 * matching delegate type on a snapshot of the list.
 */
using System;
using System.Collections.Generic;

public enum EEventType
{
    Event_ShowCardCompoundDlg,
    Event_UpdateNeedItemInformation,
    Event_ShowCardTreasureResult,
    Event_OpenShop3,
}

// Handlers by event; a handler is held once however often it is registered.
public class CEventManager
{
    public static CEventManager Instance { get; } = new CEventManager();

    /// <summary>
    /// A list is made on first registration and never removed, so a type may map to an empty list.
    /// </summary>
    private readonly Dictionary<EEventType, List<Delegate>> m_dicHandlers = new Dictionary<EEventType, List<Delegate>>();

    public void RegisterEvent(EEventType type, Action handler) { Add(type, handler); }
    public void RegisterEvent<T>(EEventType type, Action<T> handler) { Add(type, handler); }
    public void RegisterEvent<T1, T2, T3>(EEventType type, Action<T1, T2, T3> handler) { Add(type, handler); }

    public void UnRegisterEvent(EEventType type, Action handler) { Remove(type, handler); }
    public void UnRegisterEvent<T>(EEventType type, Action<T> handler) { Remove(type, handler); }
    public void UnRegisterEvent<T1, T2, T3>(EEventType type, Action<T1, T2, T3> handler) { Remove(type, handler); }

    public void FireEvent(EEventType type)
    {
        // A handler registered with another signature under this type fails the cast and is
        // skipped, so this overload runs only plain Action handlers.
        foreach (Delegate d in Handlers(type))
        {
            (d as Action)?.Invoke();
        }
    }

    public void FireEvent<T>(EEventType type, T arg)
    {
        foreach (Delegate d in Handlers(type))
        {
            (d as Action<T>)?.Invoke(arg);
        }
    }

    public void FireEvent<T1, T2, T3>(EEventType type, T1 arg1, T2 arg2, T3 arg3)
    {
        foreach (Delegate d in Handlers(type))
        {
            (d as Action<T1, T2, T3>)?.Invoke(arg1, arg2, arg3);
        }
    }

    private void Add(EEventType type, Delegate handler)
    {
        List<Delegate> list;
        if (!m_dicHandlers.TryGetValue(type, out list))
        {
            m_dicHandlers[type] = list = new List<Delegate>();
        }
        // Delegate equality compares target and method, so the same method of the same object
        // registered twice is stored once.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    private void Remove(EEventType type, Delegate handler)
    {
        List<Delegate> list;
        if (m_dicHandlers.TryGetValue(type, out list))
        {
            // Removing a handler or type never registered does nothing.
            list.Remove(handler);
        }
    }

    // A copy, so a handler may unregister while the event fires.
    private Delegate[] Handlers(EEventType type)
    {
        List<Delegate> list;
        return m_dicHandlers.TryGetValue(type, out list) ? list.ToArray() : new Delegate[0];
    }
}
