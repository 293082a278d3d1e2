/*
 * Prepares the screen shown before a level starts. It titles the level, builds one icon per
 * gameplay feature of the level selected in Interface.instance.lastLevelClicked, and slides its
 * banners in and out on a staggered timer. Tapping an icon places a localized tip beside it.
 * Continue or Back hides the popup; Gone then counts a try on the level's record and starts the
 * round, unless Back marked the game aborted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupPreLevel : PopUp {
    public LocalizedText title;
    public List<ifcIconGameplay> icons;
    public Sprite[] iconSprites;
    public RectTransform[] banners;
    const float distBanners = 0.1f;
    public RectTransform tip;
    public LocalizedText tipText;

    public static PopupPreLevel instance;

    public override void Show()
    {
        instance = this;
        // Cleared on every pre-level, so PopupResult.Continue can route to the rate screen again
        // for this level.
        PopupResult.enteredRate = false;
        // Any tip left open from the last visit starts hidden.
        tip.gameObject.SetActive(false);
        goneTime = 0.5f ;
        maxTimeTransition = 1f;
        maxTimeTransitionExit = maxTimeTransition;

        int selectedLevel = Interface.instance.lastLevelClicked;

        title.Set(Game2.instance.currentLevel.GetTitle());

        MakeIcons(selectedLevel);

        base.Show();

        Analytics.PreLevel();
    }

    /// <summary>
    /// Grows the icon list by cloning icons[0], so at least one icon must be assigned, and each
    /// clone's iconIndex is its list position. Icons beyond the number of codes are hidden, not
    /// destroyed.
    /// </summary>
    void MakeIcons(int _level)
    {
        int[] iconCodes = GetIcons(_level);

        int dif = iconCodes.Length - icons.Count;
        for (int i = 0; i < dif; i++)
        {
            ifcIconGameplay go = Instantiate(icons[0].gameObject).GetComponent<ifcIconGameplay>();
            icons.Add(go);
            go.transform.parent = icons[0].transform.parent;
            go.transform.SetAsLastSibling();
            go.iconIndex = icons.Count - 1;
        }
        for (int i = 0; i < icons.Count; i++)
        {
            if(i < iconCodes.Length)
            {
                // Each code indexes iconSprites, so iconSprites needs an entry for the largest
                // code GetIcons can return (10); codes below 4 get height 42, the rest 48.
                icons[i].image.sprite = iconSprites[iconCodes[i]];
                icons[i].gameplay = iconCodes[i];
                icons[i].GetComponent<LayoutElement>().preferredHeight = iconCodes[i] < 4 ? 42 : 48;
                if (!icons[i].gameObject.activeSelf)
                {
                    icons[i].gameObject.SetActive(true);
                }
            }else
            {
                if (icons[i].gameObject.activeSelf)
                    icons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// t grows as timeTransition falls, and each banner starts distBanners later than the one
    /// before it and runs for maxTimeTransition minus the total stagger. With three banners and a 1
    /// s transition, each slide lasts 0.8 s and banner 2 starts at 0.2 s. Showing slides from
    /// -width to 0 and hiding from 0 to +width; width comes from banners[1], so at least two
    /// banners are required.
    /// </summary>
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
        // Same motion, with the direction picked by showing.
        EnterAnim(_prog);
    }

    public override void ClickedVeil()
    {

    }

    public void ClickedIcon(int _index)
    {
        // Raises the tip 0.8 units above the icon, then sets the first child's x sign: negative
        // when the tip is right of the world origin, positive otherwise.
        tip.position = icons[_index].transform.position + Vector3.up * 0.8f;
        Vector3 l = tip.GetChild(0).localPosition;
        l.x = Mathf.Abs(l.x) * (tip.position.x > 0 ? -1 : 1);
        tip.GetChild(0).localPosition = l;
        tipText.Set(Localization.GetText("gameplay", icons[_index].gameplay));
        tip.gameObject.SetActive(true);
        Analytics.TappedGameplay();
    }

    public override void Gone()
    {
        // Back sets aborted, so a popup closed by Back skips the try count and the round setup.
        if (!Game2.instance.aborted)
        {
            Record rec = Profile.currentProfile.records[Game2.instance.currentLevel.index];

            rec.tries++;

            Analytics.StartGame(rec);
            Game2.instance.UnPause();
            Game2.instance.SetupRound();
        }
    }

    public override void Update()
    {
        base.Update();

        if(timeTransition <= 0)
        {
            // Once the transition ends, Larry.instance.repeat continues automatically on any frame
            // it is set.
            if(Larry.instance != null && Larry.instance.repeat)
            {
                Continue();
            }
        }
    }

    public void Continue()
    {
        if(timeTransition > 0)
        {
            return;
        }

        Analytics.PreLevelButton(Analytics.PrelevelButtons.Continue);
        MelvovexAudio.WEvent("click_positive");
        Hide();
    }

    public void Back()
    {
        if (timeTransition > 0)
        {
            return;
        }

        Analytics.PreLevelButton(Analytics.PrelevelButtons.Back);
        // Set now: Gone may run before Quit's veil closes the level.
        Game2.instance.aborted = true;
        ifcIngame.instance.Quit();
        MelvovexAudio.WEvent("return_to_menu");
        Hide();
    }

    /// <summary>
    /// Appends one code per matching feature in a fixed order, reading the sequencer and only the
    /// first round, so rounds must not be empty. A TimeAttack level whose first round has 2 colours
    /// and no other extras gives [1, 6].
    /// </summary>
    public int[] GetIcons(int _level)
    {
        List<int> r = new List<int>();
        Level currLevel = Level.levels[_level];

        
        if (currLevel.isTutorial || currLevel.isFakeTutorial)
        {
            r.Add(2);
        }

        if (currLevel.sequencer == Level.Sequencer.TimeAttack)
        {
            r.Add(1);
        }

        if(currLevel.sequencer == Level.Sequencer.Survival && currLevel.rounds[0].gameplay != Drawing.GamePlay.Ejercito)
        {
            r.Add(0);
        }

        if(currLevel.sequencer == Level.Sequencer.Standard && currLevel.rounds[0].colors <= 1)
        {
            r.Add(9);
        }

        if (currLevel.rounds[0].gameplay == Drawing.GamePlay.Ejercito)
        {
            r.Add(3);
        }

        if (currLevel.rounds[0].colors > 1)
        {
            r.Add(6);
        }

        if (currLevel.rounds[0].skulls > 0)
        {
            r.Add(5);
        }

        if (currLevel.rounds[0].bombNum > 0)
        {
            r.Add(8);
        }

        if (currLevel.rounds[0].numbers)
        {
            r.Add(7);
        }

        if (currLevel.rounds[0].laser != Country.Laser.None)
        {
            r.Add(4);
        }

        if(currLevel.rounds[0].quake)
        {
            r.Add(10);
        }

        return r.ToArray();
    }

    /// <summary>
    /// Builds "v1 v3 v2": a Standard level with 5 rounds reads "Complete 5 rounds", and the other
    /// listed sequencers use GetStarVal(0) instead of the round count. A non-empty title replaces
    /// all of it, leaving the title between two spaces, and with no level selected the result is
    /// just two spaces.
    /// </summary>
    static public string GetLevelMessage()
    {
        string v1 = string.Empty;
        string v2 = string.Empty;
        string v3 = string.Empty;

        if(Interface.instance.lastLevelClicked >= 0)
        {
            switch (Level.levels[Interface.instance.lastLevelClicked].sequencer)
            {
                case Level.Sequencer.Standard:
                    
                    v1 = "Complete";
                    v3 = Level.levels[Interface.instance.lastLevelClicked].rounds.Count.ToString();
                    v2 = "rounds";
                    break;
                case Level.Sequencer.Survival:
                    v1 = "Complete";
                    v3 = Level.levels[Interface.instance.lastLevelClicked].GetStarVal(0).ToString();
                    v2 = "rounds";
                    break;
                case Level.Sequencer.Waka:
                    v1 = "Complete";
                    v3 = Level.levels[Interface.instance.lastLevelClicked].GetStarVal(0).ToString();
                    v2 = "rounds";
                    break;
                case Level.Sequencer.TimeAttack:
                    v1 = "Complete";
                    v3 = Level.levels[Interface.instance.lastLevelClicked].GetStarVal(0).ToString();
                    v2 = "rounds";
                    break;
            }

            if(Level.levels[Interface.instance.lastLevelClicked].GetTitle() != string.Empty)
            {
                v1 = string.Empty;
                v2 = string.Empty;
                v3 = Level.levels[Interface.instance.lastLevelClicked].GetTitle();
            }
        }

        return v1 + " " + v3 + " " + v2;
    }

    /// <summary>
    /// 45 gives "45 seconds", 60 "1 minute", 90 "1:30 minutes" and 65 "1:5 minutes", since seconds
    /// are not zero-padded.
    /// </summary>
    static public string FormatTime(float _seconds)
    {
        int mins = Mathf.FloorToInt(_seconds / 60f);
        int secs = Mathf.FloorToInt(_seconds % 60f);

        string t = secs.ToString() + " seconds";

        if (mins > 0)
        {
            t = mins.ToString() + (secs > 0 ? ":" + secs.ToString() : string.Empty) + " minute" + (mins > 1 || secs > 0 ? "s" : string.Empty);
        }

        return t;
    }
}
