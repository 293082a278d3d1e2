using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the screen shows, as text: the open screens with their visible texts, the level map, the
/// boards as grids and the buttons that can be pressed. Also finds a button by its name.
/// </summary>
public static class ScenePrinter
{
    // Cell colours 1..5, and marks beside them.
    const string colourChars = "#o+x%";

    public static void Print(TextWriter _w)
    {
        foreach (KeyValuePair<string, GameObject> s in PlayerScene.screens)
        {
            if (!s.Value.activeInHierarchy)
            {
                continue;
            }
            List<string> texts = new List<string>();
            CollectTexts(s.Value.transform, s.Value, texts);
            _w.WriteLine(("[" + s.Key + "] " + string.Join(" | ", texts)).TrimEnd());
            if (s.Key == "map")
            {
                PrintLevels(_w);
            }
            if (s.Key == "ingame")
            {
                PrintGame(_w);
            }
        }
        List<string> pressable = new List<string>();
        CollectButtons(PlayerScene.ui.transform, pressable);
        _w.WriteLine("buttons: " + string.Join(" ", pressable));
    }

    static void CollectTexts(Transform _t, GameObject _screen, List<string> _texts)
    {
        if (!_t.gameObject.activeInHierarchy || (_t.gameObject != _screen && IsScreen(_t.gameObject)))
        {
            return;
        }
        Text text = _t.GetComponent<Text>();
        if (text != null && text.text.Length > 0 && OnScreen(_t))
        {
            _texts.Add(text.text.Replace("\n", " / "));
        }
        foreach (Transform c in _t)
        {
            CollectTexts(c, _screen, _texts);
        }
    }

    /// <summary>
    /// Within the camera's view: slid-out panels, hidden bars and the map's other zones are not.
    /// </summary>
    static bool OnScreen(Transform _t)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(_t.position);
        return v.x > -0.05f && v.x < 1.05f && v.y > -0.03f && v.y < 1.03f;
    }

    static bool IsScreen(GameObject _go)
    {
        foreach (KeyValuePair<string, GameObject> s in PlayerScene.screens)
        {
            if (s.Value == _go)
            {
                return true;
            }
        }
        return false;
    }

    static void CollectButtons(Transform _t, List<string> _names)
    {
        if (!_t.gameObject.activeInHierarchy)
        {
            return;
        }
        Button b = _t.GetComponent<Button>();
        string name = b != null ? Name(b) : null;
        if (name != null && Pressable(b))
        {
            GameObject check;
            if (PlayerScene.checks.TryGetValue(b, out check))
            {
                name += check.activeSelf ? "(on)" : "(off)";
            }
            _names.Add(name);
        }
        foreach (Transform c in _t)
        {
            CollectButtons(c, _names);
        }
    }

    static string Name(Button _b)
    {
        string name;
        if (PlayerScene.names.TryGetValue(_b, out name))
        {
            return name;
        }
        // Rule icons of the pre-level screen are cloned from the first one.
        ifcIconGameplay icon = _b.GetComponent<ifcIconGameplay>();
        if (icon != null)
        {
            return "prelevel.icon" + (PlayerScene.ui.popupPreLevel2.icons.IndexOf(icon) + 1);
        }
        return null;
    }

    /// <summary>
    /// On screen, enabled, and not under the popup veil unless it is part of a popup.
    /// </summary>
    static bool Pressable(Button _b)
    {
        if (!_b.gameObject.activeInHierarchy || !_b.interactable || !OnScreen(_b.transform))
        {
            return false;
        }
        System.Func<bool> shown;
        if (PlayerScene.shownWhen.TryGetValue(_b, out shown) && !shown())
        {
            return false;
        }
        GameObject veil = PlayerScene.ui.popupVeil.gameObject;
        return !veil.activeSelf || _b.gameObject == veil || PlayerScene.overVeil.Contains(_b) || _b.GetComponentInParent<PopUp>() != null;
    }

    public static Button FindButton(string _name)
    {
        List<Button> all = new List<Button>();
        List<Button> list;
        if (PlayerScene.buttons.TryGetValue(_name, out list))
        {
            all.AddRange(list);
        }
        foreach (ifcIconGameplay icon in PlayerScene.ui.popupPreLevel2.icons)
        {
            all.Add(icon.GetComponent<Button>());
        }
        foreach (Button b in all)
        {
            if (Name(b) == _name && Pressable(b))
            {
                return b;
            }
        }
        return null;
    }

    /// <summary>
    /// The map takes a touch while it is shown and no popup veil covers it.
    /// </summary>
    public static bool MapTakesTouch()
    {
        return PlayerScene.ui.zonesT.gameObject.activeInHierarchy && !PlayerScene.ui.popupVeil.gameObject.activeSelf;
    }

    static ifcLevel[] ShownLevels()
    {
        if (!MapTakesTouch() || IfcZone.zoneInstances == null)
        {
            return new ifcLevel[0];
        }
        IfcZone zone = IfcZone.zoneInstances[PlayerScene.ui.currentZone];
        return zone != null && zone.loaded ? zone.buttons : new ifcLevel[0];
    }

    /// <summary>
    /// "levelN" taps level N's button where it is on the map. True when the name is a level's.
    /// </summary>
    public static bool ClickLevel(string _name)
    {
        int number;
        if (!_name.StartsWith("level") || !int.TryParse(_name.Substring(5), out number))
        {
            return false;
        }
        foreach (ifcLevel b in ShownLevels())
        {
            if (b.level + 1 == number && b.interactable)
            {
                Program.Swipe(b.transform.position, b.transform.position, 0);
                return true;
            }
        }
        System.Console.WriteLine("no button " + _name + " on screen");
        return true;
    }

    /// <summary>
    /// The shown zone's level buttons: number, then * per star, > for the next level, # locked.
    /// </summary>
    static void PrintLevels(TextWriter _w)
    {
        ifcLevel[] levels = ShownLevels();
        if (levels.Length == 0)
        {
            return;
        }
        StringBuilder sb = new StringBuilder("levels (zone " + (PlayerScene.ui.currentZone + 1) + "/5):");
        foreach (ifcLevel b in levels)
        {
            sb.Append(" ").Append(b.level + 1);
            if (!b.interactable)
            {
                sb.Append("#");
            }
            else if (b.outlineWave.gameObject.activeSelf)
            {
                sb.Append(">");
            }
            else
            {
                sb.Append('*', System.Array.IndexOf(b.overSpriteModels, b.overSprite.sprite));
            }
        }
        _w.WriteLine(sb.ToString());
    }

    static void PrintGame(TextWriter _w)
    {
        Game2 g = Game2.instance;
        Drawing d = g.currentDrawing;
        // The bar shows the time left, unless it holds the level's clock.
        if (ifcIngame.ShowBar() && g.currentLevel.starValue != Level.StarValue.TotalTime)
        {
            _w.WriteLine("timer: " + Mathf.RoundToInt(100 * Mathf.Clamp01(g.time / g.maxTime)) + "%");
        }
        if (d == null)
        {
            return;
        }
        if (d.army)
        {
            _w.WriteLine("soldiers: " + d.soldiers);
        }
        PrintBoard(_w, "model", g.model_quad, d);
        for (int i = 0; i < g.reflex_quad.Length; i++)
        {
            PrintBoard(_w, "board" + i, g.reflex_quad[i], d);
        }
    }

    /// <summary>
    /// A board as shown, row by row from the top; each cell is its colour (. empty, # o + x %
    /// colours, ? hidden) and a mark (X skull, B bomb, P potato, * hint, a number, - laser,
    /// &gt; selected, ! wrong, ~ covered). The header gives the taps' world points: the first
    /// column's x and the step, the top row's y and the step.
    /// </summary>
    static void PrintBoard(TextWriter _w, string _name, DrawingInstance _b, Drawing _d)
    {
        // A mirror that takes no taps shows nothing of its own.
        if (_b.original != _d || _b.instances.Count == 0 || (!_b.reflex && !_b.mainDraw))
        {
            return;
        }
        List<float> xs = new List<float>();
        List<float> ys = new List<float>();
        foreach (CubiInstance c in _b.instances)
        {
            AddDistinct(xs, c.cellPosition.x);
            AddDistinct(ys, c.cellPosition.y);
        }
        xs.Sort();
        ys.Sort();
        ys.Reverse();
        string[,] cells = new string[xs.Count, ys.Count];
        foreach (CubiInstance c in _b.instances)
        {
            cells[Index(xs, c.cellPosition.x), Index(ys, c.cellPosition.y)] = Cell(c, _b, _d);
        }
        float stepX = xs.Count > 1 ? xs[1] - xs[0] : 0;
        float stepY = ys.Count > 1 ? ys[1] - ys[0] : 0;
        _w.WriteLine(_name + (_b.reflex ? " (taps, input " + _b.inputIndex + ")" : "") + ": " + xs.Count + "x" + ys.Count
            + (_b == Game2.instance.model_quad ? " colours " + _d.colors : "") + ", x " + F(xs[0]) + " step " + F(stepX) + ", y " + F(ys[0]) + " step " + F(stepY));
        for (int row = 0; row < ys.Count; row++)
        {
            StringBuilder sb = new StringBuilder("  ");
            for (int col = 0; col < xs.Count; col++)
            {
                sb.Append(cells[col, row] ?? "  ").Append(' ');
            }
            _w.WriteLine(sb.ToString().TrimEnd());
        }
    }

    static string Cell(CubiInstance _c, DrawingInstance _b, Drawing _d)
    {
        int state = _c.State();
        char colour = state == 0 ? '.' : colourChars[Mathf.Clamp(state - 1, 0, colourChars.Length - 1)];
        // A model cell not revealed yet, or hidden after a Simon round's showing, is blank.
        if (_c.Hidden())
        {
            colour = '?';
        }
        char mark = ' ';
        HideDrawing hide = HideDrawing.instance;
        if (hide != null && hide.covering && hide.board == _b && hide.dirt[_c.x, _c.y])
        {
            mark = '~';
        }
        else if (Shown(_c, "skull"))
        {
            mark = 'X';
        }
        else if (Shown(_c, "bomb"))
        {
            mark = 'B';
        }
        else if (_b.reflex && _d.patata && !_d.patataExploded && _d.patataTime > 0 && _d.patataInput == _b.inputIndex && _d.patataX == _c.x && _d.patataY == _c.y)
        {
            mark = 'P';
        }
        else if (Shown(_c, "hint") || Shown(_c, "hand"))
        {
            mark = '*';
        }
        else if (Shown(_c, "number"))
        {
            string n = _c.transform.Find("number").GetComponent<SpriteRenderer>().sprite.name;
            int k = int.Parse(n.Substring(n.LastIndexOf('_') + 1));
            mark = k < 10 ? (char)('0' + k) : (char)('a' + k - 10);
        }
        else if (Shown(_c, "laser"))
        {
            mark = '-';
        }
        else if (Shown(_c, "select"))
        {
            mark = '>';
        }
        else if (_b.reflex && _c.GetComponent<SpriteRenderer>().color == ifcIngame.instance.GetCorrection())
        {
            mark = '!';
        }
        else if (Shown(_c, "color"))
        {
            mark = '=';
        }
        return colour.ToString() + mark;
    }

    static bool Shown(CubiInstance _c, string _mark)
    {
        Transform t = _c.transform.Find(_mark);
        return t != null && t.GetComponent<SpriteRenderer>().enabled;
    }

    static void AddDistinct(List<float> _list, float _v)
    {
        if (Index(_list, _v) < 0)
        {
            _list.Add(_v);
        }
    }

    static int Index(List<float> _list, float _v)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (Mathf.Abs(_list[i] - _v) < 0.01f)
            {
                return i;
            }
        }
        return -1;
    }

    static string F(float _v)
    {
        return _v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }
}
