/// <summary>
/// One round of a level: board size, display and the rules on it.
/// </summary>
public class Round
{
    public Drawing.GamePlay gameplay;
    public int width;
    public int height;
    public int colors = 1;
    public float density;
    public int skulls;
    public Country.Laser laser = Country.Laser.None;
    public float laserSpeed;
    public int bombNum;
    public bool numbers;
    public bool patata;
    public bool quake;
    public bool startRotate;
    public bool allMines;
    public Sym pattern;

    int a, b;

    public Round(Drawing.GamePlay _gameplay, int _a, int _b, float _density, Sym _pattern)
    {
        gameplay = _gameplay;
        a = _a;
        b = _b;
        density = _density;
        pattern = _pattern;
        Fit();
    }

    // Boards stacked in a column are wide, boards side by side or in a square are tall, so
    // every display fits a portrait screen.
    void Fit()
    {
        int big = a > b ? a : b;
        int small = a > b ? b : a;
        bool column = pattern.display != Sym.Display.Quad && pattern.vertical;
        width = column ? big : small;
        height = column ? small : big;
    }

    /// <summary>
    /// A copy for one play; a Simple display gets its pattern side at random.
    /// </summary>
    public Round GetRound()
    {
        var r = (Round)MemberwiseClone();

        if (pattern.display == Sym.Display.Simple)
        {
            var p = (Sym.Position)Game2.instance.rd.Next(4);
            r.pattern = new Sym(p, Sym.Display.Simple, false);
            r.Fit();
        }

        return r;
    }
}
