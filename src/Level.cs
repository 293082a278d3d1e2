using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One level: its rounds, how they follow each other, its clock and its star thresholds. The
/// campaign's levels are read from Resources/levels (one line per level, described in the file).
/// </summary>
public class Level
{
    public enum Sequencer { Standard, Survival, SurvivalMode, TimeAttack, Waka }

    public enum StarValue { Points, Rounds, RoundsCount, TotalTime, Survival }

    public class TimeConfig
    {
        public bool write;
        public float newTime;
    }

    public static List<Level> levels;
    public static List<ArchlevelLevel> levelShapes;

    public int index;
    public string id;
    public List<Round> rounds;
    // A campaign level's lines on the map, read with its options.
    public ArchlevelLevel shape;

    public Sequencer sequencer = Sequencer.Standard;
    public StarValue starValue = StarValue.Rounds;
    // int.MaxValue is a threshold the level does not have.
    public int[] starValues = new int[] { int.MaxValue, int.MaxValue, int.MaxValue };
    public int[] starMarcks;
    public int standardSequencerRounds;
    public bool multiplayer;

    // Standard: seconds per round (0: none). TimeAttack: the level's clock. Survival: the start time.
    public float time;
    // Survival: seconds each new round adds to the time left.
    public float timeBonus;

    public int title = -1;
    public bool isFakeTutorial;
    public bool hasRate;
    public bool hasPremium;
    public bool hasInterstitial;

    // Survival mode: seconds per cell of the round, shrinking each round down to a floor.
    const float survivalCellTime = 0.6f;
    const float survivalCellStep = 0.01f;
    const float survivalCellMin = 0.25f;

    // Just under the 99:59 the result screen can show.
    const float totalTimeCountdown = 5999f;

    // Density added per round past the level's round list, and its cap.
    const float densityStep = 0.02f;
    const float densityMax = 0.6f;

    public bool isTutorial { get { return index == 0; } }

    public int maxRounds { get { return GetMaxRounds(); } }

    public Level(int _index, string _id, Round[] _rounds)
    {
        index = _index;
        id = _id;
        rounds = new List<Round>(_rounds);
    }

    public static void Initialize()
    {
        levels = new List<Level>();
        foreach (string line in DataLines())
        {
            string[] parts = line.Split('|');
            Round[] rs = new Round[parts.Length - 1];
            for (int i = 1; i < parts.Length; i++)
            {
                rs[i - 1] = ParseRound(Tokens(parts[i]));
            }

            string[] head = Tokens(parts[0]);
            Level l = new Level(levels.Count, head[0], rs);
            l.shape = new ArchlevelLevel();
            for (int i = 1; i < head.Length; i++)
            {
                l.SetOption(head[i]);
            }
            levels.Add(l);
        }
    }

    /// <summary>
    /// The data file's level lines, without blank lines and '#' comments.
    /// </summary>
    public static List<string> DataLines()
    {
        List<string> r = new List<string>();
        foreach (string raw in Resources.Load<TextAsset>("levels").text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length > 0 && line[0] != '#')
            {
                r.Add(line);
            }
        }
        return r;
    }

    public static string[] Tokens(string _part)
    {
        return _part.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// "5,8,-" gives 5, 8 and int.MaxValue.
    /// </summary>
    public static int[] Ints(string _list)
    {
        string[] s = _list.Split(',');
        int[] r = new int[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            r[i] = s[i] == "-" ? int.MaxValue : int.Parse(s[i]);
        }
        return r;
    }

    static T Parse<T>(string _value)
    {
        return (T)System.Enum.Parse(typeof(T), _value);
    }

    static float Float(string _value)
    {
        return float.Parse(_value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "bonus=7.5" gives "bonus" and "7.5"; a flag such as "rate" has no value.
    /// </summary>
    static void KeyValue(string _token, out string _key, out string _value)
    {
        int eq = _token.IndexOf('=');
        _key = eq < 0 ? _token : _token.Substring(0, eq);
        _value = eq < 0 ? string.Empty : _token.Substring(eq + 1);
    }

    void SetOption(string _token)
    {
        string key, value;
        KeyValue(_token, out key, out value);

        switch (key)
        {
            case "seq": sequencer = Parse<Sequencer>(value); break;
            case "star": starValue = Parse<StarValue>(value); break;
            case "goal": starValues = Ints(value); break;
            case "marks": starMarcks = Ints(value); break;
            case "rounds": standardSequencerRounds = int.Parse(value); break;
            case "time": time = Float(value); break;
            case "bonus": timeBonus = Float(value); break;
            case "title": title = int.Parse(value); break;
            case "new": isFakeTutorial = true; break;
            case "rate": hasRate = true; break;
            case "premium": hasPremium = true; break;
            case "inter": hasInterstitial = true; break;
            case "link": shape.showConnection = true; break;
            case "fake": shape.fakeConnected = Ints(value); break;
        }
    }

    /// <summary>
    /// "Standard 4x5 0.30 Up Simple v colors=2 skulls=1 quake" and so on.
    /// </summary>
    static Round ParseRound(string[] _t)
    {
        string[] size = _t[1].Split('x');
        Sym sym = new Sym(Parse<Sym.Position>(_t[3]), Parse<Sym.Display>(_t[4]), _t[5] == "v");
        Round r = new Round(Parse<Drawing.GamePlay>(_t[0]), int.Parse(size[0]), int.Parse(size[1]), Float(_t[2]), sym);

        for (int i = 6; i < _t.Length; i++)
        {
            string key, value;
            KeyValue(_t[i], out key, out value);

            switch (key)
            {
                case "colors": r.colors = int.Parse(value); break;
                case "skulls": r.skulls = int.Parse(value); break;
                case "bombs": r.bombNum = int.Parse(value); break;
                case "laser": r.laser = Parse<Country.Laser>(value); break;
                case "speed": r.laserSpeed = Float(value); break;
                case "numbers": r.numbers = true; break;
                case "patata": r.patata = true; break;
                case "quake": r.quake = true; break;
                case "rotate": r.startRotate = true; break;
                case "allmines": r.allMines = true; break;
            }
        }
        return r;
    }

    /// <summary>
    /// Rounds that end the level: a Standard run's length; for TimeAttack and Survival the third
    /// threshold (reaching it wins); none in survival and zen.
    /// </summary>
    public int GetMaxRounds()
    {
        if (sequencer == Sequencer.SurvivalMode)
        {
            return int.MaxValue;
        }
        if (standardSequencerRounds > 0)
        {
            return standardSequencerRounds;
        }
        return sequencer == Sequencer.Standard ? rounds.Count : GetStarVal(2);
    }

    public int GetStarVal(int _i)
    {
        return starValues[_i];
    }

    /// <summary>
    /// Thresholds met: TotalTime needs the whole run done under each threshold (a missing one is
    /// met by finishing); the others need at least that many rounds.
    /// </summary>
    public int Stars(float _time, int _rounds)
    {
        int stars = 0;
        for (int i = 0; i < starValues.Length; i++)
        {
            bool met = starValue == StarValue.TotalTime ? _rounds >= GetMaxRounds() && _time < GetStarVal(i) : _rounds >= GetStarVal(i);
            if (met)
            {
                stars++;
            }
        }
        return stars;
    }

    /// <summary>
    /// The round's density from the level's list; past the list it keeps rising.
    /// </summary>
    public float GetDensity(int _roundsDone)
    {
        int i = Mathf.Min(_roundsDone, rounds.Count - 1);
        return Mathf.Min(rounds[i].density + densityStep * (_roundsDone - i), densityMax);
    }

    /// <summary>
    /// The clock for a new round; survival adds its bonus to the time left on the previous one.
    /// </summary>
    public TimeConfig GetTime(int _roundsDone, Round _round)
    {
        TimeConfig t = new TimeConfig();
        switch (sequencer)
        {
            case Sequencer.TimeAttack:
                t.write = _roundsDone == 0;
                t.newTime = time;
                break;
            case Sequencer.Survival:
                t.write = true;
                t.newTime = _roundsDone == 0 ? time : Game2.instance.time + timeBonus;
                break;
            case Sequencer.SurvivalMode:
                // Zen has no clock.
                t.write = true;
                t.newTime = index == -3 ? 0 : _round.width * _round.height * Mathf.Max(survivalCellMin, survivalCellTime - survivalCellStep * _roundsDone);
                break;
            default:
                if (starValue == StarValue.TotalTime)
                {
                    // The clock shown counts up; the countdown behind it (which shows the bar)
                    // never runs out.
                    t.write = _roundsDone == 0;
                    t.newTime = totalTimeCountdown;
                }
                else
                {
                    // Each round gets the level's time; 0 is no countdown.
                    t.write = _roundsDone == 0 || time > 0;
                    t.newTime = time;
                }
                break;
        }
        return t;
    }

    public string GetTitle()
    {
        return title < 0 ? string.Empty : Localization.GetText("levels", title);
    }
}
