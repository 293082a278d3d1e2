/*
 * Shows a reward notice over the game after hiding the pause panel, with banners that slide on the
 * same staggered timing as the other popups. Continue or a tap on the veil closes it and resumes
 * the game.
 */
using UnityEngine;
/// <summary>
/// Reward notice; premium picks the text and whether the crown and sceptre show.
/// </summary>
public class PopupPremReward : PopUp
{
    public RectTransform[] banners;
    const float distBanners = 0.1f;
    public LocalizedText mainText;

    public GameObject novaCrown;
    public GameObject novaScepter;

    public static PopupPremReward instance;

    bool premium;

    /// <summary>
    /// Set premium before Show, because Show reads it. A plain Show() call keeps the last one.
    /// </summary>
    public void Show(bool _premium)
    {
        premium = _premium;
        Show();
    }

    public override void Show()
    {
        instance = this;
        ifcIngame.instance.ifcPause.Hide();

        goneTime = 0.5f;
        maxTimeTransition = 1f;
        maxTimeTransitionExit = maxTimeTransition;

        mainText.Set(Localization.GetText("interface", premium ? 64 : 63));

        novaCrown.SetActive(premium);
        novaScepter.SetActive(premium);

        base.Show();
    }

    /// <summary>
    /// t grows as timeTransition falls, and each banner starts distBanners later than the previous
    /// one; banners[1] must exist to supply the width.
    /// </summary>
    public override void EnterAnim(float _prog)
    {
        float width = banners[1].rect.width;
        float t = maxTimeTransition - timeTransition;

        for (int i = 0; i < banners.Length; i++)
        {
            float p = Mathf.Clamp01((t - i * distBanners) / (maxTimeTransition - (banners.Length - 1) * distBanners));
            p = Easing.Quartic.Out(p);

            Vector3 pos = banners[i].localPosition;
            pos.x = Mathf.Lerp(showing ? -width : 0, showing ? 0 : width, p);
            banners[i].localPosition = pos;
        }
    }

    public override void ExitAnim(float _prog)
    {
        EnterAnim(_prog);
    }

    /// <summary>
    /// A tap on the veil behaves like the Continue button.
    /// </summary>
    public override void ClickedVeil()
    {
        Continue();
    }

    public override void Gone()
    {
    }

    public void Continue()
    {
        // Ignored while the transition runs, so the game does not unpause mid-animation.
        if (timeTransition > 0)
        {
            return;
        }

        MelvovexAudio.WEvent("click_positive");
        Hide();
        Game2.instance.UnPause();
    }
}
