/// <summary>
/// End of a lost level or run: a wave in the wrong-cell colour with the header and footer kept
/// up, then the result through ExitWinAnim.ShowResult. Game2.Update steps it.
/// </summary>
public static class ExitLoseAnim
{
    public static bool running;
    // The header and footer stay up while the animation runs.
    public static bool lockUpBar { get { return running; } }

    static float time;
    static bool newBest;

    public static void Show(bool _newBest = false)
    {
        newBest = _newBest;
        time = ExitWinAnim.duration;
        running = true;
        ifcIngame.instance.FullWave(ifcIngame.instance.GetCorrection(), 0, ExitWinAnim.duration);
    }

    public static void DoStep(float _dt)
    {
        time -= _dt;
        if (time <= 0)
        {
            running = false;
            ExitWinAnim.ShowResult(false, newBest);
        }
    }
}
