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
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public void CrossFadeAlpha(float _alpha, float _duration, bool _ignoreTimeScale)
        {
            color.a = _alpha;
        }

        public void CrossFadeColor(Color _targetColor, float _duration, bool _ignoreTimeScale, bool _useAlpha)
        {
            color = _targetColor;
        }

        public virtual void SetAllDirty()
        {
        }
    }
}
