using UnityEngine;
using UnityEngine.UI;

// Scene sets: image; the button calls Click.
/// <summary>
/// A rule icon of the pre-level screen; a tap shows its tip.
/// </summary>
public class ifcIconGameplay : MonoBehaviour
{
    public Image image;
    public int gameplay;
    public int iconIndex;

    public void Click()
    {
        PopupPreLevel.instance.ClickedIcon(iconIndex);
    }
}
