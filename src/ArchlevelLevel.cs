using System.Collections.Generic;

/// <summary>
/// A campaign level's lines on the map: to the next level (showConnection) and to other levels of
/// its zone (fakeConnected, numbered from 1 within the zone). Read with the level's options
/// (Level.Initialize).
/// </summary>
public class ArchlevelLevel
{
    public bool showConnection;
    public int[] fakeConnected;

    public static void Initialize()
    {
        Level.levelShapes = new List<ArchlevelLevel>();
        foreach (Level l in Level.levels)
        {
            Level.levelShapes.Add(l.shape);
        }
    }
}
