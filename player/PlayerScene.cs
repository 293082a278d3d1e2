/*
 * Build creates every object of the scene as an inactive root made by Root, fills the components'
 * fields, and lets the Build* methods add the Interface's menu, map, options, HUD and popups
 * beneath it. While building, Btn, Register and Check fill the static button registries, and
 * AddScreen records each screen in creation order. The "prefabs" root must exist before
 * BuildInterface runs, because BuildIngame parents its template under it. Nothing wakes during
 * building: the last step hands a delegate to EngineDriver.Run that turns the roots on, with the
 * Game root last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's scene holds: only the objects and fields that the scripts read, with
/// placeholder colours, sizes and positions and blank sprites, and every UI button wired by a
/// unique name to the method the scene calls. Call after EngineDriver.Reset().
/// </summary>
public static class PlayerScene
{
    // Portrait screen: 9 x 16 world units.
    public const float cameraSize = 8f;
    // Level map units per world unit (the map is scaled by its inverse).
    public const float mapUnits = 45f;
    // Units of the HUD and the options panel per world unit.
    public const float hudUnits = 45f;
    /// <summary>
    /// Zone z sits at x = z * zoneDistance in the slide's map units, so zone 2 is at 1348.9986 and
    /// zone 4 at 2697.9972.
    /// </summary>
    const float zoneDistance = 674.4993f;

    /// <summary>
    /// Reassigned on every Build, so after a rebuild it points at the new scene's Game2 component.
    /// </summary>
    public static Game2 game;
    /// <summary>
    /// The Interface that BuildInterface returns; Build also stores it in game.interfac before any
    /// root is turned on.
    /// </summary>
    public static Interface ui;
    /// <summary>
    /// Buttons by name; a name may hold several buttons of which one at a time is shown.
    /// </summary>
    public static Dictionary<string, List<Button>> buttons;
    /// <summary>
    /// Reverse of buttons: each button maps to the one name it is listed under. Register and Rename
    /// keep the two maps in step.
    /// </summary>
    public static Dictionary<Button, string> names;
    /// <summary>
    /// Check marks shown beside a toggle button, printed as its state.
    /// </summary>
    public static Dictionary<Button, GameObject> checks;
    /// <summary>
    /// Extra condition for a button to be on screen (labels slid out of view).
    /// </summary>
    public static Dictionary<Button, System.Func<bool>> shownWhen;
    /// <summary>
    /// Buttons drawn over the popup veil (the options button closes the options it opened).
    /// </summary>
    public static List<Button> overVeil;
    /// <summary>
    /// Screens in print order, by name.
    /// </summary>
    public static List<KeyValuePair<string, GameObject>> screens;

    /// <summary>
    /// Transform of the "prefabs" root. The activation delegate skips it, so it stays inactive, and
    /// so do the templates parented to it (cubi, fullWave).
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Every object made by Root, in creation order. The activation delegate walks this list, so
    /// the order of the Root calls is the order in which those roots turn on.
    /// </summary>
    static List<GameObject> roots;

    /// <summary>
    /// Every registry is replaced with an empty one before any object is made, so a second Build
    /// does not add to the previous scene's lists. The order of the steps below matters: roots must
    /// exist before the first Root call, and prefabs before BuildInterface.
    /// </summary>
    public static void Build()
    {
        buttons = new Dictionary<string, List<Button>>();
        names = new Dictionary<Button, string>();
        checks = new Dictionary<Button, GameObject>();
        shownWhen = new Dictionary<Button, System.Func<bool>>();
        overVeil = new List<Button>();
        screens = new List<KeyValuePair<string, GameObject>>();
        // Root appends to this list, so it has to be created before the camera root just below.
        roots = new List<GameObject>();

        GameObject camRoot = Root("Main Camera");
        camRoot.tag = "MainCamera";
        // A Unity camera looks along +z, so at z = -10 it sees objects placed at z = 0.
        camRoot.transform.position = new Vector3(0, 0, -10);
        Camera cam = camRoot.AddComponent<Camera>();
        cam.orthographic = true;
        // orthographicSize is half the view's height, so 8 gives the 16-unit-tall portrait screen.
        cam.orthographicSize = cameraSize;

        // Templates live under an object that is never active, as prefabs outside the scene.
        prefabs = Root("prefabs").transform;

        // Left out of the activation loop and turned on after every other root.
        GameObject gameRoot = Root("Game");
        game = gameRoot.AddComponent<Game2>();
        // The scene's value: no intro countdown before the first frame.
        game.enterTime = -1;

        GameObject boards = Root("boards");
        game.model_quad = Node("model", boards.transform).AddComponent<DrawingInstance>();
        // The array's length of 4 drives the loop, which makes board0 to board3 under "boards".
        game.reflex_quad = new DrawingInstance[4];
        for (int i = 0; i < game.reflex_quad.Length; i++)
        {
            game.reflex_quad[i] = Node("board" + i, boards.transform).AddComponent<DrawingInstance>();
        }

        GameObject overseerRoot = Root("Overseer");
        Overseer overseer = overseerRoot.AddComponent<Overseer>();
        // The template is parented under prefabs, so it is never active in the scene. It only
        // serves Overseer through cubiPrefab.
        GameObject cubi = Node("cubi", prefabs);
        SpriteRenderer cubiSprite = cubi.AddComponent<SpriteRenderer>();
        cubiSprite.sprite = new Sprite("cubi");
        // The material is built from the shader found under the name "normal".
        cubiSprite.sharedMaterial = new Material(Shader.Find("normal"));
        cubi.AddComponent<CubiInstance>();
        overseer.cubiPrefab = cubi;
        overseer.battleShader = new Material(Shader.Find("battle"));

        GameObject patataRoot = Root("PatataBomb");
        patataRoot.AddComponent<SpriteRenderer>().sprite = new Sprite("patata");
        // Both keys hold 1, at times 0 and 1, so the curve evaluates to 1 over that whole span.
        patataRoot.AddComponent<PatataBomb>().ac = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));

        GameObject hideRoot = Root("HideDrawing");
        hideRoot.AddComponent<SpriteRenderer>().sprite = new Sprite("mould");
        hideRoot.AddComponent<HideDrawing>();

        // The menu's stars: on from the start, so Awake sets their instance.
        Root("FXEstrellitas").AddComponent<FXEstrellitas>();
        Root("Purchases").AddComponent<Purchases>();
        Root("Publi_IronSource").AddComponent<Publi_IronSource>();

        // BuildInterface returns with the Interface root still inactive, and both references are
        // set here before the delegate turns anything on.
        ui = BuildInterface(cam);
        game.interfac = ui;

        // Awake runs as each root turns on; Game2's last, as it turns the Interface object on.
        // On the frame scheduler, so the tasks that Awake starts continue between frames.
        EngineDriver.Run(delegate
        {
            // With the roots made in this order, the loop turns on Main Camera, boards, Overseer,
            // PatataBomb, HideDrawing, FXEstrellitas, Purchases, Publi_IronSource and Interface,
            // one after another.
            foreach (GameObject r in roots)
            {
                // Game is held back for the line below, and prefabs is skipped so that the
                // templates stay inactive.
                if (r != gameRoot && r != prefabs.gameObject)
                {
                    r.SetActive(true);
                }
            }
            // Runs after the loop, so the Game root is the last root to turn on.
            gameRoot.SetActive(true);
        });
    }

    /// <summary>
    /// Creates the Interface root through Root, so it is inactive and listed in roots, and fills
    /// its colours and sprite. The screens are then built in a fixed order, and the AddScreen calls
    /// inside them fix the order of screens: menu, map, options, code, ingame, pause, tutorials,
    /// survival, premium, rate, credits, prelevel, result, battle result, reward, share.
    /// </summary>
    static Interface BuildInterface(Camera _cam)
    {
        GameObject root = Root("Interface");
        Interface f = root.AddComponent<Interface>();
        Transform t = root.transform;
        f.mainCamera = _cam;
        // Colors reads the floats as r, g, b triples, so 15 values give five colours here and five
        // in compColors.
        f.contColors = Colors(0.9f, 0.4f, 0.3f, 0.9f, 0.8f, 0.2f, 0.3f, 0.8f, 0.4f, 0.3f, 0.6f, 0.9f, 0.8f, 0.4f, 0.9f);
        f.compColors = Colors(0.5f, 0.2f, 0.2f, 0.5f, 0.4f, 0.1f, 0.2f, 0.4f, 0.2f, 0.2f, 0.3f, 0.5f, 0.4f, 0.2f, 0.5f);
        f.disabledText = new Color(0.5f, 0.5f, 0.5f);
        f.disabledTextCurrent = new Color(0.1f, 0.1f, 0.2f);
        f.disabledColor = new Color(0.3f, 0.3f, 0.4f);
        f.menuBackgroundColor = new Color(0.1f, 0.1f, 0.2f);
        f.union = new Sprite("union");

        f.backgroundGrad = Node("background", t);
        f.stars = Node("stars", t);
        f.mountains = Node("mountains", t).transform;
        Image logo = Comp<Image>("logo", t);
        logo.material = new Material(Shader.Find("logo"));
        f.logoRenderer = logo;
        f.p1Area = Node("p1Area", t).transform;
        f.p1Area.gameObject.AddComponent<SpriteRenderer>();
        f.p2Area = Node("p2Area", t).transform;
        f.p2Area.gameObject.AddComponent<SpriteRenderer>();

        // The menu and the map scroll together; Interface moves their parent.
        Transform mapRoot = Node("mapRoot", t).transform;
        BuildMenu(f, mapRoot);
        BuildMap(f, mapRoot);

        // Interface keeps the map at the options' x less this start x, which must be positive.
        GameObject optionsRoot = Node("optionsRoot", t);
        optionsRoot.transform.position = new Vector3(0.01f, 0, 0);
        // Children of optionsRoot are laid out in HUD units: 45 of them make one world unit.
        optionsRoot.transform.localScale = Vector3.one / hudUnits;
        f.options = BuildOptions(optionsRoot.transform);
        // Listed in overVeil as well as in the registry, so the same button serves both to open
        // and to close the options.
        Button options = Btn("options", t, f.GoOptions);
        overVeil.Add(options);
        f.optionsButton = options.gameObject;

        f.ingame = BuildIngame(f, t);
        f.ingameObject = f.ingame.gameObject;

        // The Veil's own object gets the Image and the Button, so Btn cannot be used here, and the
        // button is registered by hand under "veil".
        f.popupVeil = Comp<Veil>("veil", t);
        f.popupVeil.gameObject.AddComponent<Image>();
        Button veil = f.popupVeil.gameObject.AddComponent<Button>();
        // A tap on the veil calls the Veil's own Tap method.
        veil.onClick.AddListener(f.popupVeil.Tap);
        Register("veil", veil);
        f.popupVeil.gameObject.SetActive(false);

        // Each popup builder returns its component with the popup's object already switched off.
        f.survival1 = BuildSurvival(t);
        f.premium = BuildPremium(t);
        f.ifcRate = BuildRate(t);
        f.credits = BuildCredits(t);
        f.popupPreLevel2 = BuildPreLevel(t);
        f.popupResult = BuildResult(t);
        f.popupBattleResult = BuildBattleResult(t);
        f.popupPremReward = BuildReward(t);

        f.novaShare = Comp<ifcShare>("share", t);
        // The share text follows the language, and the share screen starts hidden.
        f.novaShare.text = LText("text", f.novaShare.transform);
        f.novaShare.gameObject.SetActive(false);
        AddScreen("share", f.novaShare.gameObject);

        GameObject uber = Node("uberVeil", t);
        // The SpriteRenderer's object stays active, but its "uberVeil" parent is switched off just
        // below.
        f.uberVeil = Comp<SpriteRenderer>("veil", uber.transform);
        uber.SetActive(false);

        // Root already made this object inactive; it stays off until the delayed activation
        // delegate.
        root.SetActive(false);
        return f;
    }

    /// <summary>
    /// The menu goes under mapRoot next to the map, so it moves with it. Each of the five buttons
    /// calls one ifcMainMenu method and is listed under a "menu." name.
    /// </summary>
    static void BuildMenu(Interface _f, Transform _parent)
    {
        GameObject menu = Node("menu", _parent);
        AddScreen("menu", menu);
        _f.menuT = menu.transform;
        ifcMainMenu m = menu.AddComponent<ifcMainMenu>();
        Btn("menu.campaign", menu.transform, m.Campaign);
        Btn("menu.survival", menu.transform, m.Survival);
        Btn("menu.zen", menu.transform, m.ZenMode);
        Btn("menu.battle", menu.transform, m.Battle);
        Button more = Btn("menu.moregames", menu.transform, m.MoreGames);
        _f.mainMenuMoreGames = more.gameObject;
    }

    /// <summary>
    /// Builds the level map: an inactive level template, two zone titles, two stars-left panels,
    /// five zones with their level positions, the two arrows and the two premium labels, all under
    /// a slide node scaled into map units.
    /// </summary>
    static void BuildMap(Interface _f, Transform _parent)
    {
        GameObject map = Node("map", _parent);
        AddScreen("map", map);
        // One screen below the menu, laid out in map units: zones 674.4993 apart.
        map.transform.localPosition = new Vector3(0, -2 * cameraSize, 0);
        // With a scale of 1/45, a child's local offset of 45 map units is one world unit, which is
        // why the positions below are multiplied by mapUnits.
        map.transform.localScale = Vector3.one / mapUnits;
        _f.zonesT = map.transform;
        GameObject slide = Node("slide", map.transform);
        _f.zonesTslide = slide.transform;

        // The zones' parent starts with the level template, the two titles and the two
        // stars-left panels (IfcZone.CheckInstances).
        ifcLevel template = Comp<ifcLevel>("level", slide.transform);
        Transform graphic = Node("graphic", template.transform).transform;
        template.graphicTransform = graphic;
        template.backSprite = Comp<SpriteRenderer>("back", graphic);
        template.overSprite = Comp<SpriteRenderer>("over", graphic);
        template.glow = Comp<SpriteRenderer>("glow", graphic);
        template.outlineWave = Comp<FX_MenuWave>("outline", graphic);
        template.outlineWave.gameObject.AddComponent<SpriteRenderer>();
        template.textSprites = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            template.textSprites[i] = Comp<SpriteRenderer>("digit" + i, graphic);
        }
        template.numbers = Sprites("digit_", 10);
        template.overSpriteModels = Sprites("stars_", 4);
        template.gameObject.SetActive(false);

        for (int i = 0; i < 2; i++)
        {
            LocalizedText title = LText("zoneTitle" + i, slide.transform);
            // A scale of 45 under the 1/45 map brings each title back to a world scale of 1.
            title.transform.localScale = Vector3.one * mapUnits;
        }
        for (int i = 0; i < 2; i++)
        {
            ifcStarsLeft left = Comp<ifcStarsLeft>("starsLeft" + i, slide.transform);
            left.text = LText("text", left.transform);
            // The text sits one map unit to the right of its panel, and each panel starts
            // inactive.
            left.text.transform.localPosition = new Vector3(1, 0, 0);
            left.gameObject.SetActive(false);
        }

        for (int z = 0; z < 5; z++)
        {
            IfcZone zone = Comp<IfcZone>("zone" + z, slide.transform);
            zone.zoneIndex = z;
            zone.transform.localPosition = new Vector3(z * zoneDistance, 0, 0);
            // Zone.ZoneCount gives the number of levels in zone z, and that number sizes both
            // arrays.
            int count = Zone.ZoneCount(z);
            // Four buttons a row, two world units apart, from the top of the screen.
            zone.lPositions = new Vector3[count];
            zone.imSizes = new float[count];
            for (int i = 0; i < count; i++)
            {
                // The column is i % 4 and the row is i / 4 in integer division. For i = 5: x = (-3
                // + 2) * 45 = -45 map units (-1 world unit) and y = (5.5 - 2) * 45 = 157.5 (3.5
                // world units). For i = 0 the level sits at (-3, 5.5) world units.
                zone.lPositions[i] = new Vector3((-3 + 2 * (i % 4)) * mapUnits, (5.5f - 2 * (i / 4)) * mapUnits, 0);
                zone.imSizes[i] = 1f;
            }
            zone.starsleftAnchor = Node("anchor", zone.transform).transform;
            // -6.5 * 45 = -292.5 map units, which is 6.5 world units below the zone's origin.
            zone.starsleftAnchor.localPosition = new Vector3(0, -6.5f * mapUnits, 0);
            // Zones 1 and 3 get true; zones 0, 2 and 4 get false.
            zone.invertStarsleft = z % 2 == 1;
        }

        _f.leftFlechita = Btn("map.left", map.transform, _f.LeftFlechita).gameObject;
        _f.rightFlechita = Btn("map.right", map.transform, _f.RightFlechita).gameObject;

        Button unlock = Btn("map.unlock", map.transform, _f.Purchase);
        // The delegate reads _f.currentPremiumLabel each time it is called, so the button follows
        // the field's current value and not its value at build time. Both premium buttons call the
        // same Purchase.
        shownWhen[unlock] = delegate { return _f.currentPremiumLabel; };
        _f.premiumLabel = unlock.GetComponent<RectTransform>();
        Button offer = Btn("map.premium", map.transform, _f.Purchase);
        shownWhen[offer] = delegate { return _f.currentPremiumLabelNova; };
        _f.premiumLabelNova = offer.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Builds the options screen: a scrolling panel holding seven toggles, the store-account block,
    /// three language toggles and the link buttons, plus the code screen inside the options object.
    /// The options object is returned inactive.
    /// </summary>
    static ifcOptions BuildOptions(Transform _parent)
    {
        ifcOptions o = Comp<ifcOptions>("options", _parent);
        AddScreen("options", o.gameObject);
        Transform t = o.transform;
        o.parentRect = Node("panel", t).AddComponent<RectTransform>();
        Transform p = o.parentRect;
        o.scroll = p.gameObject.AddComponent<ScrollRect>();

        // Which Toggle overload runs depends on the declared type of each out field: Text or
        // LocalizedText.
        o.sound = Toggle("options.sound", p, o.Sound, out o.soundt);
        o.music = Toggle("options.music", p, o.Music, out o.musict);
        o.tips = Toggle("options.tips", p, o.Tips, out o.tipst);
        o.colorHelp = Toggle("options.colorhelp", p, o.ColorHelp, out o.colorHelpt);
        o.leftyCheck = Toggle("options.lefty", p, o.LeftyToggle, out o.leftyt);
        o.notimeCheck = Toggle("options.notime", p, o.NoTimeToggle, out o.notimet);
        o.notifCheck = Toggle("options.notifs", p, o.Notifs, out o.notifst);

        Button gplay = Btn("options.gplay", p, o.Gcenter);
        // The gplay button holds a title, a label and a check mark, and its leaderboards and
        // achievements buttons go in the separate gplayOpen node.
        o.gameCenterTitle = Comp<Text>("title", gplay.transform);
        o.gameCenterEnabled = LText("label", gplay.transform);
        o.gcenterEnabled = Check(gplay);
        o.gCenterOpen = Node("gplayOpen", p);
        Btn("options.leaderboards", o.gCenterOpen.transform, o.OpenLeaderboards);
        Btn("options.achievements", o.gCenterOpen.transform, o.OpenAchievements);

        string[] languages = { "options.english", "options.spanish", "options.portuguese" };
        o.languages = new GameObject[3];
        o.languagest = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Each delegate captures its own copy. Capturing i itself would give all three
            // delegates the value 3 that i has once the loop ends.
            int language = i;
            o.languages[i] = Toggle(languages[i], p, delegate { o.Language(language); }, out o.languagest[i]);
        }

        Button version = Btn("options.version", p, o.ClickVersion);
        // The version button holds two Text children, "id" and "id2".
        o.id = Comp<Text>("id", version.transform);
        o.version = Comp<Text>("id2", version.transform);

        o.textFacebook = LText("label", Btn("options.facebook", p, o.OpenFacebook).transform);
        o.textTwitter = LText("label", Btn("options.twitter", p, o.OpenTwitter).transform);
        Btn("options.moregames", p, o.MoreGames);
        Btn("options.rate", p, o.OpenRatePage);
        Btn("options.credits", p, o.Credits);
        Button code = Btn("options.code", p, o.Codes);
        o.codeObject = code.gameObject;
        Button restore = Btn("options.restore", p, o.Restore);
        o.restore = restore.gameObject;
        Button back = Btn("options.back", p, o.BackToMenu);
        o.back = back.gameObject;
        Btn("options.quit", p, o.Quit);

        // The code screen is a child of the options object, so it is hidden whenever the options
        // are. Its texts come from the "screens" sheet, and its close button calls Hide.
        o.codes = Comp<Code>("code", t);
        AddScreen("code", o.codes.gameObject);
        Key("title", o.codes.transform, "screens", 12);
        Key("label", Btn("code.close", o.codes.transform, o.codes.Hide).transform, "screens", 13);
        o.codes.gameObject.SetActive(false);

        o.gameObject.SetActive(false);
        return o;
    }

    /// <summary>
    /// Builds the HUD in HUD units: its palettes, the children that ifcIngame looks up by name, the
    /// header and footer, the two star bars, the three tutorials, the fullWave template and the
    /// pause panel. The HUD is returned inactive.
    /// </summary>
    static ifcIngame BuildIngame(Interface _f, Transform _parent)
    {
        // Named "ingame": Game2 finds "ingame/banner" under the Interface object.
        ifcIngame g = Comp<ifcIngame>("ingame", _parent);
        g.transform.localScale = Vector3.one / hudUnits;
        AddScreen("ingame", g.gameObject);
        Transform t = g.transform;
        // 27 floats give nine colours here, 39 floats give thirteen in palleteMP, and 9 floats
        // give three in barColors.
        g.pallete1 = Colors(0.1f, 0.1f, 0.15f, 0.2f, 0.2f, 0.3f, 0.3f, 0.3f, 0.4f, 1, 1, 1, 0.25f, 0.25f, 0.35f, 0.9f, 0.9f, 0.9f, 0.2f, 0.2f, 0.3f, 0.9f, 0.5f, 0.3f, 0.9f, 0.9f, 0.9f);
        g.palleteMP = Colors(0.1f, 0.1f, 0.15f, 0.2f, 0.2f, 0.3f, 0.3f, 0.3f, 0.4f, 1, 1, 1, 0.25f, 0.25f, 0.35f, 0.9f, 0.9f, 0.9f, 0.2f, 0.2f, 0.3f, 0.9f, 0.3f, 0.3f, 0.3f, 0.5f, 0.9f, 0.9f, 0.9f, 0.3f, 0.5f, 0.5f, 0.5f, 0.2f, 0.2f, 0.25f, 0.3f, 0.3f, 0.35f);
        g.barColors = Colors(0.3f, 0.9f, 0.3f, 0.9f, 0.8f, 0.2f, 0.9f, 0.2f, 0.2f);

        // Children that ifcIngame finds by name.
        foreach (string n in new string[] { "p1_label", "p1_points", "p2_points" })
        {
            LText(n, t);
        }
        Comp<Text>("countdown", t);
        Comp<Text>("countdown2", t);
        Button leave = Btn("fermer", t, g.Fermer);
        // The object keeps its name "fermer", but the registry now lists the button under
        // "hud.leave".
        Rename(leave, "hud.leave");
        RectTransform header = Node("header", t).AddComponent<RectTransform>();
        RectTransform footer = Node("footer", t).AddComponent<RectTransform>();
        RectTransform bar = Node("bar", t).AddComponent<RectTransform>();
        Comp<Image>("fill", bar);
        g.barText = Comp<Text>("clock", bar);
        GameObject banner = Node("banner", t);
        banner.SetActive(false);

        g.title = LText("title", header);
        g.subtitle = Comp<Text>("subtitle", t);
        GameObject best = Node("best", header);
        g.survivalBestLabel = LText("label", best.transform);
        g.survivalBestLabelIcon = Node("icon", best.transform);
        g.pauseButton = Btn("hud.pause", header, g.Pause).gameObject;
        g.unpauseButton = Btn("hud.unpause", header, g.UnPause).gameObject;

        // Three-star bar and the single-threshold bar.
        g.starsParent = Node("stars", footer);
        Transform s = g.starsParent.transform;
        g.b0 = Node("b0", s).AddComponent<RectTransform>();
        g.b1 = Node("b1", s).AddComponent<RectTransform>();
        g.b2 = Node("b2", s).AddComponent<RectTransform>();
        g.b3 = Node("b3", s).AddComponent<RectTransform>();
        g.st1 = Mark("star1", s, "*");
        g.st2 = Mark("star2", s, "*");
        g.st3 = Mark("star3", s, "*");
        g.sto1 = Comp<Image>("wave1", s).gameObject;
        g.sto2 = Comp<Image>("wave2", s).gameObject;
        g.sto3 = Comp<Image>("wave3", s).gameObject;
        g.s1 = Comp<Text>("s1", s);
        g.s2 = Comp<Text>("s2", s);
        g.s3 = Comp<Text>("s3", s);
        g.starsParent2 = Node("stars2", footer);
        Transform s2 = g.starsParent2.transform;
        g.b4 = Node("b4", s2).AddComponent<RectTransform>();
        g.b5 = Node("b5", s2).AddComponent<RectTransform>();
        g.st4 = Mark("star4", s2, "*");
        g.sto4 = Comp<Image>("wave4", s2).gameObject;
        g.s4 = Comp<Text>("s4", s2);
        // All four wave images and all four star marks start switched off.
        foreach (GameObject w in new GameObject[] { g.sto1, g.sto2, g.sto3, g.sto4, g.st1, g.st2, g.st3, g.st4 })
        {
            w.SetActive(false);
        }

        g.p7 = Node("ghost1", t);
        g.p8 = Node("ghost2", t);
        g.zoneColors = Node("zoneColors", t).transform;
        g.zoneMultiplayer = Node("zoneMultiplayer", t).transform;

        // The first tutorial gets only a "do" text, because -1 leaves its texts3 empty. The two
        // player tutorials each get ids 19 and 20.
        g.tutorial1 = BuildTutorial("tutorial", t, 18, -1);
        g.tutorial2 = BuildTutorial("tutorialP1", t, 19, 20);
        g.tutorial3 = BuildTutorial("tutorialP2", t, 19, 20);

        // Parented under prefabs, so this wave stays inactive and only serves as the template held
        // in g.fxFullWave.
        GameObject wave = Node("fullWave", prefabs);
        wave.AddComponent<SpriteRenderer>();
        wave.AddComponent<fxFullWave>();
        g.fxFullWave = wave;

        // The pause panel is built under the HUD's transform, so it can only be built once the HUD
        // exists.
        g.ifcPause = BuildPause(g);
        g.gameObject.SetActive(false);
        return g;
    }

    static ifcPause BuildPause(ifcIngame _hud)
    {
        // The panel hangs from the top of the screen.
        Transform top = Node("top", _hud.transform).transform;
        // 8 * 45 = 360 HUD units, which is 8 world units above the HUD's origin: the camera's
        // half-height.
        top.localPosition = new Vector3(0, cameraSize * hudUnits, 0);
        ifcPause p = Comp<ifcPause>("pause", top);
        p.gameObject.AddComponent<RectTransform>();
        AddScreen("pause", p.gameObject);
        Transform t = p.transform;
        p.title = LText("title", t);
        p.subtitle = LText("subtitle", t);
        // Continue and main menu are the panel's way on and out where the HUD shows neither (zen).
        Btn("pause.continue", t, _hud.UnPause);
        p.button1 = Btn("pause.restart", t, _hud.Restart).gameObject;
        Btn("pause.menu", t, _hud.FullQuit);
        Button quit = Btn("pause.quit", t, _hud.Quit);
        p.backText = LText("label", quit.transform);
        p.button = quit;
        p.backConst = quit.gameObject;
        // The delegate looks up Interface.instance when it is clicked, not at build time.
        p.rankingButton = Btn("pause.ranking", t, delegate { Interface.instance.options.OpenLeaderboardsZen(); }).gameObject;

        Button hint = Btn("pause.hints", t, p.SetToggle);
        p.hint = hint.gameObject;
        p.hintText = Comp<Text>("label", hint.transform);
        p.hintToggle = Check(hint);
        // The video button is a child of the hints button, so it shows and hides with it.
        Btn("pause.video", hint.transform, p.SeeVideo);

        Button mute = Btn("pause.mute", t, p.SetColorh);
        p.colorh = mute.gameObject;
        p.colorhText = Comp<Text>("label", mute.transform);
        p.colorhToggle = Check(mute);
        Btn("pause.premium", t, p.Purchase);
        p.adviceNotime = Key("advice", t, "interface", 60).gameObject;
        // Fifteen grey values give five identical colours.
        p.pressedColors = Colors(0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f);
        p.gameObject.SetActive(false);
        return p;
    }

    /// <summary>
    /// The survival screen's title and button labels are keyed in the "screens" sheet. Back goes
    /// through a delegate that calls Hide.
    /// </summary>
    static ifcSurvival1 BuildSurvival(Transform _parent)
    {
        ifcSurvival1 s = Comp<ifcSurvival1>("survival", _parent);
        AddScreen("survival", s.gameObject);
        Transform t = s.transform;
        Key("title", t, "screens", 3);
        s.best = LText("best", t);
        s.score = LText("score", t);
        s.newBest = LText("newBest", t);
        Key("label", Btn("survival.play", t, s.Play).transform, "screens", 4);
        Key("label", Btn("survival.back", t, delegate { s.Hide(); }).transform, "screens", 13);
        s.gameObject.SetActive(false);
        return s;
    }

    static ifcPremium BuildPremium(Transform _parent)
    {
        // Offer text, a buy button with its own label, and a back button, all under the premium
        // object.
        ifcPremium p = Comp<ifcPremium>("premium", _parent);
        AddScreen("premium", p.gameObject);
        Transform t = p.transform;
        Key("offer", t, "screens", 5);
        p.buyLabel = LText("label", Btn("premium.buy", t, p.Buy).transform);
        Key("label", Btn("premium.back", t, p.Back).transform, "screens", 13);
        p.gameObject.SetActive(false);
        return p;
    }

    static ifcRate BuildRate(Transform _parent)
    {
        // A message and two buttons: Rate calls r.Rate, and later calls r.Back.
        ifcRate r = Comp<ifcRate>("rate", _parent);
        AddScreen("rate", r.gameObject);
        Transform t = r.transform;
        Key("message", t, "screens", 7);
        Key("label", Btn("rate.rate", t, r.Rate).transform, "screens", 8);
        Key("label", Btn("rate.later", t, r.Back).transform, "screens", 9);
        r.gameObject.SetActive(false);
        return r;
    }

    static Credits BuildCredits(Transform _parent)
    {
        // The title, the text and the back label come from the "screens" sheet.
        Credits c = Comp<Credits>("credits", _parent);
        AddScreen("credits", c.gameObject);
        Transform t = c.transform;
        Key("title", t, "screens", 10);
        Key("text", t, "screens", 11);
        Key("label", Btn("credits.back", t, c.Back).transform, "screens", 13);
        c.gameObject.SetActive(false);
        return c;
    }

    static PopupPreLevel BuildPreLevel(Transform _parent)
    {
        // Makes one gameplay icon template in the icons row and eleven rule sprites, rule_0 to
        // rule_10. The tip and its arrow start hidden.
        PopupPreLevel p = Comp<PopupPreLevel>("prelevel", _parent);
        AddScreen("prelevel", p.gameObject);
        Transform t = p.transform;
        p.banners = Banners(t);
        p.title = LText("title", t);
        Transform row = Node("icons", t).transform;
        ifcIconGameplay icon = Comp<ifcIconGameplay>("icon", row);
        icon.image = icon.gameObject.AddComponent<Image>();
        icon.gameObject.AddComponent<LayoutElement>();
        // The icon gets an Image, a LayoutElement and a Button whose click calls its own Click.
        icon.gameObject.AddComponent<Button>().onClick.AddListener(icon.Click);
        p.icons = new List<ifcIconGameplay> { icon };
        p.iconSprites = Sprites("rule_", 11);
        p.tip = Node("tip", t).AddComponent<RectTransform>();
        Node("arrow", p.tip).transform.localPosition = new Vector3(0.5f, 0, 0);
        p.tipText = LText("text", p.tip);
        p.tip.gameObject.SetActive(false);
        Btn("prelevel.continue", t, p.Continue);
        Btn("prelevel.back", t, p.Back);
        p.gameObject.SetActive(false);
        return p;
    }

    static PopupResult BuildResult(Transform _parent)
    {
        PopupResult r = Comp<PopupResult>("result", _parent);
        AddScreen("result", r.gameObject);
        Transform t = r.transform;
        r.banners = Banners(t);
        r.background = Comp<SpriteRenderer>("background", t);
        // The background's material is built from the shader found under the name "result".
        r.background.sharedMaterial = new Material(Shader.Find("result"));
        r.failColor = new Color(0.6f, 0.2f, 0.2f);
        r.successColor = new Color(0.2f, 0.6f, 0.3f);
        r.normalColor = new Color(0.2f, 0.2f, 0.3f);
        r.title = LText("title", t);
        r.levelLabel = LText("level", t);
        r.winGO = Node("win", t);
        r.loseGO = Node("lose", t);
        // The star row, score, best and average show only on a win.
        Transform win = r.winGO.transform;
        Transform starsRow = Btn("result.stars", win, r.TappedStars).transform;
        r.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1 and 2 the marks print "*", "**" and "***" and are named stars1 to
            // stars3.
            r.stars[i] = Mark("stars" + (i + 1), starsRow, new string('*', i + 1));
        }
        r.score = Comp<Text>("score", win);
        r.best = LText("best", win);
        r.average = LText("average", win);
        r.averageIcon = Btn("result.average", win, r.TappedAverage).gameObject;
        r.flare = Node("flare", t);
        r.rain = Node("rain", t);
        r.novaSad = Node("novaSad", t);

        // Win shows repeat and the highlighted continue, a loss the highlighted repeat and
        // continue; one button of each name is on at a time.
        r.winButtons = Node("winButtons", t);
        r.loseButtons = Node("loseButtons", t);
        Transform w = r.winButtons.transform;
        Transform l = r.loseButtons.transform;
        // Register appends to a name's list, so "result.repeat" and "result.continue" each end up
        // with four buttons: two under winButtons and two under loseButtons.
        r.repeat = ResultButton("result.repeat", w, r.Repeat);
        r.repeatHighlight = ResultButton("result.repeat", w, r.Repeat);
        r.forward = ResultButton("result.continue", w, r.Continue);
        r.forwardHighlight = ResultButton("result.continue", w, r.Continue);
        r.repeat2 = ResultButton("result.repeat", l, r.Repeat);
        r.repeatHighlight2 = ResultButton("result.repeat", l, r.Repeat);
        r.forward2 = ResultButton("result.continue", l, r.Continue);
        r.forwardHighlight2 = ResultButton("result.continue", l, r.Continue);
        Btn("result.back", t, delegate { r.Back(); });

        r.tip = Node("tip", t);
        Node("arrow", r.tip.transform).transform.localPosition = new Vector3(0.5f, 0, 0);
        r.tipText = LText("text", r.tip.transform);
        r.tip.SetActive(false);
        r.gameObject.SetActive(false);
        return r;
    }

    /// <summary>
    /// Same as Btn, but returns the button's GameObject, which is what PopupResult's fields hold.
    /// </summary>
    static GameObject ResultButton(string _name, Transform _parent, UnityAction _action)
    {
        return Btn(_name, _parent, _action).gameObject;
    }

    static PopupBattleResult BuildBattleResult(Transform _parent)
    {
        PopupBattleResult b = Comp<PopupBattleResult>("battleResult", _parent);
        // The screen is listed as "battle result", with a space, while its object is named
        // "battleResult".
        AddScreen("battle result", b.gameObject);
        Transform t = b.transform;
        b.p1_label1 = LText("p1", t);
        b.p1_label2 = Comp<Text>("p1points", t);
        // Each player's star row holds one switched-off "*" mark.
        b.starStub1 = Mark("star", Node("p1stars", t).transform, "*");
        b.starStub1.SetActive(false);
        b.p2_label1 = LText("p2", t);
        b.p2_label2 = Comp<Text>("p2points", t);
        b.starStub2 = Mark("star", Node("p2stars", t).transform, "*");
        b.starStub2.SetActive(false);
        b.nova = Node("nova", t).transform;
        Btn("battle.retry", t, b.Retry);
        Btn("battle.back", t, b.Back);
        b.gameObject.SetActive(false);
        return b;
    }

    static PopupPremReward BuildReward(Transform _parent)
    {
        PopupPremReward r = Comp<PopupPremReward>("reward", _parent);
        AddScreen("reward", r.gameObject);
        Transform t = r.transform;
        r.banners = Banners(t);
        r.mainText = LText("text", t);
        // The crown and the sceptre are printed as the texts "(crown)" and "(sceptre)".
        r.novaCrown = Mark("crown", t, "(crown)");
        r.novaScepter = Mark("sceptre", t, "(sceptre)");
        Btn("reward.continue", t, r.Continue);
        r.gameObject.SetActive(false);
        return r;
    }

    // One text of what to do (_do) and, for a duel player, one for when done (_done, -1: none).
    static Tutorial BuildTutorial(string _name, Transform _parent, int _do, int _done)
    {
        Tutorial tu = Comp<Tutorial>(_name, _parent);
        AddScreen(_name, tu.gameObject);
        tu.texts2 = new GameObject[] { Key("do", tu.transform, "screens", _do).gameObject };
        // A negative _done gives an empty array, not null.
        tu.texts3 = _done < 0 ? new GameObject[0] : new GameObject[] { Key("done", tu.transform, "screens", _done).gameObject };
        tu.gameObject.SetActive(false);
        return tu;
    }

    /// <summary>
    /// Makes three RectTransforms named banner0 to banner2, each with a sizeDelta of 1080 by 200.
    /// </summary>
    static RectTransform[] Banners(Transform _parent)
    {
        RectTransform[] b = new RectTransform[3];
        for (int i = 0; i < b.Length; i++)
        {
            b[i] = Node("banner" + i, _parent).AddComponent<RectTransform>();
            b[i].sizeDelta = new Vector2(1080, 200);
        }
        return b;
    }

    // ---- helpers ----

    static GameObject Root(string _name)
    {
        // Switched off at once, so the components added later stay asleep until the Run delegate
        // turns their root on. Every root is also appended to roots.
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Node(string _name, Transform _parent)
    {
        GameObject go = new GameObject(_name);
        // Passing false keeps the local position, rotation and scale at their defaults relative to
        // the parent, so a child inherits its parent's scale, such as 1/45.
        go.transform.SetParent(_parent, false);
        return go;
    }

    static T Comp<T>(string _name, Transform _parent) where T : Component
    {
        // The new child carries the component type T and is named _name.
        return Node(_name, _parent).AddComponent<T>();
    }

    static LocalizedText LText(string _name, Transform _parent)
    {
        Text text = Comp<Text>(_name, _parent);
        LocalizedText l = text.gameObject.AddComponent<LocalizedText>();
        l.text = text;
        // LText leaves the default sheet and -1 as the key. Key replaces both with a sheet and an
        // id.
        l.sheet = Localization.defaultSheet;
        l.id = -1;
        return l;
    }

    /// <summary>
    /// A label keyed with a sheet and an id: it shows that text and follows the language.
    /// </summary>
    static LocalizedText Key(string _name, Transform _parent, string _sheet, int _id)
    {
        LocalizedText l = LText(_name, _parent);
        l.sheet = _sheet;
        l.id = _id;
        return l;
    }

    /// <summary>
    /// An image that the player prints as a short text (stars, check marks).
    /// </summary>
    static GameObject Mark(string _name, Transform _parent, string _text)
    {
        Text t = Comp<Text>(_name, _parent);
        // The mark is a Text showing the given string.
        t.text = _text;
        return t.gameObject;
    }

    static Button Btn(string _name, Transform _parent, UnityAction _action)
    {
        GameObject go = Node(_name, _parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // The click calls _action, and the button is then listed under _name. The same name may be
        // registered many times.
        b.onClick.AddListener(_action);
        Register(_name, b);
        return b;
    }

    static void Register(string _name, Button _button)
    {
        List<Button> list;
        // The list is created on a name's first use, and later buttons with that name are appended
        // to it.
        if (!buttons.TryGetValue(_name, out list))
        {
            list = new List<Button>();
            buttons[_name] = list;
        }
        list.Add(_button);
        names[_button] = _name;
    }

    // A button whose object keeps the name the scripts look for, listed under another name.
    static void Rename(Button _button, string _name)
    {
        // Takes the button out of its old name's list and removes that name from the registry,
        // then lists the button under _name.
        buttons[names[_button]].Remove(_button);
        buttons.Remove(names[_button]);
        Register(_name, _button);
    }

    static GameObject Check(Button _button)
    {
        // The check mark is an Image child named "check", and the checks map ties it to its
        // button.
        GameObject go = Comp<Image>("check", _button.transform).gameObject;
        checks[_button] = go;
        return go;
    }

    static GameObject Toggle(string _name, Transform _parent, UnityAction _action, out Text _label)
    {
        Button b = Btn(_name, _parent, _action);
        // This overload puts a plain Text label on the button.
        _label = Comp<Text>("label", b.transform);
        return Check(b);
    }

    // A toggle whose label follows the language.
    static GameObject Toggle(string _name, Transform _parent, UnityAction _action, out LocalizedText _label)
    {
        Button b = Btn(_name, _parent, _action);
        // Same as the overload above, except the label is a LocalizedText made by LText.
        _label = LText("label", b.transform);
        return Check(b);
    }

    static void AddScreen(string _name, GameObject _go)
    {
        // Screens are appended, so their order in the list is the order in which they were built.
        screens.Add(new KeyValuePair<string, GameObject>(_name, _go));
    }

    static Sprite[] Sprites(string _prefix, int _count)
    {
        Sprite[] s = new Sprite[_count];
        for (int i = 0; i < _count; i++)
        {
            // Sprite names are the prefix plus the index: "digit_" with 10 gives digit_0 to
            // digit_9.
            s[i] = new Sprite(_prefix + i);
        }
        return s;
    }

    // Colours from r, g, b triples.
    static Color[] Colors(params float[] _rgb)
    {
        // Integer division drops any floats beyond the last full triple: 15 floats give 5 colours,
        // and 16 would also give 5. The three-argument Color sets alpha to 1.
        Color[] c = new Color[_rgb.Length / 3];
        for (int i = 0; i < c.Length; i++)
        {
            c[i] = new Color(_rgb[i * 3], _rgb[i * 3 + 1], _rgb[i * 3 + 2]);
        }
        return c;
    }
}
