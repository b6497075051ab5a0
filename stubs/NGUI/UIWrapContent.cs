// Stand-in for NGUI's (the outside UI kit's) wrap content: a small working replacement written from its
// callers, not the real kit. Its children recycle along x as the panel's clip moves.
using System;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public bool IsChangeScale;
    public OnInitializeItem onInitializeItem;
    private UIPanel m_Panel;

    private void Start()
    {
        for (Transform t = transform; m_Panel == null && t != null; t = t.parent)
        {
            m_Panel = t.GetComponent<UIPanel>();
        }
        m_Panel.onClipMove += OnClipMove;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(i * itemSize, 0);
        }
        Wrap(true);
    }

    private void OnClipMove(UIPanel panel)
    {
        Wrap(false);
    }

    // Moves every child more than half the strip from the clip centre to the other end and
    // initialises the moved ones (all of them when initAll).
    private void Wrap(bool initAll)
    {
        float centre = m_Panel.clipOffset.x;
        for (Transform t = transform; t != m_Panel.transform; t = t.parent)
        {
            centre -= t.localPosition.x;
        }
        float strip = itemSize * transform.childCount;
        float half = strip / 2;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Vector3 pos = child.localPosition;
            bool moved = initAll;
            while (pos.x - centre > half)
            {
                pos.x -= strip;
                moved = true;
            }
            while (centre - pos.x > half)
            {
                pos.x += strip;
                moved = true;
            }
            child.localPosition = pos;
            if (IsChangeScale)
            {
                child.localScale = Vector3.one * (1 - 0.5f * Math.Min(1f, Math.Abs(pos.x - centre) / half));
            }
            if (moved && onInitializeItem != null)
            {
                onInitializeItem(child.gameObject, i, (int)Math.Round(pos.x / itemSize));
            }
        }
    }
}
