// Stands in for the engine's UnityEngine.SpriteRenderer: keeps its sprite, colour and flips.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
