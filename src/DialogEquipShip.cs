/*
 * A pre-stage dialog where stars buy extra laser, energy shield and mega bomb charges, with a
 * preview of each powerup while its button is selected. Start runs InitDialog to settle the saved
 * charge counts and initialise the buy buttons. It then fills the ButtonsMover with the start
 * button, plus the three buy buttons only when equipping is enabled and at least one powerup is
 * unlocked. Each purchase takes stars from SaveGame and adds them to m_nCoinsSpent. Escape refunds
 * that total and loads the stage selector, while the start button hides the dialog, detaches the
 * demos from the player and raises EventStartStagePressed.
 */
using System;
using UnityEngine;

public class DialogEquipShip : TDialog
{
    [Space(10)]
    [Header("Scroll")]
    [Space(10)]
    public TButtonsMover _ButtonsMover;
    /// <summary>
    /// Each buy button receives whether its powerup is unlocked (upgrade level at least 0), its
    /// current charge count and the star total.
    /// </summary>
    public BtnBuyPowerUp _BtnBuyLaser;
    public BtnBuyPowerUp _BtnBuyEnergyShield;
    public BtnBuyPowerUp _BtnBuyMegaBomb;
    public BtnSelectEquipStart _BtnStart;

    [Space(10)]
    [Header("Audio")]
    public AudioClip _SfxPlay;
    public AudioClip _SfxCantBuy;
    public GameObject _SfxStartStage;
    public GameObject _SfxMenuSelect;
    public GameObject _SfxStarsBack;
    
    public Material _MaterialQuadLaserActive;
    public Material _MaterialQuadMegabombActive;
    public Material _MaterialQuadEnergyShieldActive;
    
    [Space(10)]
    public float _FadeTimeToStage = 0.2f;
    public Color _ColorMaxShield = Color.white;
    public Color _ColorMaxLaser = Color.white;
    public Color _ColorMaxBomb = Color.white;
    
    /// <summary>
    /// These events are static, so subscribers receive them from any instance.
    /// </summary>
    public static event Action EventStartStagePressed;
    public static event Action EventDialogIsVisible;
    public static event Action EventBackToSelectStage;

    [Header("Powerups Demo")]
    [Space(10)]
    [Space(10)]
    public DialogScaleInOut _EnergyShieldDemo;
    public BulletLaserDemo _LaserDemo;
    public GameObject _MegabombDemo;
    
    /// <summary>
    /// Running total of stars spent on purchases; Escape refunds it and then resets it to 0.
    /// </summary>
    private int m_nCoinsSpent;

    public override bool Visible
    {
        get { return base.Visible; }
        set
        {
            // Dialog manager input stays locked while this dialog is shown; hiding it also drops
            // the gamepad and fade-screen subscriptions through UnregisterEvents.
            GameInput.LockDialogManagerInput = value;
            base.Visible = value;

            if (value)
            {
                if (EventDialogIsVisible != null)
                    EventDialogIsVisible();
            }
            else
            {                
                UnregisterEvents();
            }
        }
    }

    /// <summary>
    /// Equipping is off for selected stage 5 and for a tournament stage whose level id is 4; every
    /// other case, including a missing Tournament singleton, returns true.
    /// </summary>
    public bool isEquipEnabled()
    {
        if (GameSettings.SelectedStage == 5)
            return false;
        
        if (Tournament.singleton != null && GameSettings.IsSelectedTournamentStage)
        {            
            if (Tournament.singleton.LevelID() == 4)
                return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Passes the current counts and star total to all three buttons, then returns gamepad focus to
    /// the mover.
    /// </summary>
    private void RefreshButtons()
    {
        _BtnBuyMegaBomb.Refresh(SaveGame.UpgradeLevelMegaBomb >= 0, SaveGame.CollectedNumMegaBomb, SaveGame.CurrentNumCollectedStars);
        _BtnBuyEnergyShield.Refresh(SaveGame.UpgradeLevelEnergyShield >= 0, SaveGame.CollectedNumEnergyShield, SaveGame.CurrentNumCollectedStars);
        _BtnBuyLaser.Refresh(SaveGame.UpgradeLevelLaser >= 0, SaveGame.CollectedNumLaser, SaveGame.CurrentNumCollectedStars);
        SetGamePadSetFocus(_ButtonsMover);
    }
    
    /// <summary>
    /// Each DontResetEquip flag works once: when it is set, the saved count is kept for this visit
    /// and the flag is cleared; when it is unset, the count starts at 0.
    /// </summary>
    private void InitDialog()
    {
        if (PlayerPrefsWrapper.GetIntSecure("DontResetEquipLaser", 0) == 0)
        {
            SaveGame.CollectedNumLaser = 0;
        }
        else
        {
            PlayerPrefsWrapper.SetIntSecure("DontResetEquipLaser", 0);
        }

        if (PlayerPrefsWrapper.GetIntSecure("DontResetEquipShield", 0) == 0)
        {
            SaveGame.CollectedNumEnergyShield = 0;
        }
        else
        {
            PlayerPrefsWrapper.SetIntSecure("DontResetEquipShield", 0);
        }
        if (PlayerPrefsWrapper.GetIntSecure("DontResetEquipBomb", 0) == 0)
        {
            SaveGame.CollectedNumMegaBomb = 0;
        }
        else
        {
            PlayerPrefsWrapper.SetIntSecure("DontResetEquipBomb", 0);
        }
        

        // Card bonuses only fill an empty slot. For an unlocked laser with count 0 and
        // NumExtraLasers 2, the count becomes 2, but a count of 1 kept by the flag stays 1.
        if (isEquipEnabled())
        {
            if (SaveGame.UpgradeLevelLaser >= 0 && SaveGame.CollectedNumLaser == 0 && TSingleton<CardsManager>.singleton.NumExtraLasers > 0)
            {
                SaveGame.CollectedNumLaser = TSingleton<CardsManager>.singleton.NumExtraLasers;
            }
            if (SaveGame.UpgradeLevelEnergyShield >= 0 && SaveGame.CollectedNumEnergyShield == 0 && TSingleton<CardsManager>.singleton.NumExtraEnergyShields > 0)
            {
                SaveGame.CollectedNumEnergyShield = TSingleton<CardsManager>.singleton.NumExtraEnergyShields;
            }
            if (SaveGame.UpgradeLevelMegaBomb >= 0 && SaveGame.CollectedNumMegaBomb == 0 && TSingleton<CardsManager>.singleton.NumExtraMegaBombs > 0)
            {
                SaveGame.CollectedNumMegaBomb = TSingleton<CardsManager>.singleton.NumExtraMegaBombs;
            }            
        }
        

        // Init runs after the counts are final, so the buttons show the topped-up values.
        _BtnBuyMegaBomb.Init(SaveGame.UpgradeLevelMegaBomb >= 0, SaveGame.CollectedNumMegaBomb, SaveGame.CurrentNumCollectedStars);
        _BtnBuyEnergyShield.Init(SaveGame.UpgradeLevelEnergyShield >= 0, SaveGame.CollectedNumEnergyShield, SaveGame.CurrentNumCollectedStars);
        _BtnBuyLaser.Init(SaveGame.UpgradeLevelLaser >= 0, SaveGame.CollectedNumLaser, SaveGame.CurrentNumCollectedStars);
        _BtnStart.Init();

	    RegisterEvents();
    }
    
    protected override void Start()
    {
        base.Start();


        InitDialog();        

        // The mover's order is Start, then shield, laser and bomb; gamepad navigation uses this
        // list.
        _ButtonsMover.Init(GUICamera.singleton);
        _ButtonsMover.AddButton(GetDialogComponent("Btn_Start").transform);

        // The buy buttons appear only when equipping is enabled and at least one of the three
        // upgrade levels is 0 or higher.
        bool bShipUpgraded = isEquipEnabled() && (SaveGame.UpgradeLevelLaser >= 0 || SaveGame.UpgradeLevelEnergyShield >= 0 || SaveGame.UpgradeLevelMegaBomb >= 0);

        if (bShipUpgraded)
        {
            _ButtonsMover.AddButton(GetDialogComponent("Btn_EShield").transform);
            _ButtonsMover.AddButton(GetDialogComponent("Btn_Laser").transform);
            _ButtonsMover.AddButton(GetDialogComponent("Btn_Mega_Bomb").transform);
        }
        else
        {   // Cannot upgrade - Disable
            _BtnBuyLaser.gameObject.SetActive(false);   // Disable buyable button
            _BtnBuyEnergyShield.gameObject.SetActive(false);
            _BtnBuyMegaBomb.gameObject.SetActive(false);   
        }

        SetGamePadSetFocus(_ButtonsMover);
        _ButtonsMover.SetFoucus("Btn_Start");
        
        // Hiding here also calls UnregisterEvents, removing the gamepad handlers that InitDialog
        // just added; the fade-screen subscription below survives because it is added afterwards.
        Visible = false;
        
        FadeScreen.EventBtnNextPressed += EvDialogNewsBtnNextPressed;
        _BtnBuyEnergyShield.EventSelected += EvBtnEnergyShieldSelected;
        _BtnBuyLaser.EventSelected += EvBtnLaserSelected;
        _BtnBuyMegaBomb.EventSelected += EvBtnMegabombSelected;
        // With worldPositionStays false, the demos keep their local offsets and follow the player
        // until EvEndFadingToGame moves them back under this dialog.
        _EnergyShieldDemo.transform.SetParent(Player.singleton.transform, false);
        _LaserDemo.transform.SetParent(Player.singleton.transform, false);
    }
	
	public override void OnDestroy ()
	{
	    UnregisterEvents();
	    base.OnDestroy();
	}
    
    private void UnregisterEvents()
    {
        GameInput.EventGamePadDisconnected -= EvGamePadDisconnected;
        GameInput.EventGamePadConnected -= EvGamePadConnected;
        
        FadeScreen.EventBtnNextPressed -= EvDialogNewsBtnNextPressed;
    }
    
    /// <summary>
    /// Unregistering first keeps exactly one subscription per handler, however often this runs.
    /// </summary>
    private void RegisterEvents()
    {
        UnregisterEvents();

        GameInput.EventGamePadDisconnected += EvGamePadDisconnected;
        GameInput.EventGamePadConnected += EvGamePadConnected;
    }

    /// <summary>
    /// Shows this dialog by its own GameObject name and plays the play sound on the attached
    /// AudioSource.
    /// </summary>
    private void EvDialogNewsBtnNextPressed()
    {
        DialogManager.singleton.ShowDialog(name);
        audio.clip = _SfxPlay;
        audio.Play();
    }
    

    /// <summary>
    /// Only button A from the default gamepad acts here, dispatching on the name of the mover's
    /// selected button; A on Btn_Start starts the stage directly.
    /// </summary>
    public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
    {
        base.EvGamePadButtonPressed(eButton, nGamePadId);
        if (eButton == GamePad.EGamePadButton.ButtonA && nGamePadId == GameInput.DefaultGamePadID)
        {
            switch (_ButtonsMover.SelectedButton.Name)
            {
                case "Btn_Laser":
                    EvBtnBuyLaserEnergyPressed();
                    break;
                case "Btn_EShield":
                    EvBtnBuyEnergyShieldPressed();
                    break;
                case "Btn_Mega_Bomb":
                    EvBtnBuyMegaBombPressed();
                    break;
                case "Btn_Start":
                    EvEndFadingToGame();
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the stars spent in this visit to the saved total; for example, purchases of 50 and
    /// 30 give back 80. The stars-back sound is spawned only when something was refunded.
    /// </summary>
    public override void EvKeyESCPressed()
    {
        SaveGame.CurrentNumCollectedStars += m_nCoinsSpent;
        _LaserDemo.TurnOff();
        
        // Fades the dialog's audio out over 0.25 seconds, running alongside the level load.
        StartCoroutine(  audio.fadeOut(0.25f) );
        
        Instantiate(_SfxMenuSelect);
        if (m_nCoinsSpent > 0)
            Instantiate(_SfxStarsBack);
        
        m_nCoinsSpent = 0;
        
        TSingleton<FadeScreen>.singleton.LoadLevel("StageSelector", true, false, false);
        if (EventBackToSelectStage != null)
            EventBackToSelectStage();
    }
    
    /// <summary>
    /// A ShowTutorial value of 2 is changed to 1 before the stage starts. The demos are moved back
    /// under this dialog with their world position kept, then deactivated, so they leave the
    /// player.
    /// </summary>
    public void EvEndFadingToGame()
    {
        if(SaveGame.ShowTutorial == 2)
        {
            SaveGame.ShowTutorial = 1;
        }
        
        Visible = false;
        _EnergyShieldDemo.transform.SetParent(transform, true);
        _LaserDemo.transform.SetParent(transform, true);
        _EnergyShieldDemo.gameObject.SetActive(false);
        _LaserDemo.gameObject.SetActive(false);
        
        Instantiate(_SfxStartStage);
        Instantiate(_SfxMenuSelect);
        
        if (EventStartStagePressed != null)
            EventStartStagePressed();
    }

    /// <summary>
    /// A purchase needs the button available, not at max upgrade, and at least as many stars as the
    /// price. Example: 120 stars and a price of 50 leave 70 stars, add 50 to m_nCoinsSpent and add
    /// one laser charge; any failed check plays the can't-buy sound instead.
    /// </summary>
    protected void EvBtnBuyLaserEnergyPressed()
    {
        if (_BtnBuyLaser.IsAvailable && !_BtnBuyLaser.IsMaxUpgrade && SaveGame.CurrentNumCollectedStars >= _BtnBuyLaser.GetBuyPrice())
        {
            m_nCoinsSpent +=_BtnBuyLaser.GetBuyPrice();
            SaveGame.CurrentNumCollectedStars -= _BtnBuyLaser.GetBuyPrice();
            ++SaveGame.CollectedNumLaser;
            
            _BtnBuyLaser.EvBoughtUpgrade(SaveGame.CollectedNumLaser);
            // All three buttons are refreshed because each one takes the lowered star total.
            RefreshButtons();
        }
        else
        {
            audio.clip = _SfxCantBuy;
            audio.Play();
        }
    }

    /// <summary>
    /// Follows the same rules as the laser purchase, applied to the energy shield count.
    /// </summary>
    protected void EvBtnBuyEnergyShieldPressed()
    {
        if (_BtnBuyEnergyShield.IsAvailable && !_BtnBuyEnergyShield.IsMaxUpgrade && SaveGame.CurrentNumCollectedStars >= _BtnBuyEnergyShield.GetBuyPrice())
        {
            m_nCoinsSpent +=_BtnBuyEnergyShield.GetBuyPrice();
            SaveGame.CurrentNumCollectedStars -= _BtnBuyEnergyShield.GetBuyPrice();
            ++SaveGame.CollectedNumEnergyShield;
            
            _BtnBuyEnergyShield.EvBoughtUpgrade(SaveGame.CollectedNumEnergyShield);
            RefreshButtons();
        }
        else
        {
            audio.clip = _SfxCantBuy;
            audio.Play();
        }
    }

    /// <summary>
    /// Follows the same rules as the laser purchase, applied to the mega bomb count.
    /// </summary>
    protected void EvBtnBuyMegaBombPressed()
    {
        if (_BtnBuyMegaBomb.IsAvailable && !_BtnBuyMegaBomb.IsMaxUpgrade && SaveGame.CurrentNumCollectedStars >= _BtnBuyMegaBomb.GetBuyPrice())
        {
            m_nCoinsSpent +=_BtnBuyMegaBomb.GetBuyPrice();
            SaveGame.CurrentNumCollectedStars -= _BtnBuyMegaBomb.GetBuyPrice();
            ++SaveGame.CollectedNumMegaBomb;

            _BtnBuyMegaBomb.EvBoughtUpgrade(SaveGame.CollectedNumMegaBomb);
            RefreshButtons();
        }
        else
        {
            audio.clip = _SfxCantBuy;
            audio.Play();
        }
    }

    private void EvGamePadDisconnected(int nGamePadsNum)
    {
    }

    private void EvGamePadConnected(int nGamePadsNum)
    {
    }

    /// <summary>
    /// The shield preview shows while its button is selected and hides when the selection leaves
    /// it.
    /// </summary>
    private void EvBtnEnergyShieldSelected(bool bSelected)
    {
        _EnergyShieldDemo.Visible = bSelected;
    }

    private void EvBtnLaserSelected(bool bSelected)
    {
        if (bSelected)
            _LaserDemo.TurnOn();
        else
        {
            _LaserDemo.TurnOff();
        }
    }

    /// <summary>
    /// Spawns a new megabomb demo at the player's position each time the button becomes selected;
    /// deselecting does nothing.
    /// </summary>
    private void EvBtnMegabombSelected(bool bSelected)
    {
        if (bSelected)
        {
            GameObject qo_Megabomb = Instantiate(_MegabombDemo) as GameObject;
            qo_Megabomb.transform.position = Player.singleton.transform.position;
        }
    }
}
