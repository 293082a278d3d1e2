// Stands in for Firebase.Database.DataSnapshot: a copy of one node of the cloud database stand-in.
// Value is long, double, string, bool, a map (Dictionary<string, object>) or null when missing.
using System.Collections.Generic;

namespace Firebase.Database
{
    public sealed class DataSnapshot
    {
        readonly string key;
        readonly object value;

        internal DataSnapshot(string _key, object _value)
        {
            key = _key;
            value = _value;
        }

        public string Key { get { return key; } }

        public object Value { get { return value; } }

        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                List<DataSnapshot> list = new List<DataSnapshot>();
                Dictionary<string, object> map = value as Dictionary<string, object>;
                if (map != null)
                {
                    List<string> keys = new List<string>(map.Keys);
                    // Keys sort by plain ordinal text, so "10" comes before "9", while the real
                    // database orders integer-like keys numerically ahead of the others.
                    keys.Sort(System.StringComparer.Ordinal);
                    foreach (string k in keys)
                    {
                        list.Add(new DataSnapshot(k, map[k]));
                    }
                }
                return list;
            }
        }

        public DataSnapshot Child(string _path)
        {
            string[] parts = CloudFile.Split(_path);
            object v = value;
            foreach (string part in parts)
            {
                Dictionary<string, object> map = v as Dictionary<string, object>;
                if (map == null || !map.TryGetValue(part, out v))
                {
                    v = null;
                    break;
                }
            }
            return new DataSnapshot(parts.Length > 0 ? parts[parts.Length - 1] : key, v);
        }

        public bool HasChild(string _path)
        {
            return Child(_path).Value != null;
        }
    }
}
