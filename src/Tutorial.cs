using UnityEngine;

// Scene sets: texts2, texts3 (objects with a LocalizedText keyed "screens": tutorial1 texts2 18; duel texts2 19, texts3 20).
/// <summary>
/// Tutorial overlay: texts2 tell what to do, texts3 show once a duel player is done. The next cell
/// to tap is marked on the board itself (CubiInstance). It hides once the tutorial rounds end.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject[] texts2;
    public GameObject[] texts3;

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
    }

    void Update()
    {
        if (!Game2.instance.inGame || !Game2.IsOnTutorial())
        {
            gameObject.SetActive(false);
        }
    }
}
