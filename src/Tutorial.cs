using UnityEngine;
using UnityEngine.UI;

// Scene sets: texts2, texts3 (objects with a LocalizedText keyed "screens": tutorial1 texts2 18; duel texts2 19, texts3 20);
// hand (Image, tutorial1 only).
/// <summary>
/// Tutorial overlay: texts2 tell what to do, texts3 show once a duel player is done; tutorial1's
/// hand points at the next cell to tap. It hides once the tutorial rounds end.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject[] texts2;
    public GameObject[] texts3;
    public Image hand;

    public void SetColor(Color _color)
    {
        for (int i = 0; i < texts2.Length; i++)
        {
            texts2[i].GetComponent<LocalizedText>().text.color = _color;
        }
        for (int i = 0; i < texts3.Length; i++)
        {
            texts3[i].GetComponent<LocalizedText>().text.color = _color;
        }
        if (hand != null)
        {
            hand.color = _color;
        }
    }

    void Update()
    {
        if (!Game2.instance.inGame || !Game2.IsOnTutorial())
        {
            gameObject.SetActive(false);
            return;
        }
        if (hand != null)
        {
            PointHand();
        }
    }

    /// <summary>
    /// Puts the hand on the first board that takes taps, at the cell Drawing.SearchTip2 found for
    /// that board's input; hidden while there is none.
    /// </summary>
    void PointHand()
    {
        Drawing d = Game2.instance.currentDrawing;
        int tip = -1;
        foreach (DrawingInstance board in Game2.instance.reflex_quad)
        {
            if (d != null && board.reflex && board.inputIndex < d.tips.Length && board.instances.Count > 0)
            {
                tip = d.tips[board.inputIndex];
                if (tip >= 0)
                {
                    hand.transform.position = board.instances[tip].transform.position;
                }
                break;
            }
        }
        if (hand.gameObject.activeSelf != tip >= 0)
        {
            hand.gameObject.SetActive(tip >= 0);
        }
    }
}
