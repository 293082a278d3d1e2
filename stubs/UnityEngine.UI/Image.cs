// Stands in for the engine's UnityEngine.UI.Image: a UI picture that keeps its sprite and fill.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
        public Type type = Type.Simple;

        public void SetNativeSize()
        {
        }

        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }
    }
}
