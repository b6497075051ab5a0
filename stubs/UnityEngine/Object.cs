// Stand-in for the Unity engine (UnityEngine): objects, game objects, Destroy and Instantiate; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        private string m_name;

        public virtual string name
        {
            get => m_name;
            set => m_name = value;
        }

        // True when the object exists and is not destroyed.
        public static implicit operator bool(Object o) => (object)o != null && !o.m_destroyed;

        /// <summary>
        /// Destroy here disables, destroys and flags the whole subtree at once, where Unity defers
        /// destruction to the end of the frame. Destroying a Transform is silently skipped here,
        /// while Unity refuses it with an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.Kill();
            }
            else if (!(obj is Transform))
            {
                ((Component)obj).Kill();
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        // Copies the whole tree of the original's object; references into that tree point into the copy.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            GameObject.s_building = true;
            try
            {
                copy = Clone(src, map);
            }
            finally
            {
                GameObject.s_building = false;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
                if (pair.Value is GameObject g)
                {
                    g.m_asset = false;
                }
            }
            copy.name = src.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.m_parent = parent;
                parent.m_children.Add(copy.transform);
            }
            else
            {
                Engine.s_roots.Add(copy);
            }
            copy.Refresh();
            return (T)map[original];
        }

        private static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType());
                }
            }
            foreach (Transform t in src.transform.m_children)
            {
                Transform child = Clone(t.gameObject, map).transform;
                child.m_parent = go.transform;
                go.transform.m_children.Add(child);
            }
            return go;
        }

        // Fields declared below Component/Behaviour/MonoBehaviour, remapped; delegates are left out.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).m_enabled = b.m_enabled;
            }
            // The copy gets every field the Engine.Members lookup finds below the base classes,
            // serialized or not, whereas Unity's Instantiate copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object n) ? n : o;
            }
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++)
                {
                    b.SetValue(Remap(a.GetValue(i), map), i);
                }
                return b;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l)
                {
                    n.Add(Remap(e, map));
                }
                return n;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        // Set while building assets or copies: such objects get no life cycle and are not scene roots.
        internal static bool s_building;
        internal bool m_asset;
        internal bool m_dying;
        internal bool m_activeSelf = true;
        internal readonly List<Component> m_components = new List<Component>();
        private readonly Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            m_asset = s_building;
            if (!m_asset)
            {
                Engine.s_roots.Add(this);
            }
            m_transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy =>
            m_activeSelf && !m_dying && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        // Live: in the scene (not an asset) and active in hierarchy.
        internal bool Live => !m_asset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                Refresh();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.m_go = this;
            m_components.Add(c);
            c.Sync();
            return c;
        }

        public void SendMessage(string methodName)
        {
            if (Live)
            {
                foreach (Component c in m_components.ToArray())
                {
                    c.Call(methodName);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.s_roots)
            {
                GameObject g = root.Seek(name);
                if (g != null)
                {
                    return g;
                }
            }
            return null;
        }

        private GameObject Seek(string n)
        {
            if (!m_activeSelf)
            {
                return null;
            }
            if (name == n)
            {
                return this;
            }
            foreach (Transform t in m_transform.m_children)
            {
                GameObject g = t.gameObject.Seek(n);
                if (g != null)
                {
                    return g;
                }
            }
            return null;
        }

        // Brings the life cycle of the subtree in line with its activity.
        internal void Refresh()
        {
            foreach (Component c in m_components.ToArray())
            {
                c.Sync();
            }
            foreach (Transform t in m_transform.m_children.ToArray())
            {
                if (t.m_parent == m_transform)
                {
                    t.gameObject.Refresh();
                }
            }
        }

        private void Collect(List<GameObject> all)
        {
            all.Add(this);
            foreach (Transform t in m_transform.m_children)
            {
                t.gameObject.Collect(all);
            }
        }

        internal void Kill()
        {
            if (m_dying)
            {
                return;
            }
            var all = new List<GameObject>();
            Collect(all);
            all.ForEach(g => g.m_dying = true);
            // OnDisable on the whole subtree first, then OnDestroy.
            foreach (GameObject g in all)
            {
                Array.ForEach(g.m_components.ToArray(), c => c.Sync());
            }
            foreach (GameObject g in all)
            {
                Array.ForEach(g.m_components.ToArray(), c => c.Gone());
            }
            if (m_transform.m_parent != null)
            {
                m_transform.m_parent.m_children.Remove(m_transform);
                m_transform.m_parent = null;
            }
            Engine.s_roots.Remove(this);
            all.ForEach(g => g.m_destroyed = true);
        }
    }
}
