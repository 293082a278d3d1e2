// Part of the cloud database stand-in (no outside counterpart): the tree of values kept as JSON in
// the file named by the CLOUD_DB_FILE setting (default "clouddb.json" in the working folder).
// Read on every request and written whole on every update, so several runs share it. An empty
// file is an empty tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Firebase.Database
{
    internal static class CloudFile
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get { return StandIn.Setting("CLOUD_DB_FILE", "clouddb.json"); }
        }

        internal static string[] Split(string _path)
        {
            return (_path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The value at a path as the database answers it: long, double, string, bool, a map, or null.</summary>
        internal static object Read(string[] _path)
        {
            lock (gate)
            {
                JsonNode node = Load();
                foreach (string part in _path)
                {
                    JsonObject o = node as JsonObject;
                    if (o == null || !o.TryGetPropertyValue(part, out node))
                    {
                        return null;
                    }
                }
                return ToValue(node);
            }
        }

        /// <summary>Sets each path below _base to its value; a null value deletes the node.</summary>
        internal static void Update(string[] _base, IDictionary<string, object> _updates)
        {
            lock (gate)
            {
                JsonObject root = Load();
                foreach (KeyValuePair<string, object> u in _updates)
                {
                    List<string> path = new List<string>(_base);
                    // Keys are split on slashes and stored as given, while the real database
                    // refuses keys that hold '.', '#', '$', '[' or ']'.
                    path.AddRange(Split(u.Key));
                    Set(root, path, 0, ToNode(u.Value));
                }
                StandIn.WriteWhole(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        static JsonObject Load()
        {
            string file = FilePath;
            if (!File.Exists(file) || new FileInfo(file).Length == 0)
            {
                return new JsonObject();
            }
            JsonObject root = JsonNode.Parse(File.ReadAllText(file)) as JsonObject;
            return root ?? new JsonObject();
        }

        // Empty maps are removed on the way back up, as the database keeps no empty nodes.
        static void Set(JsonObject _node, List<string> _path, int _i, JsonNode _value)
        {
            string key = _path[_i];
            if (_i == _path.Count - 1)
            {
                _node.Remove(key);
                if (_value != null)
                {
                    _node[key] = _value;
                }
                return;
            }
            JsonNode child;
            JsonObject next = _node.TryGetPropertyValue(key, out child) ? child as JsonObject : null;
            if (next == null)
            {
                if (_value == null)
                {
                    return;
                }
                next = new JsonObject();
                _node.Remove(key);
                _node[key] = next;
            }
            Set(next, _path, _i + 1, _value);
            if (next.Count == 0)
            {
                _node.Remove(key);
            }
        }

        static JsonNode ToNode(object _value)
        {
            if (_value == null)
            {
                return null;
            }
            if (_value is string)
            {
                return JsonValue.Create((string)_value);
            }
            if (_value is bool)
            {
                return JsonValue.Create((bool)_value);
            }
            if (_value is float || _value is double || _value is decimal)
            {
                return JsonValue.Create(Convert.ToDouble(_value));
            }
            if (_value is IConvertible)
            {
                return JsonValue.Create(Convert.ToInt64(_value));
            }
            IDictionary map = _value as IDictionary;
            if (map != null)
            {
                JsonObject o = new JsonObject();
                foreach (DictionaryEntry e in map)
                {
                    JsonNode n = ToNode(e.Value);
                    if (n != null)
                    {
                        o[e.Key.ToString()] = n;
                    }
                }
                return o.Count > 0 ? o : null;
            }
            // Anything else, lists included, is stored as its ToString text, whereas the real
            // database writes a list as child nodes keyed by index.
            return JsonValue.Create(_value.ToString());
        }

        static object ToValue(JsonNode _node)
        {
            if (_node == null)
            {
                return null;
            }
            JsonObject o = _node as JsonObject;
            if (o != null)
            {
                // Every map comes back as a Dictionary, while the real SDK gives a List<object>
                // for a node whose keys are mostly small consecutive integers.
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (KeyValuePair<string, JsonNode> p in o)
                {
                    map[p.Key] = ToValue(p.Value);
                }
                return map;
            }
            switch (_node.GetValueKind())
            {
                case JsonValueKind.Number:
                    long l;
                    return _node.AsValue().TryGetValue(out l) ? (object)l : _node.GetValue<double>();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.String:
                    return _node.GetValue<string>();
            }
            return null;
        }
    }
}
