/*
 * Holds static handles to the game's stored preferences so other code can read and toggle them as
 * Options fields. Initialize must run before any field is used: it fetches each preference from
 * SaveCentral by key, then has ifcOptions register its server-driven URL update.
 */
using UnityEngine;

public static class Options {

    public static PrefBool music;
    public static PrefBool sound;
    public static PrefInt language;
    public static PrefBool rateDone;
    public static PrefBool facebookDone;
    public static PrefBool twitterDone;
    public static PrefBool hints;
    public static PrefBool gCenter;
    public static PrefBool colorHelp;
    public static PrefBool lefty;
    public static PrefBool notime;
    public static PrefBool notifs;

    public static void Initialize()
    {
        // An as cast yields null rather than throwing when the preference stored under a key is
        // not of the expected type.
        gCenter = SaveCentral.GetPref("gCenter") as PrefBool;
        colorHelp = SaveCentral.GetPref("colorHelp") as PrefBool;
        language = SaveCentral.GetPref("language") as PrefInt;
        music = SaveCentral.GetPref("music") as PrefBool;
        sound = SaveCentral.GetPref("sound") as PrefBool;
        rateDone = SaveCentral.GetPref("rateDone") as PrefBool;
        facebookDone = SaveCentral.GetPref("facebookDone") as PrefBool;
        twitterDone = SaveCentral.GetPref("twitterDone") as PrefBool;
        hints = SaveCentral.GetPref("hints") as PrefBool;
        lefty = SaveCentral.GetPref("lefty") as PrefBool;
        notime = SaveCentral.GetPref("notime") as PrefBool;
        notifs = SaveCentral.GetPref("notifs") as PrefBool;
        ifcOptions.RegisterUrls();
    }

}
