// Stand-in for NGUI's (the outside UI kit's) grid, scale tween and helpers: a small working replacement
// written from its callers, not the real kit.
using System.Collections;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200;
    public float cellHeight = 200;

    private void Start()
    {
        Reposition();
    }

    // Active children, row-major, in rows of maxPerLine (0: one row).
    public void Reposition()
    {
        int k = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                int col = maxPerLine > 0 ? k % maxPerLine : k;
                int row = maxPerLine > 0 ? k / maxPerLine : 0;
                child.localPosition = new Vector3(col * cellWidth, -row * cellHeight);
                k++;
            }
        }
    }
}

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;
    private float m_Time;
    // Counts plays, so an older play's coroutine stops (a copied count runs nothing).
    private int m_Play;

    public void ResetToBeginning()
    {
        m_Time = 0;
        transform.localScale = from;
    }

    public void Play()
    {
        PlayForward();
    }

    public void PlayForward()
    {
        m_Play++;
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Run(m_Play));
        }
        else
        {
            m_Time = duration;
            transform.localScale = to;
        }
    }

    private IEnumerator Run(int play)
    {
        while (play == m_Play)
        {
            float f = m_Time >= duration ? 1 : m_Time / duration;
            transform.localScale = from + (to - from) * f;
            if (f >= 1)
            {
                yield break;
            }
            yield return null;
            m_Time += Time.deltaTime;
        }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab, bool undo = false)
    {
        GameObject go = GameObject.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified
    }
}
