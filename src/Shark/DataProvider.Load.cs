using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Shark
{
    public partial class DataProvider
    {
        // Starts loading the tables (all, or only the client ones); onFinish runs once the last is in.
        public void LoadTables(ReadFinishDelegate onFinish, bool onlyClient)
        {
            readFinishDelegate = onFinish;
            StartCoroutine(onlyClient ? LoadOnlyClientData() : LoadAllClientData());
        }

        // Refills holder from Tables/<path> beside the build output: tab-separated, the first
        // line names the columns, one row a line. Columns with no public field of that name are
        // ignored. A missing file leaves the holder empty.
        void LoadData<T>(DataInstance<T> holder, string path) where T : new()
        {
            holder.Clear();
            string file = Path.Combine(AppContext.BaseDirectory, "Tables", path);
            if (!File.Exists(file))
            {
                return;
            }
            string[] lines = File.ReadAllLines(file);
            string[] names = lines[0].Split('\t');
            FieldInfo[] fields = new FieldInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                fields[i] = typeof(T).GetField(names[i], BindingFlags.Public | BindingFlags.Instance);
            }
            for (int l = 1; l < lines.Length; l++)
            {
                if (lines[l].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[l].Split('\t');
                T row = new T();
                for (int i = 0; i < cells.Length && i < fields.Length; i++)
                {
                    if (fields[i] != null)
                    {
                        fields[i].SetValue(row, Convert.ChangeType(cells[i], fields[i].FieldType, CultureInfo.InvariantCulture));
                    }
                }
                holder.Add(row);
            }
        }
    }
}
