// Stands in for the engine's UnityEngine.UI.Image: a UI picture that keeps its sprite and fill.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
}
