// Stand-in for the Unity engine (UnityEngine): Resources.Load, which builds an object tree (an asset)
// from a plain-text view file; not the real engine.
//
// Resources.Load<GameObject>(path) reads Views/<path>.txt beside the build output. View format:
//   # comment lines start with '#'; blank lines are skipped
//   Name token token ...     one object a line; indentation (2 spaces a level) gives the parent
//     Child -                '-' : the object starts inactive (activeSelf false)
//     Other @10,-20          '@x,y[,z]' : localPosition
//     Btn UIButton BoxCollider.size=200,60    'Type' adds the component of that class name
//     Lbl UILabel.text="Draw one"             'Type.field=value' sets a field or property of that
//                                             component on the object (adding it if missing)
//     + AttributeList.m_lstGameObj=A,B        a line starting with '+' continues the object above
// Tokens are separated by spaces (spaces inside "quotes" stay). The first object is the root.
// Values: int/float numbers, true/false, enum member names, vectors x,y[,z], "quoted text" (a
// plain word also works for text), null, and references: the NAME of an object in the same view
// (referenced names must be unique in the view). A field whose type is a Component subclass gets
// that component of the named object; a GameObject field gets the object itself. List and array
// fields take comma-separated values (no spaces), null allowed as an entry; setting the same list
// field again (on a later token or line) appends. Component type names are looked up by simple
// name among all types in the loaded assemblies. References are resolved after the whole file is
// read, so they may point forward.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        // The asset for that path (cached), or null when the file is missing. Its objects get no
        // life cycle, are not scene roots and are never hit; Instantiate gives live copies.
        public static T Load<T>(string path) where T : Object
        {
            if (!s_cache.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Views", path + ".txt");
                if (!File.Exists(file))
                {
                    return null;
                }
                GameObject.s_building = true;
                try
                {
                    asset = s_cache[path] = Build(File.ReadAllLines(file), file);
                }
                finally
                {
                    GameObject.s_building = false;
                }
            }
            return asset as T;
        }

        private static GameObject Build(string[] lines, string file)
        {
            var stack = new List<GameObject>();
            var named = new Dictionary<string, GameObject>();
            var sets = new List<(Component c, string member, string value, int line)>();
            GameObject go = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd();
                if (line.Trim().Length == 0 || line.Trim()[0] == '#')
                {
                    continue;
                }
                try
                {
                    List<string> tokens = Split(line);
                    if (tokens[0] != "+")
                    {
                        int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                        go = new GameObject(Unquote(tokens[0]));
                        if (depth > 0)
                        {
                            go.transform.SetParent(stack[depth - 1].transform, false);
                        }
                        stack.RemoveRange(depth, stack.Count - depth);
                        stack.Add(go);
                        named[go.name] = go;
                    }
                    tokens.RemoveAt(0);
                    foreach (string t in tokens)
                    {
                        if (t == "-")
                        {
                            go.SetActive(false);
                        }
                        else if (t[0] == '@')
                        {
                            go.transform.localPosition = ParseVector(t.Substring(1));
                        }
                        else
                        {
                            int dot = t.IndexOf('.');
                            Type type = FindType(dot < 0 ? t : t.Substring(0, dot));
                            Component c = go.m_components.Find(type.IsInstanceOfType) ?? go.AddComponent(type);
                            if (dot >= 0)
                            {
                                int eq = t.IndexOf('=');
                                sets.Add((c, t.Substring(dot + 1, eq - dot - 1), t.Substring(eq + 1), n));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw Fault(file, n, e);
                }
            }
            foreach (var s in sets)
            {
                try
                {
                    Set(s.c, s.member, s.value, named);
                }
                catch (Exception e)
                {
                    throw Fault(file, s.line, e);
                }
            }
            return stack[0];
        }

        private static Exception Fault(string file, int line, Exception e) =>
            new InvalidDataException(file + ":" + (line + 1) + ": " + e.Message, e);

        private static List<string> Split(string line)
        {
            var tokens = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line + " ")
            {
                if (ch == ' ' && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        tokens.Add(sb.ToString());
                        sb.Clear();
                    }
                    continue;
                }
                quoted ^= ch == '"';
                sb.Append(ch);
            }
            return tokens;
        }

        private static string Unquote(string s) => s.Length > 1 && s[0] == '"' ? s.Substring(1, s.Length - 2) : s;

        private static Vector3 ParseVector(string s)
        {
            string[] p = s.Split(',');
            float F(int i) => i < p.Length ? float.Parse(p[i], CultureInfo.InvariantCulture) : 0;
            return new Vector3(F(0), F(1), F(2));
        }

        private static Type FindType(string name)
        {
            if (!s_types.TryGetValue(name, out Type found))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    found = Array.Find(types, t => t != null && t.Name == name && typeof(Component).IsAssignableFrom(t));
                    if (found != null)
                    {
                        break;
                    }
                }
                s_types[name] = found ?? throw new TypeLoadException("no component type " + name);
            }
            return found;
        }

        private static void Set(Component c, string member, string value, Dictionary<string, GameObject> named)
        {
            FieldInfo f = null;
            for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
            {
                f = t.GetField(member, Engine.Members | BindingFlags.DeclaredOnly);
            }
            PropertyInfo p = f == null ? c.GetType().GetProperty(member, Engine.Members) : null;
            if (f == null && p == null)
            {
                throw new MissingMemberException(c.GetType().Name, member);
            }
            Type type = f != null ? f.FieldType : p.PropertyType;
            object old = f != null ? f.GetValue(c) : p.CanRead ? p.GetValue(c) : null;
            object v = Parse(type, value, old, named);
            if (f != null)
            {
                f.SetValue(c, v);
            }
            else
            {
                p.SetValue(c, v);
            }
        }

        private static object Parse(Type type, string v, object old, Dictionary<string, GameObject> named)
        {
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (list || type.IsArray)
            {
                // Lists append to what is there; arrays are rebuilt with the old entries first.
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = (IList)(list && old != null ? old : Activator.CreateInstance(typeof(List<>).MakeGenericType(e)));
                if (type.IsArray && old != null)
                {
                    foreach (object x in (IList)old)
                    {
                        items.Add(x);
                    }
                }
                foreach (string part in v.Split(','))
                {
                    items.Add(Parse(e, part, null, named));
                }
                if (list)
                {
                    return items;
                }
                Array a = Array.CreateInstance(e, items.Count);
                items.CopyTo(a, 0);
                return a;
            }
            if (v == "null")
            {
                return null;
            }
            if (type == typeof(string))
            {
                return Unquote(v);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, v);
            }
            if (type == typeof(Vector3))
            {
                return ParseVector(v);
            }
            if (type == typeof(Vector2))
            {
                return (Vector2)ParseVector(v);
            }
            if (type == typeof(GameObject))
            {
                return named[v];
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return named[v].m_components.Find(type.IsInstanceOfType) ??
                    throw new InvalidDataException(v + " has no " + type.Name);
            }
            return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        }
    }
}
