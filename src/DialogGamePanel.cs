/*
 * Runs the in-game HUD. It covers the points and time-bomb progress bars, the laser, mega-bomb and
 * energy-shield button sets with their slot counters, the fire-rate slots, the stage-goal status
 * icons, and a slow-motion mode that lowers Time.timeScale and audio volume while a fade panel is
 * shown. Awake subscribes to static game events and OnDestroy removes them. Touch, mouse and
 * gamepad input arrives through ButtonPressed, EvMouseButtonDown and the gamepad overrides, which
 * raise this class's static events for other systems. m_nSelectedSetBtnsPowerUp picks the button
 * set that every slot and colour helper writes to, and m_bSlowMotion guards entering and leaving
 * slow motion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class DialogGamePanel : TDialog{		
	public TButton _BtnNext;
	public TButton _BtnPause;
	public GameObject _RootCollectedStars;

	public EasyJoystick _Joystick;

	/// <summary>
	/// World-space width used by UpdateBtnsPowerUpPosition to keep the button set inside the screen
	/// edge: the full width when the mega bomb is shown, half of it when only the laser is.
	/// </summary>
	public float _BtnPowerUpWidth = 5.0f;

	
	public TextMesh _PornoLevel;
	public TextMesh _TextNumStarsCollected;
	public DialogFadeInOut _IconBtnNext;

	/// <summary>
	/// Lerp factor per second for easing the points bar in Update; it is multiplied by
	/// Time.deltaTime, so the easing also slows while Time.timeScale is lowered.
	/// </summary>
	public float _PornoPointsProgressBarSpeed = 10.0f;
	public float _PointsSpeed = 10.0f;
	
	public Color _ColorLaserNotActive;
	public Color _ColorLaserActive;
	public Color _ColorMegabombNotActive;
	public Color _ColorEnergyShieldNotActive;
	public Color _ColorEnergyShieldActive;
	public Color _ColorCircleNotActive;
	public Color _ColorCircleActive;
	public Color _ColorLineNotActive;
	public Color _ColorLineActive;

	public ZALNORIA_MeshQuad _PornoPointsProgressBar;
	public Animation _PornoPointsCompleted;	
	public GameObject _PornoBar;
	
	public ZALNORIA_MeshQuad _TimeBombProgressBar;
	public GameObject _TimeBombBar;
	public TextMesh _TimeBombCounter;

	public TextMesh _CollectedStars;
	public Transform _StarCollectedPivot;
	
	public Material _LaserSlotNotActive;
	public Material _LaserSlotActive;

	public Material _EnergyShieldSlotNotActive;
	public Material _EnergyShieldSlotActive;
	
	public Material _MegaBombSlotNotActive;
	public Material _MegaBombSlotActive;

	public DialogFadeInOut _FadePause;
	public DialogFadeInOut _FadeFirerate;
	/// <summary>
	/// One entry per fire-rate pip; InitFireRateSlots lights the first N and makes the last lit one
	/// blink.
	/// </summary>
	public FirerateData[] _FireRateSlots;
	private bool m_bCanShowJoystick;
	private bool m_bWeaponActivated;
	private bool m_bEnergyShieldActivated;
	private bool m_bLaserActivated;
	
	/// <summary>
	/// Static events raised by this panel so that weapon and pause systems can react without
	/// holding a reference to it; every raise is null-checked because they may have no subscribers.
	/// </summary>
	public static event System.Action< int, Player > EventBtnLaserPressed;
	public static event System.Action< Player > EventBtnLaserUp;
	public static event System.Action EventBtnPausePressed;
	public static event System.Action< int, Player > EventBtnMegaBombPressed;
	public static event System.Action< int, Player > EventBtnEnergyShieldPressed;
	public static event System.Action< Player > EventBtnEnergyShieldUp;
	public static event System.Action EventBtnNextPressed;
	public static event System.Action<bool> EventPauseFadeVisible;
	
	
	/// <summary>
	/// Renderer and the two colours for one fire-rate pip; each colour's alpha becomes the fade's
	/// maximum alpha for that pip.
	/// </summary>
	[System.Serializable]
	public class FirerateData
	{
		public Renderer _Renderer;
		public Color _ColorActive;
		public Color _ColorNotActive;
	    public BlinkRenderer _BlinkRenderer;
	}	
	
	/// <summary>
	/// One complete layout of the power-up buttons around the ship; UpdateBtnsPowerUpOrientation
	/// keeps only the selected set active, and InitPowerUpBtnsSet fills these fields from child
	/// objects by name.
	/// </summary>
	[System.Serializable]
	public class PowerUpBtnsSet
	{
		public Transform _PowerUpBtnsRoot;

		public Renderer _RendererBtnLaserCircle;
		public Renderer _RendererBtnLaser;
		public TButton _BtnLaser;
		public DialogFadeInOut _FadeLaser;

		public Renderer _RendererBtnMegaBombCircle;
		public Renderer _RendererBtnMegaBomb;
		public TButton _BtnMegaBomb;
		public DialogFadeInOut _FadeMegaBomb;

		public Renderer _RendererBtnEnergyShieldCircle;
		public Renderer _RendererBtnEnergyShield;
		public TButton _BtnEnergyShield;
		public DialogFadeInOut _FadeEnergyShield;

		public DialogFadeInOut _ShipInfo;
		public TextMesh _ShipInfoHealthPercent;
		

		/// <summary>
		/// Slot renderers in index order; the Init*Slots methods light the first N entries and dim
		/// the rest.
		/// </summary>
		public Renderer[] _LaserSlots;
		public Renderer[] _EnergyShieldSlots;
		public Renderer[] _MegaBombSlots;
		
	}	
	
	public PowerUpBtnsSet[] _PowerUpBtnsSet;
	/// <summary>
	/// Index into _PowerUpBtnsSet shared by all slot, colour, icon and position helpers;
	/// UpdateBtnsPowerUpOrientation sets it to 0 or 1, so at least two sets must exist.
	/// </summary>
	private int m_nSelectedSetBtnsPowerUp;
	public GameObject SfxCollectStars;
	
	public GameObject _CoinsMultiplierX2;
	public AnimControl _AnimBtnCollect;
	
	[HeaderAttribute("Status Icons")]
	[SpaceAttribute(10)]
	public GameObject _IconsRoot;
	
	/// <summary>
	/// Goal indicator with a root to show or hide and a "failed" overlay; the setters act
	/// immediately and keep no state.
	/// </summary>
	[System.Serializable]
	public class StatusIcon
	{
		public GameObject _Root;
		public GameObject _Failed;
		public AudioSource _SfxFailed;

		public bool Visible { set { _Root.SetActive(value); } }
		/// <summary>
		/// Setting true shows the failed overlay and plays its sound if one is assigned; the
		/// callers unsubscribe after failing, so the sound plays once per goal.
		/// </summary>
		public bool Failed 
		{ 
			set
			{ 
				_Failed.SetActive(value);
				if(value && _SfxFailed != null)
				{
					_SfxFailed.Play();
				}
			} 
		}
	}
	
	public StatusIcon           _StatusIcon70Stars;
	public StatusIcon           _StatusIconPerfectStars;
	public StatusIcon           _StatusIcon70Kills;
	public StatusIcon           _StatusIconPerfectKills;
	public StatusIcon           _StatusIconPerfectRescue;
	public StatusIcon           _StatusIconUntouch;
	public DialogFadeInOut      _StatusIconsFadeIn;
	
	/// <summary>
	/// Bar value being drawn and the value it eases toward; Update moves the first toward the
	/// second, and once the target reaches 1 it stays there until EvAnimPornoPointsCompletedEnded
	/// resets both.
	/// </summary>
	private float               m_fPPCurentPercent;
	private float               m_fPPDestPercent;
		
	private bool                m_bGotFocus;
	
	[SpaceAttribute(10)]
	[HeaderAttribute("Remote Icons")]
	public DialogFadeInOut      _RemoteIconsFade;
	public GameObject           _RemoteIconOkRoot;
	public GameObject           _RemoteIcons;
	public GameObject           _RemoteIconLaser;
	public GameObject           _RemoteIconMegaBomb;
	public GameObject           _RemoteIconEnergyShield;
	public Renderer[]           _RemoteIconRenderers;
	public TextMesh[]           _RemoteIconTextMeshes;
	
	private Camera m_COGUICamera;
	
	private bool m_bIconLaserVisible;
	/// <summary>
	/// Setting this toggles the remote-control laser hint, but whatever the value it hides the
	/// selected set's on-screen laser button; the same holds for the mega-bomb and shield
	/// properties below. Update keeps the button set positioned while this or the shield flag is
	/// true.
	/// </summary>
	private bool IconLaserVisible
	{
		get
		{
			return m_bIconLaserVisible;
		}
		set
		{
			m_bIconLaserVisible = value;
			_RemoteIconLaser.SetActive(m_bIconLaserVisible);
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._BtnLaser.Visible = false;
	    }	
	}
	
	private bool m_bIconMegaBombVisible;
	private bool IconMegaBombVisible
	{
		get
		{
			return m_bIconMegaBombVisible;
		}
		set
		{
			m_bIconMegaBombVisible = value;
			_RemoteIconMegaBomb.SetActive(m_bIconMegaBombVisible);
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._BtnMegaBomb.Visible = false;
		}	
	}
	
	private bool m_bIconEnergyShieldVisible;
	private bool IconEnergyShieldVisible
	{
		get
		{
			return m_bIconEnergyShieldVisible;
		}
		set
		{
			m_bIconEnergyShieldVisible = value;
			_RemoteIconEnergyShield.SetActive(m_bIconEnergyShieldVisible);
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._BtnEnergyShield.Visible = false;
		}	
	}
	
	/// <summary>
	/// True while the _RemoteIcons object is active; the gamepad A/R2 and D-pad shortcuts only work
	/// while it is set.
	/// </summary>
	private bool m_bRemoteIconsVisible;
	
	private bool m_bSlowMotion;
	private bool m_bCanShowSlowMotion = true;
	/// <summary>
	/// The setter only stores true while the stage is not completed, so resuming after completion
	/// cannot re-allow slow motion; EnableSlowMotion returns early when this is false.
	/// </summary>
	private bool CanShowSlowMotion 
	{ 
		get
		{
			return m_bCanShowSlowMotion; 
		}
		
		set
		{
			m_bCanShowSlowMotion = value && !TSingleton<Stage>.singleton.isGameCompleted();
		}
	}
	
	/// <summary>
	/// Touch ID holding the laser or shield button; -1 means none is held, and a new press is
	/// accepted only in that state.
	/// </summary>
	private int m_nLaserTouchID = -1;
	private int m_nEnergyShieldTouchID = -1;
	
	/// <summary>
	/// Full quad widths captured in Awake; bar widths are always computed as this times a 0..1
	/// percent.
	/// </summary>
	private float m_fBarInitSizeX = 1;
	private float m_fTimeBombBarInitSizeX = 1;
	public float _DisableSlowMotionAfterLaserPressed = 5.5f;
	public float _DisableSlowMotionAfterMegaBombPressed = 5.5f;
	public float _DisableSlowMotionAfterEnergyShieldPressed = 5.5f;
	
	/// <summary>
	/// Target time scale for the pause fade lerp in Update; 0.1 while playing, set to 0 by
	/// EvBtnPausePressed and back to 0.1 by EvDialogPauseBtnResumePressed.
	/// </summary>
	private float m_fPauseTimeScale = 0.1f;

	public float _SlowMotionVolume = 0.5f;
	
	/// <summary>
	/// Screen thresholds in 0..1 units: x and y are the left and right limits, z and w the bottom
	/// and top limits used to choose a button set.
	/// </summary>
	public Vector4 _MinMaxWidthHeightBtnsSet = new Vector4(0.1f, 0.9f, 0.1f, 0.9f);
	/// <summary>
	/// Whether the remote-control hint may still be shown; it is read from player prefs in Awake
	/// and cleared for good by HideRemoteIcons.
	/// </summary>
	private bool m_bShowRemoteIcons;

	public override void Awake ()
	{
		base.Awake();	
		// These widths are captured before any call to SetPornoPointsBar shrinks the quads.
		m_fBarInitSizeX = _PornoPointsProgressBar._QuadSize.x;
		m_fTimeBombBarInitSizeX = _TimeBombProgressBar._QuadSize.x;
		
		// Every set starts with the inactive colours. SetPowerUp*Color keep each renderer's
		// current alpha, so only the hue changes here.
		for(int i = 0; i < _PowerUpBtnsSet.Length; ++i)
		{
			_PowerUpBtnsSet[i]._RendererBtnMegaBomb.material.color = _ColorMegabombNotActive;
			_PowerUpBtnsSet[i]._RendererBtnMegaBombCircle.material.color = _ColorCircleNotActive;
			SetPowerUpLaserColor(i, _ColorLaserNotActive, _ColorCircleNotActive, _ColorLineNotActive);
			SetPowerUpShieldColor(i, _ColorEnergyShieldNotActive, _ColorCircleNotActive, _ColorLineNotActive);
		}
		
		Stage.EventPornoPointsChanged += EvPornoPointsChanged;
		Stage.EventGameOver += EvGameOver;
		Stage.EventGameCompleted += EvGameCompleted;
		Stage.EventDelayedGameCompletedStarted += EvDelayedGameCompletedStarted;
		
		SaveGame.EventNumLaserChanged += EvLaserNumSlotsChanaged;
		Weapon_Laser.EventLaserStarted += EvLaserStarted;
		Weapon_Laser.EventLaserStopped += EvLaserStopped;
		
		Weapon_MegaBomb.EventMegaBombActivated += EvMegaBombActivated;
		
		Player.EventEndAnimFlyIntoStage += EvEndAnimFlyIntoStage;
		Player.EventWeaponsActivated += EvWeaponsActivated;
		Player.EventFireRateChanged += EvFireRateChanged;
		Player.EventPlayerGamePadDisconnected += EvPlayerGamePadDisconnected;
		Player.EventPlayerDestroyed += EvPlayerDestroyed;
		
		BonusMegaBomb.EventMegaBombCollected   += EvCollectedMegaBomb;
		BonusEnergyShield.EventEnergyShieldCollected += EvCollectedEnergyShield;
		BonusLaser.EventLaserCollected += EvCollectedLaser;
		
		ShipEquipment_EnergyShield.EventDeactivated += EvEnergyShieldDeactivated;
		ShipEquipment_EnergyShield.EventActivated += EvEnergyShieldActivated;
		SaveGame.EventNumEnergyShieldChanged += EvEnergyShieldNumSlotsChanged;

		DialogEquipShip.EventStartStagePressed += EvBtnStartStagePressed;
		DialogPauseMenu.EventBtnResumePressed += EvDialogPauseBtnResumePressed;
		DialogPauseMenu.EventQuitStage += EvQuitStage;
		
		DialogStartCoop.EventCoopDeactivated += EvCoopDeactivated;
		
		Weapon_Laser.EventLaserReused += EvLaserReused;
		ShipEquipment_EnergyShield.EventShieldReused += EvEnergyShieldReused;
		
		CardsManager.EventStartShowingCollectedCard += EvStartShowingCollectedCard;
		CardsManager.EventShowingCollectedCardCompleted += EvShowingCollectedCardCompleted;
		
		TimeBomb.EventTimeUpdated += EvTimeBombUpdated;
		
		_AnimBtnCollect.EventEndAnimation += EvEndAnimBtnCollect;

		FinalBossSequence.EventSequenceStarted += EvSequenceStarted;
		FinalBossSequence.EventSequenceFinished += EvSequenceFinished;

		OutroSequence.EventSequenceStarted += EvSequenceStarted;
		OutroSequence.EventSequenceFinished += EvSequenceFinished;
		
		// Normal stages track goals. Stage 5 tracks lost stars and hides the kill icons; other
		// stages track escaped enemies and hide the star icons. Every stage tracks lost humans and
		// hits. Non-normal stages hide the whole icon row.
		if(GameSettings.IsSelectedNormalStage)
		{
			if(GameSettings.SelectedStage == 5)
			{
				_StatusIcon70Kills.Visible = false;
				_StatusIconPerfectKills.Visible = false;
				
				Bonus.EventLost += EvLostStar;
				Enemy.onEnemyEscaped += EvEnemyStarsLost;
			}
			else
			{
				_StatusIcon70Stars.Visible = false;
				_StatusIconPerfectStars.Visible = false;
				
				Enemy.onEnemyEscaped += EvLostChain;		
			}
			
			Human.EventHumanLost += EvLostHuman;
			Player.EventShipTookDamage += EvPlayerHit;
		}
		else
		{
			_IconsRoot.SetActive(false);
		}

		// The remote OK icon is shown if any of the three power-ups has an upgrade level of at
		// least 0.
		_RemoteIconOkRoot.SetActive((SaveGame.UpgradeLevelLaser >= 0) || (SaveGame.UpgradeLevelEnergyShield >= 0) || (SaveGame.UpgradeLevelMegaBomb >= 0));
		m_bShowRemoteIcons = (PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Pad", 0) == 1) || (PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Remote", 0) == 1);
		
		// The end-of-fade callbacks set the final time scale and volume that Update's lerp only
		// approaches.
		_FadePause._EvEndHiding += EvEndHidingPause;
		_FadePause._EvEndShowing += EvEndShowingPause;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		// Cancels pending Invoke retries of EvPlayerGamePadDisconnected so that none fires on a
		// destroyed panel.
		CancelInvoke();
		
		Stage.EventPornoPointsChanged -= EvPornoPointsChanged;
		Stage.EventGameOver -= EvGameOver;
		Stage.EventGameCompleted -= EvGameCompleted;		
		Stage.EventDelayedGameCompletedStarted -= EvDelayedGameCompletedStarted;
				
		SaveGame.EventNumLaserChanged -= EvLaserNumSlotsChanaged;
		Weapon_Laser.EventLaserStarted -= EvLaserStarted;
		Weapon_Laser.EventLaserStopped -= EvLaserStopped;
		
		Weapon_MegaBomb.EventMegaBombActivated -= EvMegaBombActivated;
		
		Player.EventEndAnimFlyIntoStage -= EvEndAnimFlyIntoStage;
		Player.EventWeaponsActivated -= EvWeaponsActivated;
		Player.EventFireRateChanged -= EvFireRateChanged;
		// This also removes handlers added outside Awake (EnableSlowMotion, EvGotFocus) and goal
		// handlers for whichever branch was not subscribed. Removing a delegate that is not
		// attached has no effect in C#.
		Player.EventHealthChanged -= EvPlayerHealthChanged;
		Player.EventPlayerGamePadDisconnected -= EvPlayerGamePadDisconnected;
		Player.EventPlayerDestroyed -= EvPlayerDestroyed;
		
		BonusMegaBomb.EventMegaBombCollected -= EvCollectedMegaBomb;
		BonusEnergyShield.EventEnergyShieldCollected -= EvCollectedEnergyShield;
		BonusLaser.EventLaserCollected -= EvCollectedLaser;
		
		ShipEquipment_EnergyShield.EventDeactivated -= EvEnergyShieldDeactivated;
		SaveGame.EventNumEnergyShieldChanged -= EvEnergyShieldNumSlotsChanged;
		ShipEquipment_EnergyShield.EventActivated -= EvEnergyShieldActivated;

		DialogEquipShip.EventStartStagePressed -= EvBtnStartStagePressed;
		DialogPauseMenu.EventBtnResumePressed -= EvDialogPauseBtnResumePressed;
		DialogPauseMenu.EventQuitStage -= EvQuitStage;
		
		DialogStartCoop.EventCoopDeactivated -= EvCoopDeactivated;
		
		Weapon_Laser.EventLaserReused -= EvLaserReused;
		ShipEquipment_EnergyShield.EventShieldReused -= EvEnergyShieldReused;
		
		CardsManager.EventStartShowingCollectedCard -= EvStartShowingCollectedCard;
		CardsManager.EventShowingCollectedCardCompleted -= EvShowingCollectedCardCompleted;
		
		TimeBomb.EventTimeUpdated -= EvTimeBombUpdated;
		
		GameInput.EventGamePadAxisUpdated -= EvAxisUpdated;
		GameInput.EventGamePadConnected -= EvGamePadConnected;
		GameInput.EventGamePadDisconnected -= EvGamePadDisconnected;
		GameInput.EventGamePadActivated -= EvGamePadActivated;
		GameInput.EventGamePadDeactivated -= EvGamePadDeactivated;

		FinalBossSequence.EventSequenceStarted -= EvSequenceStarted;
		FinalBossSequence.EventSequenceFinished -= EvSequenceFinished;

		OutroSequence.EventSequenceStarted -= EvSequenceStarted;
		OutroSequence.EventSequenceFinished -= EvSequenceFinished;

		Bonus.EventLost -= EvLostStar;
		Enemy.onEnemyEscaped -= EvEnemyStarsLost;
		Human.EventHumanLost -= EvLostHuman;
		Player.EventShipTookDamage -= EvPlayerHit;
		Enemy.onEnemyEscaped -= EvLostChain;

		_FadePause._EvEndHiding -= EvEndHidingPause;
		_FadePause._EvEndShowing -= EvEndShowingPause;
	}
	
	protected override void Start ()
	{
		base.Start();
		m_COGUICamera = TSingleton<GUICamera>.singleton._GUICamera;
		// Each bar is activated for its stage type before SetPornoPointsBar(0) rebuilds it, then
		// both are hidden until EvEndAnimFlyIntoStage shows the right one.
		_TimeBombBar.SetActive(GameSettings.IsSelectedBonusStage);
		_PornoBar.SetActive(!GameSettings.IsSelectedBonusStage);
		SetPornoPointsBar(0);
		_PornoBar.SetActive(false);
		_TimeBombBar.SetActive(false);
		_RootCollectedStars.SetActive(GameSettings.SelectedStage != 0);
		_FadeFirerate.SetVisible(false);
		_BtnPause.SetVisible(false);
	}
	
	protected override void ButtonPressed( TDialogComponent coDialogComponent, int nTouchID, Camera coCamera )
	{
		// The cases match GameObject names, so renaming a button in the scene breaks its case;
		// "BtnQuit" and "BtnPause" both open the pause flow, and "Joystick" is consumed without
		// action.
		switch(coDialogComponent.name)
		{
		case "BtnQuit":
			EvBtnPausePressed();
			break;
		case "BtnLaser":
			EvBtnLaserPressed(nTouchID, Player.singleton);
			break;		
		case "BtnMagaBomb":
			EvBtnMegaBombPressed(nTouchID, Player.singleton);
			break;		
		case "BtnEnergyShield":
			EvBtnEnergyShieldPressed(nTouchID, Player.singleton);
			break;
		case "Joystick":
			break;
		case "BtnCollect":
			EvBtnCollectPressed();
			break;	
		case "BtnPause":
			EvBtnPausePressed();
			break;	
		}		
	}
	
	public override bool EvMouseButtonDown( int nID, Vector3 vPos, Camera coCamera )
	{
		// When no button took the press, the touch may start the floating joystick, and any free
		// tap also leaves slow motion.
		bool bPressed = CheckMouseBtnDown(nID, vPos, coCamera);
		
		if(bPressed == false)
		{
			if(m_bCanShowJoystick == true)
			{
				_Joystick.Enable(nID);
				bPressed = true;
			}
			
			DisableSlowMotion(false, false);
		}
		
		return bPressed;
	}
	
	private void OnApplicationPause(bool bPause)
	{
		// When the app is backgrounded during play, with only this dialog open and a player able
		// to slow down, the game opens the pause flow so it is paused on return.
		if(bPause && TSingleton<DialogManager>.singleton.NumOpenedDialogs == 1 && PlayerCanShowSlowMotion())
		{
			EvBtnPausePressed();
		}
	}

	void Update ()
	{		
	    // The easing is held while the "completed" animation plays. Example: speed 10 and
	    // deltaTime 0.016 give t = 0.16, so going from 0 toward 0.5 the first frame draws 0.08;
	    // within 0.01 of the target the value snaps to it exactly.
	    if((m_fPPCurentPercent != m_fPPDestPercent) && _PornoPointsCompleted.isPlaying == false)
		{
			m_fPPCurentPercent = Mathf.Lerp(m_fPPCurentPercent, m_fPPDestPercent, _PornoPointsProgressBarSpeed * Time.deltaTime);
			
			if(Mathf.Abs(m_fPPCurentPercent - m_fPPDestPercent) < 0.01f)
			{
				m_fPPCurentPercent = m_fPPDestPercent;
			}			
			SetPornoPointsBar(m_fPPCurentPercent);		  
		}
		
		// The button set follows the ship while the pause fade or a laser or shield hint is shown.
		// With CurrentTime 0.5 and m_fPauseTimeScale 0.1, the time scale becomes 0.55 and the
		// volume is halfway between 1 and _SlowMotionVolume.
		if(_FadePause.Visible || IconLaserVisible || IconEnergyShieldVisible)
		{
			UpdateBtnsPowerUpPosition();
			
			Time.timeScale = Mathf.Lerp(1, m_fPauseTimeScale, _FadePause.CurrentTime);
			AudioListener.volume = Mathf.Lerp(1, _SlowMotionVolume, _FadePause.CurrentTime);
		}
	}
		
	private void InitLaserSlots(int nActiveSlots)
	{
		// Lights the first N slots of the selected set and dims the rest. For example, 2 collected
		// with 4 slots lights 0 and 1; 7 clamps to 4 and -1 clamps to 0.
		nActiveSlots = Mathf.Clamp(nActiveSlots, 0, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots.Length);
	
		Color color = _LaserSlotActive.color;
		// The colour alpha is scaled by the fade's current alpha so slots changed mid-fade match
		// the fade. SetMaxAlpha records the material's own alpha as the ceiling that the fade
		// later animates toward.
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeLaser.Alpha;
		for(int i = 0; i < nActiveSlots; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots[i].material = _LaserSlotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeLaser.SetMaxAlpha(i, _LaserSlotActive.color.a);
		}
		
		color = _LaserSlotNotActive.color;
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeLaser.Alpha;
		for(int i = nActiveSlots; i < _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots.Length; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots[i].material = _LaserSlotNotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._LaserSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeLaser.SetMaxAlpha(i, _LaserSlotNotActive.color.a);
		}
	}
	
	private void InitMegaBombSlots(int nActiveSlots)
	{
		// Same lighting pattern as InitLaserSlots, applied to the mega-bomb slots and their fade.
		nActiveSlots = Mathf.Clamp(nActiveSlots, 0, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots.Length);
		
		Color color = _MegaBombSlotActive.color;
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeMegaBomb.Alpha;
		for(int i = 0; i < nActiveSlots; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots[i].material = _MegaBombSlotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeMegaBomb.SetMaxAlpha(i, _MegaBombSlotActive.color.a);
		}
		
		color = _MegaBombSlotNotActive.color;
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeMegaBomb.Alpha;
		for(int i = nActiveSlots; i < _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots.Length; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots[i].material = _MegaBombSlotNotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._MegaBombSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeMegaBomb.SetMaxAlpha(i, _MegaBombSlotNotActive.color.a);
		}
	}
	
	private void InitEnergyShieldSlots(int nActiveSlots)
	{
		// Same lighting pattern as InitLaserSlots, applied to the energy-shield slots and their
		// fade.
		nActiveSlots = Mathf.Clamp(nActiveSlots, 0, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots.Length);
		
		Color color = _EnergyShieldSlotActive.color;
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeEnergyShield.Alpha;
		for(int i = 0; i < nActiveSlots; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots[i].material = _EnergyShieldSlotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeEnergyShield.SetMaxAlpha(i, _EnergyShieldSlotActive.color.a);
		}
		
		color = _EnergyShieldSlotNotActive.color;
		color.a *= _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeEnergyShield.Alpha;
		for(int i = nActiveSlots; i < _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots.Length; ++i)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots[i].material = _EnergyShieldSlotNotActive;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._EnergyShieldSlots[i].material.color = color;
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._FadeEnergyShield.SetMaxAlpha(i, _EnergyShieldSlotNotActive.color.a);
		}
	}

	private void InitFireRateSlots(int nActiveSlots, bool bStartBlinking)
	{
		// Lit pips use _ColorActive and the rest _ColorNotActive, both with alpha scaled by the
		// fade's current alpha and the unscaled alpha given to the fade as maximum.
		nActiveSlots = Mathf.Clamp(nActiveSlots, 0, _FireRateSlots.Length);
		
		for(int i = 0; i < nActiveSlots; ++i)
		{
			_FadeFirerate.SetMaxAlpha(i, _FireRateSlots[i]._ColorActive.a);
			_FireRateSlots[i]._Renderer.material.color = new Color(_FireRateSlots[i]._ColorActive.r, _FireRateSlots[i]._ColorActive.g, _FireRateSlots[i]._ColorActive.b, _FadeFirerate.Alpha * _FireRateSlots[i]._ColorActive.a);
		}
		
		for(int i = nActiveSlots; i < _FireRateSlots.Length; ++i)
		{
			_FadeFirerate.SetMaxAlpha(i, _FireRateSlots[i]._ColorNotActive.a);
			_FireRateSlots[i]._Renderer.material.color = new Color(_FireRateSlots[i]._ColorNotActive.r, _FireRateSlots[i]._ColorNotActive.g, _FireRateSlots[i]._ColorNotActive.b, _FadeFirerate.Alpha * _FireRateSlots[i]._ColorNotActive.a);
		}
		
		// Only the newest lit pip blinks. With 3 lit, pip 2 starts blinking; if pip 1 is already
		// blinking, pip 2 copies its timer, phase and delay so both flash in step.
		if(bStartBlinking == true && nActiveSlots > 0)
		{
			if(nActiveSlots > 1)
			{
				if(_FireRateSlots[nActiveSlots - 2]._BlinkRenderer.IsBlinking == false)
				{
					_FireRateSlots[nActiveSlots - 1]._BlinkRenderer.StartAnim(_FireRateSlots[nActiveSlots - 1]._ColorActive, _FireRateSlots[nActiveSlots - 1]._ColorNotActive);
				}
				else
				{
					_FireRateSlots[nActiveSlots - 1]._BlinkRenderer.StartAnim(_FireRateSlots[nActiveSlots - 2]._BlinkRenderer.Timer, _FireRateSlots[nActiveSlots - 2]._BlinkRenderer.IsActiveBlink, _FireRateSlots[nActiveSlots - 1]._ColorActive, _FireRateSlots[nActiveSlots - 1]._ColorNotActive, _FireRateSlots[nActiveSlots - 2]._BlinkRenderer.CurrentDelay);
				}
			}
			else
			{
				_FireRateSlots[nActiveSlots - 1]._BlinkRenderer.StartAnim(_FireRateSlots[nActiveSlots - 1]._ColorActive, _FireRateSlots[nActiveSlots - 1]._ColorNotActive);
			}
		}
	}

	
	/// <summary>
	/// Acts as a context "start" key: it pauses while play can be slowed and time is not already
	/// near zero, and otherwise triggers the collect button when the Next button is visible.
	/// </summary>
	private void EvKeyStartPressed()
	{
		if(PlayerCanShowSlowMotion() == true)
		{
			if(Time.timeScale > 0.01f)
			{
				EvBtnPausePressed();
			}
		}
		else if(_BtnNext.Visible == true)
		{
			EvBtnCollectPressed();
		}
	}
	public override void EvKeyESCPressed()
	{
	}	
	
	private void EvBtnPausePressed()
	{		
		// This ignores the press once the stage is no longer active, but still runs if no Stage
		// singleton exists.
		if(TSingleton<Stage>.IsSingletonCreated && !TSingleton<Stage>.singleton.isGameActive())
		{
			return;
		}
		
		// EnableSlowMotion must run before CanShowSlowMotion is cleared, because it returns early
		// when that flag is false.
		if(PlayerCanShowSlowMotion() == true)
		{	
			EnableSlowMotion();
			GC.Collect();
		}
		
		ShowPause(false);
		CanShowSlowMotion = false;
		
		if(EventBtnPausePressed != null)
		{
			EventBtnPausePressed();
		}

		// A scale of 0 lets Update's lerp bring time to a full stop behind the quit dialog.
		m_fPauseTimeScale = 0;
		TSingleton<DialogManager>.singleton.ShowDialog("DialogQuitGame");
	}
	
	private void EvBtnLaserPressed(int nTouchID, Player player)
	{
		// Only one laser press is tracked at a time. Gamepad calls pass -1, which leaves the ID at
		// its free value, so they are not blocked by this check and are released by
		// EvBtnLaserUp(-1, ...).
		if(m_nLaserTouchID == -1 && player != null && !player.IsDestroyed && !player.IsHitByEMP)
		{
			m_nLaserTouchID = nTouchID;
			if(EventBtnLaserPressed != null)
			{
				EventBtnLaserPressed(nTouchID, player);
			}
			
			m_bLaserActivated = true;
			SetPowerUpLaserColor(m_nSelectedSetBtnsPowerUp, _ColorLaserActive, _ColorCircleActive, _ColorLineActive);
		}
	}
	
	/// <summary>
	/// Single-argument form matching GameInput.EventTouchUp, using the first player.
	/// </summary>
	private void EvBtnLaserUp(int nTouchID)
	{
		EvBtnLaserUp(nTouchID, Player.singleton);
	}
	
	private void EvBtnLaserUp(int nTouchID, Player player)
	{
		if(nTouchID == m_nLaserTouchID && player != null && !player.IsDestroyed)
		{
			// The touch-up handler is removed before anyone is notified, so one release is handled
			// once.
			GameInput.EventTouchUp -= EvBtnLaserUp;
			if(EventBtnLaserUp != null)
			{
				EventBtnLaserUp(player);
			}
			
			m_nLaserTouchID = -1;
			
				// While the pause fade is up, the laser hint stays visible after release so it can
				// be pressed again.
				if(!_FadePause.Visible)
				{
					IconLaserVisible = false;
				}
		}
	}
	
	private void EvLaserStarted(Weapon_Laser coLaser)
	{
		HideRemoteIcons();
	}
	
	/// <summary>
	/// When the laser ends on its own, this resets the button colour and releases any press still
	/// held, so the next press is accepted.
	/// </summary>
	private void EvLaserStopped(Weapon_Laser coLaser)
	{
		SetPowerUpLaserColor(m_nSelectedSetBtnsPowerUp, _ColorLaserNotActive, _ColorCircleNotActive, _ColorLineNotActive);
		
		m_bLaserActivated = false;
		
		if(m_nLaserTouchID != -1)
		{
			EvBtnLaserUp(m_nLaserTouchID);
		}
	}
	
	/// <summary>
	/// The renderers' current alpha is kept so that fades in progress are not overwritten; only the
	/// icon and circle renderers are changed.
	/// </summary>
	private void SetPowerUpLaserColor(int nSetIndex, Color vColorPowerUp, Color vColorCircle, Color vColorLine)
	{
		vColorPowerUp.a = _PowerUpBtnsSet[nSetIndex]._RendererBtnLaser.material.color.a;
		_PowerUpBtnsSet[nSetIndex]._RendererBtnLaser.material.color = vColorPowerUp;
		
		vColorCircle.a = _PowerUpBtnsSet[nSetIndex]._RendererBtnLaserCircle.material.color.a;
		_PowerUpBtnsSet[nSetIndex]._RendererBtnLaserCircle.material.color = vColorCircle;
	}
	
	/// <summary>
	/// The handler uses SaveGame.CollectedNumLaser rather than its argument. At zero it releases
	/// any held press; otherwise it restores the idle colour unless the button is held, and
	/// re-shows the hint if slow motion is up.
	/// </summary>
	private void EvLaserNumSlotsChanaged(int nNumLaser)
	{		
		if(SaveGame.CollectedNumLaser == 0)
		{
			if(m_nLaserTouchID != -1)
			{
				EvBtnLaserUp(m_nLaserTouchID);	
			}
		}
		else
		{		
			if(m_nLaserTouchID == -1)
			{
				SetPowerUpLaserColor(m_nSelectedSetBtnsPowerUp, _ColorLaserNotActive, _ColorCircleNotActive, _ColorLineNotActive);
			}
			
				if(_FadePause.Visible && !IconLaserVisible)
				{
					IconLaserVisible = true;
				}
		}
		
		InitLaserSlots(SaveGame.CollectedNumLaser);
	}
	
	private void EvBtnJoystickPressed(int nTouchID)
	{
		_Joystick.Enable(nTouchID);
	}
	
	/// <summary>
	/// Fade-end callbacks fix the final values. Fully shown leaves time at 0.3 and volume at
	/// _SlowMotionVolume; fully hidden restores both to 1, since Update stops lerping once the fade
	/// is hidden.
	/// </summary>
	private void EvEndShowingPause()
	{
		Time.timeScale = 0.3f;
		AudioListener.volume = _SlowMotionVolume;
	}
	
	private void EvEndHidingPause()
	{
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Stops primary fire for both players when a scripted sequence starts; FirePrimaryWeapons
	/// ignores a null player.
	/// </summary>
	private void EvSequenceStarted()
	{
		FirePrimaryWeapons(false ,Player.singleton);
		FirePrimaryWeapons(false, Player.secondPlayer);
	}
	
	private void EvSequenceFinished()
	{
		// After the sequence, firing resumes only for a player whose pad still holds A or R2.
		if(Player.singleton != null)
		{
			int nGamePadId = Player.singleton.ControllerIdx;
			bool bPrimary = GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonA, nGamePadId) || GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonR2, nGamePadId);
			
			if(bPrimary == true)
			{
				FirePrimaryWeapons(true ,Player.singleton);
			}
		}
		
		if(Player.secondPlayer != null)
		{
			int nGamePadId = Player.secondPlayer.ControllerIdx;		
			bool bPrimary = GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonA, nGamePadId) || GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonR2, nGamePadId);
			
			if(bPrimary == true)
			{
				FirePrimaryWeapons(true, Player.secondPlayer);
			}			
		}
	}
	
	#region PORN Points
	/// <summary>
	/// Last reported points as x = min, y = current, z = max; used to rebuild the target after the
	/// "completed" animation.
	/// </summary>
	private Vector3 m_fPPValues;

	private void EvPornoPointsChanged(int nMinVal, int nCurrVal, int nMaxVal, int level)
	{
		{
			m_fPPValues.x = nMinVal;
			m_fPPValues.y = nCurrVal;
			m_fPPValues.z = nMaxVal;
			
			// The target is frozen once it reaches 1. Example: min 0, current 5, max 11 gives 5 /
			// (11 - 0 - 1) = 0.5; current equal to max gives 1.
			if(m_fPPDestPercent != 1)
			{
				if(nCurrVal != nMaxVal)
				{
					m_fPPDestPercent = (float)(nCurrVal - nMinVal)/(float)(nMaxVal - nMinVal - 1);
				}
				else
				{
					m_fPPDestPercent = 1;
				}
			}
			
			// The bar is drawn at its eased value, while m_fPPDestPercent drives the easing in
			// Update. SetPornoPointsBar clamps only the quad width, not the UV width.
			SetPornoPointsBar(m_fPPCurentPercent);
			_PornoLevel.text = TSingleton<Stage>.singleton.getPornoName(level);
		}
	}
	
	private void SetPornoPointsBar(float fPercent)
	{
		_PornoPointsProgressBar._QuadSize.x = m_fBarInitSizeX * Mathf.Clamp01(fPercent);
		// The UV width follows the same percent so the texture is cropped rather than squashed.
		_PornoPointsProgressBar._UVs.width = fPercent;
		_PornoPointsProgressBar.GenerateQuad();
	}
	
	private void EvTimeBombUpdated(float fPercent, float fTime, Color color, bool bShow)
	{
		{
			// Same width and UV handling as SetPornoPointsBar, applied to the time-bomb bar; the
			// counter takes the colour supplied by the event.
			_TimeBombProgressBar._QuadSize.x = m_fTimeBombBarInitSizeX * Mathf.Clamp01(fPercent);
			_TimeBombProgressBar._UVs.width = fPercent;
			_TimeBombProgressBar.GenerateQuad();
			
			_TimeBombCounter.color = color;
			
			if(bShow)
			{
				// This formats minutes and seconds with two digits each, so 125.4 s gives "02:05" and 59.6 s "01:00".
				int nSeconds = Mathf.RoundToInt(fTime);
				_TimeBombCounter.text = (nSeconds / 60).ToString("00") + ":" + (nSeconds % 60).ToString("00");
			}
			else
			{
				_TimeBombCounter.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Restarts the bar from empty and recomputes the target from the stored values. Example: (0,
	/// 3, 11) gives 3 / 10 = 0.3.
	/// </summary>
	private void EvAnimPornoPointsCompletedEnded()
	{
		m_fPPCurentPercent = 0;
		m_fPPDestPercent = (m_fPPValues.y - m_fPPValues.x)/(m_fPPValues.z - m_fPPValues.x - 1);
		SetPornoPointsBar(m_fPPCurentPercent);
	}		
	#endregion
	
	private void EvEndAnimFlyIntoStage()
	{
		// Runs once the ship has flown in: it shows the bar matching the stage type, the fire-rate
		// pips if extras are owned, and the goal icons on normal stages.
		ShowPause(true);
		_TimeBombBar.SetActive(GameSettings.IsSelectedBonusStage);
		_PornoBar.SetActive(!GameSettings.IsSelectedBonusStage);
		
		if(TSingleton<CardsManager>.singleton.NumExtraFirerates > 0)
		{
			_FadeFirerate.Visible = true;
		}
		
		if(GameSettings.IsSelectedNormalStage == true)
		{
			_StatusIconsFadeIn.Visible = true;
		}
	}
	
	private void EvFireRateChanged(eWeaponType weapon)
	{
		// Only single-shot changes are shown; the new level lights that many pips and makes the
		// newest one blink.
		if(weapon == eWeaponType.SingleShot)
		{
			InitFireRateSlots(Player.singleton.GetSingleShotFireRate(), true);
			_FadeFirerate.Visible = true;
		}
	}
	
	private void EvBtnMegaBombPressed(int nTouchID, Player player)
	{
		// The mega bomb needs no held-touch tracking, so each accepted press is forwarded
		// directly; presses are ignored while the player is hit by EMP.
		if(EventBtnMegaBombPressed != null && player != null && !player.IsHitByEMP)
		{
			EventBtnMegaBombPressed(nTouchID, player);
		}
	}
	
	private void EvBtnEnergyShieldPressed(int nTouchID, Player player)
	{
		if(m_nEnergyShieldTouchID == -1 && player != null && !player.IsDestroyed)
		{
			m_nEnergyShieldTouchID = nTouchID;				
			
			if(EventBtnEnergyShieldPressed != null)
			{
				EventBtnEnergyShieldPressed(nTouchID, player);
			}
			
			// Outside joystick control, the release is caught by the global touch-up event;
			// EvBtnEnergyShieldUp removes that subscription again.
			if(GameSettings.ControlType != GameSettings.EControlType.JOYSTICK)
			{
				GameInput.EventTouchUp += EvBtnEnergyShieldUp;
			}
		}
	}
	
	private void EvBtnEnergyShieldUp(int nTouchID)
	{
		EvBtnEnergyShieldUp(nTouchID, Player.singleton);
	}
	
	private void EvBtnEnergyShieldUp(int nTouchID, Player player)
	{
		// Gamepad callers pass -1 for both press and release, so their IDs match.
		if(m_nEnergyShieldTouchID == nTouchID)
		{
			if(EventBtnEnergyShieldUp != null)
			{
				EventBtnEnergyShieldUp(player);
			}
			
			GameInput.EventTouchUp -= EvBtnEnergyShieldUp;
			m_nEnergyShieldTouchID = -1;
		}
	}
	
	private void EvEnergyShieldActivated(Player player, bool bLuckyShield)
	{		
		// Using the shield counts as having seen the remote hint. On touch control, slow motion
		// ends and the shield hint stays visible if shields remain.
		HideRemoteIcons();
		
		SetPowerUpShieldColor(m_nSelectedSetBtnsPowerUp, _ColorEnergyShieldActive, _ColorCircleActive, _ColorLineActive);
		if(GameSettings.ControlType != GameSettings.EControlType.JOYSTICK)
		{
			DisableSlowMotion(false, SaveGame.CollectedNumEnergyShield > 0);
		}
		
		m_bEnergyShieldActivated = true;
	}
	
	private void EvEnergyShieldDeactivated(Player player)
	{
		m_bEnergyShieldActivated = false;
		SetPowerUpShieldColor(m_nSelectedSetBtnsPowerUp, _ColorEnergyShieldNotActive, _ColorCircleNotActive, _ColorLineNotActive);
	}
	
	private void SetPowerUpShieldColor(int nSetIndex, Color vColorPowerUp, Color vColorCircle, Color vColorLine)
	{
		vColorPowerUp.a = _PowerUpBtnsSet[nSetIndex]._RendererBtnEnergyShield.material.color.a;
		_PowerUpBtnsSet[nSetIndex]._RendererBtnEnergyShield.material.color = vColorPowerUp;
		
		vColorCircle.a = _PowerUpBtnsSet[nSetIndex]._RendererBtnEnergyShieldCircle.material.color.a;
		_PowerUpBtnsSet[nSetIndex]._RendererBtnEnergyShieldCircle.material.color = vColorCircle;
	}
	
	private void EvEnergyShieldNumSlotsChanged(int nUpgradeLevel)
	{
		// The handler reads SaveGame.CollectedNumEnergyShield rather than its argument. At zero it
		// hides the hint and releases any held press; otherwise EvEnergyShieldDeactivated(null)
		// resets the colour and flag when no touch holds the button.
		if(SaveGame.CollectedNumEnergyShield == 0)
		{
			IconEnergyShieldVisible = false;
			if(m_nEnergyShieldTouchID != -1)
			{
				EvBtnEnergyShieldUp(m_nEnergyShieldTouchID);
			}
		}
		else
		{
			if(m_nEnergyShieldTouchID == -1)
			{
				EvEnergyShieldDeactivated(null);
			}
			
				if(_FadePause.Visible && !IconEnergyShieldVisible)
				{
					IconEnergyShieldVisible = true;
				}
		}
		
		InitEnergyShieldSlots(SaveGame.CollectedNumEnergyShield);
	}
	
	private void EvMegaBombActivated(int nNumBombsLeft)
	{
		HideRemoteIcons();
		
		// When no bombs are left the hint is hidden. Slots are drawn from the event's count, and
		// slow motion ends after a bomb is used.
		if(nNumBombsLeft <= 0)
		{
				IconMegaBombVisible = false;
		}
		
		InitMegaBombSlots(nNumBombsLeft);
		
		DisableSlowMotion(false, false);
	}
	
	private void EvWeaponsActivated(bool activated, bool emp)
	{
		// This flag decides whether EnableSlowMotion shows the power-up hints; turning weapons off
		// hides all three at once.
		m_bWeaponActivated = activated;
		if(!m_bWeaponActivated)
		{
			IconMegaBombVisible = false;
			IconEnergyShieldVisible = false;
			IconLaserVisible = false;
		}
	}
	
	/// <summary>
	/// Picking up a power-up refreshes its slots on the selected set and may show the
	/// remote-control hint.
	/// </summary>
	private void EvCollectedMegaBomb(BonusMegaBomb coBonus)
	{
		InitMegaBombSlots(SaveGame.CollectedNumMegaBomb);
		ShowRemoteIcons();
	}
	
	private void EvCollectedEnergyShield(BonusEnergyShield coBonus)
	{
		InitEnergyShieldSlots(SaveGame.CollectedNumEnergyShield);
		ShowRemoteIcons();
	}
	
	private void EvCollectedLaser(BonusLaser coBonus, Player coPlayer)
	{
		// A laser pickup only updates the HUD when the first player has a laser equipped.
		if(Player.singleton.EquippedLaser())
		{		
			InitLaserSlots(SaveGame.CollectedNumLaser);
			ShowRemoteIcons();
		}
	}
	
	private void EvBtnCollectPressed()
	{
		if(EventBtnNextPressed != null)
		{
			EventBtnNextPressed();			
		}			
		
		// Disabling the button blocks a second collect while the next screen loads; the
		// disabled-state object is cleared first.
		_BtnNext._GameObjectDisabled = null;
		_BtnNext.Enabled = false;
		
		TSingleton<SfxManager>.singleton.Play(SfxCollectStars);
		
		// Tournament stages report the stage points to the score service when the player collects.
		if(GameSettings.IsSelectedTournamentStage)
		{
			TSingleton<IDGameCenterWrapper>.singleton.ReportTournamentScore(TSingleton<Stage>.singleton.Points);
		}
	}
	
	private void EvGameCompleted()
	{
		// Game completion and game over both stop coroutines, leave slow motion, show Next with
		// the stars count and drop the joystick; game over also clears the fire-rate pips.
		StopAllCoroutines();
		DisableSlowMotion(false, false);
		
		_BtnNext.Visible = true;
		_TextNumStarsCollected.text = TSingleton<Stage>.singleton._Stats_StarsCollected.ToString();
		
		if(m_bCanShowJoystick == true)
		{
			_Joystick.Disable();
			m_bCanShowJoystick = false;
		}
		TSingleton<FadeScreen>.singleton.SetFadeTime(TSingleton<FadeScreen>.singleton.DefaultFadeTime);
	}
	
	private void EvGameOver()
	{
		StopAllCoroutines();
		DisableSlowMotion(false, false);
		
		_BtnNext.Visible = true;
		_TextNumStarsCollected.text = TSingleton<Stage>.singleton._Stats_StarsCollected.ToString();
		
		if(m_bCanShowJoystick == true)
		{
			_Joystick.Disable();
			m_bCanShowJoystick = false;
		}
		
		InitFireRateSlots(0, false);
		TSingleton<FadeScreen>.singleton.SetFadeTime(TSingleton<FadeScreen>.singleton.DefaultFadeTime);
	}	
	
	private void UpdateTxtCollectedStars()
	{
		// Only changes the text when the star doubler is owned. Example: 12 stars show as 24.
		if(TSingleton<CardsManager>.singleton.HasStarDoubler)
		{
			_TextNumStarsCollected.text = (TSingleton<Stage>.singleton._Stats_StarsCollected * 2).ToString();
		}
	}
	
	/// <summary>
	/// After the collect button animation, the x2 marker and Next icon appear and gamepad focus
	/// moves to Next.
	/// </summary>
	private void EvEndAnimBtnCollect()
	{
		_CoinsMultiplierX2.SetActive(TSingleton<CardsManager>.singleton.HasStarDoubler);
		_IconBtnNext.Visible = true;
		SetGamePadSetFocus(_BtnNext);
	}

	private void EvDialogPauseBtnResumePressed()
	{
		// Resume restores the partial slow-motion scale and, through the setter, allows slow
		// motion again unless the stage is completed.
		m_fPauseTimeScale = 0.1f;
		CanShowSlowMotion = true;
		
		ShowPause(true);

		DisableSlowMotion(false, false);
	}

	private void EvDelayedGameCompletedStarted()
	{
		DisableSlowMotion(false, false);
		CanShowSlowMotion = false;		
	}
	
	private void EvBtnStartStagePressed()
	{
		// The Init*Slots helpers read m_nSelectedSetBtnsPowerUp, so the index is stepped through
		// every set to fill each one, then reset to 0.
		for(int i = 0; i < _PowerUpBtnsSet.Length; ++i)
		{
			m_nSelectedSetBtnsPowerUp = i;
			
			InitLaserSlots(SaveGame.CollectedNumLaser);
			InitEnergyShieldSlots(SaveGame.CollectedNumEnergyShield);
			InitMegaBombSlots(SaveGame.CollectedNumMegaBomb);
		}
		
		InitFireRateSlots(TSingleton<CardsManager>.singleton.NumExtraFirerates, false);
		
		FirePrimaryWeapons(false, Player.singleton);
		FirePrimaryWeapons(false, Player.secondPlayer);		
		m_nSelectedSetBtnsPowerUp = 0;
	}			
	
	private void UpdateBtnsPowerUpPosition()
	{		
		// Projects the ship through the main camera to screen pixels, then into the GUI camera's
		// world space. The root keeps its own z, so only x and y come from the projection.
		Vector3 vPos = Camera.main.WorldToScreenPoint(Player.singleton.Position);
		Vector3 vWorldScreenPos = m_COGUICamera.ScreenToWorldPoint(vPos);
		
		// On the right half, the set is clamped so its buttons stay on screen. For example, with
		// the right edge at world x 10 and width 5, the limit is 5 with the mega bomb shown and
		// 7.5 with only the laser. The left half mirrors this with the shield button.
		if(vPos.x >= ScreenManager.Width/2)
		{			
			if(SaveGame.CollectedNumMegaBomb > 0 || IconMegaBombVisible)
			{
				float fMaxX = m_COGUICamera.ScreenToWorldPoint(new Vector3(ScreenManager.Width, 0, m_COGUICamera.nearClipPlane)).x;	
				
				fMaxX -= _BtnPowerUpWidth;
				
				if(vWorldScreenPos.x > fMaxX)
				{
					vWorldScreenPos.x = fMaxX;
				}				
			}
			else if(SaveGame.CollectedNumLaser > 0 || IconLaserVisible)
			{
				float fMaxX = m_COGUICamera.ScreenToWorldPoint(new Vector3(ScreenManager.Width, 0, m_COGUICamera.nearClipPlane)).x;	
				
				fMaxX -= _BtnPowerUpWidth/2;
				
				if(vWorldScreenPos.x > fMaxX)
				{
					vWorldScreenPos.x = fMaxX;
				}
			}
		}
		else
		{	
			if(SaveGame.CollectedNumEnergyShield > 0 || IconEnergyShieldVisible)
			{
				float fMinX = m_COGUICamera.ScreenToWorldPoint(new Vector3(0, 0, m_COGUICamera.nearClipPlane)).x;
				
				fMinX += _BtnPowerUpWidth;
				
				if(vWorldScreenPos.x < fMinX)
				{
					vWorldScreenPos.x = fMinX;
				}				
			}
			else if(SaveGame.CollectedNumLaser > 0 || IconLaserVisible)
			{
				float fMinX = m_COGUICamera.ScreenToWorldPoint(new Vector3(0, 0, m_COGUICamera.nearClipPlane)).x;
				
				fMinX += _BtnPowerUpWidth/2;
				
				if(vWorldScreenPos.x < fMinX)
				{
					vWorldScreenPos.x = fMinX;
				}				
			}
		}
		
		_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._PowerUpBtnsRoot.position = new Vector3(vWorldScreenPos.x, vWorldScreenPos.y, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._PowerUpBtnsRoot.position.z);
	}
	
	private void UpdateBtnsPowerUpOrientation()
	{
		Vector3 vPos = Camera.main.WorldToScreenPoint(Player.singleton.Position);
		
		// Converts the ship's screen position to 0..1. The left strip always picks set 1;
		// elsewhere set 1 is picked only at the top. Example with defaults: (0.05, 0.5) gives 1,
		// (0.5, 0.95) gives 1, and (0.95, 0.5) gives 0.
		float fViewX = vPos.x / ScreenManager.Width;
		float fViewY = vPos.y / ScreenManager.Height;
		
		if(fViewX <= _MinMaxWidthHeightBtnsSet.x)
		{
			if(fViewY <= _MinMaxWidthHeightBtnsSet.z)
			{
				m_nSelectedSetBtnsPowerUp = 1;
			}
			else if(fViewY >= _MinMaxWidthHeightBtnsSet.w)
			{				
				m_nSelectedSetBtnsPowerUp = 1;
			}
			else
			{				
				m_nSelectedSetBtnsPowerUp = 1;
			}
		}
		else if(fViewX >= _MinMaxWidthHeightBtnsSet.y)
		{
			if(fViewY <= _MinMaxWidthHeightBtnsSet.z)
			{
				m_nSelectedSetBtnsPowerUp = 0;
			}
			else if(fViewY >= _MinMaxWidthHeightBtnsSet.w)
			{				
				m_nSelectedSetBtnsPowerUp = 1;
			}
			else
			{				
				m_nSelectedSetBtnsPowerUp = 0;
			}		
		}
		else
		{
			if(fViewY <= _MinMaxWidthHeightBtnsSet.z)
			{
				m_nSelectedSetBtnsPowerUp = 0;
			}
			else if(fViewY >= _MinMaxWidthHeightBtnsSet.w)
			{				
				m_nSelectedSetBtnsPowerUp = 1;
			}
			else
			{				
				m_nSelectedSetBtnsPowerUp = 0;
			}
		}
		
		// Only the chosen set stays active, so slot and colour updates to other sets are not
		// visible.
		for(int i = 0; i < _PowerUpBtnsSet.Length; ++i)
		{
			_PowerUpBtnsSet[i]._PowerUpBtnsRoot.gameObject.SetActive(i == m_nSelectedSetBtnsPowerUp);
		}		
	}
	
	/// <summary>
	/// Calls to this method are compiled only when UNITY_EDITOR is defined; key 4 forces the laser
	/// hint on.
	/// </summary>
	[System.Diagnostics.ConditionalAttribute("UNITY_EDITOR")]
	private void DebugUpdate()
	{		
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			IconLaserVisible = true;
		}
	}
	
	private void ShowPause(bool bShow)
	{
		// Whatever bShow is, the pause button is hidden.
		_BtnPause.Visible = false;
	}
	
	private void DisableSlowMotion(bool bBtnLaserVisible, bool bBtnEnergyShieldVisible)
	{
		// Leaving slow motion when it is not active does nothing, so callers can call this freely.
		if(m_bSlowMotion == false)
		{
			return;
		}
		
		if(_FadePause.Visible)
		{
			FirePrimaryWeapons(false, Player.singleton);
			FirePrimaryWeapons(false, Player.secondPlayer);
			
			// While the fade is up, primary fire stops, and the slow-motion clip plays reversed
			// from second 1. EnableSlowMotion plays the same clip forward from 0.
			if(audio)
			{
				audio.pitch = -Mathf.Abs(audio.pitch);
				
				if(audio.time >= 1.0f || !audio.isPlaying)
				{
					audio.Play();
					audio.time = 1;
				}
			}
		}
				
		// The hide uses a 1 s fade, while the show uses 0.5 s.
		_FadePause.FadeTime = 1;
		_FadePause.SetVisible(true);
		_FadePause.Visible = false;
		
		m_bSlowMotion = false;
		
		if(EventPauseFadeVisible != null)
		{
			EventPauseFadeVisible(false);
		}
		
		ShowPause(false);
		
		// The mega-bomb hint is always hidden; the laser and shield hints follow the caller's
		// flags, so EvEnergyShieldActivated can keep the shield hint.
		IconMegaBombVisible = false;
		IconLaserVisible = bBtnLaserVisible;
		IconEnergyShieldVisible = bBtnEnergyShieldVisible;
		
		_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfo.Visible = false;
		
		for(int i = 0; i < _FireRateSlots.Length; ++i)
		{
			_FireRateSlots[i]._BlinkRenderer.Stop();
		}
		
		ShowRemoteIcons(false);
	}
	
	private void EnableSlowMotion()
	{		
		// Refuses re-entry and any entry while slow motion is disallowed.
		if(CanShowSlowMotion == false || m_bSlowMotion == true)
		{
			return;
		}
		
		if(_FadePause.Visible == false && audio)
		{
			audio.pitch = Mathf.Abs(audio.pitch);
			audio.Play();			
			audio.time = 0;
		}
		
		// Orientation runs first because it picks the set that positioning, slot lighting and the
		// health text write to.
		UpdateBtnsPowerUpOrientation();		
		UpdateBtnsPowerUpPosition();		
		
		InitLaserSlots(SaveGame.CollectedNumLaser);
		InitEnergyShieldSlots(SaveGame.CollectedNumEnergyShield);
		InitMegaBombSlots(SaveGame.CollectedNumMegaBomb);
		
		EvPlayerHealthChanged(Player.singleton.Shield01(), Player.singleton);
		
		// Removing the handler before adding it keeps a single subscription across repeated
		// entries.
		Player.EventHealthChanged -= EvPlayerHealthChanged;
		Player.EventHealthChanged += EvPlayerHealthChanged;
		
		_FadePause.FadeTime = 0.5f;
		_FadePause.Visible = true;
		
		m_bSlowMotion = true;
		
		if(EventPauseFadeVisible != null)
		{
			EventPauseFadeVisible(true);
		}
		
		ShowPause(true);
		_FadeFirerate.Visible = true;
		_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfo.Visible = true;
		
		// The hints appear only when weapons are active and that power-up has a count above 0;
		// their colours reflect whether the shield or laser is currently running.
		if(m_bWeaponActivated)
		{
			IconMegaBombVisible = SaveGame.CollectedNumMegaBomb > 0;
			IconEnergyShieldVisible = SaveGame.CollectedNumEnergyShield > 0;
			IconLaserVisible = SaveGame.CollectedNumLaser > 0;
			
			if(SaveGame.CollectedNumEnergyShield > 0)
			{		
				if(!m_bEnergyShieldActivated)
				{
					SetPowerUpShieldColor(m_nSelectedSetBtnsPowerUp, _ColorEnergyShieldNotActive, _ColorCircleNotActive, _ColorLineNotActive);
				}
				else
				{
					SetPowerUpShieldColor(m_nSelectedSetBtnsPowerUp, _ColorEnergyShieldActive, _ColorCircleActive, _ColorLineActive);
				}
			}
			
			if(SaveGame.CollectedNumLaser > 0)
			{		
				if(!m_bLaserActivated)
				{
					SetPowerUpLaserColor(m_nSelectedSetBtnsPowerUp, _ColorLaserNotActive, _ColorCircleNotActive, _ColorLineNotActive);
				}
				else
				{
					SetPowerUpLaserColor(m_nSelectedSetBtnsPowerUp, _ColorLaserActive, _ColorCircleActive, _ColorLineActive);
				}
			}
		}		
		else
		{
			IconMegaBombVisible = false;
			IconEnergyShieldVisible = false;
			IconLaserVisible = false;
		}
		
		ShowRemoteIcons(true);
	}
	
	/// <summary>
	/// Unlike the parameterless ShowRemoteIcons, which fades in the remote-control hint, this
	/// toggles the slow-motion remote icons and the flag that the gamepad shortcuts check.
	/// </summary>
	private void ShowRemoteIcons(bool bShow)
	{
		m_bRemoteIconsVisible = bShow;
		_RemoteIcons.SetActive(bShow);
	}
	
	private void EvPlayerHealthChanged(float fPercent, Player player)
	{
		// Rounds up, so 0.731 shows "74%" and 0.001 shows "1%". At 0.25 or below the text colour
		// switches, and its alpha is kept.
		_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfoHealthPercent.text = Mathf.CeilToInt(fPercent * 100) + "%";
		
		if(fPercent <= 0.25)
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfoHealthPercent.color = new Color(255, 0, 0, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfoHealthPercent.color.a);
		}
		else
		{
			_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfoHealthPercent.color = new Color(255, 255, 255, _PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfoHealthPercent.color.a);
		}
	}
	
	private void EvPlayerGamePadDisconnected()
	{
		// Pauses as soon as that is possible; otherwise it retries every 0.5 s by method name.
		// Invoke uses scaled time, and retries stop once time is at or below 0.01.
		if(TSingleton<DialogManager>.singleton.NumOpenedDialogs == 1 && PlayerCanShowSlowMotion())
		{
			CancelInvoke();
			EvBtnPausePressed();
		}
		else if(Time.timeScale > 0.01f)
		{
			Invoke("EvPlayerGamePadDisconnected", 0.5f);
		}
	}
	
	private void EvPlayerDestroyed(Player coPlayer)
	{
		// Slow motion is ended when the destroyed player was on a remote and the remote icons were
		// showing.
		if(m_bRemoteIconsVisible && GameInput.IsRemote(coPlayer.ControllerIdx))
		{
			DisableSlowMotion(false, false);
		}
	}

	private void EvQuitStage()
	{
		_PowerUpBtnsSet[m_nSelectedSetBtnsPowerUp]._ShipInfo.Visible = false;
		// Disabling the component stops Update, so the fade no longer drives time scale or button
		// position.
		enabled = false;
	}
	
	private void EvCoopDeactivated()
	{
		_IconsRoot.SetActive(true);
		ShowRemoteIcons();
		
		// The handler removes itself, so it only runs once.
		DialogStartCoop.EventCoopDeactivated -= EvCoopDeactivated;
	}
	
	private void EvLaserReused(Weapon_Laser coLaser)
	{
		// Reusing the last laser or shield hides its hint.
		if(SaveGame.CollectedNumLaser == 0)
		{
			IconLaserVisible = false;
		}
	}
	
	private void EvEnergyShieldReused()
	{
		if(SaveGame.CollectedNumEnergyShield == 0)
		{
			IconEnergyShieldVisible = false;
		}
	}
	
	public override void EvGotFocus()
	{
		base.EvGotFocus();
		// Gamepad connection events are only received while this dialog has focus; OnDestroy also
		// removes them in case it is destroyed while focused.
		m_bGotFocus = true;
        GameInput.EventGamePadAxisUpdated += EvAxisUpdated;
		GameInput.EventGamePadConnected += EvGamePadConnected;
		GameInput.EventGamePadDisconnected += EvGamePadDisconnected;
		GameInput.EventGamePadActivated += EvGamePadActivated;
		GameInput.EventGamePadDeactivated += EvGamePadDeactivated;
	}
	
	public override void EvLostFocus()
	{
		base.EvLostFocus();
		m_bGotFocus = false;
		GameInput.EventGamePadAxisUpdated -= EvAxisUpdated;
		GameInput.EventGamePadConnected -= EvGamePadConnected;
		GameInput.EventGamePadDisconnected -= EvGamePadDisconnected;
		GameInput.EventGamePadActivated -= EvGamePadActivated;
		GameInput.EventGamePadDeactivated -= EvGamePadDeactivated;
	}

    private void EvAxisUpdated(float fHorizontal, float fVertical, bool bMoved, int nGamePadId)
    {
    }
	
	private void EvGamePadConnected(int nGamePadsNum)
	{
	}
	private void EvGamePadDisconnected(int nGamePadsNum)
	{
		// The game pauses when the last gamepad is lost during play with only this dialog open.
		if(nGamePadsNum < 1 && TSingleton<DialogManager>.singleton.NumOpenedDialogs == 1 && PlayerCanShowSlowMotion())
		{
			EvBtnPausePressed();
		}
	}
	
	private void EvGamePadActivated()
	{
		// Slow motion is left first. For a remote pad, FirePrimaryWeapons(true) enters slow motion
		// instead of firing, so a remote still holding A or R2 brings slow motion straight back.
		// Pads are indexed from 1.
		DisableSlowMotion(false, false);
		for(int i = 1; i <= GameInput.GamePadsNum; ++i)
		{
			if(GameInput.GetGamePadKey( GamePad.EGamePadButton.ButtonA, i) || GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonR2, i))
			{
				if(GameInput.IsRemote(i))
				{
					if(Player.singleton.ControllerIdx == i)
					{
						FirePrimaryWeapons(true, Player.singleton);
					}
					else if(Player.secondPlayer != null && Player.secondPlayer.ControllerIdx == i)
					{
						FirePrimaryWeapons(true, Player.secondPlayer);
					}			
				}
			}
		}
	}
	
	private void EvGamePadDeactivated()
	{		
	}
	
	public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		base.EvGamePadButtonPressed(eButton, nGamePadId);
		
		Player player = null;
		bool bIsRemote = false;
		
		// The second player is matched only in co-op mode; an unmatched pad does nothing beyond
		// the base handling.
		if(Player.singleton != null && Player.singleton.ControllerIdx == nGamePadId)
		{
			player = Player.singleton;
		}
		else if(GameSettings.CooperativeMode && Player.secondPlayer != null && Player.secondPlayer.ControllerIdx == nGamePadId)
		{
			player = Player.secondPlayer;				
		}
		
		if(player != null)
		{
			bIsRemote = GameInput.IsRemote(player.ControllerIdx);
		}
		
			if(player != null && PlayerCanShowSlowMotion() && !player.IsDestroyed)
			{
				switch(eButton)
				{
					case GamePad.EGamePadButton.ButtonA:
					case GamePad.EGamePadButton.ButtonR2:
						// On a remote with the icons up and time slowed, A/R2 acts as the start
						// key; otherwise it fires, and for a remote that means entering slow
						// motion.
						if(m_bRemoteIconsVisible && Time.timeScale < 0.9f && bIsRemote)
						{
							EvKeyStartPressed();
						}
						else
						{
							FirePrimaryWeapons(true ,player);
						}
						break;
	
					// Face buttons pass -1 as the touch ID, the value the release handlers also
					// use.
					case GamePad.EGamePadButton.ButtonX:
						EvBtnEnergyShieldPressed(-1, player);
						break;
					
					case GamePad.EGamePadButton.ButtonY:
						EvBtnLaserPressed(-1, player);
						break;
	
					case GamePad.EGamePadButton.ButtonB:
						if(EventBtnMegaBombPressed != null && player != null && !player.IsDestroyed && !player.IsHitByEMP)
						{
							EventBtnMegaBombPressed(-1, player);
						}
						break;
	
					case GamePad.EGamePadButton.ButtonStart:
						if(PlayerCanShowSlowMotion() && Time.timeScale > 0.01f)
						{
							EvBtnPausePressed();
						}
						break;
					
					case GamePad.EGamePadButton.ButtonL1:
					case GamePad.EGamePadButton.ButtonR1:
						break;
	
					case GamePad.EGamePadButton.ButtonESC:
						EvKeyStartPressed();
						break;
					
					case GamePad.EGamePadButton.DPadDown:
						if(m_bRemoteIconsVisible && Time.timeScale < 0.9f && bIsRemote)
						{
							DisableSlowMotion(false, false);
						}
						break;
						
					// The D-pad shortcuts fire the power-up as an immediate press and release,
					// then leave slow motion. They only work on a remote whose hint is visible
					// while time is below 0.9.
					case GamePad.EGamePadButton.DPadUp:
						if(m_bRemoteIconsVisible && IconLaserVisible && Time.timeScale < 0.9f && bIsRemote)
						{
							EvBtnLaserPressed(-1, player);
							EvBtnLaserUp(-1, player);
							DisableSlowMotion(false, false);
						}
						break;
						
					case GamePad.EGamePadButton.DPadLeft:
						if(m_bRemoteIconsVisible && IconEnergyShieldVisible && Time.timeScale < 0.9f && bIsRemote)
						{
							EvBtnEnergyShieldPressed(-1, player);
							EvBtnEnergyShieldUp(-1, player);
							DisableSlowMotion(false, false);
						}
						break;
						
					case GamePad.EGamePadButton.DPadRight:
						if(m_bRemoteIconsVisible && IconMegaBombVisible && Time.timeScale < 0.9f && bIsRemote)
						{
							EventBtnMegaBombPressed(-1, player);	
							DisableSlowMotion(false, false);
						}
						break;
	
				}
			}
	}
	
	public override void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		Player player = null;
		
		if(Player.singleton != null && Player.singleton.ControllerIdx == nGamePadId)
		{
			player = Player.singleton;
		}
		else if(GameSettings.CooperativeMode && Player.secondPlayer != null && Player.secondPlayer.ControllerIdx == nGamePadId)
		{
			player = Player.secondPlayer;				
		}
		
		// Releases only matter while slow motion is possible. Releasing A or R2 stops fire unless
		// the other is still held, and X and Y release the shield and laser.
		if(player != null && PlayerCanShowSlowMotion())
		{
			switch(eButton)
			{
				case GamePad.EGamePadButton.ButtonA:
				case GamePad.EGamePadButton.ButtonR2:
					FirePrimaryWeapons(false ,player);
					break;
				case GamePad.EGamePadButton.ButtonX:
					EvBtnEnergyShieldUp(-1, player);
					break;
				case GamePad.EGamePadButton.ButtonY:
					EvBtnLaserUp(-1, player);
					break;
				case GamePad.EGamePadButton.ButtonB:
					break;
				case GamePad.EGamePadButton.ButtonL1:
				case GamePad.EGamePadButton.ButtonR1:
					break;
			}
		}
	}
	
	private bool PlayerCanShowSlowMotion()
	{
		// True if either player allows slow motion.
		return (Player.singleton.CanShowSlowMotion() || (Player.secondPlayer != null && Player.secondPlayer.CanShowSlowMotion()));
	}
	
	private void FirePrimaryWeapons(bool bFire, Player player)
	{
		if(player != null)
		{
			bool bWeapons = true;
			int nControllerIdx = player.ControllerIdx;
			
			// For fire-on, a remote controller enters slow motion instead of firing. For fire-off,
			// fire keeps going while A or R2 is still down: holding both and releasing R2 leaves
			// the weapons firing.
			if(bFire == true)
			{
				if(GameInput.IsRemote(nControllerIdx) && !player.IsDestroyed)
				{
					EnableSlowMotion();
					bWeapons = false;
				}
			}
			else if(GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonA, nControllerIdx) || GameInput.GetGamePadKey(GamePad.EGamePadButton.ButtonR2, nControllerIdx))
			{
				bWeapons = false;			
			}
		
			if(bWeapons == true)
			{
				player.EnablePrimaryWeapons(bFire);
			}
		}
	}
	
	/// <summary>
	/// Count of lost stars and escaped enemies, used for the perfect and 70% goals.
	/// </summary>
	private int m_nNumStarsLeft;
	private int m_nNumEnemiesLeft;
	
	private void LostStars(int nStars)
	{
		// The first loss fails the perfect goal. The 70% goal fails once more than 30% is lost
		// after flooring: with 50 total stars, 15 lost is 30 and passes, 16 lost is 32 and fails.
		if(m_nNumStarsLeft == 0)
		{
			_StatusIconPerfectStars.Failed = true;
		}
		
		m_nNumStarsLeft += nStars;
		if(Mathf.FloorToInt((float)m_nNumStarsLeft / TSingleton<Stage>.singleton._Stats_StarsTotal * 100) > 30)
		{
			_StatusIcon70Stars.Failed = true;			
			
			Bonus.EventLost -= EvLostStar;
			Enemy.onEnemyEscaped -= EvEnemyStarsLost;
		}
	}
	
	private void EvLostStar(Bonus coBonus)
	{
		// A Star counts as 1 lost and a Star2x as 5; other bonus types are ignored.
		if(coBonus.Type == eBonusType.Star)
		{
			LostStars(1);
		}
		else if(coBonus.Type == eBonusType.Star2x)
		{
			LostStars(5);
		}	
	}
	
	private void EvEnemyStarsLost(Enemy coEnemy)
	{
		int nStars = coEnemy.GetStarsNo();
		if(nStars > 0)
		{
			LostStars(nStars);
		}
	}
	
	private void EvLostHuman(Human coHuman)
	{
		// The first lost human or ship hit fails its goal, and the handler unsubscribes so the
		// fail sound plays once.
		_StatusIconPerfectRescue.Failed = true;
		Human.EventHumanLost -= EvLostHuman;
	}
	
	private void EvLostChain(Enemy coEnemy)
	{
		// Same rule applied to units. With 40 total, 12 escaped is 30% and passes, 13 is 32% and
		// fails; tracking then stops.
		if(m_nNumEnemiesLeft == 0)
		{
			_StatusIconPerfectKills.Failed = true;
		}
		
		m_nNumEnemiesLeft++;
		if(Mathf.FloorToInt((float)m_nNumEnemiesLeft / TSingleton<Stage>.singleton._Stats_UnitsTotal * 100) > 30)
		{
			_StatusIcon70Kills.Failed = true;
			Enemy.onEnemyEscaped -= EvLostChain;			
		}
	}
	
	private void EvPlayerHit(Player coPlayer)
	{
		_StatusIconUntouch.Failed = true;
		Player.EventShipTookDamage -= EvPlayerHit;	
	}
	
	private void EvStartShowingCollectedCard()
	{
		// Next is blocked while a collected card is on screen and re-enabled when the card
		// finishes.
		_BtnNext.Enabled = false;
	}
	
	private void EvShowingCollectedCardCompleted()
	{
		_BtnNext.Enabled = true;
	}
	
	private void ShowRemoteIcons()
	{
		// The hint needs all of these: the saved setting, the hint not already showing, single
		// player, an upgrade level of at least 0, and at least one power-up in stock. The pref key
		// depends on whether the default pad type is a gamepad or a remote.
		if(m_bShowRemoteIcons && !_RemoteIconsFade.Visible && Player.secondPlayer == null)
		{
			if(SaveGame.UpgradeLevelLaser >= 0 || SaveGame.UpgradeLevelEnergyShield >= 0 || SaveGame.UpgradeLevelMegaBomb >= 0)
			{
				if(SaveGame.CollectedNumLaser > 0 || SaveGame.CollectedNumEnergyShield > 0 || SaveGame.CollectedNumMegaBomb > 0)
				{
					if(GameInput.DefaultGamePadType == GamePad.GamePadControllerType.GamePad)
					{
						_RemoteIconsFade.Visible = PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Pad", 0) == 1;
					}
					else
					{
						_RemoteIconsFade.Visible = PlayerPrefsWrapper.GetInt("ShowRemoteIcons_Remote", 0) == 1;	
					}				
				}
			}
		}
	}
	
	private void HideRemoteIcons()
	{
		// The first power-up used while the hint is shown turns it off in prefs for this pad type.
		// Since Awake reads these prefs, the hint stays off in later sessions.
		if(_RemoteIconsFade.Visible)
		{
			if(GameInput.DefaultGamePadType == GamePad.GamePadControllerType.GamePad)
			{
				PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Pad", 0);
			}
			else
			{
				PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Remote", 0);	
			}
			
			_RemoteIconsFade.Visible = false;
			m_bShowRemoteIcons = false;
		}
	}
	
	[ContextMenu("Find Slowmo Renderers")]
	public void FindRenderers()
	{		
		// Editor tool: it gathers mesh renderers under _RemoteIcons, including inactive ones, and
		// keeps text meshes separate by removing their renderers from the list.
		List<Renderer> vRenderers = new List<Renderer>();
		vRenderers.AddRange(_RemoteIcons.GetComponentsInChildren<MeshRenderer>(true));
		_RemoteIconTextMeshes = _RemoteIcons.GetComponentsInChildren<TextMesh>(true);
		
		for(int i = 0; i < _RemoteIconTextMeshes.Length; ++i)
		{
			vRenderers.Remove(_RemoteIconTextMeshes[i].renderer);
		}
		
		// Walking backward lets RemoveAt drop entries without skipping the next one.
		for(int i = vRenderers.Count - 1; i >= 0; --i)
		{
			// Renderers without a material, or with neither _Color nor _TintColor, are left out of
			// the list.
			if(vRenderers[i].sharedMaterial == null || (!vRenderers[i].sharedMaterial.HasProperty("_Color") && !vRenderers[i].sharedMaterial.HasProperty("_TintColor")))
			{			
				vRenderers.RemoveAt(i);
			}
		}		
		
		_RemoteIconRenderers = vRenderers.ToArray();
	}
	
	[ContextMenu("Init PowerUps Btns")]
	public void InitPowerUpBtnsSet()
	{
		for(int i = 0; i < _PowerUpBtnsSet.Length; ++i)
		{
			// Editor tool that wires each set from children named BtnLaser, BtnMagaBomb,
			// BtnEnergyShield and ShipInfo, each with "Circle" and "Icon" children. A missing name
			// leaves FindChild with null and throws.
			_PowerUpBtnsSet[i]._BtnLaser = _PowerUpBtnsSet[i]._PowerUpBtnsRoot.transform.FindChild("BtnLaser").GetComponent<TButton>();
			_PowerUpBtnsSet[i]._RendererBtnLaserCircle = _PowerUpBtnsSet[i]._BtnLaser.transform.FindChild("Circle").renderer;
			_PowerUpBtnsSet[i]._RendererBtnLaser = _PowerUpBtnsSet[i]._BtnLaser.transform.FindChild("Icon").renderer;
			
			_PowerUpBtnsSet[i]._BtnMegaBomb = _PowerUpBtnsSet[i]._PowerUpBtnsRoot.transform.FindChild("BtnMagaBomb").GetComponent<TButton>();
			_PowerUpBtnsSet[i]._RendererBtnMegaBombCircle = _PowerUpBtnsSet[i]._BtnMegaBomb.transform.FindChild("Circle").renderer;
			_PowerUpBtnsSet[i]._RendererBtnMegaBomb = _PowerUpBtnsSet[i]._BtnMegaBomb.transform.FindChild("Icon").renderer;
			
			_PowerUpBtnsSet[i]._BtnEnergyShield = _PowerUpBtnsSet[i]._PowerUpBtnsRoot.transform.FindChild("BtnEnergyShield").GetComponent<TButton>();
			_PowerUpBtnsSet[i]._RendererBtnEnergyShieldCircle = _PowerUpBtnsSet[i]._BtnEnergyShield.transform.FindChild("Circle").renderer;
			_PowerUpBtnsSet[i]._RendererBtnEnergyShield = _PowerUpBtnsSet[i]._BtnEnergyShield.transform.FindChild("Icon").renderer;
			
			_PowerUpBtnsSet[i]._ShipInfo = _PowerUpBtnsSet[i]._PowerUpBtnsRoot.transform.FindChild("ShipInfo").GetComponent<DialogFadeInOut>();
			_PowerUpBtnsSet[i]._ShipInfoHealthPercent = _PowerUpBtnsSet[i]._ShipInfo.transform.FindChild("HealthPercent").GetComponent<TextMesh>();
			
			Transform tContainer = _PowerUpBtnsSet[i]._BtnLaser.transform.FindChild("bar");
			// Slot arrays are sized by the "bar" child count and filled as lbar_0, lbar_1 and so
			// on, so slot i must be named with index i for the Init*Slots ordering to hold.
			_PowerUpBtnsSet[i]._LaserSlots = new Renderer[tContainer.childCount];
			for(int j = 0; j < tContainer.childCount; ++j)
			{
				_PowerUpBtnsSet[i]._LaserSlots[j] = tContainer.FindChild("lbar_" + j).renderer;
			}
			
			tContainer = _PowerUpBtnsSet[i]._BtnEnergyShield.transform.FindChild("bar");
			_PowerUpBtnsSet[i]._EnergyShieldSlots = new Renderer[tContainer.childCount];
			for(int j = 0; j < tContainer.childCount; ++j)
			{
				_PowerUpBtnsSet[i]._EnergyShieldSlots[j] = tContainer.FindChild("sbar_" + j).renderer;
			}
			
			tContainer = _PowerUpBtnsSet[i]._BtnMegaBomb.transform.FindChild("bar");
			_PowerUpBtnsSet[i]._MegaBombSlots = new Renderer[tContainer.childCount];
			for(int j = 0; j < tContainer.childCount; ++j)
			{
				_PowerUpBtnsSet[i]._MegaBombSlots[j] = tContainer.FindChild("bbar_" + j).renderer;
			}			
		}
	}
}
