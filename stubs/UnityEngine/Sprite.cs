// Stands in for the engine's UnityEngine.Sprite: a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite()
        {
        }

        public Sprite(string _name)
        {
            name = _name;
        }
    }
}
