/// <summary>
/// One cell of a drawing's map or input.
/// </summary>
public class Cubi
{
    // Colour 1..colors, 0 empty.
    public int rstate;
    // The cell's place in the map.
    public int x, y;
}
