/*
 * Reads commands line by line, echoes each one, and turns it into engine input or a printout,
 * advancing the scene by fixed frames in between. Run redirects console output for the session,
 * builds the scene and lets it run one second before the first command. A command may press a
 * named button, feed touches frame by frame through EngineDriver, or print the scene. Bad
 * arguments show the usage line; other exceptions are printed and the session goes on. Frame loops
 * stop early once the game requests quit.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stand-in player: builds the scene, runs frames at a fixed step and turns typed commands
/// into what a player does. It ends on "quit", at the end of the input or when the game calls
/// Application.Quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame: one second of waiting is 30 frames.
    /// </summary>
    public const float step = 1f / 30f;
    // Frames a swipe takes between press and release.
    const int swipeFrames = 10;
    // Time the scene runs before the first command.
    const float startTime = 1f;

    public static int Main(string[] _args)
    {
        Run(Console.In, Console.Out);
        return 0;
    }

    /// <summary>
    /// Runs a session. What the game prints (console and errors) goes to _output too.
    /// </summary>
    public static void Run(TextReader _input, TextWriter _output)
    {
        TextWriter oldOut = Console.Out;
        TextWriter oldError = Console.Error;
        // Game errors go to the same writer so they appear between the echoed commands; the
        // finally block puts both writers back even when something throws.
        if (_output != oldOut)
        {
            Console.SetOut(_output);
            Console.SetError(_output);
        }
        try
        {
            EngineDriver.Reset();
            PlayerScene.Build();
            Frames(startTime);
            string line;
            // The quit flag is checked before each read, so a quit raised during a command's
            // frames stops the session without reading further lines.
            while (!EngineDriver.quitRequested && (line = _input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                // The line is non-empty after trimming, so the split always gives at least one
                // word; runs of spaces or tabs count as one separator.
                if (!Execute(line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
            if (EngineDriver.quitRequested)
            {
                Console.WriteLine("application quit");
            }
        }
        finally
        {
            Console.Out.Flush();
            Console.SetOut(oldOut);
            Console.SetError(oldError);
        }
    }

    /// <summary>
    /// Runs one command; false ends the session.
    /// </summary>
    static bool Execute(string[] _words)
    {
        try
        {
            switch (_words[0])
            {
                case "click":
                    Click(_words.Length > 1 ? _words[1] : "");
                    break;
                case "tap":
                    // A tap is a swipe with zero moves: press and release at one point, which lets
                    // the map also take it as a click.
                    Vector3 p = Point(_words, 1);
                    Swipe(p, p, 0);
                    break;
                case "swipe":
                    Swipe(Point(_words, 1), Point(_words, 3), swipeFrames);
                    break;
                case "key":
                    if (_words.Length < 2 || _words[1] != "escape")
                    {
                        Console.WriteLine("keys: escape");
                        break;
                    }
                    EngineDriver.KeyDown(KeyCode.Escape);
                    Frame();
                    break;
                case "wait":
                    Frames(_words.Length > 1 ? Number(_words[1]) : 1f);
                    break;
                case "show":
                    ScenePrinter.Print(Console.Out);
                    break;
                case "quit":
                    return false;
                default:
                    Usage();
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Usage();
        }
        catch (Exception e)
        {
            Console.WriteLine("[exception] " + e);
        }
        return true;
    }

    static void Usage()
    {
        Console.WriteLine("commands: click NAME, tap X Y, swipe X1 Y1 X2 Y2, key escape, wait SECONDS, show, quit");
    }

    static void Click(string _name)
    {
        // Names of the form levelN are handled there, including the message when that level is not
        // shown.
        if (ScenePrinter.ClickLevel(_name))
        {
            return;
        }
        Button b = ScenePrinter.FindButton(_name);
        if (b == null)
        {
            Console.WriteLine("no button " + _name + " on screen");
            return;
        }
        // The click runs through the engine driver, and one frame follows so its effects appear
        // before the next command.
        EngineDriver.Run(delegate { b.onClick.Invoke(); });
        Frame();
    }

    /// <summary>
    /// A touch pressed at _from, moved to _to over _moves frames and released there; the map takes
    /// the press, the release and, when the touch did not move, the click.
    /// </summary>
    public static void Swipe(Vector3 _from, Vector3 _to, int _moves)
    {
        Camera cam = Camera.main;
        Vector2 a = cam.WorldToScreenPoint(_from);
        Vector2 b = cam.WorldToScreenPoint(_to);
        // Decided once at press time, so StartDrag and StopDrag stay paired even if the map hides
        // during the swipe.
        bool map = ScenePrinter.MapTakesTouch();

        EngineDriver.mousePosition = a;
        if (map)
        {
            EngineDriver.Run(PlayerScene.ui.StartDrag);
        }
        EngineDriver.touches = new Touch[] { new Touch(0, TouchPhase.Began, a, Vector2.zero) };
        Frame();

        Vector2 last = a;
        // With zero moves the loop never runs, so the division by _moves cannot be by zero. With
        // 10 moves, i = 5 gives the midpoint, and the touch delta is the distance moved since the
        // previous frame.
        for (int i = 1; i <= _moves && !EngineDriver.quitRequested; i++)
        {
            Vector2 p = Vector2.Lerp(a, b, (float)i / _moves);
            EngineDriver.mousePosition = p;
            EngineDriver.touches = new Touch[] { new Touch(0, TouchPhase.Moved, p, p - last) };
            last = p;
            Frame();
        }

        EngineDriver.mousePosition = b;
        if (map)
        {
            EngineDriver.Run(PlayerScene.ui.StopDrag);
            if (_moves == 0)
            {
                EngineDriver.Run(PlayerScene.ui.Tap);
            }
        }
        EngineDriver.touches = new Touch[] { new Touch(0, TouchPhase.Ended, b, Vector2.zero) };
        Frame();
    }

    static void Frames(float _seconds)
    {
        // For example, wait 0.5 gives 15 frames, and a wait of zero or less still runs one frame.
        int n = Mathf.Max(1, Mathf.RoundToInt(_seconds / step));
        for (int i = 0; i < n && !EngineDriver.quitRequested; i++)
        {
            Frame();
        }
    }

    static void Frame()
    {
        // An exception inside a frame is printed rather than thrown, so one failing update does
        // not end the session.
        try
        {
            EngineDriver.Frame(step);
        }
        catch (Exception e)
        {
            Console.WriteLine("[exception] " + e);
        }
    }

    static Vector3 Point(string[] _words, int _at)
    {
        return new Vector3(Number(_words[_at]), Number(_words[_at + 1]), 0);
    }

    static float Number(string _s)
    {
        // The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
        return float.Parse(_s, CultureInfo.InvariantCulture);
    }
}
