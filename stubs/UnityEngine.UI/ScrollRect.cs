// Stands in for the engine's UnityEngine.UI.ScrollRect: a scroll view that keeps its scroll position.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
