using UnityEngine;

// Scene sets: the options panel's codes field to this; static labels "screens" 12 (title), 13 (close button).
/// <summary>
/// Code panel inside the options, which opens it only when the remote config allows it.
/// </summary>
public class Code : MonoBehaviour
{
    /// <summary>
    /// The options panel's own, so it is there before the panel was ever active.
    /// </summary>
    public static Code instance
    {
        get { return Interface.instance.options.codes; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            MelvovexAudio.WEvent("click_negative", 0, 1, 1);
            gameObject.SetActive(false);
        }
    }
}
