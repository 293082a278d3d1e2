using System.Collections.Generic;

/// <summary>
/// Where the pattern and its mirrors stand. Simple: the model at Up, Down, Left or Right and its
/// mirror opposite. Line: the model in the Center, mirrors Up and Down (vertical) or Left and Right.
/// Quad corners: Up upper left, Right upper right, Left lower left, DownRight lower right.
/// </summary>
public class Sym
{
    public enum Position { Up, Down, Left, Right, Center, DownRight }

    public enum Display { Simple, Line, Quad }

    // This board's place.
    public Position position;
    // The pattern's (model's) place.
    public Position pposition;
    public Display display;
    // Boards stack vertically.
    public bool vertical;

    public int symmetry { get { return (int)display + 1; } }

    public Sym(Position _position, Display _display, bool _vertical)
    {
        position = _position;
        pposition = _position;
        display = _display;
        // A Simple display stacks its two boards when the pattern is Up or Down; a Quad has two rows.
        vertical = _display == Display.Simple ? _position == Position.Up || _position == Position.Down : _display == Display.Quad || _vertical;
    }

    /// <summary>
    /// One Sym per board of the display, in board order; the one whose position is pposition is
    /// the model.
    /// </summary>
    public Sym[] GetAll()
    {
        var list = new List<Sym>();

        switch (display)
        {
            case Display.Simple:
                list.Add(Board(pposition));
                list.Add(Board(Opposite(pposition)));
                break;
            case Display.Line:
                if (vertical) { list.Add(Board(Position.Up)); list.Add(Board(Position.Center)); list.Add(Board(Position.Down)); }
                else { list.Add(Board(Position.Left)); list.Add(Board(Position.Center)); list.Add(Board(Position.Right)); }
                break;
            case Display.Quad:
                list.Add(Board(Position.Up));
                list.Add(Board(Position.Right));
                list.Add(Board(Position.Left));
                list.Add(Board(Position.DownRight));
                break;
        }

        return list.ToArray();
    }

    Sym Board(Position _position)
    {
        return new Sym(_position, display, vertical) { pposition = pposition };
    }

    public static Position Opposite(Position _position)
    {
        switch (_position)
        {
            case Position.Up: return Position.Down;
            case Position.Down: return Position.Up;
            case Position.Left: return Position.Right;
            case Position.Right: return Position.Left;
        }
        return _position;
    }

    /// <summary>
    /// Number of mirror boards of a display.
    /// </summary>
    public static int BoardsInDisplay(Display _display)
    {
        switch (_display)
        {
            case Display.Line: return 2;
            case Display.Quad: return 3;
        }
        return 1;
    }

    /// <summary>
    /// Column and row of a board in its display's grid (column 0 the leftmost, row 0 the lowest).
    /// </summary>
    public void Cell(Position _position, out int _col, out int _row)
    {
        _col = 0; _row = 0;

        if (display == Display.Quad)
        {
            _col = (_position == Position.Right || _position == Position.DownRight) ? 1 : 0;
            _row = (_position == Position.Up || _position == Position.Right) ? 1 : 0;
            return;
        }

        int i = _position == Position.Up || _position == Position.Right ? 2 : _position == Position.Center ? 1 : 0;
        if (display == Display.Simple && i == 2) i = 1;

        if (vertical) _row = i; else _col = i;
    }

    /// <summary>
    /// Whether this board shows the model flipped along x and along y.
    /// </summary>
    public void Flip(out bool _x, out bool _y)
    {
        int c, r, pc, pr;
        Cell(position, out c, out r);
        Cell(pposition, out pc, out pr);
        _x = (c - pc) % 2 != 0;
        _y = (r - pr) % 2 != 0;
    }
}
