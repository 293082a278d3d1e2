using System.IO;
using Xunit;

/// <summary>
/// One test per job of the game, each playing it through the player on its own saved files.
/// </summary>
public class JobTests
{
    const string Map = "click menu.campaign\nwait 2\n";
    const string Pause = "click hud.pause\nwait 1\n";

    // Opens level _n from the map and passes its pre-level screen.
    static string Level(int _n)
    {
        return "click level" + _n + "\nwait 2.2\nclick prelevel.continue\nwait 1\n";
    }

    // A step that answers once, from the last show.
    static System.Func<string, string> Once(System.Func<string, string> _f)
    {
        bool done = false;
        return delegate (string _o)
        {
            // Only the first call runs _f, and it gets the last show of the output so far; every
            // later call gives null.
            string r = done ? null : _f(Last(_o));
            done = true;
            return r;
        };
    }

    static string Last(string _o)
    {
        return PlayerSession.LastShow(_o);
    }

    [Fact]
    public void Job01_StartsOnMenuWithNewThenSavedProfile()
    {
        PlayerSession s = new PlayerSession();
        // The first run makes a new profile. The second Play on the same session must start on the
        // menu again with the same currentUser.
        string o = s.Play("show");
        Assert.Contains("[menu]", o);
        Assert.Contains("buttons: menu.campaign menu.survival menu.zen menu.battle", o);
        string user = s.Pref("currentUser");
        Assert.NotNull(user);
        o = s.Play("show");
        Assert.Contains("[menu]", o);
        Assert.Equal(user, s.Pref("currentUser"));
    }

    [Fact]
    public void Job02_CampaignMapTurnsAndGoesBack()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play(Map + "show\nclick map.right\nwait 2\nshow\nswipe 3 0 -3 0\nwait 2\nshow\nswipe -3 0 3 0\nwait 2\nshow\n"
            + "swipe 2.2 0 0 0\nswipe -2.2 0 0 0\nwait 0.3\nswipe -2.2 0 0 0\nwait 0.4\nshow\nwait 2\nkey escape\nwait 2\nshow");
        // Splitting on the echoed command leaves the text before the first show in shows[0], so
        // shows[1] is the first show.
        string[] shows = o.Split("> show");
        Assert.Contains("[map] ARIES", shows[1]);
        Assert.Contains("levels (zone 1/5): 1> 2# 3#", shows[1]);
        // Zone 1 is the first zone, so no left arrow is offered there.
        Assert.DoesNotContain("map.left", shows[1]);
        Assert.Contains("levels (zone 2/5): 11# 12#", shows[2]);
        Assert.Contains("[map] GEMINI", shows[3]);
        Assert.Contains("[map] TAURUS", shows[4]);
        // Zone 3 was loaded and given up while zone 2 stayed: zone 1, loaded beside zone 2, has a
        // title of its own.
        Assert.Contains("[map] ARIES", shows[5]);
        Assert.Contains("[menu]", shows[6]);
        Assert.DoesNotContain("[map]", shows[6]);
    }

    [Fact]
    public void Job03_PlayCampaignLevels()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play(Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"),
            "wait 1.5\nclick result.continue\nwait 2\nshow\nclick level2\nwait 2.2\nshow\nclick prelevel.icon1\nwait 0.2\nshow\nclick prelevel.continue\nwait 1\n",
            PlayerSession.Solve("[result]"), "wait 1.5\nclick result.stars\nshow\nclick result.repeat\nwait 2.2\nshow\nclick prelevel.back\nwait 2\nshow");
        Assert.Contains("[result] Well done! | Level 1 | ***", o);
        Assert.Contains("levels (zone 1/5): 1*** 2> 3#", o);
        Assert.Contains("[prelevel]\nbuttons: veil prelevel.icon1 prelevel.continue prelevel.back", o);
        Assert.Contains("Copy the pattern as seen in a mirror", o);
        Assert.Contains("[result] Well done! | Level 2", o);
        Assert.Contains("Three stars", o);
        string[] shows = o.Split("> show");
        // shows[^2] is the show taken after repeat; the last show follows back.
        Assert.Contains("[prelevel]", shows[^2]);
        // Back leaves the level: no try counted, no round set up.
        Assert.DoesNotContain("StartGame", o.Split("> click prelevel.back")[1]);
        Assert.DoesNotContain("[ingame]", Last(o));

        // The last level of a constellation moves the map to the next one.
        s = new PlayerSession();
        s.Preset("level", "i8");
        o = s.Play(Map + Level(10), PlayerSession.Solve("[result]"), "wait 1.5\nclick result.back\nwait 6\nshow");
        Assert.Contains("levels (zone 2/5): 11>", Last(o));
    }

    [Fact]
    public void Job04_LoseByTimeoutOrSkullThenRetry()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("level", "i3");
        // 63 seconds without a move must end the level by timeout with the failed result; repeat
        // then returns to the pre-level screen.
        string o = s.Play(Map + Level(5) + "wait 63\nshow\nwait 1.5\nclick result.repeat\nwait 2.2\nshow");
        Assert.Contains("[result] Level failed | Level 5", o);
        Assert.Contains("[prelevel]", Last(o));

        s = new PlayerSession();
        s.Preset("level", "i27");
        // shows[1] is taken before any tap and must already show the X tile. The single tap on it
        // must fail the level.
        o = s.Play(Map + Level(29) + "wait 0.5\nshow\n", Once(delegate (string _s) { return PlayerSession.TapMark(_s, 'X') + "wait 2\nshow"; }));
        Assert.Contains(".X", o.Split("> show")[1]);
        Assert.Contains("[result] Level failed | Level 29", Last(o));
    }

    [Fact]
    public void Job05_PausePanel()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("level", "i2");
        // Hints and mute are each clicked once between the first two shows, so each must read the
        // other way in the second.
        string o = s.Play(Map + Level(3) + Pause + "show\nclick pause.hints\nclick pause.mute\nshow\n"
            + "click pause.restart\nwait 2.2\nshow\nclick prelevel.continue\nwait 1\n" + Pause + "click pause.quit\nwait 2\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("[pause] ARIES | Level 3", shows[1]);
        Assert.Contains("pause.hints(off)", shows[1]);
        Assert.Contains("pause.hints(on) pause.video pause.mute(on)", shows[2]);
        // Both toggles are stored in the prefs at once, with no restart in between.
        Assert.Equal("i1", s.Pref("hints"));
        Assert.Equal("i0", s.Pref("music"));
        Assert.Contains("[prelevel]", shows[3]);
        // Quit from the pause panel leads to the campaign map, not the menu.
        Assert.Contains("levels (zone 1/5): 1 2 3 4> 5#", shows[4]);
    }

    [Fact]
    public void Job06_RewardedVideoTurnsHintsOn()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("level", "i2");
        string o = s.Play(Map + Level(3) + "wait 1\nshow\n" + Pause + "click pause.video\nwait 1.2\nshow\nclick reward.continue\nwait 1\nshow");
        string[] shows = o.Split("> show");
        // With hints off, no star may follow the model in the first show. After the video, the
        // board must show one.
        Assert.DoesNotContain("*", shows[1].Substring(shows[1].IndexOf("model")));
        Assert.Contains("[reward]", shows[2]);
        Assert.Contains("[ads] rewarded video shown", o);
        Assert.Equal("i1", s.Pref("hints"));
        Assert.DoesNotContain("[pause]", shows[3]);
        Assert.Contains("*", shows[3].Substring(shows[3].IndexOf("board0")));
    }

    [Fact]
    public void Job07_PremiumAskedUnpaidThenApproved()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("level", "i2");
        // The purchase is approved only when the Once step runs. So the first buy, from the map,
        // stays unpaid, and the second, from the pause panel, is paid.
        string o = s.Play(Map + "click map.premium\nwait 1.2\nshow\nclick premium.buy\nwait 0.2\nshow\nclick premium.back\nwait 1\n" + Level(3) + Pause,
            Once(delegate (string _s) { s.Call("UnityEngine.Purchasing.StandInStore", "ApproveNextPurchase"); return "click pause.premium\nwait 1.2\nshow\nclick reward.continue\nwait 1"; }),
            PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 2\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("[premium] Go premium: no more ads | Buy for", shows[1]);
        Assert.Contains("[store] unpaid ", shows[1]);
        Assert.Contains("[premium]", shows[2]);
        Assert.Contains("[store] paid ", o);
        Assert.Contains("[reward]", shows[3]);
        Assert.Equal("i1", s.Pref("premium"));
        // After a paid premium, the game's end shows no interstitial, and the map no longer offers
        // its premium button.
        Assert.DoesNotContain("interstitial shown", o);
        Assert.DoesNotContain("map.premium", Last(o));
    }

    [Fact]
    public void Job08_SurvivalRunsToScoreAndRetries()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play("click menu.survival\nwait 1.5\nshow\nclick survival.play\nwait 2\n", PlayerSession.Solve("Round 2 |"),
            "wait 60\nshow\nwait 1\nclick survival.play\nwait 2.5\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("[survival] SURVIVAL | Best: 0 | Play", shows[1]);
        // The second-to-last show is the end of the run, taken before survival.play starts a new
        // one; the last show is the new run.
        Assert.Contains("[survival] SURVIVAL | Best: 2 | Score: 2 | New best!", shows[shows.Length - 2]);
        Assert.DoesNotContain("[result]", shows[shows.Length - 2]);
        Assert.Contains("[ingame]\ntimer:", Last(o));
    }

    [Fact]
    public void Job09_ZenContinuesItsCount()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("z_survival", "s100|5|0|0|0|0|0|0|0|0|0");
        // With this preset, zen opens at round 5. After one solved round, leaving to the menu and
        // coming back must open at round 6.
        string o = s.Play("click menu.zen\nwait 2\n", PlayerSession.Solve("Round 6 |"), Pause + "click pause.menu\nwait 2\nshow\nclick menu.zen\nwait 2.5\nshow");
        Assert.Contains("[ingame] Round 5 | No time limit", o);
        Assert.Contains("[menu]", o.Split("> show")[^2]);
        Assert.Contains("[ingame] Round 6 | No time limit", Last(o));
        Assert.DoesNotContain("timer", Last(o));
    }

    [Fact]
    public void Job10_BattleTutorialDuelResultRetryLeave()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play("click menu.battle\nwait 2.5\nshow\n", PlayerSession.Solve("Round 0/7"), "wait 1\nshow\n",
            PlayerSession.Solve("[battle result]", 0), "wait 1.5\nclick battle.retry\nwait 2\nshow\nclick hud.leave\nwait 1.5\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("[tutorialP1] Draw the mirror image of your pattern", shows[1]);
        Assert.Contains("Round 0/7 | Points  0 | Points  0", o);
        Assert.Contains("[battle result] You win! | 4 | * | You lose | 0", o);
        Assert.Contains("[tutorialP1]", shows[shows.Length - 2]);
        Assert.Contains("[menu]", Last(o));
    }

    [Fact]
    public void Job11_OptionsTogglesLanguageVersionBackQuit()
    {
        PlayerSession s = new PlayerSession();
        // Each toggle is clicked once, so every value in shows[2] must be the opposite of
        // shows[1].
        string toggles = "click options.sound\nclick options.music\nclick options.tips\nclick options.colorhelp\nclick options.lefty\nclick options.notime\nclick options.notifs\nclick options.gplay\n";
        // shows[2] is taken while Spanish is chosen, and shows[3] after switching back to English
        // and the version clicks.
        string o = s.Play(Map + "click options\nwait 2.5\nshow\n" + toggles + "click options.spanish\nshow\nclick options.english\n"
            + string.Concat(System.Linq.Enumerable.Repeat("click options.version\n", 11)) + "show\nclick options.back\nwait 2\nshow\nclick options\nwait 2.5\nclick options.quit\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("options.sound(on) options.music(on) options.tips(off) options.colorhelp(off) options.lefty(off) options.notime(off) options.notifs(on) options.gplay(off)", shows[1]);
        Assert.Contains("options.sound(off) options.music(off) options.tips(on) options.colorhelp(on) options.lefty(on) options.notime(on) options.notifs(off) options.gplay(on)", shows[2]);
        Assert.Contains("Pistas: SÍ", shows[2]);
        Assert.Contains("Hints: ON", shows[3]);
        Assert.Contains("V1.0", shows[3]);
        Assert.Contains("[menu]", shows[4]);
        Assert.DoesNotContain("[options]", shows[4]);
        // The quit button on the options screen must end the application.
        Assert.Contains("application quit", o);
        Assert.Equal("i1", s.Pref("lefty"));
    }

    [Fact]
    public void Job12_LinksRateCreditsAndCodePanel()
    {
        PlayerSession s = new PlayerSession();
        // The more-games link is opened from the menu before the options are opened.
        string o = s.Play("click menu.moregames\nclick options\nwait 2.5\nshow\nclick options.facebook\nwait 2.5\nclick options.twitter\nwait 2.5\n"
            + "click options.rate\nwait 1.2\nshow\nclick rate.rate\nwait 1\nclick options\nwait 2.5\nclick options.credits\nwait 1.2\nshow\nclick credits.back\nwait 1\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("[open] https://play.google.com/store/apps/developer", o);
        // Without the activec remote setting used in Job16, the code button is not offered.
        Assert.DoesNotContain("options.code", shows[1]);
        Assert.Contains("[open] fb://page/", o);
        Assert.Contains("[open] https://www.facebook.com/", o);
        Assert.Contains("[open] https://www.twitter.com/", o);
        Assert.Contains("[rate] Do you enjoy the game?", shows[2]);
        Assert.Contains("[open] market://details", o);
        // Rating from the rate panel is stored, so the rate prompt is marked done.
        Assert.Equal("i1", s.Pref("rateDone"));
        Assert.Contains("[credits] CREDITS", shows[3]);
        Assert.DoesNotContain("[credits]", shows[4]);

    }

    [Fact]
    public void Job13_RankingsSignInScoresBoards()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("z_survival", "s100|5|0|0|0|0|0|0|0|0|0");
        // Signing in through options.gplay comes first, so the survival score and the zen score of
        // this run are posted. The preset gives zen a board value of 5 before the new 6.
        string o = s.Play("click options\nwait 2.5\nclick options.gplay\nclick options.leaderboards\nkey escape\nwait 1.5\nclick menu.survival\nwait 1.5\nclick survival.play\nwait 2\n",
            PlayerSession.Solve("Round 2 |"), "wait 60\nkey escape\nwait 1\nclick options\nwait 2.5\nclick options.achievements\nclick options.leaderboards\nkey escape\nwait 1.5\nclick menu.zen\nwait 2\n"
            + Pause + "click pause.ranking\nclick pause.continue\nwait 1\n", PlayerSession.Solve("Round 6 |"), Pause + "click pause.menu\nwait 2");
        Assert.Contains("[ranking] signed in as player000001", o);
        Assert.Contains("[ranking] score 2 on YOUR_LEADERBOARD_ID_SURVIVAL", o);
        Assert.Contains("[ranking]   YOUR_ACHIEVEMENT_ID_11 20%", o);
        Assert.Contains("[ranking]   YOUR_LEADERBOARD_ID_SURVIVAL 2", o);
        Assert.Contains("[ranking] leaderboard YOUR_LEADERBOARD_ID_ZEN (AllTime): 5", o);
        Assert.Contains("[ranking] score 6 on YOUR_LEADERBOARD_ID_ZEN", o);
    }

    [Fact]
    public void Job14_CloudSaveMergesOnAnotherDevice()
    {
        PlayerSession a = new PlayerSession();
        a.Preset("gCenter", "i1");
        a.device = "device-A";
        a.Play("wait 1\n" + Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 3");
        // Changes go up at the next sign-in (or after the check interval).
        a.Play("wait 3");
        string cloud = File.ReadAllText(a.cloud);
        // The cloud file names the signed-in player and the device that wrote it.
        Assert.Contains("\"player000001\"", cloud);
        Assert.Contains("\"device-A\"", cloud);

        // B starts from empty local prefs, so the first level's three stars can only come from A's
        // cloud save.
        PlayerSession b = new PlayerSession();
        b.Preset("gCenter", "i1");
        b.device = "device-B";
        b.cloud = a.cloud;
        string o = b.Play("wait 3\n" + Map + "show");
        Assert.Contains("levels (zone 1/5): 1*** 2> 3#", Last(o));
        // B's next upload writes its own device into the same cloud file.
        Assert.Contains("\"device-B\"", File.ReadAllText(a.cloud));
    }

    [Fact]
    public void Job15_InterstitialBetweenGamesAtTheInterval()
    {
        PlayerSession s = new PlayerSession();
        // Two game ends on a fresh profile with default settings give exactly one interstitial.
        string o = s.Play(Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.repeat\nwait 2\n", PlayerSession.Solve("[result]"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "interstitial shown"));

        s.remote = Path.GetTempFileName();
        // With the remote value 0, each of the two game ends shows its own interstitial.
        File.WriteAllText(s.remote, "interstitial=0\n");
        o = s.Play(Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.repeat\nwait 2\n", PlayerSession.Solve("[result]"));
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(o, "interstitial shown").Count);
    }

    [Fact]
    public void Job16_RemoteConfigOverridesAddressesAndCodePanel()
    {
        PlayerSession s = new PlayerSession();
        s.remote = Path.GetTempFileName();
        // Remote values replace the built-in link addresses, and activec makes the code button
        // appear.
        File.WriteAllText(s.remote, "fbNative=fb://page/42\nfbWeb=https://example.org/fb\nmoreWeb=https://example.org/more\nactivec=true\n");
        string o = s.Play("click options\nwait 2.5\nclick options.facebook\nwait 2.5\nclick options.moregames\nclick options.code\nwait 0.2\nshow\nclick code.close\nshow");
        Assert.Contains("[open] fb://page/42", o);
        Assert.Contains("[open] https://example.org/fb", o);
        Assert.Contains("[open] https://example.org/more", o);
        Assert.Contains("[code] Enter your code", o.Split("> show")[1]);
        Assert.DoesNotContain("[code]", Last(o));
    }

    [Fact]
    public void Job17_BackKey()
    {
        PlayerSession s = new PlayerSession();
        s.Preset("level", "i2");
        // Escape closes options to the map, opens and then closes pause in a level, and closes the
        // reward notice. After quit, it goes from the map and from battle back to the menu. A last
        // escape on the menu quits.
        string o = s.Play(Map + "click options\nwait 2.5\nkey escape\nwait 1.5\nshow\n" + Level(3) + "key escape\nwait 1\nshow\nkey escape\nwait 1.5\nshow\n"
            + Pause + "click pause.video\nwait 1.2\nkey escape\nwait 1.5\nshow\n" + Pause + "click pause.quit\nwait 2\nkey escape\nwait 2\nshow\nclick menu.battle\nwait 2.5\nkey escape\nwait 1.5\nshow\nkey escape");
        string[] shows = o.Split("> show");
        Assert.DoesNotContain("[options]", shows[1]);
        Assert.Contains("[map]", shows[1]);
        Assert.Contains("[pause]", shows[2]);
        Assert.DoesNotContain("[pause]", shows[3]);
        // The reward notice closes as its own button does: the level runs on.
        Assert.DoesNotContain("[reward]", shows[4]);
        Assert.DoesNotContain("[pause]", shows[4]);
        Assert.Contains("buttons: hud.pause", shows[4]);
        Assert.Contains("[menu]", shows[5]);
        Assert.Contains("[menu]", shows[6]);
        Assert.DoesNotContain("[ingame]", shows[6]);
        Assert.Contains("application quit", o);
    }

    [Fact]
    public void Job18_ProgressRecordsAndOptionsSurviveRestart()
    {
        PlayerSession s = new PlayerSession();
        // A campaign game, the options, then a zen game: the next start is on the menu.
        s.Play(Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 2\nclick options\nwait 2.5\nclick options.music\nclick options.portuguese\nclick options.back\nwait 2\nclick menu.zen\nwait 2\n" + Pause + "click pause.menu\nwait 2");
        // The daily offer's day is kept too.
        Assert.Equal("s" + (long)(System.DateTime.Now.Date - new System.DateTime(1970, 1, 1)).TotalDays, s.Pref("premDay"));
        // The first run ended on the menu after a zen game, so this start must not open the map.
        string o = s.Play("show\n" + Map + "show\nclick options\nwait 2.5\nshow");
        string[] shows = o.Split("> show");
        Assert.DoesNotContain("[map]", shows[1]);
        Assert.Contains("levels (zone 1/5): 1*** 2> 3#", shows[2]);
        Assert.Contains("options.music(off)", shows[3]);
        Assert.Contains("options.portuguese(on)", shows[3]);
        Assert.Contains("Dicas: NÃO", shows[3]);
    }

    [Fact]
    public void Job20_ReminderScheduledInChosenLanguage()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play("click options\nwait 2.5\nclick options.notifs\nclick options.spanish\nclick options.notifs");
        // Reminders start switched on (see Job11), so parts[0] holds the one scheduled at start.
        // The first click cancels it. The second click, after choosing Spanish, schedules the
        // Spanish text.
        string[] parts = o.Split("> click options.notifs");
        // For a day later.
        Assert.Matches("\\[notification\\] scheduled \"Your puzzles miss you\" \"[^\"]*\" at " + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), parts[0]);
        Assert.Contains("[notification] cancelled", parts[1]);
        Assert.DoesNotContain("[notification] scheduled", parts[1]);
        Assert.Contains("[notification] scheduled \"Tus puzles te echan de menos\"", parts[2]);
        Assert.DoesNotContain("Your puzzles miss you", parts[2]);
    }

    [Fact]
    public void Job21_AnalyticsEvents()
    {
        PlayerSession s = new PlayerSession();
        string o = s.Play(Map + "click options\nwait 2.5\nclick options.music\nkey escape\nwait 1.5\nclick level1\nwait 2\n", PlayerSession.Solve("[result]"));
        // Event and button names are matched exactly as the game sends them.
        Assert.Contains("[analytics] MenuButton {button: Campana}", o);
        Assert.Contains("[analytics] OptionsButton {button: Music}", o);
        Assert.Contains("[analytics] StartGame {level: l00, tries: 1}", o);
        // One campaign game must log both its start and its finish with the same try count.
        Assert.Contains("[analytics] FinishedCampaign {level: l00, tries: 1, rounds: 3", o);
    }

    [Fact]
    public void Job19_DailyPremiumOfferAfterTwoAdsAndForcedRate()
    {
        // One ad today already; the first game's end shows the second.
        PlayerSession s = new PlayerSession();
        // Preset takes key and value pairs. One ad is already counted for today, so the first
        // game's end reaches the second ad.
        s.Preset("level", "i8", "premDay", "s" + (long)(System.DateTime.Now.Date - new System.DateTime(1970, 1, 1)).TotalDays, "premDayAds", "i1");
        string o = s.Play(Map + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 1.5\nshow\nclick premium.back\nwait 1\n"
            + "click level1\nwait 2\n", PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 2\nshow\n" + Level(10),
            PlayerSession.Solve("[result]"), "wait 1.5\nclick result.continue\nwait 1.5\nshow");
        // parts[1] follows the first game's end, parts[2] the second game's, and parts[3] the end
        // of level 10.
        string[] parts = o.Split("> click result.continue");
        Assert.Contains("[premium] Go premium", parts[1]);
        Assert.Equal("i1", s.Pref("premDayDone"));
        // The offer is made once a day, so the second game's end goes back to the map.
        Assert.DoesNotContain("[premium]", parts[2]);
        Assert.Contains("[map]", parts[2]);
        Assert.Contains("[rate] Do you enjoy the game?", parts[3]);
    }
}
