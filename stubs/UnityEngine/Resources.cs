// Stands in for the engine's UnityEngine.Resources: a TextAsset is read from
// AppContext.BaseDirectory/Resources/<path>.<any extension>; any other asset is a blank
// placeholder named after the path.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string _path) where T : Object
        {
            return (T)Load(_path, typeof(T));
        }

        public static Object Load(string _path, Type _type)
        {
            if (_type == typeof(TextAsset) || _type == typeof(Object))
            {
                string file = FindFile(_path);
                if (file == null) return null;
                TextAsset t = new TextAsset(File.ReadAllBytes(file));
                t.name = Path.GetFileName(_path);
                return t;
            }
            if (_type == typeof(GameObject)) return new GameObject(Path.GetFileName(_path));
            Object o;
            if (_type == typeof(Material)) o = new Material((Shader)null);
            else o = (Object)Activator.CreateInstance(_type, true);
            o.name = Path.GetFileName(_path);
            return o;
        }

        private static string FindFile(string _path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", _path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (found.Length == 0) return File.Exists(full) ? full : null;
            Array.Sort(found, StringComparer.Ordinal);
            return found[0];
        }
    }
}
