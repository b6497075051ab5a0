/*
 * Builds small pop-ups in code under UIManager.UIRoot through FrameworkUI's helpers: a tip label
 * that destroys itself after two seconds, an OK/Cancel box and a help box that their buttons
 * destroy, and a pop-in scale tween. Timed destruction runs on StartCoroutineManager, because the
 * pop-ups carry no component of their own to run it.
 */
using System.Collections;
using UnityEngine;

// Small pop-ups built in code (no view files), under the UI root.
public static class MessageTipManager
{
    public static void ShowTips(int id)
    {
        GameObject tip = FrameworkUI.NewChild("MessageTip", UIManager.UIRoot);
        tip.AddComponent<UILabel>().text = StrDictionary.GetClientDictionaryString(id);
        // DestroyAfter checks that the tip still exists before destroying it.
        StartCoroutineManager.inst.ProcessFun(FrameworkUI.DestroyAfter(tip, 2f));
    }
}

public static class MessageBoxLogic
{
    public delegate void OnOKClick(object param);
    public delegate void OnCancelClick(object param);

    // Either button closes the box; OK runs okCallback(param), Cancel runs cancelCallback(param) if given.
    public static void OpenOKCancelBox(string text, string title, OnOKClick okCallback, OnCancelClick cancelCallback,
        object param, object extraParam, NGUIText.Alignment alignment, int nWidth, int nHeight, string okText,
        string cancelText)
    {
        GameObject box = FrameworkUI.NewChild("MessageBox", UIManager.UIRoot);
        FrameworkUI.AddLabel(box, "Title", title);
        FrameworkUI.AddLabel(box, "Text", text);
        FrameworkUI.AddButton(box, "OKButton", okText, new Vector3(-100, -80), delegate
        {
            // Unity defers Destroy to the end of the frame, so the callback still runs while the
            // box exists.
            Object.Destroy(box);
            okCallback(param);
        });
        FrameworkUI.AddButton(box, "CancelButton", cancelText, new Vector3(100, -80), delegate
        {
            Object.Destroy(box);
            cancelCallback?.Invoke(param);
        });
    }
}

public static class HelpTipsUI
{
    public static void OpenWaitBox(string title, string content, NGUIText.Alignment alignment, int nWaitTime)
    {
        GameObject box = FrameworkUI.NewChild("HelpTips", UIManager.UIRoot);
        FrameworkUI.AddLabel(box, "Title", title);
        FrameworkUI.AddLabel(box, "Content", content);
        // Null text gives a bare clickable area with no label.
        FrameworkUI.AddButton(box, "HelpCloseButton", null, new Vector3(0, -120), delegate
        {
            Object.Destroy(box);
        });
    }
}

public static class UIAnimationUtil
{
    // Shows go and scales it from half size to full over 0.2 s.
    public static void AddPopUIAnimation(int type, GameObject go)
    {
        go.SetActive(true);
        // An existing tween on go is reused, and ResetToBeginning makes each call restart from
        // half size even after an earlier pop finished.
        TweenScale tween = ComponentBase.CheckAndAddComp<TweenScale>(go);
        tween.from = Vector3.one * 0.5f;
        tween.to = Vector3.one;
        tween.duration = 0.2f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}

// What the code-built objects share.
internal static class FrameworkUI
{
    // A new empty object under parent at local zero.
    public static GameObject NewChild(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Local position is reset after parenting, so the child sits at the parent's origin
        // whatever its world position was.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static UILabel AddLabel(GameObject parent, string name, string text)
    {
        UILabel label = NewChild(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // A clickable button: UIButton + BoxCollider, with a label when text is given.
    public static void AddButton(GameObject parent, string name, string text, Vector3 pos, EventDelegate.Callback onClick)
    {
        GameObject go = NewChild(name, parent);
        // This overrides the zero local position that NewChild set.
        go.transform.localPosition = pos;
        // The collider gives the button a 160 by 60 area centred on pos for UICamera's hit test.
        go.AddComponent<BoxCollider>().size = new Vector3(160, 60);
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
        if (text != null)
        {
            go.AddComponent<UILabel>().text = text;
        }
    }

    public static IEnumerator DestroyAfter(GameObject go, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Unity's overloaded bool check is false for a destroyed object, so a pop-up closed
        // earlier is not destroyed again.
        if (go)
        {
            Object.Destroy(go);
        }
    }
}
