using System.Collections.Generic;

/// <summary>
/// A campaign level's lines on the map: to the next level (showConnection) and to other levels of
/// its zone (fakeConnected, numbered from 1 within the zone). Read from the level data file.
/// </summary>
public class ArchlevelLevel
{
    public bool showConnection;
    public int[] fakeConnected;

    public static void Initialize()
    {
        Level.levelShapes = new List<ArchlevelLevel>();
        foreach (string line in Level.DataLines())
        {
            ArchlevelLevel shape = new ArchlevelLevel();
            foreach (string token in Level.Tokens(line.Split('|')[0]))
            {
                if (token == "link")
                {
                    shape.showConnection = true;
                }
                else if (token.StartsWith("fake="))
                {
                    shape.fakeConnected = Level.Ints(token.Substring(5));
                }
            }
            Level.levelShapes.Add(shape);
        }
    }
}
