using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board on screen: the cubis of a drawing laid out in its place of the display, mirrored by
/// how its position stands to the pattern's.
/// </summary>
public class DrawingInstance : MonoBehaviour
{
    // Share of the camera's height kept for the header and the footer.
    public const float headerShare = 0.14f;
    public const float footerShare = 0.1f;
    public const float rotateSpeed = 360f;

    public static Vector3 shakeOffset = Vector3.zero;

    // Cubis at x * height + y, x and y in the map's coordinates.
    public List<CubiInstance> instances = new List<CubiInstance>();
    public Drawing original;
    public Sym sym;
    // Takes taps.
    public bool reflex;
    // The model, which drives the drawing's timers.
    public bool mainDraw;
    public int inputIndex;
    public bool loser;
    public bool reveal;
    public int realwidth;
    // Degrees the model still has to turn (StartRotate).
    public float rotation;
    // Measured when the cubis are laid out: the cell size, this board's part of the playfield and
    // whether the cells mirror across x and y.
    public float cellSize;
    Rect own;
    bool flipX, flipY;

    /// <summary>
    /// The camera's view less the header and the footer, in world units.
    /// </summary>
    public static Rect GetPlayfield()
    {
        Vector3 a = Camera.main.ViewportToWorldPoint(new Vector3(0, footerShare, 0));
        Vector3 b = Camera.main.ViewportToWorldPoint(new Vector3(1, 1 - headerShare, 0));
        return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
    }

    Drawing Source()
    {
        return original != null ? original : Game2.instance.currentDrawing;
    }

    Sym Layout()
    {
        if (sym != null) return sym;
        return Game2.instance.currentRound != null ? Game2.instance.currentRound.pattern : null;
    }

    void Grid(Sym _s, out int _cols, out int _rows)
    {
        int n = _s.display == Sym.Display.Simple ? 2 : 3;
        _cols = _s.display == Sym.Display.Quad ? 2 : _s.vertical ? 1 : n;
        _rows = _s.display == Sym.Display.Quad ? 2 : _s.vertical ? n : 1;
    }

    /// <summary>
    /// Cell size that fits every board of the display in the playfield.
    /// </summary>
    public float GetPropSize()
    {
        var d = Source();
        var s = Layout();
        if (d == null || s == null) return 1f;
        return PropSize(d, s, GetPlayfield());
    }

    float PropSize(Drawing _d, Sym _s, Rect _pf)
    {
        int cols, rows;
        Grid(_s, out cols, out rows);
        return Mathf.Min(_pf.width / (cols * _d.width), _pf.height / (rows * _d.height));
    }

    /// <summary>
    /// This board's part of the playfield.
    /// </summary>
    public Rect GetOwnPlayfield()
    {
        var d = Source();
        var s = Layout();
        Rect pf = GetPlayfield();
        if (d == null || s == null) return pf;

        int cols, rows, col, row;
        Grid(s, out cols, out rows);
        s.Cell(s.position, out col, out row);

        // Left-handed: side by side, the board that takes taps goes to the left.
        if (Options.lefty != null && Options.lefty.content && s.display == Sym.Display.Simple && !s.vertical)
            col = s.position == s.pposition ? 1 : 0;

        float size = PropSize(d, s, pf);
        float w = d.width * size, h = d.height * size;
        Vector2 c = pf.center + new Vector2((col - (cols - 1) / 2f) * w, (row - (rows - 1) / 2f) * h);
        return new Rect(c.x - w / 2, c.y - h / 2, w, h);
    }

    /// <summary>
    /// Lays out one cubi per cell of _drawing for the board at _sym.position.
    /// </summary>
    public void Set(Drawing _drawing, Sym _sym)
    {
        Clean();
        original = _drawing;
        sym = _sym;
        realwidth = _drawing.width;
        loser = false;
        reveal = false;
        rotation = 0;

        Measure();
        for (int x = 0; x < _drawing.width; ++x)
            for (int y = 0; y < _drawing.height; ++y)
                AddCubi(_drawing.map[x, y]);
    }

    void Measure()
    {
        cellSize = GetPropSize();
        own = GetOwnPlayfield();
        sym.Flip(out flipX, out flipY);
    }

    public CubiInstance InstantiateCubi(Cubi _cubi)
    {
        Measure();
        return AddCubi(_cubi);
    }

    CubiInstance AddCubi(Cubi _cubi)
    {
        var ci = Overseer.GetCubi();
        ci.transform.SetParent(transform);
        ci.Setup(this, _cubi.x, _cubi.y);
        instances.Add(ci);
        return ci;
    }

    /// <summary>
    /// World place of a map cell on this board, before shaking and turning, as measured when the
    /// cubis were laid out.
    /// </summary>
    public Vector3 CellPosition(int _x, int _y)
    {
        int dx = flipX ? original.width - 1 - _x : _x;
        int dy = flipY ? original.height - 1 - _y : _y;
        return new Vector3(own.xMin + (dx + 0.5f) * cellSize, own.yMin + (dy + 0.5f) * cellSize, 0);
    }

    /// <summary>
    /// Where a cubi is drawn this frame: its cell, turned with the board, moved by the quake.
    /// </summary>
    public Vector3 Place(Vector3 _cell)
    {
        if (rotation != 0)
        {
            // Read live: the camera's view may change after the cubis were laid out.
            Vector3 c = GetOwnPlayfield().center;
            _cell = c + Quaternion.Euler(0, 0, rotation) * (_cell - c);
        }
        return _cell + shakeOffset;
    }

    public void Clean()
    {
        foreach (var ci in instances)
        {
            ci.owner = null;
            Overseer.ReturnCubi(ci);
        }
        instances.Clear();
    }

    public void RefreshCubiInstances()
    {
        foreach (var ci in instances) ci.LeUpdate();
    }

    public void StartRotate()
    {
        rotation = 180f;
    }

    /// <summary>
    /// A tap on one of this board's cubis.
    /// </summary>
    public void Tap(CubiInstance _ci)
    {
        if (reflex && original != null) original.Tap(inputIndex, _ci.x, _ci.y);
    }

    void Update()
    {
        if (original == null) return;

        // A board not used by the current round lets its cubis go.
        if (original != Game2.instance.currentDrawing)
        {
            if (instances.Count > 0) Clean();
            return;
        }

        // The model drives the timers; in Mines, which has no model, the first board does.
        bool driver = mainDraw || (Game2.instance.model_quad.original != original && this == Game2.instance.reflex_quad[0]);
        if (driver) original.Step(Time.deltaTime);

        if (rotation > 0 && !Game2.instance.pause) rotation = Mathf.Max(0, rotation - rotateSpeed * Time.deltaTime);
    }
}
