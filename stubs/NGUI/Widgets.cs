// Stand-in for NGUI's (the outside UI kit's) widgets, clip panel and scroll view: a small working
// replacement written from its callers, not the real kit.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    private Vector2 m_ClipOffset;

    // Setting the offset tells the listeners that the clip moved.
    public Vector2 clipOffset
    {
        get { return m_ClipOffset; }
        set
        {
            m_ClipOffset = value;
            onClipMove?.Invoke(this);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    private Vector3 m_StartPosition;
    private Vector2 m_StartClip;

    private void Awake()
    {
        m_StartPosition = transform.localPosition;
        m_StartClip = GetComponent<UIPanel>().clipOffset;
    }

    public void ResetPosition()
    {
        transform.localPosition = m_StartPosition;
        GetComponent<UIPanel>().clipOffset = m_StartClip;
    }
}
