// Stands in for the engine's UnityEngine.UI.ColorBlock: a selectable's colours per state.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;

        /// <summary>
        /// Unity's default also sets disabled and selected colours, multiplier and fade.
        /// </summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c = new ColorBlock();
                c.normalColor = Color.white;
                c.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
                c.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
                return c;
            }
        }
    }
}
