// Stands in for the engine's UnityEngine.UI.LayoutElement: keeps the sizes a layout would use.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight = -1f;
    }
}
