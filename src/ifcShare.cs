using UnityEngine;

// Scene sets: text (LocalizedText of the bubble); the object starts inactive.
/// <summary>
/// The mascot's bubble: shows a line for a few seconds, then hides.
/// </summary>
public class ifcShare : MonoBehaviour
{
    /// <summary>
    /// Text ids follow this order from "screens" 14.
    /// </summary>
    public enum NovaTypes
    {
        Rate,
        Average,
        Lose
    }

    /// <summary>
    /// Set by Game2 when the level's end showed an interstitial; the bubble keeps quiet then.
    /// </summary>
    public static bool lastAds;

    public LocalizedText text;

    const float showTime = 4f;
    float timeLeft;

    public void Setup(NovaTypes _type, int _value)
    {
        text.Set(Localization.GetText("screens", 14 + (int)_type).Replace("{0}", _value.ToString()));
        timeLeft = showTime;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// After a win: shows how much quicker than the average the run was, if it was.
    /// </summary>
    public void CheckNova(float _percent)
    {
        if (_percent > 0 && !lastAds)
        {
            Setup(NovaTypes.Average, Mathf.RoundToInt(_percent));
        }
    }

    public void CheckLose()
    {
        if (!lastAds)
        {
            Setup(NovaTypes.Lose, 0);
        }
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
