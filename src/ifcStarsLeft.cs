using UnityEngine;

// Scene sets: text (LocalizedText, a child placed to one side of this object).
/// <summary>
/// Beside a locked zone: how many more three-star levels unlock it.
/// </summary>
public class ifcStarsLeft : MonoBehaviour
{
    public LocalizedText text;

    /// <summary>
    /// invert puts the text on the other side of the anchor.
    /// </summary>
    public void Setup(int _zone, Vector3 _position, bool _invert)
    {
        int left = Mathf.Max(0, Zone.StarUnlocks(_zone) - Profile.currentProfile.goldStars);
        text.Set(Localization.GetText("screens", 17).Replace("{0}", left.ToString()));
        transform.position = _position;
        Vector3 l = text.transform.localPosition;
        l.x = Mathf.Abs(l.x) * (_invert ? -1 : 1);
        text.transform.localPosition = l;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
