// Stands in for the engine's UnityEngine.UI.MaskableGraphic (a Graphic that a mask can clip).
using UnityEngine;

namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic
    {
    }
}
