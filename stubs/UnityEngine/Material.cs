// Stands in for the engine's UnityEngine.Material: keeps the colours and floats set on it, so
// the player can print them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader _shader)
        {
            shader = _shader;
            name = _shader != null ? _shader.name : "";
        }

        public Material(Material _source)
        {
            name = _source.name;
            shader = _source.shader;
            colors = new Dictionary<string, Color>(_source.colors);
            floats = new Dictionary<string, float>(_source.floats);
        }

        /// <summary>
        /// Values are only stored here and affect no drawing, unlike Unity, where they feed the
        /// shader.
        /// </summary>
        public void SetColor(string _name, Color _value) { colors[_name] = _value; }
        public void SetFloat(string _name, float _value) { floats[_name] = _value; }

        internal override Object CloneSelf()
        {
            return new Material(this);
        }
    }
}
