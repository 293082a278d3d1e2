using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pattern of one round (map) and what each board that takes taps has drawn (input), both in
/// the map's coordinates, with the round's rules and timers.
/// </summary>
public class Drawing
{
    public enum GamePlay { Standard, Ejercito, Mines, Swaps, Simon, Multiplayer, MultiplayerTuto }

    public const float revealDuration = 0.5f;
    public const float simonShowTime = 2f;
    public const float quakeCalm = 3f;
    public const float quakeShake = 1f;
    public const int laserGap = 2;

    public int width;
    public int height;
    public int colors;
    public Cubi[,] map;
    public List<Cubi[,]> input = new List<Cubi[,]>();

    // Model cells shown so far (index x * height + y below it), and seconds since all were shown.
    public int revealed;
    public float shownTime;
    float revealTime;

    public float tTime;
    public int sPoints;
    public float countDown;
    public bool multiplayer;
    public bool multiplayerTuto;

    // Next cell to mend per input (x * height + y), -1 when none.
    public int[] tips = new int[0];

    public bool[,] skull;
    public bool[,] bomb;
    // Order of each pattern cell when numbers are on (1..k), 0 otherwise.
    public int[,] number;
    public bool numbers;

    public bool army;
    public int soldiers;

    public Country.Laser laser = Country.Laser.None;
    public float laserSpeed;
    public float laserPos;
    // Map row (Horizontal) or column (Vertical) under the beam, -1 when it is off the board.
    public int laserLine = -1;

    public bool quake;
    public float quakeTime;
    public bool shaking;

    public bool mines;
    // Per input: pattern cells touching each tapped empty cell, -1 where not tapped.
    public List<int[,]> mineCount = new List<int[,]>();

    public bool swaps;
    // Per input: the cell picked for a swap, -1 when none.
    public List<int> swapSel = new List<int>();

    public bool patata;
    public int patataX, patataY, patataInput;
    public float patataTime;
    public float patataTimeMax = 6f;
    public float patataTransition;
    public float patataTransitionMax = 0.3f;
    public bool patataExploded;

    System.Random rd;

    public Drawing(int _width, int _height, int _colors, float _density)
    {
        width = _width;
        height = _height;
        colors = _colors < 1 ? 1 : _colors;
        rd = Game2.instance.rd;

        map = NewLayer();
        skull = new bool[width, height];
        bomb = new bool[width, height];
        number = new int[width, height];

        int n = Mathf.Max(1, Mathf.RoundToInt(width * height * _density));
        foreach (var i in Pick(n, delegate (int x, int y) { return true; }))
            map[i / height, i % height].rstate = rd.Next(1, colors + 1);
    }

    Cubi[,] NewLayer()
    {
        var l = new Cubi[width, height];
        for (int x = 0; x < width; ++x)
            for (int y = 0; y < height; ++y)
                l[x, y] = new Cubi() { x = x, y = y };
        return l;
    }

    // Up to _n distinct cells (x * height + y) that pass _filter, drawn with rd.
    List<int> Pick(int _n, System.Func<int, int, bool> _filter)
    {
        var all = new List<int>();
        for (int x = 0; x < width; ++x)
            for (int y = 0; y < height; ++y)
                if (_filter(x, y)) all.Add(x * height + y);

        var res = new List<int>();
        while (res.Count < _n && all.Count > 0)
        {
            int j = rd.Next(all.Count);
            res.Add(all[j]);
            all.RemoveAt(j);
        }
        return res;
    }

    bool Free(int _x, int _y)
    {
        return map[_x, _y].rstate == 0 && !skull[_x, _y] && !bomb[_x, _y];
    }

    public int NewInput()
    {
        input.Add(NewLayer());
        var mc = new int[width, height];
        for (int x = 0; x < width; ++x)
            for (int y = 0; y < height; ++y)
                mc[x, y] = -1;
        mineCount.Add(mc);
        swapSel.Add(-1);
        return input.Count - 1;
    }

    public bool CheckFinished()
    {
        if (!mines)
        {
            // Every board the same as the map.
            foreach (var l in input)
                if (!Same(l)) return false;
            return true;
        }

        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                // Every pattern cell marked on some board.
                bool marked = map[x, y].rstate == 0;
                foreach (var l in input) marked |= l[x, y].rstate == map[x, y].rstate;
                if (!marked) return false;
            }
        }
        return true;
    }

    #region Rules
    public void SetEjercito()
    {
        army = true;
        soldiers = 3;
    }

    public void SetSkulls(int _n)
    {
        foreach (var i in Pick(_n, Free)) skull[i / height, i % height] = true;
    }

    public void SetBomb(int _n)
    {
        foreach (var i in Pick(_n, Free)) bomb[i / height, i % height] = true;
    }

    public void SetLaser(Country.Laser _laser, float _speed)
    {
        laser = _laser;
        laserSpeed = _speed;
        laserPos = -laserGap;
    }

    public void SetMines()
    {
        mines = true;
    }

    public void SetMultiplayer()
    {
        multiplayer = true;
        countDown = 3f;
    }

    public void SetMultiplayerTuto()
    {
        multiplayerTuto = true;
    }

    public void SetupNums()
    {
        numbers = true;
        int k = 0;
        foreach (var i in Pick(width * height, delegate (int x, int y) { return map[x, y].rstate != 0; }))
            number[i / height, i % height] = ++k;
    }

    public void SetupQuake()
    {
        quake = true;
        quakeTime = 0;
    }

    public void SetupPatata()
    {
        patata = true;
        patataInput = 0;
        patataTime = patataTimeMax;
        patataTransition = 0;
        patataExploded = false;
        PatataHop();
    }

    // The board that takes taps starts with the pattern's cells scrambled.
    public void SetSwap(int _colors)
    {
        swaps = true;
        var values = new List<int>();
        foreach (var c in map) values.Add(c.rstate);

        foreach (var l in input)
        {
            for (int tries = 0; tries < 10; ++tries)
            {
                for (int i = values.Count - 1; i > 0; --i)
                {
                    int j = rd.Next(i + 1);
                    int t = values[i]; values[i] = values[j]; values[j] = t;
                }
                for (int i = 0; i < values.Count; ++i) l[i / height, i % height].rstate = values[i];
                if (!Same(l)) break;
            }
        }
    }

    bool Same(Cubi[,] _layer)
    {
        foreach (var c in _layer)
            if (c.rstate != map[c.x, c.y].rstate) return false;
        return true;
    }
    #endregion

    #region Taps
    /// <summary>
    /// A tap on the cell (_x, _y) of the map on the board that writes input _input.
    /// </summary>
    public void Tap(int _input, int _x, int _y)
    {
        var g = Game2.instance;
        if (Game2.blockInteraction || g.pause || _input < 0 || _input >= input.Count) return;

        var c = input[_input][_x, _y];
        int m = map[_x, _y].rstate;

        if (skull[_x, _y])
        {
            Lose();
            return;
        }

        if (bomb[_x, _y])
        {
            for (int x = _x - 1; x <= _x + 1; ++x)
                for (int y = _y - 1; y <= _y + 1; ++y)
                    if (x >= 0 && y >= 0 && x < width && y < height) input[_input][x, y].rstate = 0;
            if (Error()) return;
        }
        else if (mines)
        {
            if (m != 0)
            {
                if (c.rstate != m) ++sPoints;
                c.rstate = m;
            }
            else
            {
                int n = 0;
                for (int x = _x - 1; x <= _x + 1; ++x)
                    for (int y = _y - 1; y <= _y + 1; ++y)
                        if (x >= 0 && y >= 0 && x < width && y < height && map[x, y].rstate != 0) ++n;
                mineCount[_input][_x, _y] = n;
                if (Error()) return;
            }
        }
        else if (swaps)
        {
            int i = _x * height + _y;
            int s = swapSel[_input];
            swapSel[_input] = -1;
            if (s < 0) swapSel[_input] = i;
            else if (s != i)
            {
                var o = input[_input][s / height, s % height];
                int t = o.rstate; o.rstate = c.rstate; c.rstate = t;
            }
        }
        else if (numbers && c.rstate == 0 && number[_x, _y] > 0 && number[_x, _y] != NextNumber(_input))
        {
            // Out of order: an error, and the cell stays empty.
            if (Error()) return;
        }
        else
        {
            int old = c.rstate;
            c.rstate = (old + 1) % (colors + 1);

            // Leaving a right cell wrong (filling a cell that must stay empty included).
            bool wrong = old == m && c.rstate != m;
            if (c.rstate == m && m != 0) ++sPoints;

            if (patata && !patataExploded && _input == patataInput && _x == patataX && _y == patataY && c.rstate != 0)
            {
                patataTime = patataTimeMax;
                patataTransition = patataTransitionMax;
                PatataHop();
            }

            if (wrong && Error()) return;
        }

        SearchTip2();

        if (multiplayerTuto) g.CheckMPTuto();
        else if (multiplayer) g.CheckMPFinished();
        else g.CheckFinished();
    }

    // Counts an error; in an army round it costs a soldier. True when that lost the level.
    bool Error()
    {
        Game2.instance.Error();
        if (!army) return false;

        --soldiers;
        if (soldiers > 0) return false;

        Lose();
        return true;
    }

    void Lose()
    {
        Game2.instance.endReason = Game2.EndReason.Skull;
        Game2.instance.Finished(false, true);
    }

    // The lowest number whose cell is not yet right on that input.
    public int NextNumber(int _input)
    {
        int next = int.MaxValue;
        for (int x = 0; x < width; ++x)
            for (int y = 0; y < height; ++y)
                if (number[x, y] > 0 && number[x, y] < next && input[_input][x, y].rstate != map[x, y].rstate) next = number[x, y];
        return next;
    }

    /// <summary>
    /// Finds, for each input, the next cell to mend.
    /// </summary>
    public void SearchTip2()
    {
        tips = new int[input.Count];
        for (int i = 0; i < input.Count; ++i)
        {
            tips[i] = -1;
            int next = numbers ? NextNumber(i) : 0;

            for (int x = 0; x < width && tips[i] < 0; ++x)
            {
                for (int y = 0; y < height && tips[i] < 0; ++y)
                {
                    int m = map[x, y].rstate;
                    bool differs = input[i][x, y].rstate != m;
                    if (mines) differs = m != 0 && differs;
                    if (numbers && number[x, y] > 0) differs = number[x, y] == next;
                    if (differs && !skull[x, y] && !bomb[x, y]) tips[i] = x * height + y;
                }
            }
        }
    }
    #endregion

    #region Timers
    /// <summary>
    /// Advances the drawing's timers by one frame; run by the board that drives it.
    /// </summary>
    public void Step(float _dt)
    {
        var g = Game2.instance;
        if (g.pause || g.enterTime >= 0) return;

        int cells = width * height;
        if (revealed < cells)
        {
            revealTime += _dt;
            revealed = Mathf.Min(cells, Mathf.FloorToInt(revealTime / revealDuration * cells));
        }
        else shownTime += _dt;

        if (countDown > 0) countDown -= _dt;
        bool waiting = countDown > 0 && g.roundsDone == 0;

        if (!g.inGame || !Game2.timerunning || Game2.blockInteraction || waiting) return;

        tTime += _dt;

        if (laser != Country.Laser.None) StepLaser(_dt);
        if (quake) StepQuake(_dt);
        if (patata) StepPatata(_dt);
    }

    void StepLaser(float _dt)
    {
        int n = laser == Country.Laser.Horizontal ? height : width;
        laserPos += laserSpeed * _dt;
        if (laserPos >= n + laserGap) laserPos -= n + 2 * laserGap;

        int line = Mathf.FloorToInt(laserPos);
        laserLine = line >= 0 && line < n ? (laser == Country.Laser.Horizontal ? height - 1 - line : line) : -1;
        if (laserLine < 0) return;

        bool cleared = false;
        foreach (var l in input)
        {
            foreach (var c in l)
            {
                bool crossed = laser == Country.Laser.Horizontal ? c.y == laserLine : c.x == laserLine;
                if (crossed && c.rstate != 0) { c.rstate = 0; cleared = true; }
            }
        }
        if (cleared) SearchTip2();
    }

    void StepQuake(float _dt)
    {
        quakeTime += _dt;
        if (!shaking && quakeTime >= quakeCalm)
        {
            shaking = true;
            quakeTime = 0;
            MelvovexAudio.WEvent("quake_start");
        }
        else if (shaking && quakeTime >= quakeShake)
        {
            shaking = false;
            quakeTime = 0;
            DrawingInstance.shakeOffset = Vector3.zero;
            MelvovexAudio.WEvent("quake_end");
        }

        if (shaking)
        {
            float a = 0.25f * Game2.instance.model_quad.GetPropSize();
            DrawingInstance.shakeOffset = new Vector3((Random.value * 2 - 1) * a, (Random.value * 2 - 1) * a, 0);
        }
    }

    void StepPatata(float _dt)
    {
        if (patataExploded) return;

        patataTransition = Mathf.Max(0, patataTransition - _dt);
        patataTime -= _dt;

        if (patataTime <= 0)
        {
            patataTime = 0;
            patataExploded = true;
            HideDrawing.instance.Cover(Game2.instance.reflex_quad[patataInput]);
        }
    }

    // Moves the potato to a cell of a board that takes taps that still has to be filled.
    void PatataHop()
    {
        if (input.Count > 0) patataInput = rd.Next(input.Count);
        var l = input.Count > 0 ? input[patataInput] : null;
        var cells = Pick(1, delegate (int x, int y)
        {
            return map[x, y].rstate != 0 && (x != patataX || y != patataY) && (l == null || l[x, y].rstate == 0);
        });
        if (cells.Count == 0) return;

        patataX = cells[0] / height;
        patataY = cells[0] % height;
    }

    /// <summary>
    /// The covered board was rubbed clean: the potato starts again.
    /// </summary>
    public void PatataRestart()
    {
        patataExploded = false;
        patataTime = patataTimeMax;
        patataTransition = patataTransitionMax;
        PatataHop();
    }
    #endregion
}
