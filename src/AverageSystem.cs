/// <summary>
/// Average of the values stacked on a level's record (PrefRecord.StackGame) by every device.
/// </summary>
public class AverageSystem
{
    public static AverageSystem instance;

    // Answered where no game was stacked; PopupResult shows "?" for it.
    public const float noAverage = 6000;

    public static void Initialize()
    {
        instance = new AverageSystem();
    }

    public float GetAverage(string _levelId)
    {
        PrefRecord pref = SaveCentral.GetPref(_levelId) as PrefRecord;
        if (pref == null || pref.m_stackCount == 0)
        {
            return noAverage;
        }
        return pref.m_stackSum / pref.m_stackCount;
    }

    /// <summary>
    /// How much quicker than the level's average _time is, in percent; 0 when it is not quicker.
    /// </summary>
    public float GetPercent(int _levelIndex, float _time)
    {
        float avg = GetAverage(Level.levels[_levelIndex].id);
        if (avg >= noAverage || _time >= avg)
        {
            return 0;
        }
        return (avg - _time) / avg * 100f;
    }
}
