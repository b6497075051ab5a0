/*
 * Keeps one object per open UI id under a lazily made UI root. ShowUI builds the object from
 * Tab_UIInfo once and reports through the callback, GetUI looks it up, and CloseUI forgets and
 * destroys it.
 */
using System.Collections.Generic;
using Shark;
using UnityEngine;

// Opens and closes the UIs by id under the UI root; a view this program lacks opens as a blank object.
public static class UIManager
{
    public delegate void OnOpenUIDelegate(bool bSuccess, object param);

    private static GameObject m_UIRoot;
    private static readonly Dictionary<int, GameObject> m_dicOpenUI = new Dictionary<int, GameObject>();

    public static GameObject UIRoot
    {
        get
        {
            if (!m_UIRoot)
            {
                // The root's child camera carries UICamera, NGUI's input handler for the UI.
                m_UIRoot = new GameObject("UI Root");
                GameObject camera = new GameObject("UICamera");
                camera.transform.SetParent(m_UIRoot.transform);
                camera.AddComponent<Camera>();
                camera.AddComponent<UICamera>();
            }
            return m_UIRoot;
        }
    }

    public static void ShowUI(int uiId, OnOpenUIDelegate callback, object param = null)
    {
        // An id already open skips creation and still reports success, so calling ShowUI twice
        // leaves one object.
        if (!GetUI(uiId))
        {
            Tab_UIInfo info = DataInstance<Tab_UIInfo>.Instance.GetDataById(uiId);
            if (info == null)
            {
                // An id missing from Tab_UIInfo reports false and opens nothing.
                callback?.Invoke(false, param);
                return;
            }
            GameObject view = Resources.Load<GameObject>(info.Path);
            GameObject ui = view ? Object.Instantiate(view, UIRoot.transform) : FrameworkUI.NewChild(info.Name, UIRoot);
            ui.name = info.Name;
            m_dicOpenUI[uiId] = ui;
        }
        callback?.Invoke(true, param);
    }

    // Destroying the object lets its components unregister their events.
    public static void CloseUI(int uiId)
    {
        GameObject ui = GetUI(uiId);
        // The entry is removed before the deferred Destroy, so GetUI returns null for this id at
        // once.
        m_dicOpenUI.Remove(uiId);
        if (ui)
        {
            Object.Destroy(ui);
        }
    }

    public static GameObject GetUI(int uiId)
    {
        GameObject ui;
        // An entry whose object was destroyed elsewhere reads as null, so ShowUI builds it again.
        return m_dicOpenUI.TryGetValue(uiId, out ui) && ui ? ui : null;
    }

    public static void SetLabel(UILabel label, string text)
    {
        label.text = text;
    }

    public static void SetSprite(UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
    }
}
