/*
 * Drives the in-game HUD: per-round colors, the sliding header and footer, the time bar, the
 * star-progress footer, the duel score and countdown labels, and the pause, quit and restart
 * flows. Setup must run before play. It calls DoStart to cache child references, copies a palette
 * into col and hides the per-round labels. ChangeRound then sizes the bar and rotates the zone
 * overlay. Each Update places the overlays on the playfield, then either handles the multiplayer
 * labels and returns early, or animates the headers, refreshes the title and stars, and drives the
 * bar while unpaused. All game state is read from Game2.instance and Interface.instance. Quit,
 * FullQuit, Restart and Fermer log to analytics and tear the game down, mostly inside a veil
 * callback.
 */
using UnityEngine;
using static Drawing;
using UnityEngine.UI;

public class ifcIngame : MonoBehaviour
{
    /// <summary>
    /// Set in DoStart, not when the object loads, so it stays null until Setup or the first Update
    /// has run; Fermer, Quit, Restart and ChangeRound read it.
    /// </summary>
    public static ifcIngame instance;

    public GameObject powerup0;
    /// <summary>
    /// Single-player base palette; its length sets the size of col, so palleteMP must have at least
    /// as many entries. Entry 0 colors the camera background and every veil, entry 4 tints
    /// tutorial1, and entry 5 is returned by GetCorrection.
    /// </summary>
    public Color[] pallete1;
    public Color[] pallete2;
    public Color[] pallete3;
    public Color[] pallete4;
    public Color[] pallete6;
    public Color[] pallete7;
    /// <summary>
    /// Copied into col instead of pallete1 for Multiplayer and MultiplayerTuto rounds; entry 4
    /// tints both duel tutorials.
    /// </summary>
    public Color[] palleteMP;
    public Tutorial tutorial1;
    public Tutorial tutorial2;
    public Tutorial tutorial3;
    /// <summary>
    /// Working palette rebuilt by Setup and read by slot index: 0 background, 3 HUD text, 4 base
    /// draw, 5 draw, 6 base reflex, 7 reflex; GetMulti reads 6 plus a state.
    /// </summary>
    public Color[] col;
    /// <summary>
    /// Bar tint by remaining time fraction: entry 0 at half or more, entry 1 below half, entry 2
    /// below a quarter.
    /// </summary>
    public Color[] barColors;
    public RectTransform cartela;
    public LocalizedText cartelaText;
    /// <summary>
    /// When true, SetupHeaders still computes the header and footer positions but does not write
    /// them.
    /// </summary>
    bool pause;
    private RectTransform bar;
    public Text barText;
    float bart;
    public GameObject fxFullWave;
    public ifcPause ifcPause;
    /// <summary>
    /// Localized strings fetched once in Setup so that UpBarKeepUp, which runs every frame, does
    /// not call Localization each time.
    /// </summary>
    string cachedLround;
    string cachedLbest;
    string cachedLbest2;
    public GameObject pauseButton;
    public GameObject unpauseButton;
    /// <summary>
    /// Guards DoStart so the child lookups happen once, whether Setup or Update reaches it first.
    /// </summary>
    bool doneStart;
    public GameObject starsParent;
    public GameObject starsParent2;
    public Text s1, s2, s3, s4;
    Text p3;
    Text p5, p6;
    LocalizedText p1, p2, p4;
    public GameObject p7, p8;
    /// <summary>
    /// Fill bars of the star footer: b0 to b3 belong to the three-star layout and b4 and b5 to the
    /// single-threshold layout. Each is filled by moving one horizontal offset between its hidden
    /// value and 0.
    /// </summary>
    public RectTransform b0, b1, b2, b3, b4, b5;
    public LocalizedText title;
    public LocalizedText survivalBestLabel;
    public Text subtitle;
    public GameObject survivalBestLabelIcon;
    public GameObject st1, st2, st3, st4;
    public GameObject sto1, sto2, sto3, sto4;
    /// <summary>
    /// Negated widths of b0 to b5, read in DoStart. An offset at soN hides the bar fully and 0
    /// shows it fully, so each rect must have its full width when DoStart runs.
    /// </summary>
    float so0, so1, so2, so3, so4, so5;
    RectTransform footer, header;
    GameObject fermer;
    /// <summary>
    /// Seconds elapsed in each star pulse animation; each is reset to 0 when it passes 1.
    /// </summary>
    float wave1 = 0f, wave2 = 0f, wave3 = 0f, wave4 = 0f;
    /// <summary>
    /// Whole second last written to barText; -1 forces the first write.
    /// </summary>
    int lastTime = -1;
    /// <summary>
    /// Progress of the header and footer ease, between 0 and 1. OnDisable resets it to 0.
    /// </summary>
    float time;
    public Transform zoneColors;
    public Transform zoneMultiplayer;

    /// <summary>
    /// Local y positions of the footer and header when hidden and when shown; SetupHeaders blends
    /// between each pair.
    /// </summary>
    private const float hiddenFooter = -400;
    private const float hiddenHeader = 492;
    private const float sFooter = -320;
    private const float sHeader = 328;
    private const float pauseShownPos = -216;

    //temp var
    RectTransform bartr;
    Image barrd;
    /// <summary>
    /// Prop size used by the last SetupBar call; Update calls SetupBar again when the model quad's
    /// prop size differs from this value.
    /// </summary>
    float lastBarProp;

    public void Setup ()
    {
        // On the first call the object is activated and DoStart runs; later calls skip straight to
        // recolouring.
        if (!doneStart)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            DoStart();
            doneStart = true;
        }

        // Re-read on every Setup, so a language change takes effect the next time Setup runs.
        cachedLround = Localization.GetText(5);
        cachedLbest = Localization.GetText(7);
        cachedLbest2 = Localization.GetText("interface", 60);

        // col takes its length from pallete1 even in multiplayer, so palleteMP is read over the
        // same index range.
        col = new Color[pallete1.Length];
        bool multiplayer = (Game2.instance.currentRound.gameplay == Drawing.GamePlay.Multiplayer || Game2.instance.currentRound.gameplay == Drawing.GamePlay.MultiplayerTuto);
        for (int i = 0; i < col.Length; i++)
        { 
            if (multiplayer)
            col[i] = palleteMP[i];
            else
            col[i] = pallete1[i];
        }
        // Outside multiplayer, the reflex slot 7 takes the zone's entry from contColors, so it
        // overrides the palette value.
        int zone = Zone.ZoneIndexForLevel(Game2.instance.currentLevel.index);
        if (!multiplayer)
            col[7] = Interface.instance.contColors[zone];

        // When the level's first round uses more than one color, slots 4, 5 and 8 all take the
        // zone's comp color. This applies in multiplayer too.
        if (Game2.instance.currentLevel.rounds[0].colors > 1)
        {
            col[4] = Interface.instance.compColors[zone];
            col[5] = Interface.instance.compColors[zone];
            col[8] = Interface.instance.compColors[zone];
        }


        // Slot 3 is the shared text color for every HUD label below and for the subtitle.
        Interface.instance.mainCamera.backgroundColor = col[0];
        transform.Find("p1_label").GetComponent<Text>().color = col[3];
        transform.Find("p1_points").GetComponent<Text>().color = col[3];
        transform.Find("p2_points").GetComponent<Text>().color = col[3];
        transform.Find("countdown").GetComponent<Text>().color = col[3];
        transform.Find("countdown2").GetComponent<Text>().color = col[3];
        subtitle.color = col[3];

        // All duel labels and the bar start hidden; Update turns the labels back on only for
        // non-tutorial multiplayer, and BarKeepUp reveals the bar.
        transform.Find("p1_label").gameObject.SetActive(false);
        transform.Find("p1_points").gameObject.SetActive(false);
        transform.Find("p2_points").gameObject.SetActive(false);
        transform.Find("countdown").gameObject.SetActive(false);
        transform.Find("countdown2").gameObject.SetActive(false);
        bar.gameObject.SetActive(false);

        // Fills the title at once. SetupHeaders(0) places the header and footer at the current
        // ease state without advancing time.
        UpBarKeepUp();
        SetupHeaders(0);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns a new copy of the fxFullWave prefab on each call and passes the color, start delay
    /// and duration to its component.
    /// </summary>
    public void FullWave(Color _color, float _delay = 0, float _maxTime = 1)
    {
        GameObject go = Instantiate(fxFullWave);
        go.GetComponent<fxFullWave>().Setup(_color, _delay, _maxTime);
    }

    /// <summary>
    /// Resetting time makes the next slide-in start from the hidden positions; SetupHeaders(0)
    /// applies that state right away.
    /// </summary>
    void OnDisable()
    {
        time = 0;
        SetupHeaders(0);
    }

    /// <summary>
    /// The bar needs both the level's conditions and an active game.
    /// </summary>
    public static bool ShowBar()
    {
        return ShowBarLevel() && Game2.instance.inGame;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the last group reads (maxTime &gt; 0 and not
    /// Ejercito) or the Survival sequencer. For example, a regular level with index 3 and the
    /// notime option on fails the first clause and shows no bar. Survival (-1) ignores notime, and
    /// index -3 never shows a bar.
    /// </summary>
    public static bool ShowBarLevel()
    {
        return (!Options.notime.content || Game2.instance.currentLevel.index == -1) && Game2.instance.currentLevel.index != -3 && (Game2.instance.maxTime > 0 && Game2.instance.currentRound.gameplay != GamePlay.Ejercito || Game2.instance.currentLevel.sequencer == Level.Sequencer.Survival);
    }

    public void Fermer()
    {
        // Ignored while a duel sequence time is running, which is any value of 0 or more.
        if (Game2.instance.duelSequenceTime < 0)
        {
            MelvovexAudio.WEvent("click_positive");
            MelvovexAudio.WEvent("return_to_menu");
            PopupBattleResult.onBattle = false;
            Interface.instance.popupBattleResult.Reset();

            // Tutorial duels are logged as an aborted tutorial; every other duel is logged as an
            // aborted game, both against the profile's battle record.
            if (Game2.instance.currentRound.gameplay == GamePlay.MultiplayerTuto)
            {
                Analytics.AbortGameTutorial(Profile.currentProfile.battle);

            }
            else
            {
                Analytics.AbortGame(Profile.currentProfile.battle);
            }

            // Game state is cleared inside the veil callback. The shake offset reset and quake-end
            // sound below run immediately, without waiting for it.
            Interface.instance.StartUberveil(0.5f, 0.5f, instance.pallete1[0], delegate {
                tutorial2.gameObject.SetActive(false);
                tutorial3.gameObject.SetActive(false);
                Game2.instance.aborted = true;
                Game2.instance.inGame = false;
                Game2.instance.Clean();
                Game2.instance.enterTime = -1;
                Interface.instance.UpdateVisible();
                Game2.instance.pause = false;
            });

            DrawingInstance.shakeOffset = Vector3.zero;
            MelvovexAudio.WEvent("quake_end");
        }
    }

    /// <summary>
    /// Rebuilds the title, subtitle, pause buttons, star footers and best label every single-player
    /// frame. Survival (-1) and online (-3) show "round N" with no subtitle. Regular levels show
    /// the level name, plus progress while unpaused: 3 rounds done of 10 gives "3/10".
    /// </summary>
    void UpBarKeepUp()
    {
        string line2 = string.Empty;
        string line1 = ifcPause.LevelName();
        if (Game2.instance.currentLevel.index == -1 || Game2.instance.currentLevel.index == -3)
        {
            line1 = cachedLround + " " + Game2.instance.roundsDone;
        }
        else if (Game2.instance.currentLevel.index >= 0 && !Game2.instance.pause)
        {
            line2 = Game2.instance.roundsDone + "/" + Game2.instance.currentLevel.maxRounds;
        }
        // The subtitle is written only when its text changes.
        if (subtitle.text != line2)
        {
            subtitle.text = line2;
        }
        title.Set(line1);

        // The pause button is shown while unpaused on levels -1 and above, and on -3, so never on
        // -2.
        bool activeState = !Game2.instance.pause && (Game2.instance.currentLevel.index >= -1 || Game2.instance.currentLevel.index == -3);
        if (pauseButton.activeSelf != activeState)
        {
            pauseButton.SetActive(activeState);
        }

        // The unpause button is shown only while paused, with the pre-level popup inactive, on
        // levels -1 and above.
        bool activeState2 = !Interface.instance.popupPreLevel2.isActiveAndEnabled && Game2.instance.pause && Game2.instance.currentLevel.index >= -1;
        if (unpauseButton.activeSelf != activeState2)
        {
            unpauseButton.SetActive(activeState2);
        }

        StarsRefresh();
        StarsRefresh2();

        // The best-score label and the star bar never show together.
        if (survivalBestLabel.transform.parent.gameObject.activeSelf != (!Game2.instance.starBar))
        survivalBestLabel.transform.parent.gameObject.SetActive(!Game2.instance.starBar);

        if (!Game2.instance.starBar)
        {
            // On online play, or with notime on a regular level, the label shows the fixed second
            // string and hides its icon. Otherwise it shows the larger of the stored
            // endless_normal rounds and the current roundsDone: stored 12 with 15 done shows 15.
            bool nolocalize = Game2.instance.currentLevel.index == -3 || (Options.notime.content && Game2.instance.currentLevel.index >= 0);
            if (this.survivalBestLabelIcon.gameObject.activeSelf != !nolocalize)
                survivalBestLabelIcon.gameObject.SetActive(!nolocalize);

            string labelText = (nolocalize) ? cachedLbest2 : cachedLbest + ": " + Mathf.Max(Profile.currentProfile.endless_normal.rounds, Game2.instance.roundsDone);

            survivalBestLabel.Set(labelText);
        }
    }

    /// <summary>
    /// Sets instance on every call. The lookups run only while p1 is null, so they happen once, and
    /// the so values keep the widths that b0 to b5 had at that moment.
    /// </summary>
    public void DoStart()
    {
        instance = this;

        if (p1 == null)
        {
            p1 = transform.Find("p1_label").GetComponent<LocalizedText>();
            fermer = transform.Find("fermer").gameObject;
            p2 = transform.Find("p1_points").GetComponent<LocalizedText>();
            p4 = transform.Find("p2_points").GetComponent<LocalizedText>();
            p5 = transform.Find("countdown").GetComponent<Text>();
            p6 = transform.Find("countdown2").GetComponent<Text>();
            so0 = b0.rect.width * -1f;
            so1 = b1.rect.width * -1f;
            so2 = b2.rect.width * -1f;
            so3 = b3.rect.width * -1f;
            so4 = b4.rect.width * -1f;
            so5 = b5.rect.width * -1f;
            footer = transform.Find("footer").GetComponent<RectTransform>();
            header = transform.Find("header").GetComponent<RectTransform>();
            bar = transform.Find("bar").GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Maps the special indices -1, -2 and -3 to fixed names; any other index becomes "Level " plus
    /// the number, e.g. "Level 4".
    /// </summary>
    string levelTitle
    {
        get
        {
            int i = Game2.instance.currentLevel.index;
            string s = string.Empty;
            switch (i)
            {
                case -1:
                    s = "Survival"; // HARDCODED
                    break;
                case -2:
                    s = "Battle"; // HARDCODED
                    break;
                case -3:
                    s = "Online Multiplayer"; // HARDCODED
                    break;
                default:
                    s = "Level " + i; // HARDCODED
                    break;
            }
            return s;
        }
    }

    /// <summary>
    /// Shows or hides the time bar and sets its fill and tint from Game2.instance.time / maxTime.
    /// </summary>
    public void BarKeepUp()
    {
        if (bartr == null)
        {
            bartr = bar.GetChild(0).GetComponent<RectTransform>();
            barrd = bar.GetChild(0).GetComponent<Image>();
        }

        if (ShowBar())
        {
            if (!bar.gameObject.activeSelf)
            {
                bar.gameObject.SetActive(true);
            }

            //Acha a porcentagem restante
            float a = Mathf.Clamp01(Game2.instance.time / Game2.instance.maxTime);

            //Cuida se for timecount
            if (Game2.instance.currentLevel.starValue == Level.StarValue.TotalTime)
            {
                // In TotalTime mode the bar shows a clock of levelTime, formatted only when the
                // whole second changes. For example, 125.4 gives minute 2 and second 5, shown as
                // "02:05".
                var segundo = Mathf.FloorToInt(Game2.instance.levelTime % 60);

                if (segundo != lastTime)
                {
                    lastTime = segundo;
                    var minuto = Mathf.FloorToInt(Game2.instance.levelTime / 60);
                    //Coloca o texto
                    barText.text = (minuto < 10 ? "0" + minuto : minuto.ToString()) + ":" + (segundo < 10 ? "0" + segundo : segundo.ToString());
                }

                // In TotalTime mode the fill stays pinned at the same offset; only the clock text
                // changes.
                bartr.offsetMax = new Vector2(-1f * (bar.rect.width - 9), bartr.offsetMax.y);
            }
            else
            {
                // The fill's right offset moves from -9 at a full fraction (1) to -(width - 9)
                // when empty (0). With a width of 509 and a = 0.25: Lerp(-9, -500, 0.75) =
                // -377.25.
                bartr.offsetMax = new Vector2(Mathf.Lerp(-9f, -1f * (bar.rect.width - 9), 1f - a), bartr.offsetMax.y);
            }

            // The tint is chosen from the fraction in both modes.
            Color c = barColors[0];
            if (a < 0.25f)
            {
                c = barColors[2];
            }
            else if (a < 0.5f)
            {
                c = barColors[1];
            }
            // Moves a deltaTime * 5 share toward the target each frame, so color changes fade in
            // rather than snap.
            barrd.color = Color.Lerp(barrd.color, c, Time.deltaTime * 5f);

            Vector3 p = bartr.parent.localPosition;
            bartr.parent.localPosition = p;
        }
        else if (bar.gameObject.activeSelf)
        {
            bar.gameObject.SetActive(false);
        }
    }

    void SetupBar()
    {
        // bart = 1087 × realwidth × prop size / 8. For example, realwidth 8 and prop size 1 give
        // 1087, so the offsets become -543.5 and +543.5 around the anchor.
        float width = 1029 + 30 + 28;
        bart = width * (Game2.instance.model_quad.realwidth * Game2.instance.model_quad.GetPropSize()) / 8;
        lastBarProp = Game2.instance.model_quad.GetPropSize();
        bar.GetComponent<RectTransform>().offsetMin = new Vector2(-0.5f * bart, bar.GetComponent<RectTransform>().offsetMin.y);
        bar.GetComponent<RectTransform>().offsetMax = new Vector2(0.5f * bart, bar.GetComponent<RectTransform>().offsetMax.y);

        // The clock text is shown only in TotalTime mode, matching the branch in BarKeepUp.
        bool barTimeState = Game2.instance.currentLevel.starValue == Level.StarValue.TotalTime;
        if (barText.gameObject.activeSelf != barTimeState)
        {
            barText.gameObject.SetActive(barTimeState);
        }
    }

    void SetupZone()
    {
        // The zone color overlay shows only while unpaused in non-multiplayer rounds. It is
        // rotated about z by the pattern position: Up 0, Down 180, Left 90, Right 270 degrees; any
        // other position gets 0.
        bool zoneState = !Game2.instance.pause && Game2.instance.currentRound.gameplay != GamePlay.Multiplayer && Game2.instance.currentRound.gameplay != GamePlay.MultiplayerTuto;
        if (zoneColors.gameObject.activeSelf != zoneState)
        {
            zoneColors.gameObject.SetActive(zoneState);
        }
        if (zoneState)
        {
            float angle = 0;
            switch (Game2.instance.currentRound.pattern.position)
            {
                case Sym.Position.Up:
                    angle = 0;
                    break;
                case Sym.Position.Down:
                    angle = 180;
                    break;
                case Sym.Position.Left:
                    angle = 90;
                    break;
                case Sym.Position.Right:
                    angle = 270;
                    break;
            }
            zoneColors.localRotation = Quaternion.Euler(0, 0, angle);
        }
        
        // The duel overlay shows only for Multiplayer, not for MultiplayerTuto.
        bool multiState = Game2.instance.currentRound.gameplay == GamePlay.Multiplayer;
        if (zoneMultiplayer.gameObject.activeSelf != multiState)
        {
            zoneMultiplayer.gameObject.SetActive(multiState);
        }
    }

    public void StartMultiTutorial(bool _show = true)
    {
        // Both tutorial objects are toggled together, based on tutorial2's state alone.
        if (tutorial2.gameObject.activeSelf != _show)
        {
            tutorial2.gameObject.SetActive(_show);
            tutorial3.gameObject.SetActive(_show);
        }
        tutorial2.SetColor(palleteMP[4]);
        tutorial3.SetColor(palleteMP[4]);
        // Updates the message groups for both players.
        SetTutoMessage(true, _show);
        SetTutoMessage(false, _show);
    }

    public void SetTutoMessage(bool _player1, bool _mode)
    {
        // _player1 picks tutorial2, otherwise tutorial3. texts2 follow _mode and texts3 get the
        // opposite, so only one group is visible.
        GameObject[] textsMode = (_player1 ? tutorial2: tutorial3).texts2;
        for (int i = 0; i < textsMode.Length; i++)
        {
            textsMode[i].SetActive(_mode);
        }

        GameObject[] textsGrafiti = (_player1 ? tutorial2 : tutorial3).texts3;
        for (int i = 0; i < textsGrafiti.Length; i++)
        {
            textsGrafiti[i].SetActive(!_mode);
        }
    }

    /// <summary>
    /// Sizes the bar, sets the zone overlay and starts the tutorials. tutorial1 starts on the first
    /// round (roundsDone 0) of levels 0, -1 and -3; MultiplayerTuto rounds also start the duel
    /// tutorial.
    /// </summary>
    public void ChangeRound()
    {
        SetupBar();
        SetupZone();
        if (Game2.instance.currentLevel.index == 0 || Game2.instance.currentLevel.index == -1 || Game2.instance.currentLevel.index == -3)
        {
            if (Game2.instance.roundsDone == 0)
            {
                StartTutorial();
            }
        }

        if (Game2.instance.currentRound.gameplay == GamePlay.MultiplayerTuto)
        {
            instance.StartMultiTutorial(true);
        }
    }

    /// <summary>
    /// tutorial1 always takes its tint from pallete1, even when col was built from palleteMP.
    /// </summary>
    public void StartTutorial()
    {
        tutorial1.gameObject.SetActive(true);
        tutorial1.SetColor(pallete1[4]);
    }

    /// <summary>
    /// True for levels 0 and -1 while roundsDone is 0 or 1.
    /// </summary>
    bool showingTutorial
    {
        get
        {
            return (Game2.instance.currentLevel.index == 0 || Game2.instance.currentLevel.index == -1) && (Game2.instance.roundsDone < 2);
        }
    }

    /// <summary>
    /// Decided by the level's first round, not the current one.
    /// </summary>
    bool multituto
    {
        get
        {
            return Game2.instance.currentLevel.rounds[0].gameplay == GamePlay.MultiplayerTuto;
        }
    }

    /// <summary>
    /// inGame as seen at the latest Update.
    /// </summary>
    public bool lastIngame;

    public void Update ()
    {
        if (!doneStart)
        {
            DoStart();
            doneStart = true;
        }

        lastIngame = Game2.instance.inGame;

        // Both overlays are centred on the playfield each frame; the duel overlay also follows the
        // shake offset.
        Rect r = DrawingInstance.GetPlayfield();
        zoneColors.position = r.center;
        zoneMultiplayer.position = r.center + (Vector2)DrawingInstance.shakeOffset;

        if (Game2.instance.currentDrawing != null)
        {
            // countEdge is the full drawing height for vertical patterns and half of it otherwise,
            // using integer division (7 gives 3). dh adds that many prop-sized rows to the centre
            // y.
            int countEdge = Game2.instance.currentRound.pattern.vertical ? Game2.instance.currentDrawing.height : (Game2.instance.currentDrawing.height) / 2;
            float dh = r.center.y + countEdge * Game2.instance.model_quad.GetPropSize();

            // Worked case: dh = 1.578 gives (6.578 - 1.578) / 2 / 0.022222 ≈ 112.5, so the
            // subtitle sits at local y ≈ -146.5.
            float height = (6.578f - dh) / 2 / 0.022222f;
            float offset = -height - 34f;
            subtitle.transform.localPosition = new Vector3(0, offset, 0);
        }

        // On level -2 the point labels and ghosts go to four corners mirrored about the world
        // origin: p2 and p8 at +wp, p4 and p7 at -wp, with the y signs opposite per pair.
        if (Game2.instance.currentLevel.index == -2)
        {
            //Muda os points
            float maxyplayfield = r.center.y + 0.5f + Game2.instance.currentDrawing.height * 1.5f * Game2.instance.model_quad.GetPropSize();
            float wp = r.center.x + Game2.instance.currentDrawing.width * .5f * Game2.instance.model_quad.GetPropSize();
            p2.transform.position = new Vector3(wp, -maxyplayfield, p2.transform.position.z);
            p4.transform.position = new Vector3(-wp, maxyplayfield, p4.transform.position.z);

            //Muda os ghosts
            p7.transform.position = new Vector3(-wp, -maxyplayfield, p7.transform.position.z);
            p8.transform.position = new Vector3(wp, maxyplayfield, p8.transform.position.z);
        }

        bool visible = time > 0.5f && Game2.instance.currentLevel.index != -2 && !showingTutorial;
        bool visibleBar = visible && !ExitLoseAnim.running && !ExitWinAnim.running;
        if (Game2.instance.inGame)
        {
            // Decided from the level's first round. multiplayerReally excludes the tutorial duel,
            // which hides all seven duel labels but keeps the close button.
            bool multiplayer = Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.Multiplayer || Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.MultiplayerTuto;
            bool multiplayerReally = multiplayer && !multituto;

            // All seven labels are toggled together whenever p1 or p7 is out of step.
            if (p1.gameObject.activeSelf != multiplayerReally || p7.activeSelf != multiplayerReally)
            {
                p1.gameObject.SetActive(multiplayerReally);
                p2.gameObject.SetActive(multiplayerReally);
                p4.gameObject.SetActive(multiplayerReally);
                p5.gameObject.SetActive(multiplayerReally);
                p6.gameObject.SetActive(multiplayerReally);
                p7.gameObject.SetActive(multiplayerReally);
                p8.gameObject.SetActive(multiplayerReally);
            }
            if (fermer.activeSelf != multiplayer)
            {
                fermer.gameObject.SetActive(multiplayer);
            }

            if (multiplayer)
            {
                // The duel overlay is scaled by the first reflex quad's prop size.
                zoneMultiplayer.localScale = Vector3.one * Game2.instance.reflex_quad[0].GetPropSize();
                this.p1.Set(Localization.GetText(5) + " " + Game2.instance.roundsDone + "/" + Game2.duelRounds);
                this.p2.Set(Localization.GetText(6) + "  " + Game2.instance.p1_points);
                this.p4.Set(Localization.GetText(6) + "  " + Game2.instance.p2_points);

                // The countdown appears only in the first duel round, before the drawing's
                // countdown reaches 0, and never in the tutorial. It shows the ceiling, so 2.3
                // displays "3" on both mirrored labels.
                bool countdown = Game2.instance.currentDrawing.countDown > 0 && Game2.instance.roundsDone == 0 && !multituto;

                if (countdown)
                {
                    var target = Mathf.CeilToInt(Game2.instance.currentDrawing.countDown).ToString();

                    if (p5.text != target)
                    {
                        this.p5.text = target;
                        this.p6.text = target;
                    }
                }

                if (p5.gameObject.activeSelf != countdown)
                {
                    p5.gameObject.SetActive(countdown);
                    p6.gameObject.SetActive(countdown);
                }

                // In multiplayer the bar is hidden and the early return skips the header, title
                // and bar updates.
                if (bar.gameObject.activeSelf)
                {
                    bar.gameObject.SetActive(false);
                }

                return;
            }
        }


        // Reached for single-player rounds and whenever no game is active.
        SetupZone();
        SetupHeaders(Time.deltaTime);
        UpBarKeepUp();

        // While paused the bar is frozen; otherwise its size is redone first if the prop size
        // changed, then its fill updates.
        if (!Game2.instance.pause)
        {
            if (lastBarProp != Game2.instance.model_quad.GetPropSize())
            {
                SetupBar();
            }
            BarKeepUp();
        }
    }

    /// <summary>
    /// Does nothing until a level exists. It starts each call from the hidden positions, so any
    /// branch that leaves them untouched hides both bars.
    /// </summary>
    void SetupHeaders(float _delta)
    {
        if (Game2.instance.currentLevel == null)
        {
            return;
        }

        Vector3 localPosFooter = footer.localPosition;
        Vector3 localPosHeader = header.localPosition;
        localPosFooter.y = hiddenFooter;
        localPosHeader.y = hiddenHeader;

        // Multiplayer keeps the header and footer hidden.
        bool multi = Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.Multiplayer || Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.MultiplayerTuto;
        if (multi)
        {
            footer.localPosition = localPosFooter;
            header.localPosition = localPosHeader;
        }
        else
        {
            float easeTime = 0;
            if (Game2.instance.inGame)
            {
                // In game, the bars slide in at once, except on SurvivalMode sequencers or level
                // 0, which wait until roundsDone reaches 2. time grows at half of delta, so a full
                // slide takes 2 seconds: 0.016 s adds 0.008.
                if ((Game2.instance.currentLevel.sequencer != Level.Sequencer.SurvivalMode && Game2.instance.currentLevel.index != 0) || Game2.instance.roundsDone > 1)
                {
                    time = Mathf.Clamp01(time + _delta * 0.5f);
                    easeTime = Easing.Elastic3.Out(time);
                    localPosHeader.y = (1 - easeTime) * hiddenHeader + easeTime * sHeader;
                    localPosFooter.y = (1 - easeTime) * hiddenFooter + easeTime * sFooter;
                }
            }
            // Out of game, time is capped at 0.5 and falls at half speed, easing the bars from
            // shown toward hidden. While either exit animation holds its lock, both stay at the
            // shown positions.
            if (!Game2.instance.inGame)
            {
                if (!ExitWinAnim.lockUpBar && !ExitLoseAnim.lockUpBar)
                {
                    time = Mathf.Clamp(time - _delta * 0.5f, 0, 0.5f);
                    easeTime = Easing.Elastic3.In(1 - time);
                    localPosFooter.y = (1 - easeTime) * sFooter + easeTime * hiddenFooter;
                    localPosHeader.y = (1 - easeTime) * sHeader + easeTime * hiddenHeader;
                }
                else
                {
                    localPosFooter.y = sFooter;
                    localPosHeader.y = sHeader;
                }
            }
        }
        if (!pause)
        {
            footer.localPosition = localPosFooter;
            header.localPosition = localPosHeader;
        }
    }

    /// <summary>
    /// Three-threshold star footer, used when the star bar is on and star values 1 and 2 differ.
    /// StarsRefresh2 covers the equal case, so while the star bar is on exactly one footer is
    /// active, and neither when it is off.
    /// </summary>
    void StarsRefresh()
    {
        //Footer
        bool starBarState = (Game2.instance.starBar && (!(Game2.instance.currentLevel.GetStarVal(2) == Game2.instance.currentLevel.GetStarVal(1))));
        if (starsParent.activeSelf != starBarState)
        {
            starsParent.SetActive(starBarState);
        }

        if (starBarState)
        {
            // If star 0 ≤ star 1, higher values earn stars (val ≥ threshold); otherwise lower
            // values do (val < threshold). The outer limits extend one step past the ends: 10, 20,
            // 30 gives min 0 and max 40; 60, 40, 20 gives min 80 and max 0.
            bool inverted = Game2.instance.currentLevel.GetStarVal(0) <= Game2.instance.currentLevel.GetStarVal(1);
            float min = inverted ? 0 : Game2.instance.currentLevel.GetStarVal(0) - (Game2.instance.currentLevel.GetStarVal(1) - Game2.instance.currentLevel.GetStarVal(0));
            float max = inverted ? Game2.instance.currentLevel.GetStarVal(2) + (Game2.instance.currentLevel.GetStarVal(2) - Game2.instance.currentLevel.GetStarVal(1)) : 0;

            float val = Game2.instance.GetVal();

            bool star1 = false;
            bool star2 = false;
            bool star3 = false;

            if (inverted)
            {
                star1 = val >= Game2.instance.currentLevel.GetStarVal(0);
                star2 = val >= Game2.instance.currentLevel.GetStarVal(1);
                star3 = val >= Game2.instance.currentLevel.GetStarVal(2);
            }
            else
            {
                star1 = val < Game2.instance.currentLevel.GetStarVal(0);
                star2 = val < Game2.instance.currentLevel.GetStarVal(1);
                star3 = val < Game2.instance.currentLevel.GetStarVal(2);
            }

            // b0 is full once star 1 is earned; otherwise it fills over min to star 0. InverseLerp
            // also handles the descending range: min 80, star 0 = 60, val 70 gives half fill.
            if (star1)
            {
                b0.offsetMax = new Vector2(0, b0.offsetMax.y);
            }
            else
            {
                b0.offsetMax = new Vector2(Mathf.Lerp(so0, 0, Mathf.InverseLerp(min, Game2.instance.currentLevel.GetStarVal(0), Game2.instance.GetVal())), b0.offsetMax.y);
            }

            // When star 0 equals int.MaxValue, b1 uses a lower bound of star 1 minus (star 2 -
            // star 1).
            if (Game2.instance.currentLevel.GetStarVal(0) < int.MaxValue)
            {
                b1.offsetMax = new Vector2(Mathf.Lerp(so1, 0, Mathf.InverseLerp(Game2.instance.currentLevel.GetStarVal(0), Game2.instance.currentLevel.GetStarVal(1), Game2.instance.GetVal())), b1.offsetMax.y);
            }
            else
            {
                b1.offsetMax = new Vector2(Mathf.Lerp(so1, 0, Mathf.InverseLerp(Game2.instance.currentLevel.GetStarVal(1) - (Game2.instance.currentLevel.GetStarVal(2) - Game2.instance.currentLevel.GetStarVal(1)), Game2.instance.currentLevel.GetStarVal(1), Game2.instance.GetVal())), b1.offsetMax.y);
            }
            b2.offsetMax = new Vector2(Mathf.Lerp(so2, 0, Mathf.InverseLerp(Game2.instance.currentLevel.GetStarVal(1), Game2.instance.currentLevel.GetStarVal(2), Game2.instance.GetVal())), b2.offsetMax.y);

            // b3 fills from star 2 out to the extended limit.
            b3.offsetMax = new Vector2(Mathf.Lerp(so3, 0, Mathf.InverseLerp(Game2.instance.currentLevel.GetStarVal(2), max, Game2.instance.GetVal())), b3.offsetMax.y);
            //Star was updated
            if (st1.activeSelf != star1)
            {
                st1.SetActive(star1);

                if (star1)
                {
                    sto1.SetActive(true);
                    if (Game2.instance.roundsDone > 0)
                    {
                        FullWave(sto1.GetComponent<Image>().color);
                        MelvovexAudio.WEvent("get_star");
                    }
                }
            }
            if (st2.activeSelf != star2)
            {
                st2.SetActive(star2);

                if (star2)
                {
                    sto2.SetActive(true);
                    if (Game2.instance.roundsDone > 0)
                    {
                        FullWave(sto1.GetComponent<Image>().color);
                        MelvovexAudio.WEvent("get_star");
                    }
                }
            }
            if (st3.activeSelf != star3)
            {
                st3.SetActive(star3);

                if (star3)
                {
                    sto3.SetActive(true);
                    if (Game2.instance.roundsDone > 0)
                    {
                        FullWave(sto1.GetComponent<Image>().color);
                        MelvovexAudio.WEvent("get_star");
                    }
                }
            }

            //Anim
            float wsmall = 0.30f;
            float wbig = 1.20f;

            Color big = sto1.GetComponent<Image>().color;
            if (sto1.gameObject.activeSelf)
            {
                float velocity = 0.0f;
                wave1 += Time.deltaTime;
                if (wave1 > 1)
                {
                    sto1.SetActive(false);
                    wave1 = 0;
                }
                sto1.transform.localScale = Vector3.one * Mathf.Lerp(wsmall, wbig, Mathf.SmoothDamp(wave1, 0, ref velocity, 0.25f));
                sto1.GetComponent<Image>().color = new Color(big.r, big.g, big.b, 1 - Mathf.SmoothDamp(wave1, 0, ref velocity, 0.5f));
            }
            if (sto2.gameObject.activeSelf)
            {
                float velocity = 0.0f;
                wave2 += Time.deltaTime;
                if (wave2 > 1)
                {
                    sto2.SetActive(false);
                    wave2 = 0;
                }
                sto2.transform.localScale = Vector3.one * Mathf.Lerp(wsmall, wbig, Mathf.SmoothDamp(wave2, 0, ref velocity, 0.25f));
                sto2.GetComponent<Image>().color = new Color(big.r, big.g, big.b, 1 - Mathf.SmoothDamp(wave2, 0, ref velocity, 0.5f));
            }
            if (sto3.gameObject.activeSelf)
            {
                float velocity = 0.0f;
                wave3 += Time.deltaTime;
                if (wave3 > 1)
                {
                    sto3.SetActive(false);
                    wave3 = 0;
                }
                sto3.transform.localScale = Vector3.one * Mathf.Lerp(wsmall, wbig, Mathf.SmoothDamp(wave3, 0, ref velocity, 0.25f));
                sto3.GetComponent<Image>().color = new Color(big.r, big.g, big.b, 1 - Mathf.SmoothDamp(wave3, 0, ref velocity, 0.5f));
            }

            // Texts come from the per-level cache and are written only when they differ.
            string text1 = GetStarText(0);
            if (s1.text != text1)
            {
                s1.text = text1;
            }

            string text2 = GetStarText(1);
            if (s2.text != text2)
            {
                s2.text = text2;
            }

            string text3 = GetStarText(2);
            if (s3.text != text3)
            {
                s3.text = text3;
            }
        }
    }

    /// <summary>
    /// Single-threshold footer: b4 grows through offsetMax and b5 mirrors it through offsetMin from
    /// +width to 0, both over 0 to star 2. The star is earned at val ≥ star 0, and its wave and
    /// sound play with no round check.
    /// </summary>
    void StarsRefresh2()
    {
        //Footer
        bool starBarState = Game2.instance.starBar && Game2.instance.currentLevel.GetStarVal(2) == Game2.instance.currentLevel.GetStarVal(1);
        if (starsParent2.activeSelf != starBarState)
        {
            starsParent2.SetActive(starBarState);
        }

        if (starBarState)
        {
            float min = 0;
            float max = Game2.instance.currentLevel.GetStarVal(2);
            float val = Game2.instance.GetVal();

            bool star1 = val >= Game2.instance.currentLevel.GetStarVal(0);

            b4.offsetMax = new Vector2(Mathf.Lerp(so4, 0, Mathf.InverseLerp(min, max, Game2.instance.GetVal())), b4.offsetMax.y);
            b5.offsetMin = new Vector2(Mathf.Lerp(-so5, 0, Mathf.InverseLerp(min, max, Game2.instance.GetVal())), b5.offsetMin.y);

            //Star was updated
            if (st4.activeSelf != star1)
            {
                st4.SetActive(star1);

                if (star1)
                {
                    sto4.SetActive(true);
                    FullWave(sto4.GetComponent<Image>().color);
                    MelvovexAudio.WEvent("get_star");
                }
            }

            //Anim
            float wsmall = 0.30f;
            float wbig = 1.20f;

            Color big = sto4.GetComponent<Image>().color;
            if (sto4.gameObject.activeSelf)
            {
                float velocity = 0.0f;
                wave4 += Time.deltaTime;
                if (wave4 > 1)
                {
                    sto4.SetActive(false);
                    wave4 = 0;
                }
                sto4.transform.localScale = Vector3.one * Mathf.Lerp(wsmall, wbig, Mathf.SmoothDamp(wave4, 0, ref velocity, 0.25f));
                sto4.GetComponent<Image>().color = new Color(big.r, big.g, big.b, 1 - Mathf.SmoothDamp(wave4, 0, ref velocity, 0.5f));
            }

            string text4 = GetStarText(2);
            if (s4.text != text4)
            {
                s4.text = text4;
            }
        }
    }

    Round lastRound;
    /// <summary>
    /// Level whose values are held in starTexts; compared by reference.
    /// </summary>
    Level lastLevel;
    string[] starTexts;

    /// <summary>
    /// All three texts are rebuilt whenever the current level object changes; _star must be 0, 1 or
    /// 2.
    /// </summary>
    string GetStarText(int _star)
    {
        if (lastLevel != Game2.instance.currentLevel)
        {
            if (starTexts == null)
            {
                starTexts = new string[3];
            }
            starTexts[0] = MakeStarText(0);
            starTexts[1] = MakeStarText(1);
            starTexts[2] = MakeStarText(2);
            lastLevel = Game2.instance.currentLevel;
        }
        return starTexts[_star];
    }

    string MakeStarText(int _star)
    {
        string st = string.Empty;
        // starMarcks, when present, overrides the level's star values for display only.
        float starVal = Game2.instance.currentLevel.starMarcks != null ? Game2.instance.currentLevel.starMarcks[_star] : Game2.instance.currentLevel.GetStarVal(_star);

        if (Game2.instance.currentLevel.starValue == Level.StarValue.TotalTime)
        {
            // In TotalTime mode star 0 gets a "+" prefix and the others a space, then the floored
            // seconds and "s". For example, 45.9 shows "+45s" for star 0 and " 45s" otherwise. In
            // other modes it shows the floored value, so 12.7 shows "12".
            st = (_star == 0 ? "+" : " ") + Mathf.FloorToInt(starVal).ToString() + "s";
        }
        else
        {
            st = Mathf.FloorToInt(starVal).ToString("0");
        }
        return st;
    }

    /// <summary>
    /// -1 means not measured yet; measured once from the main camera and kept afterwards.
    /// </summary>
    public static float cameraLimit = -1;
    /// <summary>
    /// Divides by the world x of the viewport's top-right corner, so a position of 4 with a limit
    /// of 8 gives 0.5.
    /// </summary>
    public static float GetPan(float _position)
    {
        if (cameraLimit < 0)
        {
            cameraLimit = Camera.main.ViewportToWorldPoint(1 * Vector3.one).x;
        }
        return _position / cameraLimit;
    }

    /// <summary>
    /// Pauses the game and shows the pause panel, or reverses both.
    /// </summary>
    public void SetPause(bool _pause)
    {
        if (_pause)
        {
            Game2.instance.Pause();
            ifcPause.Show();
        }
        else
        {
            Game2.instance.UnPause();
            ifcPause.Hide();
        }
    }

    public void Pause()
    {
        // Without a running timer and an active game, the click does nothing, not even play a
        // sound.
        if (Game2.timerunning && Game2.instance.inGame)
        {
            MelvovexAudio.WEvent("click_positive");
            SetPause(true);
        }

    }

    public void UnPause()
    {
        MelvovexAudio.WEvent("click_negative");
        SetPause(false);
    }

    /// <summary>
    /// Regular non-tutorial levels log the abort against their record, and the two survival ids
    /// against their endless records; other levels log nothing. The game is paused at once, and
    /// teardown waits for the veil callback.
    /// </summary>
    public void Quit()
    {
        MelvovexAudio.WEvent("click_negative");
        MelvovexAudio.WEvent("return_to_menu");

        if (Game2.instance.currentLevel.index >= 0 && !Game2.instance.currentLevel.isTutorial)
        {
            Analytics.AbortGame(Profile.currentProfile.records[Game2.instance.currentLevel.index]);
        }
        else if (Game2.instance.currentLevel.id == "survival")
        {
            Analytics.AbortGame(Profile.currentProfile.endless_normal);
        }
        else if (Game2.instance.currentLevel.id == "z_survival")
        {
            Analytics.AbortGame(Profile.currentProfile.endless_notime);
        }

        Game2.instance.pause = true;
        Interface.instance.StartUberveil(0.5f, 0.5f, instance.pallete1[0], delegate {
            Game2.instance.Close();
            SetPause(false);
            Game2.instance.Clean();
            Interface.instance.UpdateVisible();
            ifcPause.HideInstant();
            if (Game2.instance.currentLevel.id == "survival")
            {
                // The sync result decides whether the survival score panel marks a new best.
                Record.RecordSyncResult n = Game2.instance.CloseSurvival();
                Interface.instance.survival1.SetScore(Game2.instance.roundsDone, n == Record.RecordSyncResult.BestNew);
                Interface.instance.survival1.gameObject.SetActive(true);
            }
            else if (Game2.instance.currentLevel.id == "z_survival")
            {
                Game2.instance.CloseZen();
            }
        });
    }

    /// <summary>
    /// Same teardown as Quit, but survival hides its score panel instantly and any level other than
    /// the two survival ids goes straight to the menu through InstaMenu.
    /// </summary>
    public void FullQuit()
    {
        MelvovexAudio.WEvent("click_negative");
        MelvovexAudio.WEvent("return_to_menu");

        if (Game2.instance.currentLevel.index >= 0 && !Game2.instance.currentLevel.isTutorial)
        {
            Analytics.AbortGame(Profile.currentProfile.records[Game2.instance.currentLevel.index]);
        }
        else if (Game2.instance.currentLevel.id == "survival")
        {
            Analytics.AbortGame(Profile.currentProfile.endless_normal);
        }
        else if (Game2.instance.currentLevel.id == "z_survival")
        {
            Analytics.AbortGame(Profile.currentProfile.endless_notime);
        }

        Game2.instance.pause = true;
        Interface.instance.StartUberveil(0.5f, 0.5f, instance.pallete1[0], delegate {
            Game2.instance.Close();
            SetPause(false);
            Game2.instance.Clean();
            Interface.instance.UpdateVisible();
            ifcPause.HideInstant();
            if (Game2.instance.currentLevel.id == "survival")
            {
                Game2.instance.CloseSurvival();
                Interface.instance.survival1.InstaHide();
            }else if(Game2.instance.currentLevel.id == "z_survival")
            {
                Game2.instance.CloseZen();
            }
            else
            {
                Interface.instance.InstaMenu();
            }
        });

        
    }

    /// <summary>
    /// Any level with index 0 or more, tutorials included, restarts at once with no veil from
    /// lastLevelClicked. The survival ids restart under a veil and are rebuilt by their own setup
    /// methods. Other levels only play the click sound.
    /// </summary>
    public void Restart()
    {
        MelvovexAudio.WEvent("click_positive");
        if (Game2.instance.currentLevel.index >= 0)
        {
            Game2.instance.Close();
            Game2.instance.Clean();
            Analytics.RetryGame(Profile.currentProfile.records[Game2.instance.currentLevel.index]);
            SetPause(false);
            IfcZone.StartLevel(Interface.instance.lastLevelClicked);
        }
        else if (Game2.instance.currentLevel.id == "survival")
        {
            Interface.instance.StartUberveil(1, 0, instance.pallete1[0], delegate {
                Analytics.RetryGame(Profile.currentProfile.endless_normal);
                Game2.instance.Close();
                Game2.instance.Clean();
                SetPause(false);
                ifcPause.HideInstant();
                Game2.instance.SetupSurvival();
                Interface.instance.UpdateVisible();
            });
        }
        else if (Game2.instance.currentLevel.id == "z_survival")
        {
            Interface.instance.StartUberveil(1, 0, instance.pallete1[0], delegate
            {
                Analytics.RetryGame(Profile.currentProfile.endless_notime);
                Game2.instance.Close();
                Game2.instance.Clean();
                SetPause(false);
                ifcPause.HideInstant();
                Game2.instance.SetupZenmode();
                Interface.instance.UpdateVisible();
            });
        }
    }

    public Color GetReflex()
    {
        return col[7];
    }

    public Color GetBaseReflex()
    {
        return col[6];
    }

    public Color GetDraw()
    {
        return col[5];
    }

    public Color GetBaseDraw()
    {
        return col[4];
    }

    /// <summary>
    /// Read from pallete1 directly, so neither the multiplayer palette nor the zone overrides
    /// affect it.
    /// </summary>
    public Color GetCorrection()
    {
        return pallete1[5];
    }

    /// <summary>
    /// State 0 gives col[6], 1 gives col[7] and 2 gives col[8]. Slot 8 takes the comp color when
    /// the first round uses more than one color.
    /// </summary>
    public Color GetMulti(int _state)
    {
        return col[6 + _state];
    }
}
