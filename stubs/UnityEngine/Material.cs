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

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string _name, Color _value) { colors[_name] = _value; }
        public void SetFloat(string _name, float _value) { floats[_name] = _value; }
        public void SetInt(string _name, int _value) { floats[_name] = _value; }
        public bool HasProperty(string _name) { return colors.ContainsKey(_name) || floats.ContainsKey(_name); }

        public Color GetColor(string _name)
        {
            Color c;
            return colors.TryGetValue(_name, out c) ? c : Color.white;
        }

        public float GetFloat(string _name)
        {
            float f;
            return floats.TryGetValue(_name, out f) ? f : 0f;
        }

        internal override Object CloneSelf()
        {
            return new Material(this);
        }
    }
}
