/*
 * Options popup. Each toggle handler flips one Options preference, plays a click, logs an
 * Analytics event and calls Refresh. Refresh redraws every checkbox, dimmed label, localized
 * caption and ID line from the stored preferences, so the panel keeps no toggle state of its own.
 * The panel slides horizontally through the EnterAnim and ExitAnim overrides, with deployed
 * marking when it is out. Static URLs can be overwritten from server config after RegisterUrls.
 * Static entry points open those pages so other screens can use them without an instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ifcOptions : PopUp {

    public GameObject[] languages;
    public Text[] languagest;
    public GameObject music;
    public Text musict;
    public GameObject sound;
    public Text soundt;
    public GameObject code;
    public Code codes;
    public GameObject codeObject;
    public GameObject restore;
    public GameObject back;

    public RectTransform parentRect;

    public ScrollRect scroll;

    public LocalizedText textFacebook;
    public LocalizedText textTwitter;
    public LocalizedText arabicLabel;

    public Text id;
    public Text version;
    
    public GameObject tips;
    public LocalizedText tipst;

    public Text gameCenterTitle;
    public LocalizedText gameCenterEnabled;
    public GameObject gcenterEnabled;
    public GameObject gCenterOpen;

    public GameObject colorHelp;
    public GameObject leftyCheck;
    public GameObject notimeCheck;
    public GameObject notifCheck;

    public LocalizedText colorHelpt;
    public LocalizedText leftyt;
    public LocalizedText notimet;
    public LocalizedText notifst;

    /// <summary>
    /// Set once the enter animation passes 10% progress and cleared as soon as an exit animation
    /// frame runs.
    /// </summary>
    public static bool deployed;

    /// <summary>
    /// Cleared before a native social link is opened and read two seconds later to decide on the
    /// web fallback; nothing in this class sets it to true.
    /// </summary>
    public static bool leftApp;

    public override void Show()
    {
        // Enter and exit transition lengths are set on every Show, before base.Show runs.
        maxTimeTransition = 2f;
        maxTimeTransitionExit = 1f;

        base.Show();
        Refresh();
        // A normalized vertical position of 1 reopens the list at its top.
        scroll.verticalNormalizedPosition = 1f;
    }

    public void BackToMenu()
    {
        Interface.instance.GoZones(false);
        Analytics.OptionsButton(Analytics.OptionsButtons.BackToMenu);
    }

    public void Sound()
    {
        Options.sound.SetValue(!Options.sound.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.Sound);
    }

    public void Music()
    {
        Options.music.SetValue(!Options.music.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.Music);
    }

    public void Gcenter()
    {
        Options.gCenter.SetValue(!Options.gCenter.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.GCenter);
    }

    public void ColorHelp()
    {
        Options.colorHelp.SetValue(!Options.colorHelp.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.ColorHelp);
    }

    public void LeftyToggle()
    {
        Options.lefty.SetValue(!Options.lefty.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.Lefty);
    }

    public void NoTimeToggle()
    {
        Options.notime.SetValue(!Options.notime.content);
        // Level buttons draw three stars while the no-time option is on, so the zone maps are
        // redrawn once the new value is stored.
        IfcZone.RefreshAll();
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.NoTime);
    }

    public void Tips()
    {
        Options.hints.SetValue(!Options.hints.content);
        Refresh();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.Tips);
    }

    public void Notifs()
    {
        Options.notifs.SetValue(!Options.notifs.content);
        Refresh();
        // Runs only after the preference is stored, so the check sees the new value.
        NotifHH.CheckNotif();
        MelvovexAudio.WEvent("click_alternate");
        Analytics.OptionsButton(Analytics.OptionsButtons.Notifications);
    }

    public override void Gone()
    {
        base.Gone();
        gameObject.SetActive(false);
        // Any open code-entry view is hidden along with the popup.
        Code.instance.Hide();
    }

    public void Quit()
    {
        MelvovexAudio.WEvent("click_negative");
        Application.Quit();
        Analytics.OptionsButton(Analytics.OptionsButtons.Quit);
    }

    public void Language(int _language)
    {
        MelvovexAudio.WEvent("click_alternate");
        Code.instance.Hide();
        Options.language.SetValue(_language);
        // Order matters: the preference is stored before Localization.Initialize reloads texts.
        // Every LocalizedText, this panel and the zone maps are redrawn only after that, and
        // notifications are rechecked last.
        Localization.Initialize();
        LocalizedText.RefreshAll();
        Refresh();
        IfcZone.RefreshAll();
        NotifHH.CheckNotif();

        Analytics.OptionsButtons opt = Analytics.OptionsButtons.English;

        // Only languages 0 to 2 have their own Analytics value; any other index is logged as
        // English.
        switch (_language)
        {
            case 0:
                opt = Analytics.OptionsButtons.English;
                break;
            case 1:
                opt = Analytics.OptionsButtons.Spanish;
                break;
            case 2:
                opt = Analytics.OptionsButtons.Portuguese;
                break;
        }

        Analytics.OptionsButton(opt);
    }

    public void ClickVersion()
    {
        // Each tap counts Purchases.noadsDebug down. Reaching 0 reloads the interstitial ad, and
        // at -10 or below the counter jumps back to 10. Refresh shows the counter's state as the
        // case of the V in the ID line.
        Purchases.noadsDebug--;
        if (Purchases.noadsDebug == 0)
        {
            Publi.ReloadInterstitial();
        }
        if (Purchases.noadsDebug <= -10)
        {
            Purchases.noadsDebug = 10;
        }
        Refresh();
    }

    void Refresh()
    {
        // The code-entry row is shown only when the server config flag activec is true.
        GOActive(codeObject, ServerConfigs.GetBool("activec"));

        GOActive(music, Options.music.content);
        // Enabled options get full white text and disabled ones 70% alpha; the same pattern
        // repeats for every toggle below.
        musict.color = Options.music.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        GOActive(sound, Options.sound.content);
        soundt.color = Options.sound.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);

        GOActive(tips, Options.hints.content);
        tipst.text.color = Options.hints.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        gameCenterEnabled.text.color = Options.gCenter.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);

        GOActive(back, Interface.instance.zoneScreen);

        gcenterEnabled.SetActive(Options.gCenter.content);

        GOActive(colorHelp, Options.colorHelp.content);
        colorHelpt.text.color = Options.colorHelp.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        // Caption text ids are picked by the option's state. The lefty and no-time rows share one
        // template pair and fill {0} with a further interface text.
        colorHelpt.Set(Localization.GetText("interface",Options.colorHelp.content ? 51 : 52));

        GOActive(leftyCheck, Options.lefty.content);
        leftyt.text.color = Options.lefty.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        string leftystring = Localization.GetText("interface", Options.lefty.content ? 49 : 50);
        leftyt.Set(leftystring.Replace("{0}", Localization.GetText("interface", 28)));

        GOActive(notimeCheck, Options.notime.content);
        notimet.text.color = Options.notime.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        string notimestring = Localization.GetText("interface", Options.notime.content ? 49 : 50);
        notimet.Set(notimestring.Replace("{0}",Localization.GetText("interface",60)));

        GOActive(notifCheck, Options.notifs.content);
        notifst.text.color = Options.notifs.content ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        notifst.Set(Localization.GetText("interface", Options.notifs.content ? 61 : 62));

        string gcenterString = "Google Play Games";
        gameCenterTitle.text = gcenterString.ToUpper();
        string gcenterEnString = Localization.GetText("interface", Options.gCenter.content ? 49 : 50);
        gameCenterEnabled.Set(gcenterEnString.Replace("{0}", gcenterString));

        // Starts with upper-case V when noadsDebug is 0 or below and lower-case v otherwise, then
        // the app version and the Octahedron id, or ??? when empty. The second line shows
        // Ranking.id the same way.
        id.text = (Purchases.noadsDebug <= 0 ? "V" : "v") + Application.version + " | ID: " + (!string.IsNullOrEmpty(Octahedron.id.content) ? Octahedron.id.content : "???");
        version.text = "ID2: " + (string.IsNullOrEmpty(Ranking.id) ? "???" : Ranking.id);

        tipst.Set(Localization.GetText("interface", Options.hints.content ? 47 : 48));

        GOActive(restore, false);
        gCenterOpen.SetActive(Options.gCenter.content);

        // languages and languagest are parallel arrays indexed by language value, so languagest
        // must be at least as long as languages.
        for (int i = 0; i < languages.Length; i++)
        {
            GOActive(languages[i], Options.language.content == i);
            languagest[i].color = Options.language.content == i ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        }

        // Each social caption switches to its alternate text once its page has been opened or
        // premium is owned.
        string twtitle = Localization.GetText("interface",Options.twitterDone.content || Purchases.hasPremium ? 34 : 1);
        textTwitter.Set(twtitle);

        string faceTitle = Localization.GetText("interface", Options.facebookDone.content || Purchases.hasPremium ? 33 : 0);
        textFacebook.Set(faceTitle);
    }

    /// <summary>
    /// Calls SetActive only when the state actually differs.
    /// </summary>
    static void GOActive(GameObject _gameObject, bool _active)
    {
        if (_gameObject.activeSelf != _active)
        {
            _gameObject.SetActive(_active);
        }
    }

    public override void EnterAnim(float _prog)
    {
        // Every frame before 10% progress resets the list to its top while the panel arrives.
        if (_prog < 0.1f)
        {
            scroll.verticalNormalizedPosition = 1f;
        }
        // Slides the panel's x from 316 to 0 along an elastic ease; LerpUnclamped lets the ease's
        // overshoot carry past 0.
        float p = Mathf.LerpUnclamped(316f, 0f, Easing.Elastic4.Out(_prog));
        Vector2 v = parentRect.anchoredPosition; v.x = p; parentRect.anchoredPosition = v;

        if (_prog >= 0.1f)
        {
            deployed = true;
        }
    }

    public override void ExitAnim(float _prog)
    {
        deployed = false;
        // Mirror of EnterAnim, from 0 back out to 316.
        float p = Mathf.LerpUnclamped(0f, 316f, Easing.Elastic4.Out(_prog));
        Vector2 v = parentRect.anchoredPosition; v.x = p; parentRect.anchoredPosition = v;
    }

    public void FullHide()
    {
        // ExitAnim(1f) places the panel at the end of its exit slide at once, instead of waiting
        // for the animated exit.
        Hide(true);
        ExitAnim(1f);
    }

    public override void ClickedVeil()
    {
        Hide(false);
    }

    enum WaitingType
    {
        None,
        Twitter,
        Facebook,
        Rate
    }

    /// <summary>
    /// Defaults. UpdateUrls replaces each with the server config value of the same key, keeping the
    /// current value as the fallback.
    /// </summary>
    public static string fbNative = "fb://page/000000000000000";
    public static string fbWeb = "https://www.facebook.com/000000000000000/";
    public static string twNative = "twitter:///user?screen_name=FendaLor";
    public static string twWeb = "https://www.twitter.com/FendaLor/";
    public static string twNativeNova = "twitter:///user?screen_name=Fenvifen";
    public static string twWebNova = "https://www.twitter.com/Fenvifen/";
    public static string twNativeVallezo = "twitter:///user?screen_name=Vallezo";
    public static string twWebVallezo = "https://www.twitter.com/Vallezo/";
    public static string rateWeb = "market://details?id=com.fendalor.symmetria";

    public static string storeWeb = "https://play.google.com/store/apps/details?id=com.fendalor.symmetria";
    public static string moreWeb = "https://play.google.com/store/apps/developer?id=FendaLor";

    public static void RegisterUrls()
    {
        // UpdateUrls is handed to ServerConfigs as a callback; Options.Initialize calls this
        // method.
        ServerConfigs.RegisterCallback(UpdateUrls);
    }

    static void UpdateUrls()
    {
        fbNative = ServerConfigs.GetString("fbNative", fbNative);
        fbWeb = ServerConfigs.GetString("fbWeb", fbWeb);
        twNative = ServerConfigs.GetString("twNative", twNative);
        twWeb = ServerConfigs.GetString("twWeb", twWeb);
        twNativeNova = ServerConfigs.GetString("twNativeNova", twNativeNova);
        twWebNova = ServerConfigs.GetString("twWebNova", twWebNova);
        twNativeVallezo = ServerConfigs.GetString("twNativeVallezo", twNativeVallezo);
        twWebVallezo = ServerConfigs.GetString("twWebVallezo", twWebVallezo);
        rateWeb = ServerConfigs.GetString("rateWeb", rateWeb);

        storeWeb = ServerConfigs.GetString("storeWeb", storeWeb);
        moreWeb = ServerConfigs.GetString("moreWeb", moreWeb);
    }

    /// <summary>
    /// Opens the native page link, waits two seconds, and opens the web link only if leftApp is
    /// still false by then. Either way, facebookDone is then stored, which switches the caption
    /// Refresh shows.
    /// </summary>
    static IEnumerator OpenFacebookPage()
    {
        leftApp = false;

        Application.OpenURL(fbNative);

        yield return new WaitForSeconds(2f);

        if (!leftApp)
        {
            Application.OpenURL(fbWeb);
        }

        leftApp = false;

        Options.facebookDone.SetValue(true);
    }

    /// <summary>
    /// Same flow as OpenFacebookPage, using the Twitter links and twitterDone.
    /// </summary>
    static IEnumerator OpenTwitterPage()
    {
        leftApp = false;

        Application.OpenURL(twNative);

        yield return new WaitForSeconds(2f);

        if (!leftApp)
        {
            Application.OpenURL(twWeb);
        }

        leftApp = false;

        Options.twitterDone.SetValue(true);
    }

    public void OpenRatePage()
    {
        // This panel is fully hidden and its parent deactivated while the rate popup is open. The
        // callback given to ifcRate.Show reactivates the parent and sets up the share view with
        // the Rate type.
        FullHide();
        transform.parent.gameObject.SetActive(false);
        Interface.instance.ifcRate.Show(
            delegate ()
            {
                transform.parent.gameObject.SetActive(true);
                Interface.instance.novaShare.Setup(ifcShare.NovaTypes.Rate, 0);
            },
            ifcRate.RateType.Opciones);
        Analytics.OptionsButton(Analytics.OptionsButtons.RateUs);
        MelvovexAudio.WEvent("click_positive");
    }

    public void OpenFacebook()
    {
        SOpenFacebook();
        Analytics.OptionsButton(Analytics.OptionsButtons.Facebook);
    }

    public static void SOpenFacebook()
    {
        // The coroutine runs on Interface.instance, so this static entry point needs no ifcOptions
        // object.
        Interface.instance.StartCoroutine(OpenFacebookPage());
        MelvovexAudio.WEvent("click_positive");
    }

    public void OpenTwitter()
    {
        SOpenTwitter();
        Analytics.OptionsButton(Analytics.OptionsButtons.Twitter);
    }

    public static void SOpenTwitter()
    {
        Interface.instance.StartCoroutine(OpenTwitterPage());
        MelvovexAudio.WEvent("click_positive");
    }

    public void MoreGames()
    {
        SMoreGames();
        Analytics.OptionsButton(Analytics.OptionsButtons.MoreGames);
    }

    public static void SMoreGames()
    {
        Application.OpenURL(moreWeb);
        MelvovexAudio.WEvent("click_positive");
    }

    public void Credits()
    {
        Interface.instance.Credits();
        Analytics.OptionsButton(Analytics.OptionsButtons.Credits);
        MelvovexAudio.WEvent("click_positive");
    }

    public void Codes()
    {
        MelvovexAudio.WEvent("click_positive");
        codes.Show();
        Analytics.OptionsButton(Analytics.OptionsButtons.Code);
    }

    public void Restore()
    {
        MelvovexAudio.WEvent("click_positive");
        Purchases.instance.RestorePurchases();
        Analytics.OptionsButton(Analytics.OptionsButtons.Restore);
    }

    public void OpenLeaderboards()
    {
        MelvovexAudio.WEvent("click_positive");
        Ranking.OpenRanking();
        Analytics.OptionsButton(Analytics.OptionsButtons.Ranking);
    }

    public void OpenLeaderboardsZen()
    {
        MelvovexAudio.WEvent("click_positive");
        Ranking.OpenRankingZen();
    }

    public void OpenAchievements()
    {
        MelvovexAudio.WEvent("click_positive");
        Ranking.OpenAchievements();
        Analytics.OptionsButton(Analytics.OptionsButtons.Achievement);
    }
}
