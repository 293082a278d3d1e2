/*
 * Checks Level's star scoring, the per-round clock that GetTime hands out for each sequencer, the
 * round limit, and the campaign loaded from the data file. Every test but the last builds its
 * level through Make, which fills in the sequencer, the star rule and, optionally, the star
 * thresholds. The last test instead loads the real campaign with Level.Initialize and
 * ArchlevelLevel.Initialize before checking it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Builds a level of _rounds identical rounds. When _goal is empty, starValues stays as the
    /// constructor left it; otherwise _goal replaces it and acts as the star thresholds.
    /// </summary>
    static Level Make(Level.Sequencer _seq, Level.StarValue _star, int _rounds, params int[] _goal)
    {
        Round[] rs = Enumerable.Range(0, _rounds).Select(i => new Round(Drawing.GamePlay.Standard, 4, 5, 0.3f, new Sym(Sym.Position.Up, Sym.Display.Simple, true))).ToArray();
        Level l = new Level(5, "t", rs);
        l.sequencer = _seq;
        l.starValue = _star;
        if (_goal.Length > 0)
        {
            l.starValues = _goal;
        }
        return l;
    }

    [Fact]
    public void TotalTimeStarsNeedAFinishedRunUnderEachThreshold()
    {
        Level l = Make(Level.Sequencer.Standard, Level.StarValue.TotalTime, 3, 60, 40, 20);
        // With thresholds 60, 40 and 20, a time of 50 is under 60 but not under 40, so it earns
        // one star.
        Assert.Equal(0, l.Stars(70, 3));
        Assert.Equal(1, l.Stars(50, 3));
        Assert.Equal(2, l.Stars(30, 3));
        Assert.Equal(3, l.Stars(10, 3));
        // A time of 10 beats every threshold, yet only 2 of the 3 rounds were played, so it scores
        // nothing.
        Assert.Equal(0, l.Stars(10, 2));
    }

    [Fact]
    public void RoundStarsGrowWithRounds()
    {
        Level l = Make(Level.Sequencer.TimeAttack, Level.StarValue.Rounds, 1, 3, 5, 7);
        // With thresholds 3, 5 and 7 only the round count matters: 2 rounds give 0 stars, 3 give
        // 1, 6 give 2 and 7 give 3, whatever the time.
        Assert.Equal(0, l.Stars(0, 2));
        Assert.Equal(1, l.Stars(0, 3));
        Assert.Equal(2, l.Stars(99, 6));
        Assert.Equal(3, l.Stars(99, 7));
    }

    [Fact]
    public void TotalTimeClockIsSetOnlyAtTheFirstRoundAndNeverRunsOut()
    {
        Level l = Make(Level.Sequencer.Standard, Level.StarValue.TotalTime, 3);
        l.time = 30;
        Level.TimeConfig t = l.GetTime(0, l.rounds[0]);
        // Even though the level time is 30, the first round writes a clock of at least 5999, and
        // round 1 writes nothing, so one clock runs through the whole level.
        Assert.True(t.write);
        Assert.True(t.newTime >= 5999);
        Assert.False(l.GetTime(1, l.rounds[1]).write);
    }

    [Fact]
    public void StandardTimeLimitIsWrittenEachRound()
    {
        Level l = Make(Level.Sequencer.Standard, Level.StarValue.Rounds, 3);
        l.time = 30;
        Level.TimeConfig t = l.GetTime(2, l.rounds[2]);
        Assert.True(t.write);
        // The level time is written again at round 2 as well as at the first round.
        Assert.Equal(30, t.newTime);
    }

    [Fact]
    public void TimeAttackClockIsWrittenOnce()
    {
        Level l = Make(Level.Sequencer.TimeAttack, Level.StarValue.Rounds, 1, 6, 6, 6);
        l.time = 60;
        Assert.Equal(60, l.GetTime(0, l.rounds[0]).newTime);
        // Round index 1 is asked with rounds[0] because the level holds only one round, and it
        // writes nothing.
        Assert.False(l.GetTime(1, l.rounds[0]).write);
    }

    [Fact]
    public void SurvivalAddsTheBonusToTheTimeLeft()
    {
        Level l = Make(Level.Sequencer.Survival, Level.StarValue.Rounds, 1, 8, 8, 8);
        l.time = 14;
        l.timeBonus = 7.5f;
        // Round 0 writes the level time of 14.
        Assert.Equal(14, l.GetTime(0, l.rounds[0]).newTime);
        // The game's clock (asleep: no scene) with 2 s left.
        GameObject go = new GameObject("game");
        go.SetActive(false);
        Game2.instance = go.AddComponent<Game2>();
        Game2.instance.time = 2;
        Level.TimeConfig t = l.GetTime(3, l.rounds[0]);
        Assert.True(t.write);
        // A later round writes the time left on the game clock plus the bonus: 2 + 7.5 = 9.5.
        Assert.Equal(9.5f, t.newTime);
    }

    [Fact]
    public void SurvivalModeTimeShrinksAndZenHasNone()
    {
        Level l = Make(Level.Sequencer.SurvivalMode, Level.StarValue.Rounds, 1);
        // With index -1 the time starts positive and is smaller by round 10.
        l.index = -1;
        float first = l.GetTime(0, l.rounds[0]).newTime;
        Assert.True(first > 0);
        Assert.True(l.GetTime(10, l.rounds[0]).newTime < first);
        // With index -3, round 10 gets a time of 0.
        l.index = -3;
        Assert.Equal(0, l.GetTime(10, l.rounds[0]).newTime);
    }

    [Fact]
    public void MaxRoundsFollowTheSequencer()
    {
        Level l = Make(Level.Sequencer.Standard, Level.StarValue.TotalTime, 4);
        // Until standardSequencerRounds is set, the limit equals the number of rounds, here 4.
        Assert.Equal(4, l.GetMaxRounds());
        l.standardSequencerRounds = 7;
        Assert.Equal(7, l.maxRounds);
        // The TimeAttack level with thresholds 9, 9 and 9 expects a limit of 9.
        Assert.Equal(9, Make(Level.Sequencer.TimeAttack, Level.StarValue.Rounds, 1, 9, 9, 9).GetMaxRounds());
        Level s = Make(Level.Sequencer.SurvivalMode, Level.StarValue.Rounds, 1);
        s.standardSequencerRounds = 1;
        // For SurvivalMode, standardSequencerRounds is ignored and the limit is int.MaxValue.
        Assert.Equal(int.MaxValue, s.GetMaxRounds());
    }

    [Fact]
    public void DataFileGivesTheCampaignInItsZones()
    {
        Level.Initialize();
        ArchlevelLevel.Initialize();
        Assert.Equal(Zone.maxLe, Level.levels.Count);
        Assert.Equal(Zone.maxLe, Level.levelShapes.Count);
        for (int i = 0; i < Level.levels.Count; i++)
        {
            Level l = Level.levels[i];
            // Each loaded level's index must match its position in the list.
            Assert.Equal(i, l.index);
            // A time of 0.1 s with every round played must give three stars; the level id is the
            // failure message.
            Assert.True(l.Stars(0.1f, l.GetMaxRounds()) == 3, l.id);
            foreach (int f in Level.levelShapes[i].fakeConnected ?? new int[0])
            {
                // Each fakeConnected entry must lie between 1 and the number of levels in the zone
                // of level i.
                Assert.InRange(f, 1, Zone.ZoneCount(Zone.ZoneIndexForLevel(i)));
            }
        }
        // All level ids must be distinct.
        Assert.Equal(Zone.maxLe, Level.levels.Select(l => l.id).Distinct().Count());
    }
}
