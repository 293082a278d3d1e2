/// <summary>
/// End of a won level or run: a wave over the boards with the header and footer kept up, then the
/// result screen. Game2.Update steps it.
/// </summary>
public static class ExitWinAnim
{
    public static bool running;
    // The header and footer stay up while the animation runs.
    public static bool lockUpBar { get { return running; } }
    public const float duration = 1.2f;

    static float time;
    static bool newBest;

    public static void Show(bool _newBest)
    {
        newBest = _newBest;
        time = duration;
        running = true;
        ifcIngame.instance.FullWave(ifcIngame.instance.col[7], 0, duration);
    }

    public static void DoStep(float _dt)
    {
        time -= _dt;
        if (time <= 0)
        {
            running = false;
            ShowResult(true, newBest);
        }
    }

    /// <summary>
    /// Shared end of both animations: boards cleaned, then a campaign level's result screen or the
    /// survival screen with the run's score.
    /// </summary>
    public static void ShowResult(bool _win, bool _newBest)
    {
        Game2.instance.Clean();
        Interface.instance.UpdateVisible();
        if (Game2.instance.currentLevel.index >= 0)
        {
            Interface.instance.popupResult.Show(_win);
        }
        else if (Game2.instance.currentLevel.id == "survival")
        {
            Interface.instance.survival1.SetScore(Game2.instance.roundsDone, _newBest);
        }
    }
}
