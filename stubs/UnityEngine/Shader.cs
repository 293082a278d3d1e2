// Stands in for the engine's UnityEngine.Shader: keeps the global values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal static Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        public static Shader Find(string _name)
        {
            Shader s = new Shader();
            s.name = _name;
            return s;
        }

        public static void SetGlobalFloat(string _name, float _value)
        {
            globalFloats[_name] = _value;
        }
    }
}
