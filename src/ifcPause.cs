/*
 * In-game pause panel. Show and Hide start a one-second elastic slide of the RectTransform's y
 * between hidePos and showPos, stepped each frame from Update, and a finished hide deactivates the
 * object. Refresh fills the panel from Game2's current level index. An index of 0 and up is a
 * numbered level, -3 gets its own title and a ranking button, and other negatives get a generic
 * title. SetToggle and SetColorh flip preferences directly and update only their own widgets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ifcPause : MonoBehaviour {

    bool activated;

    const float hidePos = 367f;
    const float showPos = -361f;
    const float maxAnimation = 1f;

    float animationt;

    RectTransform rt;

    public GameObject button1;
    public GameObject button2;
    public GameObject backConst;
    public GameObject rankingButton;

    public LocalizedText title;
    public LocalizedText subtitle;
    public LocalizedText backText;
    public LocalizedText rankingText;
    public Button button;
    public Image rankingButtonImage;

    public GameObject hint;
    public GameObject hintToggle;
    public GameObject adviceNotime;
    public Text hintText;

    public GameObject colorh;
    public GameObject colorhToggle;
    public Text colorhText;

    public Color[] pressedColors;
    public Color rankingButtonColor;

    public static string LevelName()
    {
        // A non-negative index shows text 1 followed by the one-based number, so index 4 shows 5.
        if (Game2.instance.currentLevel.index >= 0)
        {
            return Localization.GetText(1) + " " + (Game2.instance.currentLevel.index + 1).ToString();
        }
        else
        {
            return Localization.GetText(2);
        }
    }

    void Refresh()
    {
        // This zone index picks the title, button and pressed colours, so contColors and
        // pressedColors must both cover it.
        int zoneIndex = Zone.ZoneIndexForLevel(Game2.instance.currentLevel.index);

        if (Game2.instance.currentLevel.index >= 0)
        {
            title.Set(IfcZone.ConstellationName(zoneIndex));
            backText.Set(Localization.GetText("interface", 37));
            subtitle.Set(Localization.GetText(1) + " " + (Game2.instance.currentLevel.index + 1).ToString());
        }
        else
        {
            if (Game2.instance.currentLevel.index == -3)
            {
                title.Set(Localization.GetText("interface", 66).ToUpper());
            }
            else
            {
                title.Set(Localization.GetText(2));
            }

            backText.Set(Localization.GetText("interface", 40));
        }

        if (subtitle.gameObject.activeSelf != Game2.instance.currentLevel.index >= 0)
        {
            subtitle.gameObject.SetActive(Game2.instance.currentLevel.index >= 0);
        }

        title.text.color = Interface.instance.contColors[zoneIndex];

        ColorBlock cb = button.colors;
        cb.normalColor = Interface.instance.contColors[zoneIndex];
        cb.highlightedColor = Interface.instance.contColors[zoneIndex];

        cb.pressedColor = pressedColors[zoneIndex];
        button.colors = cb;

        // Shown only when the no-time option is off, the level index is 2 or more and Game2's time
        // is positive.
        bool hasNotimeAdvice = !Options.notime.content && Game2.instance.currentLevel.index >= 2 && Game2.instance.time > 0f;

        if (adviceNotime.activeSelf != hasNotimeAdvice)
        {
            adviceNotime.SetActive(hasNotimeAdvice);
        }

        bool showBackConst = !(Game2.instance.currentLevel.index == -3);
        if (backConst.activeSelf != showBackConst)
        {
            backConst.SetActive(showBackConst);
        }

        bool showRanking = Game2.instance.currentLevel.index == -3;
        if (rankingButton.activeSelf != showRanking)
        {
            rankingButton.SetActive(showRanking);
        }

        // Offered only from level index 2 up when the current round is not a numbers round;
        // negative indices never show it.
        bool showHint = !Game2.instance.currentRound.numbers && !(Game2.instance.currentLevel.index < 2);
        if (hint.activeSelf != showHint)
        {
            hint.SetActive(showHint);
        }

        if (hintToggle.activeSelf != Options.hints.content)
        {
            hintToggle.SetActive(Options.hints.content);
        }

        hintText.color = Options.hints.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);

        bool state4 = true;
        if (colorh.activeSelf != state4)
        {
            colorh.SetActive(state4);
        }

        // The colorh toggle shows a combined mute: it is on only when music and sound are both
        // off.
        bool muted = !Options.music.content && !Options.sound.content;
        if (colorhToggle.activeSelf != muted)
        {
            colorhToggle.SetActive(muted);
        }

        colorhText.color = muted ? Color.white : new Color(1f, 1f, 1f, 0.7f);
    }

    public void SetToggle()
    {
        Options.hints.SetValue(!Options.hints.content);
        hintToggle.SetActive(Options.hints.content);
        MelvovexAudio.WEvent("click_alternate");
        hintText.color = Options.hints.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
    }

    public void SetColorh()
    {
        // If both are off, both are turned on; otherwise both are turned off. The toggle then
        // shows the new muted state, matching Refresh.
        bool state = !Options.music.content && !Options.sound.content;
        Options.music.SetValue(state);
        Options.sound.SetValue(state);
        colorhToggle.SetActive(!state);
        MelvovexAudio.WEvent("click_alternate");
        colorhText.color = !state ? Color.white : new Color(1f, 1f, 1f, 0.7f);
    }

    public void Show()
    {
        if (rt == null)
        {
            rt = GetComponent<RectTransform>();
        }

        activated = true;
        // A full-length timer makes LeUpdate play the slide from hidePos to showPos.
        animationt = maxAnimation;
        gameObject.SetActive(true);
        Refresh();
    }

    public void Hide()
    {
        activated = false;
        // The object stays active until LeUpdate finishes the reverse slide and switches it off.
        animationt = maxAnimation;
    }

    public void HideInstant()
    {
        activated = false;
        // With the timer at zero, LeUpdate returns without moving anything, so the panel is simply
        // switched off; button1 is re-enabled for the next showing.
        animationt = 0f;
        gameObject.SetActive(false);
        LeUpdate(0f);
        button1.gameObject.SetActive(true);
    }

    void Update()
    {
        LeUpdate(Time.deltaTime);
    }

    public void SeeVideo()
    {
        MelvovexAudio.WEvent("click_positive");
        // The rewarded ad is requested only when Publi reports ready and some network is
        // reachable; otherwise the tap just plays the click.
        if (Publi.ready && Application.internetReachability != NetworkReachability.NotReachable)
        {
            Publi.ShowRewardedAd();
        }
    }

    public void Purchase()
    {
        MelvovexAudio.WEvent("click_positive");
        Purchases.instance.TryPurchase("symmetria.spremium3");
    }

    void LeUpdate(float _delta)
    {
        if (animationt > 0f)
        {
            animationt -= Time.deltaTime;

            // Progress runs from 0 to 1 as the timer counts down, so 0.75 s left of 1 gives 0.25.
            // Start and end swap with activated, and the unclamped lerp lets the elastic overshoot
            // pass the target.
            float progress = Mathf.Clamp01(1 - (animationt / maxAnimation));
            float exp = Easing.Elastic5.Out(progress);

            rt.anchoredPosition = new Vector2(0f, Mathf.LerpUnclamped(activated ? hidePos : showPos, activated ? showPos : hidePos, exp));
            if (!activated && animationt <= 0)
                gameObject.SetActive(false);
        }
    }
}
