// Stands in for the engine's UnityEngine.UI.Selectable: a UI control with state colours and an
// interactable flag.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public bool interactable = true;
    }
}
