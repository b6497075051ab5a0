using System.Collections;
using UnityEngine;

// Runs coroutines for code that has no component of its own, on an object it makes itself.
public class StartCoroutineManager : MonoBehaviour
{
    private static StartCoroutineManager m_Inst;

    public static StartCoroutineManager inst
    {
        get
        {
            if (!m_Inst)
            {
                m_Inst = new GameObject("StartCoroutineManager").AddComponent<StartCoroutineManager>();
            }
            return m_Inst;
        }
    }

    public Coroutine ProcessFun(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }

    public void StopCor(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }
}

// The effect art is missing: an effect is a blank object named after the path's last part.
public class EffectManager
{
    public static EffectManager Instance { get; } = new EffectManager();

    public GameObject CreateEffect(string path, GameObject parent)
    {
        return CreateEffect(path, parent, 0, null, -1);
    }

    public GameObject CreateEffect(string path, GameObject parent, int layer, string tag, int lifeMs)
    {
        GameObject effect = FrameworkUI.NewChild(path.Substring(path.LastIndexOf('/') + 1), parent);
        if (lifeMs > 0)
        {
            StartCoroutineManager.inst.ProcessFun(FrameworkUI.DestroyAfter(effect, lifeMs / 1000f));
        }
        return effect;
    }
}
