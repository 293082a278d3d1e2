/*
 * Exercises Game2's puzzle rules on a real built scene. Play must run first in each test: it
 * builds a fresh scene, sets up a one-round level (or a duel when the round is null), and stores
 * the game and its current drawing in the shared statics g and d. It then overwrites the map,
 * inputs, skulls, bombs and numbers so the test starts from a known pattern. Tap calls MDown
 * directly on a board cell, Touch goes through Program.Swipe as a world-point touch, In reads an
 * input board's cell state, and Frames advances the engine.
 */
using System;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Set by Play and read by every helper, so tests share them and depend on Play running first.
    /// </summary>
    static Game2 g;
    static Drawing d;

    /// <summary>
    /// Every round uses the same 4, 6 and 0.3f; tests change fields such as colors, laser, numbers
    /// or patata on the returned round before calling Play.
    /// </summary>
    static Round R(Drawing.GamePlay _gp, Sym.Position _p = Sym.Position.Up, Sym.Display _s = Sym.Display.Simple)
    {
        return new Round(_gp, 4, 6, 0.3f, new Sym(_p, _s, true));
    }

    // A fresh scene playing _r (a duel when null); the map becomes the cells (x, y pairs) given,
    // with every input, skull, bomb and number cleared.
    static void Play(Round _r, params int[] _cells)
    {
        // Clearing the static setup handler keeps anything another test hooked there from running
        // during this setup.
        Game2.onSetupRound = null;
        TestSettings.FreshFiles("puzzle");
        PlayerScene.Build();
        EngineDriver.Frame(0.02f);
        g = Game2.instance;
        EngineDriver.Run(delegate
        {
            if (_r == null)
            {
                g.SetupMultiplayer();
                return;
            }
            var level = new Level(-1, "test", new[] { _r });
            level.standardSequencerRounds = 2;
            g.SetupLevel(level);
        });
        d = g.currentDrawing;
        // New arrays sized width by height start all false and zero, wiping whatever setup placed.
        d.skull = new bool[d.width, d.height];
        d.bomb = new bool[d.width, d.height];
        d.number = new int[d.width, d.height];
        foreach (var c in d.map) c.rstate = 0;
        foreach (var l in d.input)
            foreach (var c in l) c.rstate = 0;
        // The arguments are x, y pairs: Play(r, 0, 0, 1, 1) marks cells (0, 0) and (1, 1) as
        // pattern cells with state 1.
        for (int i = 0; i < _cells.Length; i += 2) d.map[_cells[i], _cells[i + 1]].rstate = 1;
        EngineDriver.Frame(0.02f);
    }

    static void Tap(int _x, int _y, int _board = 0)
    {
        var b = g.reflex_quad[_board];
        // Board instances are stored column by column at x * height + y, so with a height of 6,
        // cell (1, 2) is instance 8.
        EngineDriver.Run(delegate { b.instances[_x * d.height + _y].MDown(); });
    }

    static int In(int _x, int _y, int _input = 0)
    {
        return d.input[_input][_x, _y].rstate;
    }

    static void Frames(int _n, float _dt = 0.05f)
    {
        for (int i = 0; i < _n; ++i) EngineDriver.Frame(_dt);
    }

    // A touch at the world point (down, then up).
    static void Touch(Vector3 _p)
    {
        // A swipe that starts and ends at the same point acts as a single touch.
        Program.Swipe(_p, _p, 0);
    }

    [Theory]
    [InlineData(Sym.Display.Simple, Sym.Position.Up)]
    [InlineData(Sym.Display.Line, Sym.Position.Center)]
    [InlineData(Sym.Display.Quad, Sym.Position.DownRight)]
    public void ATouchOnAMirrorWritesTheMapCellItMirrors(Sym.Display _display, Sym.Position _p)
    {
        Play(R(Drawing.GamePlay.Standard, _p, _display), 1, 2);
        var m = g.model_quad;
        for (int i = 0; i < Sym.BoardsInDisplay(_display); ++i)
        {
            var b = g.reflex_quad[i];
            // For example, with board centres at x 0 and 4 and the model cell at 1.5, the expected
            // x is 0 + 4 - 1.5 = 2.5; an axis on which the centres agree keeps the model's
            // coordinate.
            Vector3 pm = m.instances[1 * d.height + 2].transform.position;
            Vector3 pb = b.instances[1 * d.height + 2].transform.position;
            Vector2 cm = m.GetOwnPlayfield().center, cb = b.GetOwnPlayfield().center;
            // Reflected across the axis between the two boards, on each axis they are apart.
            float ex = Mathf.Abs(cm.x - cb.x) > 0.01f ? cm.x + cb.x - pm.x : pm.x;
            float ey = Mathf.Abs(cm.y - cb.y) > 0.01f ? cm.y + cb.y - pm.y : pm.y;
            Assert.True(Mathf.Abs(ex - pb.x) < 0.01f && Mathf.Abs(ey - pb.y) < 0.01f, "board " + i);

            // Touching the mirrored cell must write cell (1, 2) of that board's own input.
            Touch(pb);
            Assert.Equal(1, In(1, 2, b.inputIndex));
        }
        // The round completes only once every board in the display has its cell filled.
        Assert.Equal(1, g.roundsDone);
    }

    [Fact]
    public void TheRoundEndsWhenTheInputEqualsTheMapAndLaterTapsAreIgnored()
    {
        Play(R(Drawing.GamePlay.Standard), 0, 0, 1, 1);
        Tap(0, 0);
        // With pattern (0, 0) and (1, 1), one filled cell is not enough to end the round.
        Assert.Equal(0, g.roundsDone);
        Tap(1, 1);
        Assert.Equal(1, g.roundsDone);
        Tap(2, 2);
        // After the round is done, a tap on (2, 2) leaves that input cell at 0.
        Assert.Equal(0, In(2, 2));
    }

    [Fact]
    public void TapsCycleColoursAndErrorsCountLeavingARightCellWrong()
    {
        var r = R(Drawing.GamePlay.Standard);
        r.colors = 2;
        Play(r, 0, 0);
        d.map[0, 0].rstate = 2;
        Tap(1, 1);
        // With two colours a cell cycles through states 0, 1, 2 and back to 0. A tap on (1, 1),
        // which is not in the pattern, counts one error.
        Assert.Equal(1, g.errors);
        Tap(0, 0);
        Tap(0, 0);
        Assert.Equal(2, In(0, 0));
        // The first two taps on (0, 0) take it from 0 through 1 to the wanted 2 without adding an
        // error.
        Assert.Equal(1, g.errors);
        Tap(0, 0);
        Assert.Equal(0, In(0, 0));
        // The third tap wraps the right cell back to 0, and that counts as a second error.
        Assert.Equal(2, g.errors);
    }

    [Fact]
    public void ASkullLosesTheLevel()
    {
        Play(R(Drawing.GamePlay.Standard), 0, 0);
        d.skull[2, 2] = true;
        Tap(2, 2);
        // The skull tap ends the level with reason Skull and leaves the game.
        Assert.Equal(Game2.EndReason.Skull, g.endReason);
        Assert.False(g.inGame);
    }

    [Fact]
    public void ABombClearsThePlayersCellsAroundIt()
    {
        Play(R(Drawing.GamePlay.Standard), 0, 0, 1, 1, 3, 3, 0, 3);
        d.bomb[1, 0] = true;
        Tap(0, 0);
        Tap(1, 1);
        Tap(3, 3);
        Tap(1, 0);
        // The bomb at (1, 0) clears the filled cells next to it, (0, 0) and (1, 1), along with its
        // own cell, but leaves (3, 3), which lies farther away; one error is counted in all.
        Assert.Equal(0, In(0, 0) + In(1, 1) + In(1, 0));
        Assert.Equal(1, In(3, 3));
        Assert.Equal(1, g.errors);
    }

    [Fact]
    public void TheLaserClearsTheLineItCrosses()
    {
        var r = R(Drawing.GamePlay.Standard);
        r.laser = Country.Laser.Horizontal;
        r.laserSpeed = 4;
        Play(r, 0, 0, 1, 0, 0, 3);
        int top = d.height - 1;
        d.map[0, top].rstate = 1;
        Tap(0, top);
        Tap(0, 0);
        // Frames run one at a time, at most 40 of them, until the laser reaches the top row; one
        // more frame then lets it act.
        for (int i = 0; i < 40 && d.laserLine != top; ++i) Frames(1);
        Frames(1);
        // The top cell the laser crossed is cleared, while (0, 0) on row 0 keeps its fill.
        Assert.Equal(0, In(0, top));
        Assert.Equal(1, In(0, 0));
    }

    [Fact]
    public void NumberedCellsFillOnlyInOrder()
    {
        var r = R(Drawing.GamePlay.Standard);
        r.numbers = true;
        Play(r, 0, 0, 1, 1, 2, 2);
        // SetupNums places the numbers. cell(n) scans for the first cell numbered n and gives null
        // if there is none.
        d.SetupNums();
        Func<int, int[]> cell = delegate (int n)
        {
            for (int x = 0; x < d.width; ++x)
                for (int y = 0; y < d.height; ++y)
                    if (d.number[x, y] == n) return new[] { x, y };
            return null;
        };
        int[] c1 = cell(1), c2 = cell(2);
        Tap(c2[0], c2[1]);
        // Tapping number 2 before number 1 leaves the cell empty and counts an error.
        Assert.Equal(0, In(c2[0], c2[1]));
        Assert.Equal(1, g.errors);
        Tap(c1[0], c1[1]);
        Tap(c2[0], c2[1]);
        Assert.Equal(1, In(c2[0], c2[1]));
        // Once 1 is filled, 2 fills too, and no new error is counted.
        Assert.Equal(1, g.errors);
    }

    [Fact]
    public void TheArmyLosesASoldierPerErrorAndTheLevelWithTheLast()
    {
        Play(R(Drawing.GamePlay.Ejercito), 0, 0);
        Tap(1, 1);
        Tap(2, 2);
        // Two wrong taps leave one soldier and the game still running.
        Assert.Equal(1, d.soldiers);
        Assert.True(g.inGame);
        Tap(3, 3);
        Assert.False(g.inGame);
        // The third wrong tap ends the level with reason Skull.
        Assert.Equal(Game2.EndReason.Skull, g.endReason);
    }

    [Fact]
    public void MinesCountNeighboursOnEmptyCellsAndWinWhenEveryPatternCellIsMarked()
    {
        Play(R(Drawing.GamePlay.Mines), 0, 0, 1, 0);
        Tap(1, 1);
        // An empty cell tapped at (1, 1) shows 2, the pattern neighbours (0, 0) and (1, 0), and
        // the tap counts as an error.
        Assert.Equal(2, d.mineCount[0][1, 1]);
        Assert.Equal(1, g.errors);
        Tap(0, 0);
        // Marking one of the two pattern cells does not finish the round.
        Assert.Equal(0, g.roundsDone);
        Tap(1, 0);
        Assert.Equal(1, g.roundsDone);
    }

    [Fact]
    public void TwoTapsSwapTwoCells()
    {
        Play(R(Drawing.GamePlay.Swaps), 0, 0);
        // Input (1, 1) is filled beforehand, off the pattern, so a single swap with (0, 0) solves
        // the board.
        d.input[0][1, 1].rstate = 1;
        Tap(1, 1);
        // The first tap only selects the cell; nothing moves yet.
        Assert.Equal(1, In(1, 1));
        Tap(0, 0);
        Assert.Equal(1, In(0, 0));
        Assert.Equal(0, In(1, 1));
        Assert.Equal(1, g.roundsDone);
        // The second tap swaps the two states, which completes the round without errors.
        Assert.Equal(0, g.errors);
    }

    [Fact]
    public void ThePotatoHopsWhenFilledExplodesOverItsBoardAndRubbingRestartsIt()
    {
        var r = R(Drawing.GamePlay.Standard);
        r.patata = true;
        Play(r, 0, 0, 1, 1, 2, 2);
        d.SetupPatata();
        int px = d.patataX, py = d.patataY;
        Tap(px, py);
        // Filling the potato's cell makes it hop elsewhere and resets its timer to the maximum.
        Assert.False(px == d.patataX && py == d.patataY);
        Assert.Equal(d.patataTimeMax, d.patataTime);

        d.patataTime = 0.01f;
        // A frame of 0.05 s uses up the remaining 0.01 s, so the potato explodes and the cover is
        // placed on the board of its input.
        Frames(1);
        var b = g.reflex_quad[d.patataInput];
        Assert.True(d.patataExploded);
        Assert.Same(b, HideDrawing.instance.board);

        // Touches on the mould rub it instead of filling cells.
        Func<int> filled = delegate { int n = 0; foreach (var c in d.input[b.inputIndex]) n += c.rstate; return n; };
        int before = filled();
        foreach (var ci in b.instances.ToArray())
            if (HideDrawing.instance.covering && HideDrawing.instance.dirt[ci.x, ci.y]) Touch(ci.transform.position);
        Assert.Equal(before, filled());
        Assert.False(d.patataExploded);
        Assert.False(HideDrawing.instance.covering);
        // Rubbing fills no cells, ends the explosion, removes the cover and restarts the timer,
        // which must be within 0.5 s of its maximum.
        Assert.True(d.patataTime > d.patataTimeMax - 0.5f);
    }

    [Fact]
    public void ThePotatoHopsToABoardThatStillHasACellToFill()
    {
        var r = R(Drawing.GamePlay.Standard, Sym.Position.Center, Sym.Display.Line);
        r.patata = true;
        Play(r, 0, 0, 1, 1);
        // Filling the potato's cell finishes board 0; whatever the draw, it goes to board 1.
        for (int i = 0; i < 8; ++i)
        {
            foreach (var l in d.input)
                foreach (var c in l) c.rstate = 0;
            // Each pass resets the inputs so that board 0 lacks only (0, 0), the potato's cell.
            d.input[0][1, 1].rstate = 1;
            d.patataInput = 0;
            d.patataX = 0;
            d.patataY = 0;
            Tap(0, 0);
            Assert.Equal(1, d.patataInput);
            // The potato must land on a pattern cell that is still empty on board 1.
            Assert.True(d.map[d.patataX, d.patataY].rstate != 0 && In(d.patataX, d.patataY, 1) == 0);
        }
    }

    [Fact]
    public void TheDuelPointGoesToThePlayerWhoseBoardIsDone()
    {
        Play(null, 0, 0, 1, 1);
        // Four frames of 1 s each run before any tap.
        Frames(4, 1f);
        // The lower board is player 1's.
        Assert.True(g.reflex_quad[1].GetOwnPlayfield().center.y < g.reflex_quad[0].GetOwnPlayfield().center.y);
        Tap(0, 0, 0);
        Tap(0, 0, 1);
        // Board 0 gets only one of its two cells, while board 1 gets both and completes first.
        Tap(1, 1, 1);
        Assert.Equal(1, g.p1_points);
        // Completing board 1 scores for player 1 only.
        Assert.Equal(0, g.p2_points);
    }
}
