// Stands in for the engine's UnityEngine.Sprite: a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 pivot = new Vector2(50, 50);
        public float pixelsPerUnit = 100f;

        public Sprite()
        {
        }

        public Sprite(string _name)
        {
            name = _name;
        }
    }
}
