/*
 * Keeps one shared table per row type: ListData holds rows in the order Add received them, and a
 * dictionary keyed by each row's public int ID field answers GetDataById. Loaders call Clear, then
 * Add once per row.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Shark
{
    public delegate void ReadFinishDelegate();

    public class BaseBehaviour : MonoBehaviour
    {
    }

    // One holder a table type: the rows in file order, looked up by their ID field.
    public class DataInstance<T> where T : new()
    {
        private static readonly FieldInfo s_idField = typeof(T).GetField("ID");
        private readonly Dictionary<int, T> m_dicById = new Dictionary<int, T>();

        public static DataInstance<T> Instance { get; } = new DataInstance<T>();

        public List<T> ListData { get; } = new List<T>();

        public T GetDataById(int id)
        {
            T row;
            return m_dicById.TryGetValue(id, out row) ? row : default(T);
        }

        internal void Clear()
        {
            ListData.Clear();
            m_dicById.Clear();
        }

        internal void Add(T row)
        {
            ListData.Add(row);
            // A repeated ID keeps both rows in ListData, but lookup returns the later one.
            m_dicById[(int)s_idField.GetValue(row)] = row;
        }
    }
}
