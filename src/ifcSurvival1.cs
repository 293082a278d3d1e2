// Scene sets: best, score, newBest (LocalizedText labels); static labels "screens" 3 (title), 4 (play button).
/// <summary>
/// Survival screen: the best run, after a run its score and a new-best mark, and the play button.
/// </summary>
public class ifcSurvival1 : PopUp
{
    public LocalizedText best;
    public LocalizedText score;
    public LocalizedText newBest;

    /// <summary>
    /// True while the screen is open or closing; the menu buttons wait for it.
    /// </summary>
    public bool active
    {
        get { return gameObject.activeSelf; }
    }

    public override void Show()
    {
        Open(false, 0, false);
    }

    /// <summary>
    /// Opens the screen with a finished run's score.
    /// </summary>
    public void SetScore(int _rounds, bool _isNewBest)
    {
        Open(true, _rounds, _isNewBest);
    }

    void Open(bool _hasScore, int _rounds, bool _isNewBest)
    {
        maxTimeTransition = 1f;
        maxTimeTransitionExit = 0.5f;

        best.Set(Localization.GetText("screens", 0).Replace("{0}", Profile.currentProfile.endless_normal.rounds.ToString()));
        score.gameObject.SetActive(_hasScore);
        score.Set(Localization.GetText("screens", 1).Replace("{0}", _rounds.ToString()));
        newBest.gameObject.SetActive(_hasScore && _isNewBest);
        newBest.Set(Localization.GetText("screens", 2));

        base.Show();
    }

    /// <summary>
    /// Starts a survival run behind the veil, as Interface.ZenMode starts zen.
    /// </summary>
    public void Play()
    {
        MelvovexAudio.WEvent("click_positive", 0, 1, 1);
        MelvovexAudio.WEvent("enter_game", 0, 1, 1);
        Interface.instance.StartUberveil(1f, 1f, ifcIngame.instance.pallete1[0], delegate
        {
            Hide(true);
            Game2.instance.SetupSurvival();
            Interface.instance.UpdateVisible();
        });
    }

    public void InstaHide()
    {
        Hide(true);
    }

    public override void ClickedVeil()
    {
        Hide();
    }
}
