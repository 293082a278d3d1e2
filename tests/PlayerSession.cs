using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the player in-process on a fresh load of the game (so its statics start anew), feeding it
/// commands: a step is a string of commands, or a function given the output so far that answers
/// the next commands until it answers null. Settings point at this session's own files.
/// </summary>
public class PlayerSession : TextReader
{
    public readonly string prefs = Path.GetTempFileName();
    public string cloud = Path.GetTempFileName();
    public string remote;
    public string device = "device-0001";
    public string account = "player000001";
    public StringWriter output = new StringWriter();
    public Assembly stubs;

    Queue<string> lines = new Queue<string>();
    List<object> steps;

    public PlayerSession()
    {
        File.Delete(prefs);
        File.Delete(cloud);
    }

    /// <summary>
    /// Runs one start of the game to the end of the steps; gives what it printed.
    /// </summary>
    public string Play(params object[] _steps)
    {
        steps = new List<object>(_steps);
        output = new StringWriter();
        string[] names = { "PLAYERPREFS_FILE", "CLOUD_DB_FILE", "REMOTE_CONFIG_FILE", "DEVICE_ID", "PLAY_GAMES_ID" };
        string[] values = { prefs, cloud, remote, device, account };
        string[] old = new string[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            old[i] = Environment.GetEnvironmentVariable(names[i]);
            Environment.SetEnvironmentVariable(names[i], values[i]);
        }
        try
        {
            // Its own load of the stand-ins, the game and the player: statics start anew.
            AssemblyLoadContext context = new AssemblyLoadContext(null);
            stubs = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Stubs.dll"));
            context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
            Assembly player = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            player.GetType("Program").GetMethod("Run").Invoke(null, new object[] { this, output });
        }
        finally
        {
            for (int i = 0; i < names.Length; i++)
            {
                Environment.SetEnvironmentVariable(names[i], old[i]);
            }
        }
        return output.ToString();
    }

    public override string ReadLine()
    {
        while (lines.Count == 0 && steps.Count > 0)
        {
            string next = steps[0] as string;
            Func<string, string> f = steps[0] as Func<string, string>;
            if (f != null)
            {
                next = f(output.ToString());
            }
            if (f == null || next == null)
            {
                steps.RemoveAt(0);
            }
            foreach (string l in (next ?? "").Split('\n'))
            {
                lines.Enqueue(l);
            }
        }
        return lines.Count > 0 ? lines.Dequeue() : null;
    }

    /// <summary>
    /// Writes saved keys before the first start: "key", "i3" (type letter and value).
    /// </summary>
    public void Preset(params string[] _keyValues)
    {
        for (int i = 0; i < _keyValues.Length; i += 2)
        {
            File.AppendAllText(prefs, _keyValues[i] + "\t" + _keyValues[i + 1] + "\n");
        }
    }

    /// <summary>
    /// A saved key's stored value (type letter and value), or null.
    /// </summary>
    public string Pref(string _key)
    {
        foreach (string line in File.ReadAllLines(prefs))
        {
            if (line.StartsWith(_key + "\t"))
            {
                return line.Substring(_key.Length + 1);
            }
        }
        return null;
    }

    /// <summary>
    /// Calls a static method of the stand-ins in this session's load (a test's own approval).
    /// </summary>
    public void Call(string _type, string _method)
    {
        stubs.GetType(_type).GetMethod(_method).Invoke(null, null);
    }

    /// <summary>
    /// What the last "show" printed.
    /// </summary>
    public static string LastShow(string _output)
    {
        int i = _output.LastIndexOf("> show");
        return i < 0 ? "" : _output.Substring(i);
    }

    /// <summary>
    /// A step that shows the screen and mends the boards that take taps, round after round, until
    /// the last show holds _until.
    /// </summary>
    public static Func<string, string> Solve(string _until, int _skipInput = -1)
    {
        int calls = 0;
        int start = -1;
        return delegate (string _o)
        {
            // Only shows made by this step count.
            start = start < 0 ? _o.Length : start;
            string last = LastShow(_o.Substring(start));
            if ((last.Length > 0 && last.Contains(_until)) || calls++ > 60)
            {
                return null;
            }
            return Taps(last, _skipInput) + "wait 0.6\nshow";
        };
    }

    /// <summary>
    /// Taps that turn each board taking taps (but input _skipInput) into the model's mirror image.
    /// </summary>
    public static string Taps(string _show, int _skipInput = -1)
    {
        Board model = null;
        List<Board> boards = new List<Board>();
        foreach (Board b in Board.Parse(_show))
        {
            if (b.name == "model")
            {
                model = b;
            }
            else if (b.input >= 0 && b.input != _skipInput)
            {
                boards.Add(b);
            }
        }
        string taps = "";
        if (model == null || model.cells.Contains("?"))
        {
            return taps;
        }
        foreach (Board b in boards)
        {
            bool fx = Math.Abs(b.x0 - model.x0) > 0.01f;
            bool fy = Math.Abs(b.y0 - model.y0) > 0.01f;
            for (int c = 0; c < b.w; c++)
            {
                for (int r = 0; r < b.h; r++)
                {
                    int want = model.State(fx ? b.w - 1 - c : c, fy ? b.h - 1 - r : r);
                    int n = (want - b.State(c, r) + model.colours + 1) % (model.colours + 1);
                    for (int i = 0; i < n; i++)
                    {
                        taps += Tap(b.x0 + c * b.dx, b.y0 + r * b.dy);
                    }
                }
            }
        }
        return taps;
    }

    /// <summary>
    /// A tap on the first cell with _mark on a board that takes taps.
    /// </summary>
    public static string TapMark(string _show, char _mark)
    {
        foreach (Board b in Board.Parse(_show))
        {
            for (int r = 0; b.input >= 0 && r < b.h; r++)
            {
                int c = b.rows[r].IndexOf(_mark);
                if (c > 0)
                {
                    return Tap(b.x0 + (c / 3) * b.dx, b.y0 + r * b.dy);
                }
            }
        }
        return "";
    }

    /// <summary>
    /// The command that taps the world point (_x, _y).
    /// </summary>
    static string Tap(float _x, float _y)
    {
        return string.Format(CultureInfo.InvariantCulture, "tap {0:0.00} {1:0.00}\n", _x, _y);
    }

    /// <summary>
    /// A board as the player prints it.
    /// </summary>
    public class Board
    {
        public string name;
        // The input a board takes taps for, or -1.
        public int input = -1;
        public int w, h, colours;
        public float x0, dx, y0, dy;
        public List<string> rows = new List<string>();
        public string cells = "";

        public int State(int _c, int _r)
        {
            return ".#o+x%".IndexOf(rows[_r][_c * 3]);
        }

        public static List<Board> Parse(string _show)
        {
            List<Board> list = new List<Board>();
            Board b = null;
            foreach (string line in _show.Split('\n'))
            {
                Match m = Regex.Match(line, @"^(\w+)(?: \(taps, input (\d+)\))?: (\d+)x(\d+)(?: colours (\d+))?, x (\S+) step (\S+), y (\S+) step (\S+)");
                if (m.Success)
                {
                    b = new Board();
                    b.name = m.Groups[1].Value;
                    b.input = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : -1;
                    b.w = int.Parse(m.Groups[3].Value);
                    b.h = int.Parse(m.Groups[4].Value);
                    b.colours = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 1;
                    b.x0 = F(m.Groups[6].Value);
                    b.dx = F(m.Groups[7].Value);
                    b.y0 = F(m.Groups[8].Value);
                    b.dy = F(m.Groups[9].Value);
                    list.Add(b);
                }
                else if (b != null && line.StartsWith("  ") && b.rows.Count < b.h)
                {
                    b.rows.Add(line.Substring(2).PadRight(b.w * 3));
                    b.cells += line;
                }
                else
                {
                    b = null;
                }
            }
            return list;
        }

        static float F(string _s)
        {
            return float.Parse(_s, CultureInfo.InvariantCulture);
        }
    }
}
