// Stand-in for the Unity engine (UnityEngine): components, behaviours, transforms, cameras and box raycasts; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal GameObject m_go;
        internal bool m_dead;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.transform;

        public override string name
        {
            get => m_go.name;
            set => m_go.name = value;
        }

        public T GetComponent<T>() => m_go.GetComponent<T>();

        // Calls the parameterless instance method of that name (any access, found up the type
        // hierarchy); exceptions come out unwrapped.
        internal void Call(string method)
        {
            Type type = GetType();
            if (!s_methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(method, Engine.Members | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[(type, method)] = m;
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal virtual void Sync()
        {
        }

        internal virtual void Gone()
        {
            m_destroyed = true;
        }

        internal void Kill()
        {
            if (!m_dead)
            {
                m_dead = true;
                Sync();
                Gone();
                m_go.m_components.Remove(this);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                m_enabled = value;
                Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_on;
        internal bool m_started;

        private bool Live => !m_dead && m_go.Live;

        // Awake once live; OnEnable/OnDisable as live-and-enabled changes; coroutines stop when not live.
        internal override void Sync()
        {
            if (!m_awoken && Live)
            {
                m_awoken = true;
                Call("Awake");
            }
            bool on = m_awoken && m_enabled && Live;
            if (on != m_on)
            {
                m_on = on;
                if (on && !m_started)
                {
                    Engine.s_starts.Add(this);
                }
                Call(on ? "OnEnable" : "OnDisable");
            }
            if (!Live)
            {
                StopAllCoroutines();
            }
        }

        internal override void Gone()
        {
            if (m_awoken)
            {
                Call("OnDestroy");
            }
            base.Gone();
        }

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Live)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var c = new Coroutine { m_owner = this, m_routine = routine };
            Engine.s_routines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c.m_done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_routines)
            {
                if (c.m_owner == this)
                {
                    c.m_done = true;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position: the local positions summed up the parents (scale ignored).
        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value);
        }

        public int childCount => m_children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
            {
                return;
            }
            Vector3 world = position;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.s_roots.Remove(gameObject);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else if (!gameObject.m_asset)
            {
                Engine.s_roots.Add(gameObject);
            }
            // Only position is kept, unlike Unity, where worldPositionStays also keeps world
            // rotation and scale.
            if (worldPositionStays)
            {
                position = world;
            }
            gameObject.Refresh();
        }

        public Transform GetChild(int index) => m_children[index];

        public int GetSiblingIndex() => m_parent != null ? m_parent.m_children.IndexOf(this) : Engine.s_roots.IndexOf(gameObject);

        // A direct child by name; '/' separates the steps of a path.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        // Enumerates a copy of the children, so callers may destroy or move them meanwhile.
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
    }

    public class Camera : Behaviour
    {
        // A screen point maps to the UI point with the screen centre at zero.
        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, 0), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider c)
        {
            collider = c;
        }

        /// <summary>
        /// Only the collider is recorded, unlike Unity's RaycastHit, which also carries point,
        /// normal and distance.
        /// </summary>
        public Collider collider { get; }
    }

    public static class Physics
    {
        // Every enabled box whose rectangle (position +/- size/2 in x and y) holds the ray's origin,
        // over the live objects active in hierarchy.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // The ray's direction and z are never read, and neither object scale nor the object's
            // place along the ray counts. Unity instead casts along the direction against each
            // collider's scaled 3D bounds.
            var hits = new List<RaycastHit>();
            foreach (GameObject root in Engine.s_roots)
            {
                Hit(root, ray.origin, hits);
            }
            return hits.ToArray();
        }

        private static void Hit(GameObject go, Vector3 o, List<RaycastHit> hits)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is BoxCollider b && b.enabled)
                {
                    Vector3 p = go.transform.position;
                    if (Math.Abs(o.x - p.x) <= b.size.x / 2 && Math.Abs(o.y - p.y) <= b.size.y / 2)
                    {
                        hits.Add(new RaycastHit(b));
                    }
                }
            }
            foreach (Transform t in go.transform.m_children)
            {
                Hit(t.gameObject, o, hits);
            }
        }
    }
}
