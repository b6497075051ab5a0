using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UpdateTimerType
{
    FRAME
}

// The objects, sprites, labels and buttons a view hands to its component, by index.
public class AttributeList : MonoBehaviour
{
    public List<GameObject> m_lstGameObj = new List<GameObject>();
    public List<UISprite> m_lstSprite = new List<UISprite>();
    public List<UILabel> m_lstLabel = new List<UILabel>();
    public List<UIButton> m_lstUIButton = new List<UIButton>();
}

// Base of the UI components. The engine never calls Update: CreateUpdateTimer drives it.
public class ComponentBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public AttributeList GetAttrList()
    {
        return GetComponent<AttributeList>();
    }

    // A coroutine on this component, so it stops when the component is destroyed.
    protected void CreateUpdateTimer(UpdateTimerType type)
    {
        StartCoroutine(FrameTimer());
    }

    private IEnumerator FrameTimer()
    {
        while (true)
        {
            yield return null;
            Update();
        }
    }

    public static T CheckAndAddComp<T>(GameObject go, bool bAdd = true) where T : Component, new()
    {
        T comp = go.GetComponent<T>();
        if (!comp && bAdd)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }
}
