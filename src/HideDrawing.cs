using UnityEngine;

/// <summary>
/// The mould that covers a board when the potato explodes; the player rubs it off cell by cell.
/// The scene's object may carry a SpriteRenderer, shown over the covered board.
/// </summary>
public class HideDrawing : MonoBehaviour
{
    public static HideDrawing instance;

    // A touch rubs the cells within this many cells of it.
    public const float rubRadius = 1.5f;

    public DrawingInstance board;
    public Drawing drawing;
    // Covered cells of the board, in the map's coordinates.
    public bool[,] dirt;

    void Awake()
    {
        instance = this;
    }

    public bool covering { get { return board != null; } }

    public void Cover(DrawingInstance _board)
    {
        board = _board;
        drawing = _board.original;
        dirt = new bool[drawing.width, drawing.height];
        for (int x = 0; x < drawing.width; ++x)
            for (int y = 0; y < drawing.height; ++y)
                dirt[x, y] = true;
        Refresh();
    }

    public void Uncover()
    {
        board = null;
        drawing = null;
        Refresh();
    }

    void Refresh()
    {
        var sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.enabled = covering;
        if (!covering) return;

        Rect r = board.GetOwnPlayfield();
        transform.position = new Vector3(r.center.x, r.center.y, -1);
        transform.localScale = new Vector3(r.width, r.height, 1);
    }

    // Calls _each for the board's cells within _radius cells of a world point.
    void CellAt(Vector3 _world, float _radius, System.Action<int, int> _each)
    {
        float size = board.GetPropSize();
        foreach (var ci in board.instances)
        {
            Vector3 d = ci.transform.position - _world;
            d.z = 0;
            if (d.magnitude <= _radius * size)
                _each(ci.x, ci.y);
        }
    }

    static Vector3 World(Vector3 _screen)
    {
        Vector3 w = Camera.main.ScreenToWorldPoint(_screen);
        w.z = 0;
        return w;
    }

    /// <summary>
    /// True where the screen point is not covered.
    /// </summary>
    public bool Check(Vector3 _screenPos)
    {
        if (!covering) return true;

        bool clean = true;
        CellAt(World(_screenPos), 0.71f, delegate (int x, int y) { if (dirt[x, y]) clean = false; });
        return clean;
    }

    /// <summary>
    /// Rubs the mould under a touch; once the board is clean the potato starts again.
    /// </summary>
    public void Touch(Vector3 _screenPos, Vector2 _delta)
    {
        if (!covering) return;

        CellAt(World(_screenPos), rubRadius, delegate (int x, int y) { dirt[x, y] = false; });

        foreach (var d in dirt)
            if (d) return;

        var dr = drawing;
        Uncover();
        dr.PatataRestart();
    }

    void Update()
    {
        // The cover goes with its round.
        if (covering && (Game2.instance.currentDrawing != drawing || !drawing.patataExploded)) Uncover();
    }
}
