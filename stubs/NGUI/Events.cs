// Stand-in for NGUI's (the outside UI kit's) click handling and UI camera: a small working replacement
// written from its callers, not the real kit.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private Callback m_Call;

    public EventDelegate(Callback call)
    {
        m_Call = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.m_Call();
        }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        onClick?.Invoke(gameObject);
    }
}

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> m_Enabled = new List<UICamera>();

    // The Camera on the first enabled UICamera's object.
    public static Camera mainCamera
    {
        get { return m_Enabled.Count > 0 ? m_Enabled[0].GetComponent<Camera>() : null; }
    }

    private void OnEnable()
    {
        m_Enabled.Add(this);
    }

    private void OnDisable()
    {
        m_Enabled.Remove(this);
    }

    // A click on go: every OnClick on its components runs (UIButton, UIEventListener).
    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick");
    }
}
