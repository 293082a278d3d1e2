/*
 * Maps a flat, zero-based list of campaign levels onto consecutive zones and reports zone progress
 * from the current profile. ZoneCount gives each zone's size, and ZoneIndex sums the sizes of
 * earlier zones, so every other query works from those two. Progress checks compare
 * Profile.currentProfile.level.content, used as a level index, and per-level star records against
 * those ranges. Zone.Initialize fills the star-unlock table with defaults and registers LoadStars
 * with ServerConfigs so that table can be overwritten later.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelSystem
{
    public static int level;
    public static List<Zone> zones = null;

    public static int levelCount
    {
        get
        {
            return Level.levels.Count;
        }
    }

    public static void Initialize()
    {
        Zone.Initialize();
        Level.Initialize();
        ArchlevelLevel.Initialize();
    }
}

public class Zone
{
    public List<Level> levels;
    public int zoneIndex;
    public int levelIndex;
    public int levelCount;
    public const int maxZones = 5;
    public const int maxLe = 76;

    /// <summary>
    /// Copies the zone's slice of Level.levels, so Level.levels must already hold at least
    /// levelIndex + levelCount entries; for zone 1 that is indices 10 to 27.
    /// </summary>
    public Zone(int _zone)
    {
        levels = new List<Level>();
        zoneIndex = _zone;
        levelIndex = ZoneIndex(_zone);
        levelCount = ZoneCount(_zone);
        for (int i = levelIndex; i < levelIndex + levelCount; i++)
        {
            levels.Add(Level.levels[i]);
        }
    }

    /// <summary>
    /// Sums the sizes of all earlier zones, e.g. ZoneIndex(2) = 10 + 18 = 28; zone 0 or any
    /// negative zone gives 0.
    /// </summary>
    public static int ZoneIndex(int _zone)
    {
        int r = 0;
        if(_zone > 0)
        {
            for (int i = 0; i < _zone; i++)
            {
                r += ZoneCount(i);
            }
        }
        return r;
    }

    static public bool ZoneFinished(int _zone)
    {
        // True once content reaches the zone's last level index; for zone 0 that is 0 + 10 - 1 =
        // 9.
        return Profile.currentProfile.level.content >= ZoneIndex(_zone) + ZoneCount(_zone) - 1;
    }

    static public bool ZoneUnlocked(int _zone)
    {
        return true;
    }

    static public float ZoneCompletion(int _zone)
    {
        // Gives the fraction of the zone's levels reached; with content 18, zone 1 gives (18 + 1 -
        // 10) / 18 = 0.5, and values before or past the zone clamp to 0 or 1.
        return Mathf.Clamp01((Profile.currentProfile.level.content + 1 - Zone.ZoneIndex(_zone)) / (float)Zone.ZoneCount(_zone));
    }

    static public float ZoneGoldCompletion(int _zone)
    {
        int golds = 0;
        int firstLevel = Zone.ZoneIndex(_zone);
        for (int i = 0; i < Zone.ZoneCount(_zone); i++)
        {
            if(Profile.currentProfile.records[firstLevel + i].stars >= 3)
            {
                golds++;
            }
        }

        return Mathf.Clamp01(golds / (float)Zone.ZoneCount(_zone));
    }

    /// <summary>
    /// Allocated by Initialize; StarUnlocks and LoadStars index it, so they need Initialize to have
    /// run first.
    /// </summary>
    static int[] starUnlocks;

    public static int StarUnlocks(int _zone)
    {
        return starUnlocks[_zone];
    }

    static readonly int[] defaults = new int[] { 0, 2, 15, 25, 30, 50 };

    static public void Initialize()
    {
        ServerConfigs.RegisterCallback(LoadStars);
        starUnlocks = new int[defaults.Length];
        for (int i = 0; i < defaults.Length; i++)
        {
            starUnlocks[i] = defaults[i];
        }
    }

    static public void LoadStars()
    {
        for (int i = 0; i < defaults.Length; i++)
        {
            // The server key is "stars" plus the index, and the matching default is passed as the
            // fallback value.
            starUnlocks[i] = ServerConfigs.GetInt("stars" + i.ToString(), defaults[i]);
        }
    }

    static public bool ZoneDone(int _zone)
    {
        // True once content reaches the level just before the zone starts; for zone 1 that is 10 -
        // 1 = 9, and for zone 0 it is -1.
        return Profile.currentProfile.level.content >= ZoneIndex(_zone) - 1;
    }

    static public int ZoneCount(int _zone)
    {
        int r = 0;
        switch (_zone)
        {
            case 0:
                r = 10;
                break;
            case 1:
                r = 18;
                break;
            case 2:
                r = 22;
                break;
            case 3:
                r = 12;
                break;
            case 4:
                r = 14;
                break;
            case 5:
                r = 20;
                break;
            case 6:
                r = 4;
                break;
        }
        return r;
    }


    /// <summary>
    /// Scans zones 0 to maxZones - 1 for the range that holds the level, so level 12 gives zone 1
    /// (indices 10 to 27). Negative levels give 0, and levels past zone 4 (76 or more) give
    /// maxZones.
    /// </summary>
    public static int ZoneIndexForLevel(int _level)
    {
        if(_level <= -1)
        {
            return 0;
        }
        bool found = false;
        int zone = 0;

        while (!found && zone < maxZones)
        {
            int zi = ZoneIndex(zone);
            if(_level >= zi && _level < ZoneCount(zone) + zi)
            {
                found = true;
            }
            else
            {
                zone++;
            }
        }
        return zone;
    }
}
