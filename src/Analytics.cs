/*
 * Turns game events into calls to Unity Analytics' CustomEvent. Each public method builds a new
 * dictionary and passes it with the event's name to Send. Button events carry the enum member's
 * name under "button". Game events carry the record's id and tries, and result events add rounds,
 * time and errors. No state is kept between calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game events sent to the analytics service, each named after its method.
/// </summary>
public static class Analytics
{
    /// <summary>
    /// Members reach the service as their names through Button, so renaming one changes the string
    /// that is sent.
    /// </summary>
    public enum MenuButtons { Campana, Endless, ZenMode, Battle }

    public enum OptionsButtons
    {
        Exit, BackToMenu, Sound, Music, GCenter, ColorHelp, Lefty, NoTime, Tips, Quit,
        English, Spanish, Portuguese, RateUs, Facebook, Twitter, MoreGames, Credits, Code,
        Ranking, Achievement, Notifications, Restore
    }

    public enum CampanaButtons { Nivel1, Opciones, Flechita, Swipe }

    public enum ChangedConstellationType { GameOver, Flechita, Swipe, Menu }

    public enum PrelevelButtons { Continue, Back }

    /// <summary>
    /// The session's first event: the profile and the game's version.
    /// </summary>
    public static void Initialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Reads the current profile's id directly, so a profile must be current before the
        // session's first event.
        data["profile"] = Profile.currentProfile.id;
        data["version"] = Application.version;
        Send("Initialize", data);
    }

    public static void MenuButton(MenuButtons _button) { Send("MenuButton", Button(_button)); }

    public static void OptionsButton(OptionsButtons _button) { Send("OptionsButton", Button(_button)); }

    public static void BajarCampanaButton(CampanaButtons _button) { Send("BajarCampanaButton", Button(_button)); }

    public static void ChangedConstellation(ChangedConstellationType _type) { Send("ChangedConstellation", Button(_type)); }

    public static void PreLevelButton(PrelevelButtons _button) { Send("PreLevelButton", Button(_button)); }

    /// <summary>
    /// Events without parameters still send a new, empty dictionary rather than null.
    /// </summary>
    public static void EnterOptions() { Send("EnterOptions", new Dictionary<string, object>()); }

    public static void BajarCampana() { Send("BajarCampana", new Dictionary<string, object>()); }

    public static void ReturnFromBackground() { Send("ReturnFromBackground", new Dictionary<string, object>()); }

    public static void PreLevel() { Send("PreLevel", new Dictionary<string, object>()); }

    public static void TappedGameplay() { Send("TappedGameplay", new Dictionary<string, object>()); }

    public static void StartGame(Record _record) { Send("StartGame", Game(_record)); }

    public static void AbortGame(Record _record) { Send("AbortGame", Game(_record)); }

    public static void AbortGameTutorial(Record _record) { Send("AbortGameTutorial", Game(_record)); }

    public static void RetryGame(Record _record) { Send("RetryGame", Game(_record)); }

    public static void FinishedBattle(Record _record) { Send("FinishedBattle", Game(_record)); }

    public static void FinishedCampaign(Record _record, bool _won, int _rounds, float _time, int _errors)
    {
        Dictionary<string, object> data = Result(_record, _rounds, _time, _errors);
        // Added after Result, so a campaign event has six keys: level, tries, rounds, time, errors
        // and won.
        data["won"] = _won;
        Send("FinishedCampaign", data);
    }

    public static void FinishedSurvival(Record _record, int _score, float _time, int _errors)
    {
        // The score goes in as _rounds, so survival and zen events report it under the "rounds"
        // key.
        Send("FinishedSurvival", Result(_record, _score, _time, _errors));
    }

    public static void FinishedZen(Record _record, int _score, float _time, int _errors)
    {
        Send("FinishedZen", Result(_record, _score, _time, _errors));
    }

    public static void GotHints(string _levelId, int _tries)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["level"] = _levelId;
        data["tries"] = _tries;
        Send("GotHints", data);
    }

    public static void PurcheasedPremium(int _tier)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["tier"] = _tier;
        Send("PurcheasedPremium", data);
    }

    /// <summary>
    /// Takes System.Enum so that all five enums share one builder; PrelevelButtons.Back, for
    /// example, is sent as "Back".
    /// </summary>
    static Dictionary<string, object> Button(System.Enum _button)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["button"] = _button.ToString();
        return data;
    }

    static Dictionary<string, object> Game(Record _record)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Level and tries head every game and result event, since Result starts from this
        // dictionary.
        data["level"] = _record.id;
        data["tries"] = _record.tries;
        return data;
    }

    static Dictionary<string, object> Result(Record _record, int _rounds, float _time, int _errors)
    {
        Dictionary<string, object> data = Game(_record);
        data["rounds"] = _rounds;
        // The float widens to double and rounds to two places, so 12.3456 is sent as 12.35.
        data["time"] = System.Math.Round(_time, 2);
        data["errors"] = _errors;
        return data;
    }

    static void Send(string _event, Dictionary<string, object> _data)
    {
        // The event name and dictionary are passed on unchanged; the name must be one of the
        // literals above for the events to group.
        UnityEngine.Analytics.Analytics.CustomEvent(_event, _data);
    }
}
