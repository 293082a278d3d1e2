/*
 * Lays out one zone of a level-select map: its level buttons, the connection sprites between them,
 * a title and a stars-left panel. Buttons and connection sprites come from static pools that all
 * zones share, and the title and panel come from a shared pair that alternates between zones. Show
 * runs one-time setup (DoStart) and then Load, which takes objects from the pools. Hide puts them
 * back. Refresh recolours everything from the current profile's progress, and Update animates the
 * title in once the zone is near the centre of the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class IfcZone : MonoBehaviour {

    public int zoneIndex;

    [HideInInspector]
    public ifcLevel[] buttons;

    public Sprite unionSprite;
    public Sprite unionSpriteGlow;

    public Vector3[] lPositions;
    public float[]  imSizes;
  

    /// <summary>
    /// One connection sprite between two buttons; active marks it as in use so DoUnion will not
    /// hand it out again until Hide clears it.
    /// </summary>
    public class Union {
        public bool active;
        public int a, b;
        public GameObject go;
        public SpriteRenderer image;
        public Transform rect;
    }

    static List<Union> unionObjects;

    static GameObject levelTemplate;

    static LocalizedText ttext1, ttext2;
    static ifcStarsLeft starsleft1, starsleft2;
    static bool ttextSwap;
    static bool starsleftSwap;

    public Transform starsleftAnchor;
    public bool invertStarsleft;

    static List<ifcLevel> levelObjects = null;

    List <GameObject> localLevelObjects;

    public Zone zone;

    public static IfcZone[] zoneInstances;

    private LocalizedText ttext;
    private ifcStarsLeft starsLeft;

    public bool loaded;

    static LocalizedText GetTitleText(){
        ttextSwap = !ttextSwap;
        if( ttextSwap ){
            return ttext2;
        } else {
            return ttext1;
        }
    }

    static ifcStarsLeft GetStarsleft(){
        starsleftSwap = !starsleftSwap;
        if (starsleftSwap) {
            return starsleft2;
        } else {
            return starsleft1;
        }
    }

    /// <summary>
    /// Picks the nearest interactable button whose squared distance to the click is under 1.5. For
    /// example, an offset of (1, 0.5) gives 1.25 and hits, while (1, 1) gives 2 and misses. On a
    /// tie the lower index wins because the comparison is strict. The click's z is taken from
    /// buttons[0], so the array must not be empty.
    /// </summary>
    public void CheckClick( Vector3 _screenPosition ){
        Vector3 v = Interface.instance.mainCamera.ScreenToWorldPoint( _screenPosition );
        v.z = buttons [0].transform.position.z;

        int nearest = -1;
        float nearestSqrD = float.MaxValue;

        for( int i=0; i<buttons.Length; i++ ){
            if( buttons[i].interactable ){
                float sqrD = Vector3.SqrMagnitude( v - buttons[i].transform.position );
                if( sqrD < 1.5f && sqrD < nearestSqrD ){
                    nearestSqrD = sqrD;
                    nearest = i;
                }
            }
        }
        if( nearest >= 0 ){
            buttons[nearest].Click();
        }
    }

    List<Union> unions;
    const float transMaxTime = 3;
    float transTime = transMaxTime;

    public float textHideY = 25;
    public float textHideX;
    public float textY = 22.5f;
    public float textX;

    static GameObject gameInterface;

    public void Show(){
        // If levels are not loaded yet, Show does nothing and can be called again later.
        if( buttons == null ){
            if( Level.levels != null ){
                DoStart();
            } else {
                return;
            }
        }
        if( !loaded ){
            Load();
        }
    }
        
    public void Hide(){
        if( loaded ){            
            // Parks the shared title off-screen so the zone that picks it up next starts from a
            // hidden spot.
            ttext.transform.position = new Vector3( -20, -20, ttext.transform.localPosition.z );
            for( int i=0; i<zone.levelCount; i++ ){
                buttons[i].Unload();
            }
            // Returned sprites are re-parented away from this zone, moved aside and marked
            // inactive so DoUnion can reuse them.
            for( int i=unions.Count-1 ; i>=0 ; i-- ){
                unions[i].active = false;
                unions[i].go.transform.SetParent( this.transform.parent );
                unions[i].go.transform.position = new Vector3( 20, -24, 0 );
            }
            unions.Clear();
            loaded = false;
            // The title and panel given up here are the ones handed out next.
            ttextSwap = ttext == ttext1;
            starsleftSwap = starsLeft == starsleft1;
            ttext = null;
        }
    }

    void Start(){
        if( buttons.Length == 0){
            DoStart();
        }
    }

    void Load(){
        // Without image sizes the zone stays unloaded, and Refresh and Update then do nothing.
        if( imSizes == null || imSizes.Length == 0 ){
            return;
        }
        CheckInstances();
        ttext = GetTitleText();
        ttext.text.color = Interface.instance.contColors[zoneIndex];
        ttext.Set(ConstellationName(zoneIndex));
        starsLeft = GetStarsleft();

        // All buttons must exist before the unions are built, because DoUnion reads the transforms
        // of both buttons it joins.
        for( int i=0; i < zone.levelCount; i++ ){
            DoLevelObject(i);
        }
        for( int i=0; i < zone.levelCount; i++ ){
            DoUnions(i);
        }
        loaded = true;
        // Resetting transTime replays the title's entrance animation each time the zone loads.
        transTime = transMaxTime;

        Refresh();
    }

    /// <summary>
    /// The first zone to call this sets up the shared statics. It expects the parent's children in
    /// a fixed order: 0 is the button template, 1 and 2 are the titles, 3 and 4 are the stars-left
    /// panels. RefreshAll is subscribed to onMerge only once.
    /// </summary>
    void CheckInstances(){
        if (zoneInstances == null) {
            zoneInstances = new IfcZone[12];
            unionObjects = new List<Union>(50);
            levelObjects = new List<ifcLevel>(50);
            levelTemplate = transform.parent.GetChild(0).gameObject;

            ttext1 = transform.parent.GetChild(1).GetComponent<LocalizedText>();
            ttext2 = transform.parent.GetChild(2).GetComponent<LocalizedText>();

            starsleft1 = transform.parent.GetChild(3).GetComponent<ifcStarsLeft>();
            starsleft2 = transform.parent.GetChild(4).GetComponent<ifcStarsLeft>();

            SaveCentral.onMerge += RefreshAll;
        }
    }

    void DoStart () {
        CheckInstances();
        // localLevelObjects acts as the guard, so a zone registers itself and builds its Zone and
        // button array only once.
        if (localLevelObjects == null) {
            localLevelObjects = new List<GameObject>();
            zoneInstances[zoneIndex] = this;

            zone = new Zone(zoneIndex);
            buttons = new ifcLevel[zone.levelCount];
            unions = new List<Union>(20);
        }
        Refresh();
	}

    public static void RefreshAll(){
        if( zoneInstances != null ){
            for( int i=0; i<zoneInstances.Length; i++ ){
                IfcZone me = zoneInstances[i];
                if( me != null ){
                    me.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// A pooled button whose level is below zero counts as free. If none is free, a new one is
    /// cloned from the template and added to the pool.
    /// </summary>
    static ifcLevel GetLevelButton(){
        ifcLevel tile = null;
        for( int i=0; i<levelObjects.Count && tile == null ;i++ ){
            if( levelObjects[i].level < 0 ){
                tile = levelObjects[i];
            }
        }
        if( tile == null ){
            tile = Instantiate( levelTemplate ).GetComponent<ifcLevel>();
            levelObjects.Add(tile);
            tile.gameObject.SetActive( true );
        }
        return tile;
    }

    void DoLevelObject(int _level){
        ifcLevel tile = GetLevelButton();
        // Keeps the world position while re-parenting, then sets a fixed local scale of 45.
        tile.transform.SetParent( this.transform, true );
        tile.transform.localScale = new Vector3(45,45,45);
        tile.Setup(this, _level);
        buttons[_level] = tile;
    }

    void DoUnions(int _level){
        // Level shapes are indexed globally, so the zone's levelIndex is added. showConnection
        // links a level to the next one, except for the last level. fakeConnected values are
        // 1-based local levels, hence the minus one.
        if( Level.levelShapes[ zone.levelIndex + _level ].showConnection && _level < zone.levelCount-1 ){
            DoUnion( _level, _level+1);
        }
        if( Level.levelShapes[ zone.levelIndex + _level ].fakeConnected != null ){
            for( int i=0; i< Level.levelShapes[ zone.levelIndex + _level ].fakeConnected.Length; i++ ){
                DoUnion( _level, Level.levelShapes[ zone.levelIndex + _level ].fakeConnected[i] - 1 );
            }            
        }
    }

    void DoUnion( int _origin, int _destiny ){
        Union union = null;
        for( int i=0; i<unionObjects.Count && union == null; i++ ){
            if( !unionObjects[i].active ){
                union = unionObjects[i];
                union.active = true;
            }
        }
        if( union == null ){
            union = new Union();
            union.go = new GameObject();
            union.go.layer = 8;
            union.image = union.go.AddComponent<SpriteRenderer>();
            union.image.sortingOrder = -1;
            union.rect = union.go.GetComponent<Transform>();
            union.active = true;
            unionObjects.Add( union );
        }

        // a and b are global indices that Refresh compares with progress. For example, with
        // levelIndex 10, origin 2 and destiny 3, a is 12 and b is 12.
        union.a = zone.levelIndex + _origin;
        union.b = zone.levelIndex + (_destiny - 1);

        union.go.transform.SetParent( transform );
        // Being first among the siblings, together with sorting order −1 above, keeps the line
        // behind the buttons.
        union.go.transform.SetAsFirstSibling();

        Transform oT = buttons[_origin].transform;
        Transform dT = buttons[_destiny].transform;
        // Places the sprite at the midpoint between the two buttons and stretches it to 85% of
        // their distance. LookRotation followed by the 90° turn about y lays the sprite's x axis
        // along the segment.
        union.rect.localPosition = ( dT.localPosition - oT.localPosition ) / 2 + oT.localPosition;
        union.rect.localScale = new Vector3( (dT.localPosition - oT.localPosition).magnitude * 0.85f , 22.5f, 1 );
        union.rect.localRotation = Quaternion.LookRotation( dT.localPosition - oT.localPosition ) * Quaternion.Euler( 0,90,0 );


        unions.Add( union );
    }

    public void Refresh ()
    {
        if (Profile.currentProfile == null) {
            return;
        }
        if (!loaded) {
            return;
        }

        ttext.Set(ConstellationName(zoneIndex));
        bool unlocked = Zone.ZoneUnlocked(zoneIndex);
        if( !unlocked ){
            starsLeft.Setup( zoneIndex, starsleftAnchor.position, invertStarsleft );
        } else {
            starsLeft.Hide();
        }

        // ilevel is one past the profile's level.content. For example, with levelIndex 10, count 8
        // and content 12: buttons 0 to 2 are available, button 3 gets the second refresh below,
        // and lastAvail is false because 13 < 18.
        int ilevel = Profile.currentProfile.level.content + 1;
        bool lastAvail = (ilevel >= (zone.levelIndex + zone.levelCount));

        for( int i=0; i<zone.levelCount; i++ ){
            bool onlyOne = false;
            // onlyOne is always false here, so availability comes from progress. The exception is
            // the first level of zone 0, which is always available.
            bool avail = (Profile.currentProfile.level.content >= zone.levelIndex + i) || (onlyOne) || (zone.levelIndex == 0 && i == 0);
            buttons[i].Refresh( unlocked && (avail || onlyOne), false, lastAvail );
        }
        
        if( ilevel >= zone.levelIndex && ilevel < zone.levelIndex + zone.levelCount ){
            buttons[ ilevel - zone.levelIndex ].Refresh( unlocked, unlocked, lastAvail );
        }

        for( int i=0; i<unions.Count; i++ ){
            Union union = unions[i];
            // A connection is coloured when both of its indices are at or below level.content;
            // otherwise it is grey.
            bool complete = (union.a <= Profile.currentProfile.level.content && !(union.b > Profile.currentProfile.level.content) );
            union.image.color = complete ? Interface.instance.contColors[ zoneIndex ] : Color.grey;
            union.image.sprite = Interface.instance.union;
        }
    }

    public static string ConstellationName( int _index ){
        return Localization.GetText("zodiac", _index).ToUpper();
    }

    public void Update(){
        if( loaded ){
            if( gameInterface == null ){
                gameInterface = Interface.instance.menuT.gameObject;
            }
            if( transTime > 0 ){
                // The countdown only runs while the zone is within 5 units of x = 0, so the title
                // waits until the zone scrolls into view.
                if( Mathf.Abs(transform.position.x) < 5 ){
                    transTime -= Time.deltaTime;
                }
            }
            // transTime 3 gives 0 (the hidden position) and transTime 0 gives 1 (the shown
            // position). With textY 22.5 the shown y is (22.5 − 16.3) × 45 = 279.
            float lerp = Easing.Elastic3.Out(1 - transTime / transMaxTime);
            Vector3 hide = new Vector3( transform.localPosition.x + textHideX, (textHideY - 16.3f) * 45 );
            Vector3 show = new Vector3( transform.localPosition.x + textX, ( textY - 16.3f) * 45 );
            ttext.transform.localPosition = Vector3.LerpUnclamped( hide, show, lerp );
            Color fade = Interface.instance.contColors[zoneIndex];
            // Alpha rises from 0 at transTime 3 to 1 at transTime 2.5, so the fade-in takes the
            // first half second of the countdown.
            fade.a = 1 - (transTime - transMaxTime + 0.5f) / 0.5f;
            ttext.text.color = fade;
        } else {
            if( ttext != null ){
                ttext.transform.localPosition = new Vector3( textX + transform.localPosition.x, textHideY, ttext.transform.localPosition.z );
            }
        }
    }

    public void LevelWave(){
        for( int i=0; i<zone.levelCount; i++ ){
            buttons[i].outlineWave.Wave();
        }
    }

    public void GlowLevel( float _alpha ){
        for( int i=0; i<zone.levelCount; i++ ){
            buttons[i].SetGlow( _alpha );
        }        
    }

    public void ClickZone( int _levelLocal, int _zone ){
        MelvovexAudio.WEvent( "click_positive", 0, 1, 1 );
        // Converts the zone and its local level into a global level index.
        StartLevel( Zone.ZoneIndex( _zone ) + _levelLocal );

        if( _levelLocal == 0 && _zone == 0 ){
            Analytics.BajarCampanaButton( Analytics.CampanaButtons.Nivel1 );
        }
    }

    static System.Action rv;
    
    public static void StartLevel( int _level ){
        Interface.instance.lastLevelClicked = _level;
        // The level is set up inside the callback passed to StartUberveil.
        Interface.instance.StartUberveil( 1, 0, ifcIngame.instance.pallete1[0], delegate() {
            Game2.instance.SetupLevel( Level.levels[ _level ], 0 );
            Interface.instance.UpdateVisible();
        });
    }
}
