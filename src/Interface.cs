using System;
using SecPlayerPrefs;
using static Drawing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Incluye el mainmenu y la campaña
/// </summary>
public class Interface : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. Other components and PopUp reach the menu through it, so it is unset until
	/// this Awake has run.
	/// </summary>
	public static Interface instance = null; 
	public int lastLevelClicked = -1;
	public Camera mainCamera;
	public Color[] contColors;
	public Color[] compColors;
	public Color disabledText,disabledTextCurrent,disabledColor;
	public Color skyColor;
	public Sprite worldSign;
	public Transform zonesT, zonesTslide;
	public Transform menuT;
	public GameObject share;
	public HShare hshare;
	public Veil popupVeil;
	public ifcShare novaShare;
	public ifcMainMenu main_menu;
	public ifcSurvival1 survival1;
	public ifcOptions options;
	public ifcIngame ingame;
	public PopupPreLevel popupPreLevel2;
	public PopupResult popupResult;
	public PopupBattleResult popupBattleResult;
	public PopupPremReward popupPremReward;
	public Credits credits;
	public Transform p1Area,p2Area,mountains;
	public Color menuBackgroundColor;
	public Transform mainMenu;
	public GameObject backgroundGrad, stars;
	public GameObject optionsButton,mainMenuMoreGames;
	public GameObject leftFlechita,rightFlechita;
	public ifcRate ifcRate;
	public GameObject rateMain;
	public RectTransform premiumLabel;
	public LocalizedText premiumLabelText;
	public RectTransform premiumLabelNova;
	public Image logoRenderer;
	public Sprite union;
	/// <summary>
	/// Backing index of the constellation being shown. The setter and the InstaCampaign and GoZones
	/// paths keep it within 0 to 4.
	/// </summary>
	int m_currentZone = 0;
	/// <summary>
	/// Set by the currentZone setter and cleared at the end of each Update. Until then StopDrag
	/// ignores a release, so a tap or arrow press is not also read as a swipe.
	/// </summary>
	bool justPressed = false;
	/// <summary>
	/// Horizontal slide distance between neighbouring zones; zone n rests at zonesXpos = n * zdist.
	/// </summary>
	const float zdist = (674.4993f);
	float optionsDistance = 0f;
	const float mainMenuDistance = 300f;

	public int currentZone {
		set {
			// Writing starts an eased slide from the current slide position to the chosen zone,
			// and records where the premium labels stand so Update can ease them. The duration
			// grows with distance and Mathf.Lerp clamps it. A move of one zone or more gives 5 s;
			// a partial move gives less. For example, from the start value -42.1 to zone 0 the
			// ratio is about 0.062, so rotTime is about 2.66 s.
			int totalZones = 5;
			int clampedValue = Mathf.Clamp(value,0,totalZones-1);
			prePremiumLabelPos = premiumLabel.position.y;
			prePremiumLabelNovaPos = premiumLabelNova.position.y;
			// The campaign label shows when the player lacks premium and the zone's first level
			// index lies beyond the next level to play.
			currentPremiumLabel = !Purchases.hasPremium && Profile.currentProfile.level.content+1 < Zone.ZoneIndex(clampedValue);
			currentPremiumLabelNova = !Purchases.hasPremium;
			// Sound plays only for an in-range request that really changes zone. Assigning the
			// same zone, as Tap does, silently restarts the slide.
			if(clampedValue == value && value != m_currentZone) MelvovexAudio.WEvent("constellation_change",0,1,1);

			m_currentZone = clampedValue;

			float nextRot = zdist*m_currentZone;
			float currRot = zonesXpos;

			float diff = Mathf.Abs(nextRot-currRot)/Mathf.Abs(zdist);
			rotTime = Mathf.Lerp(2.5f,5f,diff);
			maxRotTime = rotTime;
			originalRot = currRot;
			targetRot = nextRot;
			justPressed = true;
		}
		 get{ 
			return m_currentZone;
		}
	}

	/// <summary>
	/// Jumps straight to the main menu without the transition. Calling Update right away applies
	/// the positions in this same frame.
	/// </summary>
	public void InstaMenu() {
		zoneScreen = false;
		gozonesTime = 0f;
		Update();
	}

	/// <summary>
	/// Opens the zone screen fully transitioned, on the zone of the next level to play (profile
	/// level + 1). rotTime is 0, so the slide snaps instead of animating.
	/// </summary>
	public void InstaCampaign() {
		zoneScreen = true;
		gozonesTime = gozonesMaxTime;

		m_currentZone = Mathf.Clamp(Zone.ZoneIndexForLevel(Profile.currentProfile.level.content+1),0,4);
		currentPremiumLabel = !Zone.ZoneUnlocked(m_currentZone) && !Purchases.hasPremium;
		currentPremiumLabelNova = !Purchases.hasPremium;
		targetRot = zdist*m_currentZone;
		rotTime = 0f;

		Update();
		UpdateVisible();
	}
	public void RefreshRecordsEvent() {
		IfcZone.RefreshAll();
	}

	public Transform mpLineMark;

	void Awake () {
		// Records the options panel's starting x so the zone screen and labels can follow it when
		// it slides; Update re-reads it while it is still zero or less. Hooking StartRound sets up
		// the in-game interface on every new round.
		ifcIngame.instance = ingame;
		optionsDistance = options.transform.position.x;
		instance = this;
		Game2.onSetupRound += StartRound;
	}

	/// <summary>
	/// Opens the premium screen, tagged as coming from the premium label when that label is wanted,
	/// else from the campaign.
	/// </summary>
	public void Purchase() {
		MelvovexAudio.WEvent("click_positive",0,1,1);
		premium.Show(delegate{
			
		},currentPremiumLabel?ifcPremium.PremiumOrigin.PremiumIcon:ifcPremium.PremiumOrigin.Campaign);
	}

	public bool currentPremiumLabel = false;
	public bool currentPremiumLabelNova = false;
	float prePremiumLabelPos = 0f;
	float prePremiumLabelNovaPos = 0f;

	public ifcPremium premium;

	public bool lastCampaign = false;
	public bool zoneScreen = false;

	/// <summary>
	/// Restores the zone screen when the last session ended there. Otherwise, setting zone 0
	/// through the setter starts a short slide from the initial offset.
	/// </summary>
	void Start () {
		lastCampaign = SecurePlayerPrefs.GetBool("lastCampaign", false);
		if(lastCampaign) {
			InstaCampaign();
			MelvovexAudio.WEvent("start_program",0,1,1);
			MelvovexAudio.WEvent("start_program_campaign",0,1,1);
		} 
		if(!lastCampaign) currentZone = 0;
		UpdateVisible();
	}

	void OnApplicationFocus(bool status) {
		if(!status) ifcOptions.leftApp = true;
	}

	//Camera movement
	public void SetArea(float _state,bool _p1, bool _out) {
		// Moves both area veils from 9 and -9 toward one shared target. The target is the first
		// playfield's lower edge for player one, or its negation otherwise, with a bounce ease
		// unless _out. _state 0 leaves the veils at 9 and -9; _state 1 puts both on the target.
		// The same limits go to shaders as _Min and _Max, and the two palette colours swap with
		// _p1.
		float precut = Game2.instance.reflex_quad[0].GetOwnPlayfield().yMin;
		float basePos = 9f;
		float total = _state;
		if(!_out) total = Easing.Bounce.Out(_state);
		else total = _state;
		float posLimitVeil1 = Mathf.LerpUnclamped(basePos,_p1?precut:-precut,total);
		float posLimitVeil2 = Mathf.LerpUnclamped(-basePos,_p1?precut:-precut,total);
		Shader.SetGlobalFloat("_Min",posLimitVeil2);
		Shader.SetGlobalFloat("_Max",posLimitVeil1);
		p1Area.position = new Vector3(0,posLimitVeil1,-9f);
		p2Area.position = new Vector3(0,posLimitVeil2,-9f);
		p1Area.GetComponent<SpriteRenderer>().color = !_p1?ifcIngame.instance.palleteMP[11]:ifcIngame.instance.palleteMP[12];
		p2Area.GetComponent<SpriteRenderer>().color = _p1?ifcIngame.instance.palleteMP[11]:ifcIngame.instance.palleteMP[12];
	}

	float pos = 0f;
	public AnimationCurve zonesRot;

	void ManageConstellationAnim() {
		// Runs only while the zones are shown and progressAnim counts down from the 3.5 set by
		// CheckConst. Between 3 and 2 seconds left, the current zone's level glows from 0 to 1,
		// with a wave as 3 is crossed. At 1.5 the view moves to the zone of the level after the
		// one just played.
		float prev = progressAnim;
		progressAnim -= Time.deltaTime;
		if(progressAnim > gozonesMaxTime) {
			if(prev > 3f && progressAnim <= 3) {
				IfcZone.zoneInstances[currentZone].LevelWave();
			}
			float val = Mathf.InverseLerp(3f,2f,progressAnim);
			IfcZone.zoneInstances[currentZone].GlowLevel(val);	
		}
		if(prev > gozonesMaxTime && progressAnim <= gozonesMaxTime) {
			// Setting the zone computes its own slide time, which is then replaced by a 20 s
			// slide. On the last zone there is nowhere further to go, so the animation ends at
			// once.
			currentZone = Zone.ZoneIndexForLevel(Game2.instance.currentLevel.index+1);
			if(currentZone < 4) {
				if(currentZone == 1) Analytics.ChangedConstellation(Analytics.ChangedConstellationType.GameOver);
	 			maxRotTime = 20f;
				rotTime = 20f;
			}
			else progressAnim = 0f;
		}
	}

	bool onDrag = false;
	float mouseX = 0f, mouseY = 0f;
	float rotTime = 0f, maxRotTime = 1f;
	float originalRot = 0f;
	public float targetRot = zdist*0;
	float gozonesTime = 0f;
	const float gozonesMaxTime = 1.5f;

	float zonesXpos = -42.1f;
	public static bool disableZoneInteraction = false;

    /// <summary>
    /// Reports that the zone screen is busy: the first tenth of a slide, any constellation
    /// animation, or the menu-to-zone transition between 5% and 95%. GoOptions ignores presses
    /// while this holds.
    /// </summary>
    public bool onSwipe {
        get{
            bool slideStarting = rotTime/maxRotTime > 0.9f;
            bool constellationAnim = progressAnim > 0;
            bool zoneTransition = (gozonesTime / gozonesMaxTime) < .95f && (gozonesTime / gozonesMaxTime) > .05f;
			
			return slideStarting || constellationAnim || zoneTransition;
        }
    }
    /// <summary>
    /// Transition progress from the menu (0) to the zone screen (1). gozonesTime can run past these
    /// bounds, hence the clamp.
    /// </summary>
    public float gozonesState {
        get{ 
			return Mathf.Clamp01(gozonesTime/gozonesMaxTime);
        }
    }

	public void GoOptions() {
		if(Interface.instance.onSwipe) return;
		if(options.showing) {
			options.Hide();
			Analytics.OptionsButton(Analytics.OptionsButtons.Exit);
		}
		else {
            options.Show();
			Analytics.EnterOptions();
			Analytics.BajarCampanaButton(Analytics.CampanaButtons.Opciones);
        }
	}

	public void UberVeilFade() {
		StartUberveil(0f,1f,ifcIngame.instance.pallete1[0]);
	}
	public void StartDrag() {
		// A drag only begins on the idle zone screen, outside a game, with no veil fading in. The
		// start point in world units is the reference for both the swipe and the pull-down.
		if(progressAnim <= 0 && zoneScreen && !Game2.instance.inGame && zonesT.gameObject.activeSelf && uberVeilTime <= 0 && !disableZoneInteraction) {
			onDrag = true;
			mouseX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			mouseY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
		}
	}
	public void LeftFlechita() {
		currentZone--;
		Analytics.BajarCampanaButton(Analytics.CampanaButtons.Flechita);
	}

	public void RightFlechita() {
		currentZone++;
		if(currentZone == 1) Analytics.ChangedConstellation(Analytics.ChangedConstellationType.Flechita);
		Analytics.BajarCampanaButton(Analytics.CampanaButtons.Flechita);
	}

	public void StopDrag() {
		// A horizontal move of over 2 world units changes zone, and dragging rightward goes back
		// one zone. Otherwise, a pull-down that brought backMenuPos to 1 returns to the main menu.
		// Any blocking state just ends the drag.
		if(progressAnim > 0 || justPressed || !zoneScreen || !zonesT.gameObject.activeSelf || credits.gameObject.activeSelf || Game2.instance.inGame || uberVeilTime > 0 || disableZoneInteraction || !onDrag) {
			onDrag = false;
			return;
		}
		float diff = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - mouseX;
		if(diff > 2f) {
			currentZone--;
		} else if(diff < -2f) {
			currentZone++;
			if(currentZone == 1) {
				Analytics.BajarCampanaButton(Analytics.CampanaButtons.Swipe);
				Analytics.ChangedConstellation(Analytics.ChangedConstellationType.Swipe);
			}
		} else if(backMenuPos >= 1f) {
			GoZones(false);
		}
		onDrag = false;
	}

	public void Tap() {
		if(progressAnim > 0 || onDrag || !zoneScreen || !zonesT.gameObject.activeSelf || Game2.instance.inGame || uberVeilTime > 0 || disableZoneInteraction || ingame.gameObject.activeSelf || credits.gameObject.activeSelf) {
			return;
		}
		// Reassigning the same zone restarts the slide toward it and sets justPressed before the
		// zone handles the click position.
		currentZone = currentZone;

		ZoneClick();
		onDrag = false;
	} 

	public void ZoneClick() {
		IfcZone.zoneInstances[m_currentZone].CheckClick(Input.mousePosition);
	}

	public bool FilterStartGame() {
		// Returns true when the start is held back: from level index 1 on, the game is paused and
		// the pre-level popup shown instead. Level 0 counts a try on its record and starts; a
		// negative index does neither.
		bool lockmode = false;
		if(Game2.instance.currentLevel.index >= 1) {
			lockmode = true;
			Game2.instance.Pause();
			popupPreLevel2.Show();
		} else if(Game2.instance.currentLevel.index == 0) {
			Record record = Profile.currentProfile.records[Game2.instance.currentLevel.index];
			record.tries++;
			Analytics.StartGame(record);
		}

		return lockmode;
	}
	public void CheckConst(int _level) {
		// Arms the constellation animation when _level is the last level of any zone, that is zone
		// start + count - 1. For example, a zone starting at 10 with 5 levels ends at 14.
		for(int i = 0;i < Zone.maxZones;++i) {
			if(_level == Zone.ZoneIndex(i)+Zone.ZoneCount(i)-1) progressAnim = 3.5f;
		}
	}

	[HideInInspector]
	public float progressAnim = 0f;
	float backMenuPos = 0f;

	public GameObject ingameObject;
	bool lastUpdateVisibleInGame = false;

	//Uberveil
	public SpriteRenderer uberVeil;
	/// <summary>
	/// Fade-in and fade-out durations and their remaining times. -1 means idle, since
	/// ManageUberveil only acts on positive values.
	/// </summary>
	float maxUberVeilTime = 1f;
	float maxUberVeilTimeFade = 1f;
	float uberVeilTime = -1;
	float uberVeilTimeFade = -1;
	System.Action uberVeilAction = null;
	private static Action rw;

    void OnApplicationPause (bool _pauseStatus) {
		if(!_pauseStatus) {
			Analytics.ReturnFromBackground();

		}
	}

	public void Continue() {
		UpdateVisible();
		Game2.instance.Clean();
	}

	void DoGameOver() {
		// Runs from Update on the frame a game ends without abort. Only multiplayer matches do
		// anything here, showing the battle result behind a half-second veil.
		if(Game2.instance.currentRound.gameplay == Drawing.GamePlay.Multiplayer) {
			StartUberveil(0.5f,0.5f,ifcIngame.instance.pallete1[0],delegate{
                popupBattleResult.AddStar((Game2.instance.p1_points < Game2.instance.p2_points));
				popupBattleResult.Show();
				MelvovexAudio.WEvent("return_to_menu",0,1,1);
				UpdateVisible();
			});	
		}
	}

	void StartRound (Round _round) {
		ifcIngame.instance.Setup();
	}

	void Update() {
		if(optionsDistance <= 0) optionsDistance = options.transform.position.x;
		// Back button priority while in game: reward notice, pre-level popup, then unpause, then
		// leave a multiplayer match, then pause a running timer. In the menus the topmost popup closes
		// first, then the zone screen, and only then does the app quit.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(Game2.instance.inGame) {
				if(popupPremReward.isActiveAndEnabled) {
					popupPremReward.Continue();
				} else if(popupPreLevel2.isActiveAndEnabled) {
					popupPreLevel2.Back();
				} else if(Game2.instance.pause) {
					ifcIngame.instance.UnPause();
				} else if(Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.Multiplayer || Game2.instance.currentLevel.rounds[0].gameplay == Drawing.GamePlay.MultiplayerTuto) {
					ifcIngame.instance.Fermer();
				} else if(Game2.timerunning) {
					ifcIngame.instance.Pause();
				}
		} else if(!ifcIngame.instance.isActiveAndEnabled) {
				if(ifcRate.isActiveAndEnabled) {
					ifcRate.Back();
				} else if(credits.isActiveAndEnabled) {
					credits.Back();
				} else if(popupBattleResult.isActiveAndEnabled) {
					popupBattleResult.Back();
				} else if(popupResult.isActiveAndEnabled) {
					popupResult.Back(true);
				} else if(survival1.isActiveAndEnabled) {
					survival1.Hide();
				} else if(options.showing) {
					GoOptions();
				} else if(premium.isActiveAndEnabled) {
					premium.Back();
				} else if(zoneScreen) {
					Interface.instance.GoZones(false);
				}else 
					Application.Quit();
			}
		}

		if(!Game2.instance.inGame) {
			Octahedron.Check();
			ServerConfigs.TryConnect();
		}

        Screen.fullScreen = true;
        ManageUberveil();
		logoRenderer.material.SetFloat("_Offset",menuT.position.y);
		// The options button hides whenever any popup or the in-game interface is open, and on the
		// zone screen while the premium label is up.
		bool state = !popupResult.gameObject.activeSelf && !premium.gameObject.activeSelf && !ifcRate.gameObject.activeSelf && !credits.gameObject.activeSelf && !survival1.gameObject.activeSelf && !ingame.gameObject.activeSelf && !popupBattleResult.gameObject.activeSelf && (!currentPremiumLabel || !zoneScreen);
		if(optionsButton.activeSelf != state) optionsButton.SetActive(state);


		bool rateState = !premium.gameObject.activeSelf && 
						 !ingame.gameObject.activeSelf && 
						 !ifcRate.gameObject.activeSelf && 
						 !currentPremiumLabel &&
						 !credits.gameObject.activeSelf &&
						 !Purchases.hasPremium && 
						 !popupBattleResult.gameObject.activeSelf &&
						 !ifcOptions.deployed && gozonesTime/gozonesMaxTime > 0.9f; 

		bool alternative = !premium.gameObject.activeSelf && !popupResult.gameObject.activeSelf && !ifcRate.gameObject.activeSelf;
		// pos is 0 on the main menu and 1 on the zone screen. Zones appear as soon as the
		// transition leaves 0, and the menu stays until it reaches 1, so both are visible
		// mid-transition.
		bool zonesShown = pos != 0 && !ingameObject.activeSelf && alternative;
		if(zonesT.gameObject.activeSelf != zonesShown) zonesT.gameObject.SetActive(zonesShown);
		bool menuShown = alternative && pos != 1 && !Game2.instance.inGame  && !ingame.isActiveAndEnabled && !popupBattleResult.gameObject.activeSelf;
		if(menuT.gameObject.activeSelf != menuShown) menuT.gameObject.SetActive(menuShown);

		// The arrows follow the 0 to 4 zone range.
		bool right = m_currentZone < 4;
		bool left = m_currentZone != 0;
		if(leftFlechita.activeSelf != left) leftFlechita.SetActive(left);
		if(rightFlechita.activeSelf != right) rightFlechita.SetActive(right);

		// Volumes ramp at one unit per second: toward 1 when the option is on and no video plays,
		// otherwise toward float.Epsilon. Muting therefore fades over up to a second.
		MelvovexAudio.musicVolume = Mathf.Clamp(MelvovexAudio.musicVolume+(Options.music.content && !Publi.onVideo? 1f : -1f)*Time.deltaTime, float.Epsilon, 1f);
		MelvovexAudio.sfxVolume = Mathf.Clamp(MelvovexAudio.sfxVolume+(Options.sound.content && !Publi.onVideo? 1f : -1f)*Time.deltaTime, float.Epsilon, 1f);

		if(IfcZone.zoneInstances != null) {
			for(int i =0;i < Zone.maxZones;++i) {
				if(IfcZone.zoneInstances[i] != null) {
					bool full = false;
					Transform tr = IfcZone.zoneInstances[i].transform;
					// A zone counts as on screen when its own local x plus its parent's local x
					// lies within the threshold. Every other zone is hidden again each frame.
					if(Mathf.Abs(tr.localPosition.x+tr.parent.localPosition.x) < 505.8745f) full = true;
					if(full) IfcZone.zoneInstances[i].Show();
					else IfcZone.zoneInstances[i].Hide();
				}			
			}
		}
		if(zonesShown && progressAnim > 0) {
			ManageConstellationAnim();
		}

		// zonesXpos blends originalRot into targetRot by the elastic-eased share of elapsed slide
		// time; halfway through, the blend uses Elastic2.Out(0.5). Once time runs out and no drag
		// is active, all three values snap to the current zone's rest position.
		if(rotTime > 0 && !onDrag) {
			rotTime = Mathf.Clamp(rotTime-Time.deltaTime, 0, float.MaxValue);
			float percentage = Easing.Elastic2.Out(1-rotTime/maxRotTime);
			zonesXpos = (1-percentage)*originalRot + (percentage)*targetRot;
		} else if(rotTime <= 0 && !onDrag) {
			originalRot = targetRot = zonesXpos = m_currentZone*zdist;
		} 

		if(premiumLabel.gameObject.activeSelf != zonesT.gameObject.activeSelf) premiumLabel.gameObject.SetActive(zonesT.gameObject.activeSelf);
		bool nextIn = zonesT.gameObject.activeSelf && !credits.isActiveAndEnabled;
		if(premiumLabelNova.gameObject.activeSelf != nextIn) premiumLabelNova.gameObject.SetActive(nextIn);

		// The premium labels finish easing in the first half of a slide, because progress is
		// doubled and then clamped. Each label sits at the zones' height when wanted and 2.7 units
		// lower otherwise, easing from the height the zone setter captured.
		float speed = Easing.Elastic3.Out(Mathf.Clamp01((1-rotTime/maxRotTime)*2f));
		float prior = zonesT.transform.position.y+(currentPremiumLabel? 0f : -2.7f);
		float priorNova = zonesT.transform.position.y+(currentPremiumLabelNova? 0f : -2.7f);
		if(rotTime > 0) { 
			prior = Mathf.LerpUnclamped(prePremiumLabelPos,zonesT.transform.position.y+(currentPremiumLabel? 0f : -2.7f),speed);
			priorNova = Mathf.LerpUnclamped(prePremiumLabelNovaPos,zonesT.transform.position.y+(currentPremiumLabelNova? 0f : -2.7f),speed);
		} else {
			prior = zonesT.transform.position.y+(currentPremiumLabel? 0f : -2.7f);
			priorNova = zonesT.transform.position.y+(currentPremiumLabelNova? 0f : -2.7f);
		}
		// Label x follows how far the options panel has moved from its starting x.
		premiumLabel.position = new Vector3(options.transform.position.x-optionsDistance,prior, premiumLabel.position.z);
		premiumLabelNova.position = new Vector3(options.transform.position.x-optionsDistance,priorNova, premiumLabelNova.position.z);
		float targetDrag = targetRot;
		// While dragging, the strip follows the finger at 45 slide units per world unit, smoothed
		// by Lerp. A downward pull fills backMenuPos linearly to 1 over 3 units, then grows slowly
		// to a cap of 2; for example, 6 units gives 1 + 3/9 = 1.33. After release it decays at 4
		// per second.
		if(onDrag) {
			targetDrag -= (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - mouseX)*45f;
			zonesXpos = Mathf.Lerp(zonesXpos, targetDrag,Time.deltaTime*2.5f);
			float diffMenu = Mathf.Clamp(-(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - mouseY),0,float.MaxValue);
			float maxDiff = 3f;
			if(diffMenu <= maxDiff) {
				backMenuPos = diffMenu/maxDiff;
			} else {
				backMenuPos = Mathf.Clamp(1 + (diffMenu-maxDiff)/9f,0,2f);
			}
		} else {
			backMenuPos = Mathf.Clamp(backMenuPos - Time.deltaTime*4f,0,2f);
		}
		justPressed = false;
		// gozonesTime rises on the zone screen and falls on the menu, with no clamping here.
		// GoZones clamps it before each switch, so the reverse transition starts within 0 to 1.5.
		// Crossing a third or two thirds plays the down or up transition sound once.
		float prevGoZone = (gozonesTime / gozonesMaxTime);
		if(zoneScreen) { 
			gozonesTime += Time.deltaTime;
			pos = Easing.Quadratic.Out(Mathf.Clamp01(gozonesTime/gozonesMaxTime));
		} else {
		 	gozonesTime -= Time.deltaTime;
			pos = Easing.Quadratic.In(Mathf.Clamp01(gozonesTime/gozonesMaxTime));
		}
		if(prevGoZone <= 0.33f && (gozonesTime / gozonesMaxTime) > 0.33f) {
			MelvovexAudio.WEvent("campaign_transition_down",0,1,1);
		} else if(prevGoZone >= 0.66f && (gozonesTime / gozonesMaxTime) < 0.66f) {
			MelvovexAudio.WEvent("campaign_transition_up",0,1,1);
		}

		bool moreGamesShown = !survival1.gameObject.activeSelf && gozonesTime < 0.2f && !zoneScreen;
		if(mainMenuMoreGames.activeSelf != moreGamesShown) mainMenuMoreGames.SetActive(moreGamesShown);

		//Posición vertical
		float offset = menuT.position.y - zonesT.position.y;
		// offset minus Lerp(offset, 0, pos) equals offset * pos. The zone parent therefore moves
		// from 0 to the menu-to-zones gap as pos goes from 0 to 1; a gap of 10 at pos 0.5 puts it
		// at 5. The stars get the per-frame change only when it is under 4 units, so large jumps
		// are skipped.
		float localPos = Mathf.Lerp(offset,0,pos);
		float prevMenuPos = offset-localPos;
		float corrector = prevMenuPos-zonesT.parent.position.y;
		if(Mathf.Abs(corrector) < 4) FXEstrellitas.instance.Move(corrector);
		zonesT.parent.position = new Vector3(options.transform.position.x-optionsDistance,prevMenuPos,-10);
		// The strip moves opposite to zonesXpos, so a larger value brings later zones into view.
		zonesTslide.localPosition = new Vector3(-zonesXpos,zonesTslide.localPosition.y,zonesTslide.localPosition.z);
		mountains.position = new Vector3(0f,zonesT.position.y,0);
		// Detects the frame inGame turns false by comparing it with last frame's value, which is
		// stored below.
		if(Game2.instance.inGame) {
		} else {
			if(lastinGame && !Game2.instance.aborted) {
				DoGameOver();
			}
		}	
		lastinGame = Game2.instance.inGame;
	}
	bool lastinGame = false;

	public void Credits() {
		credits.Show();
	}

	public void UpdateVisible() {
		// Syncs the menu and in-game objects to Game2.instance.inGame; the background group is
		// toggled only when its state differs. The zones stay hidden while a battle is flagged.
		if(backgroundGrad.activeSelf != !Game2.instance.inGame) {
			backgroundGrad.SetActive(!Game2.instance.inGame);
			stars.SetActive(!Game2.instance.inGame);
			mountains.gameObject.SetActive(!Game2.instance.inGame);
			options.transform.parent.gameObject.SetActive(!Game2.instance.inGame);
		}
		if(!Game2.instance.inGame) ingame.lastIngame = false;
		mainCamera.backgroundColor = menuBackgroundColor;
		if(Game2.instance.inGame) {
			ifcIngame.instance.Setup();
		}
		ingame.gameObject.SetActive(Game2.instance.inGame);
		zonesT.gameObject.SetActive(!Game2.instance.inGame && !PopupBattleResult.onBattle);
		lastUpdateVisibleInGame = Game2.instance.inGame;
	}

	public void ManageUberveil(bool _update = true) {
		// Fades the veil in over the first duration, runs the action once as the fade-in
		// completes, then fades out over the second duration. With a zero fade-in, the action runs
		// at the end of the fade-out instead. _update false applies the alpha without consuming
		// time, and the veil's parent is active only while either phase runs.
		if(uberVeilTime > 0) {
			if(_update) uberVeilTime -= Time.deltaTime;
			uberVeil.color = new Color(uberVeil.color.r,uberVeil.color.g,uberVeil.color.b,1-uberVeilTime/maxUberVeilTime);
			if(uberVeilTime <= 0) {
				uberVeilAction();
			}

		}
		if(uberVeilTimeFade > 0 && uberVeilTime <= 0) {
			if(_update) uberVeilTimeFade -= Time.deltaTime;
			uberVeil.color = new Color(uberVeil.color.r,uberVeil.color.g,uberVeil.color.b,uberVeilTimeFade/maxUberVeilTimeFade);
			if(uberVeilTimeFade <= 0 && maxUberVeilTime == 0) {
				if(uberVeilAction != null) uberVeilAction();
			}
		} 
		bool state = uberVeilTime > 0 || uberVeilTimeFade > 0;
		if(uberVeil.transform.parent.gameObject.activeSelf != state) uberVeil.transform.parent.gameObject.SetActive(state);
	}

	public void StartUberveil(float _in, float _out, Color _color,System.Action _action = null) {
		// Starting a veil replaces any running one and its action. The immediate
		// ManageUberveil(false) call sets the first alpha in this frame.
		maxUberVeilTime = uberVeilTime = _in;
		maxUberVeilTimeFade = uberVeilTimeFade = _out;
		uberVeilAction = _action;
		uberVeil.color = _color;
		ManageUberveil(false);
	}
	public void Multiplayer() {
		MelvovexAudio.WEvent("click_positive",0,1,1);
		MelvovexAudio.WEvent("enter_game",0,1,1);
		// The mode starts inside the veil's callback, once the screen is fully covered after one
		// second.
		StartUberveil(1f,1f,ifcIngame.instance.pallete1[0],delegate{
			Game2.instance.SetupMultiplayerTutorial();
			PopupBattleResult.onBattle = true;
			UpdateVisible();
		});
	}

	public void ZenMode() {
		MelvovexAudio.WEvent("click_positive",0,1,1);
		MelvovexAudio.WEvent("enter_game",0,1,1);
		StartUberveil(1f,1f,ifcIngame.instance.pallete1[0],delegate{
			Game2.instance.SetupZenmode();
			UpdateVisible();
		});
	}

	public void Survival() {
		MelvovexAudio.WEvent("click_positive",0,1,1);
		survival1.Show();
	}

	public void GoZones(bool _mode) {
		// true opens the zone screen on the zone of the next level to play, with no slide. false
		// returns to the menu and closes options.
		MelvovexAudio.WEvent(_mode?"click_positive":"click_negative",0,1,1);
		if(_mode) {
			Analytics.BajarCampana();
			m_currentZone = Mathf.Clamp(Zone.ZoneIndexForLevel(Profile.currentProfile.level.content+1),0,4);
			currentPremiumLabel = !Zone.ZoneUnlocked(m_currentZone) && !Purchases.hasPremium;
			currentPremiumLabelNova = !Purchases.hasPremium;
			if(currentZone == 1) Analytics.ChangedConstellation(Analytics.ChangedConstellationType.Menu);
			rotTime = 0f;
		}
		if(!_mode && options.showing) options.Hide();
		zoneScreen = _mode;
		targetRot = zdist*m_currentZone;
		UpdateVisible();
		gozonesTime = Mathf.Clamp(gozonesTime,0,gozonesMaxTime);
		MelvovexAudio.WEvent("campaign_transition",0,1,1);
	}
}

/// <summary>
/// Base for popups: Show and Hide start a timed enter or exit, and MoveAnimation, driven by Update,
/// feeds subclasses a progress from 0 to 1.
/// </summary>
public class PopUp : MonoBehaviour {
	protected float timeTransition = 0;
	bool doneGone = false;
	protected float maxTimeTransition = 2f;
	protected float maxTimeTransitionExit = 0.8f;
	protected float goneTime = 0;
	[HideInInspector]
	public bool showing = false;

	public virtual void SetupMoveAnimation (bool _show) {
		// Entering lasts maxTimeTransition (2 s) and exiting lasts maxTimeTransitionExit (0.8 s).
		// The shared veil fades for a quarter of maxTimeTransition on show (0.5 s) and a third on
		// hide (about 0.67 s).
		showing = _show;
		if(_show) gameObject.SetActive(true);
		doneGone = false;
		timeTransition = showing?maxTimeTransition:maxTimeTransitionExit;
		Interface.instance.popupVeil.SetForPopup(_show,this,showing?maxTimeTransition/4:maxTimeTransition/3);
		MelvovexAudio.WEvent(_show?"popup_enter":"popup_exit",0,1,1);
	}

	public virtual void ClickedVeil() {
		
	}
	
	public virtual void Update () {
		MoveAnimation();
	}

	public virtual void Show() {
		SetupMoveAnimation(true);
	}

	public virtual void Gone() {

	}

	public virtual void EnterAnim(float _prog) {
		
	}

	public virtual void ExitAnim(float _prog) {

	}
	public virtual void Hide(bool _instant = false) {
		// An instant hide skips ExitAnim and Gone and turns the shared veil off directly.
		if(!_instant) SetupMoveAnimation(false);
		else {
			Interface.instance.popupVeil.gameObject.SetActive(false);
			gameObject.SetActive(false);
			showing = false;
		}
	}

	public virtual void MoveAnimation () {
		// Progress is 1 minus remaining time over total time; 0.4 s left of 0.8 gives 0.5. During
		// an exit, Gone fires once when the remaining time reaches goneTime. At its default of 0
		// that is the final frame, after which the object deactivates. Subclasses that override
		// Update must keep calling this method.
		if(timeTransition > 0) {
			timeTransition = Mathf.Clamp(timeTransition - Time.deltaTime, 0, float.MaxValue);
			if(showing)
				EnterAnim(1-timeTransition/maxTimeTransition);
			else {
				ExitAnim(1-timeTransition/maxTimeTransitionExit);
			}
			if(!doneGone && timeTransition <= goneTime && !showing) {
				doneGone = true;
				Gone();
			}
			if(timeTransition <= 0 && !showing) {
				gameObject.SetActive(false);
			}

		}
	}
}
