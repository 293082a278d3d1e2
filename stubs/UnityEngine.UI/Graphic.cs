// Stands in for the engine's UnityEngine.UI.Graphic: base of Text and Image;
// nothing is drawn, the colour and material are kept.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }
}
