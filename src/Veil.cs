/*
 * Fades a dark full-screen overlay in or out behind a popup and passes taps on it to that popup
 * while it is shown. SetForPopup sets the start colour and the timer, and Update blends toward the
 * end colour, deactivating the overlay when a hide finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Veil : MonoBehaviour {
    float transition;
    float maxTransition;
    bool show;

    Color colorShow = new Color(0, 0, 0, 0.7f);
    Color colorHide = new Color(0, 0, 0, 0.0f);

    PopUp currentPopup;

    public void SetForPopup(bool _show, PopUp _popup, float _transitionTime)
    {
        // These three popups get a fully transparent overlay; the alpha stays in colorShow until
        // the next call.
        colorShow.a = _popup is PopupResult || _popup is ifcOptions || _popup is PopupBattleResult ? 0f : 0.7f;
        maxTransition = _transitionTime;
        transition = maxTransition;
        show = _show;
        currentPopup = _popup;
        GetComponent<Image>().color = _show ? colorHide : colorShow;
        gameObject.SetActive(true);
    }

    public void Tap()
    {
        if (show && currentPopup != null)
        {
            currentPopup.ClickedVeil();
        }
    }

    void Update()
    {
        if(transition > 0)
        {
            transition -= Time.deltaTime;
            GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(show ? colorHide : colorShow, show ? colorShow : colorHide, 1 - transition / maxTransition);
            if (!show && transition <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
