using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of one cell on a board, pooled by Overseer.
/// Prefab (Overseer.cubiPrefab): one object with a SpriteRenderer (the cell; its sprite and
/// sharedMaterial as the scene gives them) and this component. The mark children (skull, bomb,
/// number, hint, hand, color, laser, select), each with a SpriteRenderer, are found by name or
/// created here.
/// </summary>
public class CubiInstance : MonoBehaviour
{
    public bool active;
    public DrawingInstance owner;
    // The cell in the map's coordinates.
    public int x, y;
    public Vector3 cellPosition;

    // Set by Prepare: the cell shows holdState until it is laid out again.
    bool hold;
    int holdState;

    SpriteRenderer sr;
    Dictionary<string, SpriteRenderer> marks;
    // The values whose sprites the number and colour marks hold; they stay with the marks when the
    // cubi goes back to the pool.
    int shownNumber = int.MinValue, shownColor = int.MinValue;

    public void Setup(DrawingInstance _owner, int _x, int _y)
    {
        owner = _owner;
        x = _x;
        y = _y;
        hold = false;
        cellPosition = _owner.CellPosition(_x, _y);
        transform.localScale = Vector3.one * _owner.cellSize;

        // Duel boards draw with the battle material, which the area veils clip.
        if (sr == null) sr = GetComponent<SpriteRenderer>();
        bool duel = _owner.original.multiplayer || _owner.original.multiplayerTuto;
        sr.sharedMaterial = duel ? Overseer.instance.battleShader : Overseer.instance.normalShader;
        LeUpdate();
    }

    SpriteRenderer Mark(string _name)
    {
        if (marks == null) marks = new Dictionary<string, SpriteRenderer>();

        SpriteRenderer r;
        if (marks.TryGetValue(_name, out r)) return r;

        Transform t = transform.Find(_name);
        if (t == null)
        {
            var go = new GameObject(_name);
            go.AddComponent<SpriteRenderer>();
            go.transform.SetParent(transform, false);
            t = go.transform;
        }
        r = t.GetComponent<SpriteRenderer>();
        r.sortingOrder = 1;
        marks[_name] = r;
        return r;
    }

    void Show(string _name, bool _on)
    {
        var r = Mark(_name);
        if (r.enabled != _on) r.enabled = _on;
    }

    // A mark whose sprite is _name + _n; loads it only when shown and _n is not the one it holds.
    void Show(string _mark, bool _on, string _name, int _n, ref int _shown)
    {
        var r = Mark(_mark);
        if (r.enabled != _on) r.enabled = _on;
        if (_on && (_n != _shown || r.sprite == null))
        {
            r.sprite = Resources.Load<Sprite>(_name + _n);
            _shown = _n;
        }
    }

    /// <summary>
    /// The state this cubi shows: the map on the model, the player's input on a board that takes
    /// taps, nothing on a mirror that takes none.
    /// </summary>
    public int State()
    {
        var d = owner.original;
        if (hold) return holdState;
        if (IsModel()) return d.map[x, y].rstate;
        if (owner.reflex) return d.input[owner.inputIndex][x, y].rstate;
        return 0;
    }

    public bool IsModel()
    {
        return !owner.reflex && owner.sym.position == owner.sym.pposition;
    }

    /// <summary>
    /// True where the model cell is not shown: not revealed yet, or hidden after a Simon round's
    /// showing. False on the other boards.
    /// </summary>
    public bool Hidden()
    {
        if (!IsModel()) return false;
        var d = owner.original;
        var g = Game2.instance;
        bool simonHidden = g.currentRound != null && g.currentRound.gameplay == Drawing.GamePlay.Simon && d.shownTime >= Drawing.simonShowTime && !Game2.blockInteraction;
        return x * d.height + y >= d.revealed || simonHidden;
    }

    public void LeUpdate()
    {
        if (owner == null || owner.original == null) return;
        if (sr == null) sr = GetComponent<SpriteRenderer>();

        var d = owner.original;
        var g = Game2.instance;
        var hud = ifcIngame.instance;
        int index = x * d.height + y;
        int state = State();
        bool model = IsModel();
        bool duel = d.multiplayer || d.multiplayerTuto;

        bool visible = !Hidden();

        Color c;
        if (model) c = state > 0 ? Shade(hud.GetDraw(), state, d.colors) : hud.GetBaseDraw();
        else if (duel && owner.reflex) c = state > 0 ? hud.GetMulti(1 + owner.inputIndex) : hud.GetBaseReflex();
        else c = state > 0 ? Shade(hud.GetReflex(), state, d.colors) : hud.GetBaseReflex();

        bool showErrors = owner.reveal || (!g.inGame && !g.win && !g.aborted);
        if (owner.reflex && showErrors && !hold && state != d.map[x, y].rstate) c = hud.GetCorrection();

        if (owner.loser) c = new Color(c.r * 0.5f, c.g * 0.5f, c.b * 0.5f, c.a);
        if (!visible) c = hud.GetBaseDraw();
        sr.color = c;

        transform.position = owner.Place(cellPosition);
        transform.localRotation = Quaternion.Euler(0, 0, owner.rotation);

        bool tap = owner.reflex && !hold;
        bool tip = tap && owner.inputIndex < d.tips.Length && d.tips[owner.inputIndex] == index;
        bool tutorial = tip && g.currentLevel != null && Game2.IsOnTutorial();
        bool hints = Options.hints != null && Options.hints.content;
        bool beam = tap && d.laserLine >= 0 && (d.laser == Country.Laser.Horizontal ? y == d.laserLine : x == d.laserLine);
        int count = tap && d.mines ? d.mineCount[owner.inputIndex][x, y] : -1;

        Show("skull", tap && d.skull[x, y]);
        Show("bomb", tap && d.bomb[x, y]);
        if (model && visible && d.number[x, y] > 0) Show("number", true, "number_", d.number[x, y], ref shownNumber);
        else Show("number", count >= 0, "number_", count, ref shownNumber);
        Show("hint", tip && hints && !tutorial);
        Show("hand", tutorial);
        Show("color", Options.colorHelp != null && Options.colorHelp.content && visible && state > 0, "color_", state, ref shownColor);
        Show("laser", beam);
        Show("select", tap && d.swaps && d.swapSel[owner.inputIndex] == index);
    }

    // Colour k of n: the first is the base colour, the next ones lighter.
    static Color Shade(Color _c, int _k, int _n)
    {
        if (_n <= 1) return _c;
        return Color.Lerp(_c, Color.white, 0.6f * (_k - 1) / _n);
    }

    /// <summary>
    /// A tap on this cubi.
    /// </summary>
    public void MDown()
    {
        if (owner != null) owner.Tap(this);
    }

    /// <summary>
    /// Sets the cell back to _state (the player's cell too on a board that takes taps).
    /// </summary>
    public void Prepare(int _state)
    {
        if (owner == null || owner.original == null) return;
        if (owner.reflex) owner.original.input[owner.inputIndex][x, y].rstate = _state;
        hold = true;
        holdState = _state;
    }
}
