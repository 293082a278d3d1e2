/*
 * Shows a level's win or lose screen. Show(bool) sets the colours and buttons, the one star icon
 * that matches the star count, and, on a win, the time, best and average lines. Continue, Back and
 * Repeat each record an EndAction and leave through a veil or a plain Hide, and Gone restores zone
 * interaction and the background colour. Static daily counters kept in SaveCentral prefs decide
 * when Continue forces the premium offer instead of returning to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopupResult : PopUp {
    public LocalizedText title;
    public LocalizedText levelLabel;
    public Text score;
    public LocalizedText best;
    public LocalizedText average;
    public GameObject repeat, forward, repeatHighlight, forwardHighlight;
    public GameObject repeat2, forward2, repeatHighlight2, forwardHighlight2, winGO, loseGO;
    public GameObject winButtons, loseButtons;
    public Button continueButton;
    public GameObject flare;
    public GameObject rain;
    public GameObject novaSad;
    public GameObject[] stars;
    public GameObject averageIcon;
    public Color failColor, successColor, normalColor;
    public SpriteRenderer background;
    /// <summary>
    /// Checked by Continue to route to the rate screen; PopupPreLevel.Show clears it for each new
    /// level.
    /// </summary>
    public static bool enteredRate;

    public GameObject tip;
    public LocalizedText tipText;
    public RectTransform[] banners;
    const float distBanners = 0.1f;

    /// <summary>
    /// Set by whichever button closes the popup; ExitAnim reads it and leaves the banners still on
    /// Back.
    /// </summary>
    EndAction endAction;

    int currentStars;

    public void Show(bool _win)
    {
        maxTimeTransition = 1.0f;
        maxTimeTransitionExit = maxTimeTransition;

        background.material.SetColor("_ColorDown", _win ? successColor : failColor);

        if (ifcPremium.interstitial)
        {
            ifcPremium.interstitial = false;
        }
        
        base.Show();
        // Stays set until Gone runs.
        Interface.disableZoneInteraction = true;

        int sel = Interface.instance.lastLevelClicked;
        // lastLevelClicked is zero-based, so index 0 shows as level 1.
        levelLabel.Set(Localization.GetText(1) + " " + (sel + 1).ToString());

        winGO.SetActive(_win);
        loseGO.SetActive(!_win);
        loseButtons.SetActive(!_win);
        winButtons.SetActive(_win);

        // A win highlights forward and keeps repeat plain; a loss does the reverse.
        repeatHighlight.SetActive(!_win);
        repeatHighlight2.SetActive(!_win);
        repeat.SetActive(_win);
        repeat2.SetActive(_win);
        forward.SetActive(!_win);
        forward2.SetActive(!_win);
        forwardHighlight.SetActive(_win);
        forwardHighlight2.SetActive(_win);

        title.Set(Localization.GetText(_win ? 11 : 12));

        currentStars = Game2.instance.currentLevel.Stars(Game2.instance.levelTime, Game2.instance.roundsDone);

        for (int i = 0; i < stars.Length; i++)
        {
            // Only the star at currentStars - 1 shows: 2 stars show stars[1], and 0 stars or a
            // loss show none.
            stars[i].gameObject.SetActive(_win && currentStars - 1 == i);
        }

        flare.SetActive(_win);
        rain.SetActive(!_win);
        novaSad.SetActive(!_win);

        float avg = AverageSystem.instance.GetAverage(Game2.instance.currentLevel.id);

        if (_win)
        {
            Record rec = Profile.currentProfile.records[sel];

            score.text = FormatTime(Game2.instance.levelTime);

            // BestNew or Same takes text 9, anything else text 8; both then show rec.time.
            if (rec.Compare(Game2.instance.roundsDone, Game2.instance.levelTime, Game2.instance.errors) == Record.RecordSyncResult.BestNew || rec.Compare(Game2.instance.roundsDone, Game2.instance.levelTime, Game2.instance.errors) == Record.RecordSyncResult.Same)
            {
                best.Set(Localization.GetText(9) + " " + FormatTime(rec.time));
            }
            else
            {
                best.Set(Localization.GetText(8) + " " + FormatTime(rec.time));
            }

            // No average yet (noAverage) shows "?".
            average.Set(Localization.GetText(10) + " " + (avg >= AverageSystem.noAverage ? "?" : FormatTime(avg)));
            Interface.instance.novaShare.CheckNova(AverageSystem.instance.GetPercent(Game2.instance.currentLevel.index, Game2.instance.levelTime));
        }
        else
        {
            Interface.instance.novaShare.CheckLose();
        }

        // Shown only on a win that beats the level's average time.
        averageIcon.gameObject.SetActive(_win && AverageSystem.instance.GetAverage(Game2.instance.currentLevel.id) > Game2.instance.levelTime);
    }

    /// <summary>
    /// Times of 6000 s or more read "99:99"; 75.4 s reads "01:15".
    /// </summary>
    static public string FormatTime(float _seconds)
    {
        if (_seconds >= 6000)
        {
            return "99:99";
        }
        int mins = Mathf.Clamp(Mathf.FloorToInt(_seconds / 60f), 0, 99);
        int secs = Mathf.FloorToInt(_seconds % 60f);

        return mins.ToString("00") + ":" + secs.ToString("00");
    }

    public override void EnterAnim(float _prog)
    {
        float width = banners[1].rect.width;
        float t = maxTimeTransition - timeTransition;

        for (int i = 0; i < banners.Length; i++)
        {
            float p = Mathf.Clamp01((t - i * distBanners) / (maxTimeTransition - (banners.Length - 1) * distBanners));
            p = Easing.Quartic.Out(p);

            Vector3 pos = banners[i].localPosition;
            pos.x = Mathf.Lerp(showing ? -width : 0, showing ? 0 : width, p);
            banners[i].localPosition = pos;
        }
    }

    public override void ExitAnim(float _prog)
    {
        if(endAction != EndAction.Back)
        {
            EnterAnim(_prog);
        }
    }

    /// <summary>
    /// TimeAttack levels, or levels with a RoundsCount star value, give the round count; TotalTime
    /// gives mm:ss, so 125.7 gives "02:05"; any other star value gives an empty string.
    /// </summary>
    static string GetMainValue(int _rounds, float _time)
    {
        string r = string.Empty;
        Level curr = Game2.instance.currentLevel;

        if (curr.sequencer == Level.Sequencer.TimeAttack)
        {
            r = _rounds.ToString();
        } else
        {
            if(curr.starValue == Level.StarValue.RoundsCount)
            {
                r = _rounds.ToString();
            }
            else if (curr.starValue == Level.StarValue.TotalTime)
            {
                r = (Mathf.FloorToInt(_time) / 60).ToString("00") + ":" + (Mathf.FloorToInt(_time) % 60).ToString("00");
            }
        }
        return r;
    }

    public override void Update()
    {
        base.Update();

        if (timeTransition <= 0)
        {
            if (Larry.instance != null && Larry.instance.repeat)
            {
                Repeat();
            }
        }

        // tipTime counts down from the 3 s that ShowTip sets and hides the tip when it reaches
        // zero.
        if(tipTime > 0)
        {
            tipTime -= Time.deltaTime;
            if(tipTime <= 0)
            {
                HideTip();
            }
        }
    }

    static public void ShowAd()
    {
        CheckDays();
        premDayAds.SetValue(premDayAds.content + 1, false);
    }

    static PrefLong premDay;
    static PrefInt premDayAds;
    static PrefBool premDayDone;

    /// <summary>
    /// Fetches the three prefs on first use. Whenever NotifHH.NowDays differs from the stored day,
    /// it stores the new day, zeroes the ad count and clears the shown flag. Each public helper
    /// here calls it first, so counts do not carry over between days.
    /// </summary>
    static void CheckDays()
    {
        if (premDay == null)
        {
            premDay = SaveCentral.GetPref("premDay") as PrefLong;
            premDayAds = SaveCentral.GetPref("premDayAds") as PrefInt;
            premDayDone = SaveCentral.GetPref("premDayDone") as PrefBool;
        }
        long days = NotifHH.NowDays();

        if (premDay.content != days)
        {
            premDay.SetValue(days, false);
            premDayAds.SetValue(0, false);
            premDayDone.SetValue(false, false);
        }
    }

    static public void PremShown()
    {
        CheckDays();
        premDayDone.SetValue(true, false);
    }

    /// <summary>
    /// True after at least two ads today if PremShown has not been called today; two ShowAd calls
    /// give true, and a PremShown call makes it false until the day changes.
    /// </summary>
    static public bool ShowPrem()
    {
        CheckDays();
        
        return !premDayDone.content && premDayAds.content >= 2;
    }

    public void Continue()
    {
        if (timeTransition > 0)
        {
            return;
        }

        HideTip();
        

        MelvovexAudio.WEvent("click_positive");
        endAction = EndAction.Continue;
        // Checks in order: the forced rate screen for a hasRate level while enteredRate is false,
        // then the premium offer when ShowPrem allows it and the profile level content is at least
        // 4, otherwise Back without sound, because the click has already played.
        if(Game2.instance.currentLevel.hasRate && !enteredRate)
        {
            Interface.instance.StartUberveil(0.5f, 0.5f, ifcIngame.instance.pallete1[0], delegate ()
            {
                Hide(true);
                // Called right after Hide(true), so zone interaction and the background colour are
                // restored before the rate screen opens.
                Gone();
                Interface.instance.ifcRate.Show(delegate()
                {

                }, ifcRate.RateType.Forzado);
            });
        }
        else if (ShowPrem() && Profile.currentProfile.level.content >= 4)
        {
            Interface.instance.StartUberveil(0.5f, 0.5f, ifcIngame.instance.pallete1[0], delegate ()
            {
                Hide(true);
                Gone();
                Interface.instance.premium.Show(null, ifcPremium.PremiumOrigin.GameOverCampaignForced, true);
            });
        }
        else
        {
            Back(false);
        }
    }

    void HideTip()
    {
        tipTime = 0;
        tip.SetActive(false);
    }

    float tipTime;

    void ShowTip(bool _isAverage)
    {
        Vector3 p = tip.transform.localPosition;
        p.x = _isAverage ? averageIcon.transform.localPosition.x : stars[0].transform.localPosition.x;
        tip.transform.localPosition = p;

        Vector3 l = tip.transform.GetChild(0).localPosition;
        // Sets the first child's x sign by which side of the world origin the tip is on, as in the
        // pre-level tip.
        l.x = Mathf.Abs(l.x) * (tip.transform.position.x > 0 ? -1 : 1);
        tip.transform.GetChild(0).localPosition = l;
        // The conditional applies to the whole sum: average gives text 46, and stars give 43 +
        // currentStars - 1, so 3 stars give 45.
        tipText.Set(Localization.GetText("interface", _isAverage ? 46 : 43 + currentStars - 1));

        tip.gameObject.SetActive(true);
        tipTime = 3;
    }

    public void Back(bool _sound = true)
    {
        if(timeTransition > 0)
        {
            return;
        }

        HideTip();
        if (_sound)
        {
            MelvovexAudio.WEvent("click_negative");
            MelvovexAudio.WEvent("click_positive");
        }
        
        endAction = EndAction.Back;
        MelvovexAudio.WEvent("return_to_menu");

        Interface.instance.StartUberveil(0.5f, 0.5f, ifcIngame.instance.pallete1[0], delegate ()
        {
            Hide(true);
            Gone();
        });
    }

    public void Repeat()
    {
        if (timeTransition > 0)
        {
            return;
        }
        HideTip();
        MelvovexAudio.WEvent("click_negative");
        endAction = EndAction.Repeat;
        // Hides without a veil and starts the same level at once.
        Hide();
        IfcZone.StartLevel(Interface.instance.lastLevelClicked);
    }

    /// <summary>
    /// Undoes what Show set: zone interaction returns and the background goes back to normalColor.
    /// </summary>
    public override void Gone()
    {
        Interface.disableZoneInteraction = false;
        background.material.SetColor("_ColorDown", normalColor);
    }

    enum EndAction
    {
        Back, Repeat, Continue
    }

    public void TappedAverage()
    {
        ShowTip(true);
    }

    public void TappedStars()
    {
        ShowTip(false);
    }
}
