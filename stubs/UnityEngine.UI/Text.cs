// Stands in for the engine's UnityEngine.UI.Text: a UI label that keeps its text and style.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
