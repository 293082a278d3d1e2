/*
 * Runs one play session of a grid puzzle as a singleton MonoBehaviour. Awake brings up the shared
 * subsystems. A SetupLevel variant builds a Level and calls SetupRound, which picks a Round, sets
 * size, density and time, and hands it to MakeDrawing to build a Drawing and spread it over the
 * model and reflex boards. Update drives the enter pause, the duel animation, the clocks and
 * timeout, and sends each touch through ProcessTouch and LookForTick to a cubi. Completion checks
 * call Finished, which either schedules the next round or ends through DoFinishTask, using the
 * static timerunning and blockInteraction flags as the shared gate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class Game2 : MonoBehaviour
{
    /// <summary>
    /// Board that MakeDrawing fills with the symmetry whose position equals its pposition; it is
    /// flagged as the main drawing and is never interactive.
    /// </summary>
    public DrawingInstance model_quad;
    /// <summary>
    /// Boards that MakeDrawing fills in order with the other symmetries; LookForTick only hits
    /// those with reflex set, and the duel code uses slots 0 and 1 as the two players.
    /// </summary>
    public DrawingInstance[] reflex_quad;

    /// <summary>
    /// SetupRound invokes this with the chosen round before the drawing is built, without a null
    /// check, so it needs a subscriber before the first round is set up.
    /// </summary>
    public static System.Action<Round> onSetupRound;

    /// <summary>
    /// Set in Awake; static code such as IsOnTutorial reaches the session through it.
    /// </summary>
    public static Game2 instance;
    public Interface interfac;

    /// <summary>
    /// Total duel rounds; DuelRoundSequence subtracts the rounds played from it to see whether the
    /// trailing player can still catch up.
    /// </summary>
    public const int duelRounds = 7;
    private int levelAct;
    private bool checkedTuto;

    /// <summary>
    /// time counts down from maxTime; maxTime is replaced only when the level's GetTime result asks
    /// for a write.
    /// </summary>
    public float time; public float maxTime;
    /// <summary>
    /// roundsDone can start above zero (zen resumes its stored count), while troundsDone always
    /// starts at zero and counts only wins in this session.
    /// </summary>
    public int roundsDone;
    public int troundsDone;
    public int errors;
    public float timeDebug;
    public float timeRoundDebug;

    /// <summary>
    /// True from a win until the delayed 0.5 second call to DelayedRound sets up the next round.
    /// </summary>
    public bool delayedRound;

    /// <summary>
    /// Completion time of each won drawing, appended in Finished.
    /// </summary>
    private List<float> times;

    public Mode mode;
    public int custom_width = 8;
    public int custom_height = 6;
    public int custom_colors = 1;
    public int custom_rounds = 1;
    public int custom_type;
    public float custom_rotation;
    public float custom_roundTime = 15;
    public float custom_timeAttackTime = 60;
    public float custom_density = 0.25f;

    /// <summary>
    /// Negative means no duel animation is running; DuelRoundSequence starts it at 3 seconds and
    /// Update keeps calling it while positive.
    /// </summary>
    public float duelSequenceTime = -1;

    /// <summary>
    /// Snapshot of the campaign record before RefreshRecord overwrites it; the max values stand for
    /// no snapshot yet.
    /// </summary>
    public float previousTime = float.MaxValue;
    public int previousErrors = int.MaxValue;

    /// <summary>
    /// While zero or more, Update only counts this down and returns, freezing clocks, touches and
    /// the duel animation; -1 disables the pause.
    /// </summary>
    public float enterTime;
    public const float maxEnterTime = 0.65f;

    /// <summary>
    /// Counted down by Update only once enterTime has run out.
    /// </summary>
    public float exitTime;
    public const float maxExitTime = 0.65f;

    public EndReason endReason;

    public bool inGame;
    public bool win;
    /// <summary>
    /// Increased per win in non-standard sequencers; DoGameOver compares it with the time attack
    /// and survival records.
    /// </summary>
    public int points;

    public System.Random rd;

    public Level currentLevel;

    public static Level serverSurvival;

    public float lastRoundTime;
    Drawing.GamePlay custom_gameplay;

    public Round currentRound;

    public static bool blockInteractionAuto;
    public static bool blockInteractionForce;

    public int previousRounds;

    public int p1_points;
    public int p2_points;

    /// <summary>
    /// Which side took the last duel round; passed to the interface's area display.
    /// </summary>
    bool lastWonP1;

    /// <summary>
    /// Static gate for the level and round clocks; Finished stops it on a win and DelayedRound or
    /// the duel sequence restarts it.
    /// </summary>
    public static bool timerunning = true;

    #region Profile
    public bool frames = false;

    public float record_normal;
    public int record_timeattack;
    public int record_survival;
    #endregion

    public Drawing currentDrawing;

    public bool pause;

    public bool aborted;

    /// <summary>
    /// Reads true if either flag is set, but the setter writes only the automatic flag, so a set
    /// force flag keeps interaction blocked even after code assigns false.
    /// </summary>
    public static bool blockInteraction {
        get { return blockInteractionAuto || blockInteractionForce; } set {
            blockInteractionAuto = value;
        }
    }

    /// <summary>
    /// Elapsed play time of the level; it also sets the timeout threshold, one tenth of its current
    /// value.
    /// </summary>
    public float levelTime;

    public Vector3 lastMousePosition;

    public enum EndReason { Ended, Timeout, Skull }

    public enum Mode { Normal, TimeAttack, Survival }

    #region Unity Code
    /// <summary>
    /// Sets the singleton first so the systems initialized next can reach it. LevelSystem and
    /// SaveCentral are initialized only while SaveCentral reports it is not yet initialized, so
    /// reloading the scene does not reset saved data; the rest run on every Awake.
    /// </summary>
    void Awake()
    {
        instance = this;

        ServerConfigs.Initialize();

        if (!SaveCentral.initialized)
        {
            LevelSystem.Initialize();
            SaveCentral.Initialize();
        }

        AverageSystem.Initialize();
        Options.Initialize();
        Purchases.Initialize();
        Profile.Initialize();
        Analytics.Initialize();
        NotifHH.CheckNotif();

        interfac.gameObject.SetActive(true);

        // Authentication is attempted only when the stored option is on.
        if (Options.gCenter.content)
            Ranking.Authenticate();
    }

    /// <summary>
    /// True for campaign levels (index zero or above) outside survival sequencing, and only when
    /// the no-time option is off.
    /// </summary>
    public bool starBar { get {
            return currentLevel.sequencer != Level.Sequencer.SurvivalMode && currentLevel.index >= 0 && !Options.notime.content;
    } }

    void Start()
    {
        Publi.Initialize();

        MelvovexAudio.WEvent("start_program", 0, 1, 1);
    }
    #endregion

    #region Drawing Management

    public void Clean() {
        model_quad.Clean();

        foreach (var r in reflex_quad) {
            r.Clean();
        }
    }

    /// <summary>
    /// Points and Rounds share one case label and both give roundsDone, TotalTime gives levelTime,
    /// any other kind gives 0.
    /// </summary>
    public float GetVal() {
        float val = 0;

        switch (currentLevel.starValue)
        {
            case Level.StarValue.Points:
            case Level.StarValue.Rounds: val = roundsDone; break;
            case Level.StarValue.TotalTime: val = levelTime; break;
        }

        return val;
    }

    /// <summary>
    /// Stars earned from elapsed time and rounds; DoFinishTask treats zero or fewer as a loss for
    /// the end animation.
    /// </summary>
    public int CalcPoints() {
        return currentLevel.Stars(levelTime, roundsDone);
    }

    /// <summary>
    /// Set when the countdown crosses the timeout threshold, cleared in Update.
    /// </summary>
    public bool inTimeout;

    /// <summary>
    /// Resets all per-level counters and flags, starts a fresh Random, and resets time to the
    /// current maxTime until the first round writes a new one. The first round is skipped here when
    /// the interface's FilterStartGame returns true, so that call decides who starts play. The
    /// campaign flag is written to secure prefs only when it changes.
    /// </summary>
    public void SetupLevel(Level _level, int _prerounds = 0)
    {
        rd = new System.Random();

        lastRoundTime = 0;
        timeDebug = 0;
        timeRoundDebug = 0;
        endReason = EndReason.Ended;
        aborted = false;
        levelTime = 0;
        errors = 0;

        currentLevel = _level;
        mode = Mode.Normal;
        roundsDone = _prerounds;
        troundsDone = 0;
        time = maxTime;
        timerunning = true;
        times = new List<float>();
        currentRound = currentLevel.rounds[0];
        inGame = true;

        // Example: level index 3 started from round zero gets a 0.65 second entry pause; zen
        // resuming at round 12 gets -1 and starts at once.
        if (currentLevel.index > 0 && roundsDone == 0)
            enterTime = Game2.maxEnterTime;
        else
            enterTime = -1;

        if (!Interface.instance.FilterStartGame()) SetupRound();

        MelvovexAudio.WEvent("enter_game", 0, 1, 1);

        var cl = _level.index >= 0;

        if (Interface.instance.lastCampaign != cl)
        {
            SecPlayerPrefs.SecurePlayerPrefs.SetBool("lastCampaign", cl);
            Interface.instance.lastCampaign = cl;
        }
    }

    public void SetupMultiplayerTutorial()
    {
        p1_points = 0; p2_points = 0;

        // Battle uses index -2, survival -1 and zen -3; Update and Finished test these indices,
        // while DoFinishTask picks the close-out by the id strings.
        var level = new Level(-2, "battle", new Round[] { new Round(Drawing.GamePlay.MultiplayerTuto, 6, 8, 0.25f, new Sym(Sym.Position.DownRight, Sym.Display.Quad, true)) });
        level.standardSequencerRounds = 1;
        SetupLevel(level);

        Profile.currentProfile.battle.tries++;

        Analytics.StartGame(Profile.currentProfile.battle);
    }

    public void SetupSurvival() {
        var level = new Level(-1, "survival", new Round[] { new Round(Drawing.GamePlay.Standard, 4, 6, 0.25f, new Sym(Sym.Position.Up, Sym.Display.Simple, true)) });
        level.standardSequencerRounds = 1;
        level.sequencer = Level.Sequencer.SurvivalMode;
        SetupLevel(level);

        Profile.currentProfile.endless_normal.tries++;

        Analytics.StartGame(Profile.currentProfile.endless_normal);
    }
    /// <summary>
    /// Starts roundsDone at the stored zen round count, so zen resumes where the profile left off.
    /// </summary>
    public void SetupZenmode() {
        var level = new Level(-3, "z_survival", new Round[] { new Round(Drawing.GamePlay.Standard, 4, 6, 0.25f, new Sym(Sym.Position.Up, Sym.Display.Simple, true)) });
        level.standardSequencerRounds = 1;
        level.sequencer = Level.Sequencer.SurvivalMode;
        SetupLevel(level, Profile.currentProfile.endless_notime.rounds);

        Profile.currentProfile.endless_notime.tries++;

        Analytics.StartGame(Profile.currentProfile.endless_notime);
    }

    /// <summary>
    /// Marking the level multiplayer makes SetupRound use the stored round as is, without calling
    /// GetRound, and duelRounds caps the duel length.
    /// </summary>
    public void SetupMultiplayer() {
        p1_points = 0; p2_points = 0;

        var level = new Level(-2, "battle", new Round[] { new Round(Drawing.GamePlay.Multiplayer, 8, 12, 0.25f, new Sym(Sym.Position.Center, Sym.Display.Line, true)) });
        level.standardSequencerRounds = duelRounds;
        level.multiplayer = true;
        SetupLevel(level);

        ifcIngame.instance.StartMultiTutorial(false);
    }

    /// <summary>
    /// Picks the round, configures timing and density, builds the drawing and notifies listeners.
    /// </summary>
    public Round SetupRound() {
        DrawingInstance.shakeOffset = Vector3.zero;

        Round r;

        // An index past the end falls back to the first round; for example, with 3 rounds and
        // roundsDone 5 the duel and standard paths use rounds[0], and other sequencers always
        // generate from rounds[0].
        if (currentLevel.multiplayer)
            r = currentLevel.rounds[roundsDone >= currentLevel.rounds.Count ? 0 : roundsDone];
        else if (currentLevel.sequencer == Level.Sequencer.Standard)
            r = currentLevel.rounds[roundsDone >= currentLevel.rounds.Count ? 0 : roundsDone].GetRound();
        else
            r = currentLevel.rounds[0].GetRound();

        if (r.gameplay == Drawing.GamePlay.Multiplayer)
        {
            var v = UnityEngine.Random.value;

            // Duel rounds drop bombs, quakes and the potato whatever the generated round asked
            // for.
            r.bombNum = 0;
            r.quake = false;
            r.patata = false;
        }

        timeRoundDebug = 0;
        blockInteraction = false;
        currentRound = r;
        
        custom_width = r.width;
        custom_height = r.height;

        // Density comes from the level by round number, except survival, which takes the generated
        // round's own density.
        custom_density = currentLevel.GetDensity(roundsDone);

        if (currentLevel.sequencer == Level.Sequencer.SurvivalMode)
            custom_density = r.density;

        // For survival, zen and level 0 the third round (roundsDone 2) gets a fresh entry pause;
        // IsOnTutorial treats survival before round 2 as tutorial.
        if (currentLevel.index == -1 || currentLevel.index == -3 || currentLevel.index == 0)
        {
            if (roundsDone == 2)
                enterTime = Game2.maxEnterTime;
        }

        // When no write is requested, time keeps whatever was left from the previous round, so the
        // countdown carries across rounds.
        var tconfig = currentLevel.GetTime(roundsDone, r);

        if(tconfig.write) {
            maxTime = tconfig.newTime;
            time = maxTime;
        }

        custom_gameplay = r.gameplay;

        // The "remember it" banner shows only in Simon rounds.
        Interface.instance.transform.Find("ingame/banner").gameObject.SetActive(r.gameplay == Drawing.GamePlay.Simon);

        // Listeners run before the drawing exists, and ChangeRound runs after it, so the in-game
        // interface sees the new drawing.
        onSetupRound(r);
        MakeDrawing(r);
        ifcIngame.instance.ChangeRound();

        return r;
    }

    // Duel Round Animation
    float DuelRoundSequence()
    {
        // Three second duel animation. The first call reveals both player boards and marks the
        // lower scorer as loser. The area value ramps 0 to 1 in the first second, holds, then
        // falls to 0 in the last 0.75 seconds with finished set. Below zero it either sets up the
        // next round or ends the duel, leaving the timer negative so the next won duel round
        // restarts it.
        float DUEL_SEQ_TIME = 3.0f;
        bool finished = false;
        if (duelSequenceTime < 0)
        {
            this.duelSequenceTime = DUEL_SEQ_TIME;

            this.reflex_quad[0].reveal = true;
            this.reflex_quad[1].reveal = true;

            this.reflex_quad[0].loser = this.p1_points < this.p2_points;
            this.reflex_quad[1].loser = this.p1_points > this.p2_points;
        }

        var oldTime = duelSequenceTime;
        duelSequenceTime = duelSequenceTime - Time.deltaTime;

        float areaTime = 1;
        float areaVal = 0;

        if (duelSequenceTime > DUEL_SEQ_TIME - areaTime)
        {
            // Example: at 2.5 seconds left the value is (3 - 2.5) / 1 = 0.5.
            areaVal = (DUEL_SEQ_TIME - duelSequenceTime) / areaTime;
            finished = false;
        }
        else
        {
            areaVal = 1;
        }

        float hideTime = 0.75f;

        if (duelSequenceTime < hideTime)
        {
            // Example: at 0.3 seconds left the value is 0.3 / 0.75 = 0.4.
            areaVal = duelSequenceTime / hideTime;
            finished = true;
        }

        // Comparing old and new time makes this fire once, on the frame that crosses the one
        // second mark.
        if (duelSequenceTime < 1 && oldTime > 1)
        {
            foreach (var ci in this.reflex_quad[0].instances)
                ci.Prepare(0);

            foreach (var ci in this.reflex_quad[1].instances)
                ci.Prepare(0);

            foreach (var ci in this.model_quad.instances)
                ci.Prepare(0);
        }

        if (duelSequenceTime < 0)
        {
            bool disq = false;

            // Example: p1 4, p2 1 gives 2 rounds left; 1 + 2 = 3 is below 4, so the duel ends
            // early. With no rounds left it ends even on a tie.
            int restRounds = duelRounds - (this.p1_points + this.p2_points);

            if (this.p1_points + restRounds < this.p2_points)
                disq = true;

            if (this.p2_points + restRounds < this.p1_points)
                disq = true;

            if (restRounds == 0)
                disq = true;

            if (!disq)
            {
                SetupRound();
                Game2.timerunning = true;
            }
            else
            {
                DoFinishTask();
            }
        }

        Interface.instance.SetArea(areaVal, this.lastWonP1, finished);

        return areaVal;
    }

    // Round Ending Animation
    void DelayedRound()
    {
        MelvovexAudio.WEvent("round_done", 0, 1, 1);

        blockInteraction = false;
        timerunning = true;
        delayedRound = false;
        SetupRound();
    }

    /// <summary>
    /// Can only be called if this.timerunning == true;
    /// </summary>
    public void Finished(bool _win, bool _death = false)
    {
        lastRoundTime = time;
        blockInteraction = true;
        win = _win;

        if (_win)
        {
            ++roundsDone;
            ++troundsDone;

            if (currentLevel.index == -3) { // zen mode
                Profile.currentProfile.endless_notime.UpdateRecord(roundsDone, levelTime, errors);

                // After more than 4 wins in one zen session, every further win asks for an
                // interstitial.
                if (troundsDone > 4) {
                    Publi.ShowInterstitial();
                }
            }

            times.Add(currentDrawing.tTime);

            if (currentLevel.sequencer == Level.Sequencer.Standard)
            {
                // GetMaxRounds returning int.MaxValue means no round cap.
                if (currentLevel.GetMaxRounds() != int.MaxValue && roundsDone >= currentLevel.GetMaxRounds() && (currentRound.gameplay != Drawing.GamePlay.Multiplayer))
                {
                    inGame = false;
                    Game2.timerunning = false;
                    // Setting revealed to the cell count uncovers the whole board.
                    Game2.instance.currentDrawing.revealed = Game2.instance.currentDrawing.width * Game2.instance.currentDrawing.height;
                }
                else
                {
                    Game2.timerunning = false;

                    if (currentRound.gameplay == Drawing.GamePlay.Multiplayer)
                    {
                        DuelRoundSequence();
                    }
                    else
                    {
                        blockInteraction = true;
                        // Invoke finds the method by this string, so it must match DelayedRound.
                        Invoke("DelayedRound", 0.5f);

                        delayedRound = true;

                        Game2.instance.currentDrawing.revealed = Game2.instance.currentDrawing.width * Game2.instance.currentDrawing.height;

                        model_quad.RefreshCubiInstances();
                        ifcIngame.instance.FullWave(ifcIngame.instance.col[7], 0, 0.5f);
                    }
                }
            }
            else
            {
                if (currentLevel.GetMaxRounds() != int.MaxValue && roundsDone >= currentLevel.GetMaxRounds() && currentLevel.sequencer != Level.Sequencer.SurvivalMode)
                {
                    inGame = false;
                    Game2.instance.currentDrawing.revealed = Game2.instance.currentDrawing.width * Game2.instance.currentDrawing.height;
                }
                else
                {
                    delayedRound = true;
                    
                    Game2.instance.currentDrawing.revealed = Game2.instance.currentDrawing.width * Game2.instance.currentDrawing.height;

                    Invoke("DelayedRound", 0.5f);

                    model_quad.RefreshCubiInstances();
                    ifcIngame.instance.FullWave(ifcIngame.instance.col[7], 0, 0.5f);
                }

                blockInteraction = true;
                Game2.timerunning = false;

                points++;
            }
        }
        else
        {
            inGame = false;
            Game2.instance.currentDrawing.revealed = Game2.instance.currentDrawing.width * Game2.instance.currentDrawing.height;
        }

        if (!inGame)
        {
            DoFinishTask(_win, _death);
        }
    }

    /// <summary>
    /// The &amp;&amp; means premium users never trigger an interstitial here. Campaign levels
    /// snapshot the old record before RefreshRecord; survival, zen and battle close through their
    /// own profile calls. The result feeds the end animation's new-best flag, and only campaign and
    /// survival levels get an end animation.
    /// </summary>
    void DoFinishTask(bool _win = true, bool _death = false)
    {
        ifcShare.lastAds = !Purchases.hasPremium && Publi.ShowInterstitial();
        inGame = false;

        Record.RecordSyncResult pc = Record.RecordSyncResult.Same;

        // Interstitials follow only a normal end, never a timeout, and only for non-premium
        // players on levels configured for them.
        bool canInter = !Purchases.hasPremium && endReason == EndReason.Ended;
        bool levelInter = currentLevel.hasPremium;
        bool configInter = currentLevel.hasInterstitial;

        ifcPremium.interstitial = canInter && configInter;

        if (currentLevel.index >= 0)
        {
            previousTime = Profile.currentProfile.records[currentLevel.index].time;
            previousRounds = Profile.currentProfile.records[currentLevel.index].rounds;
            previousErrors = Profile.currentProfile.records[currentLevel.index].errors;

            pc = Profile.currentProfile.RefreshRecord(currentLevel.index, endReason == EndReason.Ended, roundsDone, levelTime, errors);
        }
        else if (currentLevel.id == "survival")
            pc = CloseSurvival();
        else if (currentLevel.id == "z_survival")
            CloseZen();
        else if (currentLevel.id == "battle")
            Profile.currentProfile.ProcessBattle();

        DoGameOver();

        if (currentLevel.index >= 0 || currentLevel.index == -1) {
            // Parsed as death, or zero stars on a non-tutorial level; a tutorial level with zero
            // stars still gets the win animation.
            if (_death || CalcPoints() <= 0 && !currentLevel.isTutorial) {
                ExitLoseAnim.Show(pc == Record.RecordSyncResult.BestNew);
                MelvovexAudio.WEvent("game_end_lose", 0, 1, 1);
            } else {
                ExitWinAnim.Show(pc == Record.RecordSyncResult.BestNew);
                MelvovexAudio.WEvent("game_end_win", 0, 1, 1);
            }
        }

        DrawingInstance.shakeOffset = Vector3.zero;
        MelvovexAudio.WEvent("quake_end", 0, 1, 1);

        Ranking.Refresh();
    }


    /// <summary>
    /// Stores the survival result in the profile and reports roundsDone as the leaderboard score.
    /// </summary>
    public Record.RecordSyncResult CloseSurvival(bool _aborted = false)
    {
        var pc = Profile.currentProfile.ProcessSurvival(roundsDone, levelTime, errors);
        Ranking.ReportScore(roundsDone);
        Ranking.Refresh();

        return pc;
    }

    public Record.RecordSyncResult CloseZen(bool _aborted = false) // Zen mode
    {
        var pc = Profile.currentProfile.ProcessZen(roundsDone, levelTime, errors);
        Ranking.ReportScoreZen(roundsDone);
        return pc;
    }
    #endregion

    /// <summary>
    /// Compares every cell's state with each player's input grid; input 1 scores for player 1 and
    /// input 0 for player 2. If both match in the same call, player 1 takes the point.
    /// </summary>
    public void CheckMPFinished()
    {
        bool check0 = true, check1 = true;

        for (int x = 0; x < currentDrawing.width; ++x)
        {
            for (int y = 0; y < currentDrawing.height; ++y)
            {
                check0 &= currentDrawing.map[x, y].rstate == currentDrawing.input[0][x, y].rstate;
                check1 &= currentDrawing.map[x, y].rstate == currentDrawing.input[1][x, y].rstate;
            }
        }

        if (check0 || check1)
        {
            if (check1)
            {
                this.p1_points += 1;
                this.lastWonP1 = true;
            }
            else
            {
                this.p2_points += 1;
                this.lastWonP1 = false;
            }
                
            Finished(true);
        }
    }

    /// <summary>
    /// Shows each side's tutorial message while its grid does not match; once both match, the
    /// tutorial board is cleared and a real duel starts.
    /// </summary>
    public void CheckMPTuto()
    {
        bool check0 = true, check1 = true;

        for (int x = 0; x < currentDrawing.width; ++x)
        {
            for (int y = 0; y < currentDrawing.height; ++y)
            {
                check0 &= currentDrawing.map[x, y].rstate == currentDrawing.input[0][x, y].rstate;
                check1 &= currentDrawing.map[x, y].rstate == currentDrawing.input[1][x, y].rstate;
            }
        }

        ifcIngame.instance.SetTutoMessage(true, !check1);

        ifcIngame.instance.SetTutoMessage(false, !check0);

        if(check0 && check1)
        {
            Clean();
            SetupMultiplayer();
        }
    }

    /// <summary>
    /// Counts the boards for the pattern's symmetry (symmetry minus 1 cast to a display) and
    /// requires each one's original to report done. Update also calls it when time runs out, so a
    /// complete board at zero time still counts as a win.
    /// </summary>
    public bool CheckFinished()
    {
        bool check = true;

        for (int i = 0; i < Sym.BoardsInDisplay((Sym.Display)(currentRound.pattern.symmetry - 1)); ++i)
        {
            check &= reflex_quad[i].original.CheckFinished();
        }

        if (check)
        {
            Finished(true);
        }

        return check;
    }

    /// <summary>
    /// The normal record keeps the smallest elapsed round time, with 0 meaning unset; example:
    /// maxTime 15 and time 6 left store 9 if lower than the record.
    /// </summary>
    private void DoGameOver()
    {
        switch (mode)
        {
            case Mode.Normal:
                if (this.record_normal == 0 || this.record_normal > (maxTime - time))
                    this.record_normal = maxTime - time;
                break;
            case Mode.TimeAttack:
                if (this.record_timeattack < this.points)
                    this.record_timeattack = this.points;
                break;
            case Mode.Survival:
                if (this.record_survival < this.points)
                    this.record_survival = this.points;
                break;
        }
    }

    /// <summary>
    /// Copies length items starting at index; index + length must not exceed data's length or array
    /// access throws.
    /// </summary>
    public static T[] SubArray<T>(T[] data, int index, int length)
    {
        T[] result = new T[length];
        for (int i = 0; i < length; ++i)
        {
            result[i] = data[i + index];
        }
        return result;
    }

    public GameObject InstantiateCubi(Cubi _cubi)
    {
        return model_quad.InstantiateCubi(_cubi).gameObject;
    }

    /// <summary>
    /// Unlike GetVal, the Points kind scores with the drawing's sPoints rather than roundsDone.
    /// </summary>
    public int GetScore() {
        float val = 0;

        switch (currentLevel.starValue)
        {
            case Level.StarValue.Rounds: val = roundsDone; break;
            case Level.StarValue.TotalTime: val = levelTime; break;
            case Level.StarValue.Points: val = currentDrawing.sPoints; break;
        }

        return GetScore(currentLevel, val);
    }

    /// <summary>
    /// Linear scale whose zero lies one star-step below star 0. Example with thresholds 10, 20, 30:
    /// minV = 0 and maxV = 30, so a value of 15 scores 150 and anything below 0 scores 0. An unset
    /// first threshold is extrapolated from the other two: thresholds of int.MaxValue, 20, 30 give
    /// 10.
    /// </summary>
    public int GetScore(Level _level, float _value) {
        // Calculate star value
        float val = _level.GetStarVal(0);

        if (val >= int.MaxValue)
            val = _level.GetStarVal(1) - (_level.GetStarVal(2) - _level.GetStarVal(1));

        // Star 1 = 100%, Star 2 = 200%, Star 3 = 300%
        float minV = val - (_level.GetStarVal(1) - val);
        float maxV = _level.GetStarVal(2);

        // Clamp (min star to 100 score point, and al the rest that has not reached the 100% to 0 - and up star to 300)
        float score = Mathf.Clamp(((_value - minV) / (maxV - minV)) * 300, 0, float.MaxValue);

        // Round the final value
        return Mathf.RoundToInt(score);
    }

    /// <summary>
    /// Builds a new Drawing for the round, switches on its gameplay features, then hands each
    /// symmetry to a board. Symmetries that differ from their pposition, or every symmetry in
    /// Mines, take successive reflex slots, so reflex_quad needs at least that many entries.
    /// </summary>
    private void MakeDrawing(Round r)
    {
        inGame = true;
        int w = r.width;
        int h = r.height;

        Drawing d = new Drawing(w, h, r.colors, custom_density);
        currentDrawing = d;

        // currentRound and custom_gameplay are both set from r in SetupRound, so either check sees
        // the same gameplay.
        if (currentRound.gameplay == Drawing.GamePlay.Ejercito)
        {
            d.SetEjercito();
        }

        d.SetSkulls(currentRound.skulls);
        d.SetLaser(currentRound.laser, currentRound.laserSpeed);

        if (this.custom_gameplay == Drawing.GamePlay.Mines)
        {
            d.SetMines();
        }

        if (this.custom_gameplay == Drawing.GamePlay.Multiplayer)
        {
            d.SetMultiplayer();
        }

        if (this.custom_gameplay == Drawing.GamePlay.MultiplayerTuto)
        {
            d.SetMultiplayerTuto();
        }

        d.SetBomb(currentRound.bombNum);

        if (currentRound.numbers)
            d.SetupNums();

        if (currentRound.quake)
            d.SetupQuake();

        Sym[] s = r.pattern.GetAll(); int j = 0;
        for (int i = 0; i < s.Length; ++i)
        {
            bool f = s[i].position != s[i].pposition;

            if (f || this.currentRound.gameplay == Drawing.GamePlay.Mines)
            {
                this.reflex_quad[j].reflex = true;
                this.reflex_quad[j].mainDraw = false;

                if (currentRound.gameplay == Drawing.GamePlay.MultiplayerTuto && s[i].position == Sym.Position.Up)
                    this.reflex_quad[j].reflex = false;

                // In Mines only boards whose position matches pposition take input, unless the
                // round marks all boards as mines.
                if (this.currentRound.gameplay == Drawing.GamePlay.Mines)
                    this.reflex_quad[j].reflex = s[i].position == s[i].pposition || r.allMines;

                if (this.reflex_quad[j].reflex)
                {
                    // Each interactive board gets its own input grid from the drawing; LookForTick
                    // reports the board index of a hit.
                    this.reflex_quad[j].inputIndex = d.NewInput();
                }

                reflex_quad[j].Set(d, s[i]);

                ++j;
            }
            else
            {
                this.model_quad.reflex = false;
                this.model_quad.mainDraw = true;

                model_quad.Set(d, s[i]);
            }
        }

        if (r.startRotate)
            model_quad.StartRotate();

        // The potato's first hop needs the round's boards.
        if (currentRound.patata)
            d.SetupPatata();

        // Swaps and the tip search run after all boards are set.
        if (this.custom_gameplay == Drawing.GamePlay.Swaps) d.SetSwap(r.colors);

        d.SearchTip2();
    }

    /// <summary>
    /// Update still advances end animations and timeout audio while paused.
    /// </summary>
    public void Pause()
    {
        this.pause = true;
    }

    public void UnPause()
    {
        this.pause = false;
    }

    public void Close()
    {
        aborted = true;
        inGame = false;
        pause = false;
        Clean();
    }

    /// <summary>
    /// Each frame: end animations, timeout audio, pause, the entry pause, the duel animation, then
    /// the clocks. After the clocks it handles timeout, touches, and the one-time tutorial check.
    /// </summary>
    public void Update()
    {
        if (ExitWinAnim.running)
            ExitWinAnim.DoStep(Time.deltaTime);

        if (ExitLoseAnim.running)
            ExitLoseAnim.DoStep(Time.deltaTime);

        if (inTimeout) {
            // The timeout sound stops when play ends, when no level time has run, or when time
            // climbs back above a tenth of levelTime.
            if (!inGame || levelTime <= 0 || time > 0.1f * levelTime) {
                MelvovexAudio.WEvent("timeout_end", 0, 1, 1);
                inTimeout = false;
            }
        }

        if (pause)
            return;

        if (enterTime >= 0)
        {
            enterTime -= Time.deltaTime;
            return;
        }
        else if (exitTime >= 0) {
            exitTime -= Time.deltaTime;
        }

        if (duelSequenceTime > 0)
        {
            DuelRoundSequence();
        }

        if (inGame && Game2.timerunning) {
            levelTime += Time.deltaTime;
            timeRoundDebug += Time.deltaTime;
        }

        if (inGame && time > 0 && Game2.timerunning)
        {
            // The no-time option stops the countdown except in survival, and zen never counts
            // down.
            if (!Options.notime.content || currentLevel.index == -1)
            {
                if (currentLevel.index != -3) {
                    var oldTime = time;
                    time -= Time.deltaTime;

                    // Example: after 30 seconds of level time the threshold is 3, so the warning
                    // starts when time drops from above 3 to 3 or less.
                    if (oldTime > 0.1f * levelTime && time <= 0.1f * levelTime) {
                        MelvovexAudio.WEvent("timeout_start", 0, 1, 1);
                        inTimeout = true;
                    }

                    if (time <= 0 && !CheckFinished())
                    {
                        inGame = false;
                        endReason = EndReason.Timeout;
                        Finished(false);
                        DoGameOver();
                    }
                }
            }
        }

        bool delayTimeForTuto = false;

        if (currentRound != null && currentRound.gameplay == Drawing.GamePlay.Multiplayer)
        {
            // In the first duel round, touches are ignored while the drawing's countdown runs.
            delayTimeForTuto = instance.currentDrawing.countDown > 0 && instance.roundsDone == 0;
        }

        if (inGame && !delayTimeForTuto)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                this.ProcessTouch(Input.touches[i].fingerId, Input.touches[i].phase, Input.touches[i].position, Input.touches[i].deltaPosition);
            }
        }

        #region Debug and TuToRiAl
        // Runs on the first Update, after every Awake and Start has finished.
        if (!checkedTuto)
        {
            TutoOnBegin();

            checkedTuto = true;
        }
        #endregion
    }

    public static bool IsOnTutorial() {
        return instance.currentLevel.index == 0 || instance.currentRound.gameplay == Drawing.GamePlay.MultiplayerTuto || (instance.currentLevel.sequencer == Level.Sequencer.SurvivalMode && instance.roundsDone < 2);
    }

    /// <summary>
    /// Per-finger state kept between frames; the layer is chosen on Began and kept for the rest of
    /// the gesture.
    /// </summary>
    class NewTouch {
        public int id;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;

        public CubiInstance ci;
        public CubiInstance lastci;
        public TouchLayer layer;
    }

    public enum TouchLayer { Cubis, Mold }

    /// <summary>
    /// Active touches by finger id, and a pool of released ones that GetTouch reuses.
    /// </summary>
    private Dictionary<int, NewTouch> touches = null;
    private List<NewTouch> allTouches = null;

    /// <summary>
    /// MDown fires only when the finger moves onto a different cubi, so a drag hits each cubi once;
    /// in Ejercito only the first contact counts. Gestures that begin on the exploded potato's
    /// board, outside the area HideDrawing checks, go to HideDrawing instead.
    /// </summary>
    private void ProcessTouch(int _id, TouchPhase _phase, Vector2 _position, Vector2 _delta) {
        if (touches == null)
            touches = new Dictionary<int, NewTouch>(10);

        NewTouch touch;

        if (touches.ContainsKey(_id)) touch = touches[_id];
        else { touch = GetTouch(); touches.Add(_id, touch); }

        var tapInfo = LookForTick(_position);
        var ci = tapInfo.ci;

        if (_phase == TouchPhase.Ended || _phase == TouchPhase.Canceled) {
            touches.Remove(_id);
            // The pool exists here because GetTouch created it when this finger was first seen.
            allTouches.Add(touch);
        } else {
            bool onMold = (currentDrawing.patataExploded && tapInfo.input == currentDrawing.patataInput && !HideDrawing.instance.Check(_position));

            if (_phase == TouchPhase.Began) {
                touch.lastci = null;
                touch.ci = null;

                touch.layer = onMold ? TouchLayer.Mold : TouchLayer.Cubis;
            }

            touch.lastci = touch.ci;
            touch.ci = ci;

            if (touch.layer == TouchLayer.Cubis) {
                if (!onMold && touch.ci != null && touch.lastci != touch.ci) {
                    if (Game2.instance.currentRound.gameplay != Drawing.GamePlay.Ejercito || _phase == TouchPhase.Began)
                        ci.MDown();
                }
            } else {
                HideDrawing.instance.Touch(_position, _delta);
            }
        }
    }

    /// <summary>
    /// Reuses released touches in first-in, first-out order, creating new ones only when the pool
    /// is empty.
    /// </summary>
    private NewTouch GetTouch() {
        if (this.allTouches == null)
            this.allTouches = new List<NewTouch>(10);

        if (this.allTouches.Count == 0) return new NewTouch();

        var t = this.allTouches[0];
        this.allTouches.RemoveAt(0);

        return t;
    }

    /// <summary>
    /// Example: an offset of (3, 1) gives |3 - 1| / (3 + 1) = 0.5; the value is 1 along an axis and
    /// 0 on a diagonal.
    /// </summary>
    private float Phase(Vector3 _origin, Vector3 _mousePos) {
        float val = 0;

        Vector3 mp = _mousePos - _origin;
        float minus = Mathf.Abs(Mathf.Abs(mp.x) - Mathf.Abs(mp.y));
        float plus = Mathf.Abs(mp.x) + Mathf.Abs(mp.y);

        val = minus / plus;

        return val;
    }

    public void Error() {
        this.errors++;
    }

    struct TapInfo {
        public CubiInstance ci;
        public int input;
    }

    /// <summary>
    /// Screen point to world at z 0, then the nearest cubi on any interactive board by squared
    /// distance. A hit needs a squared distance under 2, about 1.41 units; otherwise ci is null.
    /// </summary>
    private TapInfo LookForTick(Vector3 _screenPoint) {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(_screenPoint);
        worldPoint.z = 0;

        CubiInstance ci = null;
        int input = 0;
        float closestDist = float.MaxValue;

        for (int i = 0; i < this.reflex_quad.Length; ++i) {
            if (reflex_quad[i].instances != null) {
                var di = this.reflex_quad[i];
                if (di.reflex == false)
                    continue;

                for (int j = 0; j < di.instances.Count; ++j) {
                    var c = di.instances[j];
                    if (c != null) {
                        var cd = (worldPoint - c.transform.position).sqrMagnitude;

                        if (cd < closestDist) {
                            ci = c; input = i;
                            closestDist = cd;
                        }
                    }
                }
            }
        }

        if (closestDist < 2)
            return new TapInfo() { ci = ci, input = input };
        else
            return new TapInfo() { ci = null };
    }

    #region Tutorial
    /// <summary>
    /// A new player (negative stored level) who has not done the tutorial is sent into campaign
    /// level 0 once zone 0 is loaded with buttons and the zone screen is not showing; otherwise the
    /// flag stays false and, since this runs once, nothing is retried this session. A player with a
    /// stored level just gets the flag set.
    /// </summary>
    private void TutoOnBegin()
    {
        levelAct = (SaveCentral.GetPref("level") as PrefInt).content;

        if (levelAct < 0 && !(SaveCentral.GetPref("doneTutorial") as PrefBool).content)
        {
            if (IfcZone.zoneInstances[0].buttons.Length > 0 && IfcZone.zoneInstances[0].loaded && !Interface.instance.zoneScreen)
            {
                Interface.instance.InstaCampaign();
                IfcZone.StartLevel(0);
                (SaveCentral.GetPref("doneTutorial") as PrefBool).SetValue(true);
            }
        }
        else if (levelAct >= 0 && !(SaveCentral.GetPref("doneTutorial") as PrefBool).content)
        {
            (SaveCentral.GetPref("doneTutorial") as PrefBool).SetValue(true);
        }
    }
    #endregion
}
