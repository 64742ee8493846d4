/*
 * Runs the console upgrade shop dialog, in which eight BtnBuyUpgrade buttons spend
 * SaveGame.CurrentNumCollectedStars to raise per-item upgrade levels. Showing the dialog reloads
 * the buttons from SaveGame, then waits for FadeScreen to finish hiding before it starts the
 * hangar tutorial and raises EventEndShowing. Touch presses reach ButtonPressed, which routes by
 * component name to a purchase handler. Each purchase writes SaveGame, refreshes every button and
 * redraws the price readout through EvComponentSelected. Leaving with ESC fades the screen in and
 * stores per-item "could buy" flags for IsNewItemAvailable; once the fade completes, this dialog
 * is hidden and the next one opens.
 */
using UnityEngine;
using System;

public class DialogUpgradeShopConsole : TDialog
{
	public TButtonsMover _ButtonsMover;
	
	public static event System.Action EventEndShowing;
	public static event System.Action EventEndHidingToStage;
	
	public BtnBuyUpgrade _BtnUpgradeShield;
	public BtnBuyUpgrade _BtnUpgradeSingleShot;
	public BtnBuyUpgrade _BtnUpgradeDoubleShot;
	public BtnBuyUpgrade _BtnUpgradeMagnet;
	public BtnBuyUpgrade _BtnUpgradeMissile;
	public BtnBuyUpgrade _BtnUpgradeLaser;
	public BtnBuyUpgrade _BtnUpgradeEnergyShield;
	public BtnBuyUpgrade _BtnUpgradeMegaBomb;
	
	//UI Texts
	public TextMesh _TextPrice;
	public UpgradeStatesColor _PriceStatesColor;
	public Renderer _RendererPriceStar;
	public GameObject _TextUpradeMax;
	public TextMesh _TextCurrentStars;
	
	//Blink command
	public GameObject _BlinkBtnA;
	//Tutorial
	public DialogUpgradeShopConsoleTutorial _Tutorial;
	/// <summary>
	/// True while the hangar tutorial runs. It blocks ESC, lets the shield be bought whatever
	/// GetCanBuy says, and drives the A-button blink. The first shield or single-shot purchase
	/// clears it.
	/// </summary>
	private bool m_bTutorialEnabled = false;
	
	public override bool Visible
	{
		get
		{
			return base.Visible;
		}
		set
		{
			base.Visible = value;
			
			// Removing before adding keeps a single subscription even if Visible is set true
			// twice. EvFadeScreenEndHiding also removes itself, so it fires once per showing.
			if (value)
			{
				FadeScreen.EventEndHiding -= EvFadeScreenEndHiding;
				FadeScreen.EventEndHiding += EvFadeScreenEndHiding;
				
				Init();
			}
			
			// This is called for both true and false, but InitTutorial only acts when the dialog
			// becomes visible.
			InitTutorial(value);
		}
	}
	
	/// <summary>
	/// True if at least one item could be bought
	/// </summary>
	public bool IsNewItemAvailable
	{
		get
		{
			// && binds tighter than ||, so each line pairs one item's affordability with its
			// stored flag. A flag of 0 means InitCouldBuy found the item not buyable at the last
			// exit. For example, a shield that was unaffordable on leaving (flag 0) and is
			// affordable now gives true, while an item that was already affordable at exit (flag
			// 1) never counts.
			return
				_BtnUpgradeShield.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_Shield", 0) == 0 ||
				_BtnUpgradeSingleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_SShot", 0) == 0 ||
				_BtnUpgradeDoubleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_DShot", 0) == 0 ||
				_BtnUpgradeMissile.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_Missile", 0) == 0 ||
				_BtnUpgradeMagnet.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_Magnet", 0) == 0 ||
				_BtnUpgradeLaser.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_Laser", 0) == 0 ||
				_BtnUpgradeEnergyShield.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_EShield", 0) == 0 ||
				_BtnUpgradeMegaBomb.GetCanBuy(SaveGame.CurrentNumCollectedStars) && PlayerPrefsWrapper.GetInt("Upgrade_CB_MBomb", 0) == 0;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		// EvComponentSelected redraws the price readout whenever _ButtonsMover reports a new
		// selection.
		_ButtonsMover.EventComponentSelected += EvComponentSelected;
	}
	
	protected override void Start()
	{
		base.Start();
		// The mover gets the GUI camera before any button is added. The eight names added below
		// are the same names ButtonPressed switches on.
		_ButtonsMover.Init(GUICamera.singleton);
		_ButtonsMover.AddButton(GetDialogComponent("1_shield").transform);
		_ButtonsMover.AddButton(GetDialogComponent("2_single_shot").transform);
		_ButtonsMover.AddButton(GetDialogComponent("3_double_shot").transform);
		_ButtonsMover.AddButton(GetDialogComponent("4_magnet").transform);
		_ButtonsMover.AddButton(GetDialogComponent("5_missile").transform);
		_ButtonsMover.AddButton(GetDialogComponent("6_laser").transform);
		_ButtonsMover.AddButton(GetDialogComponent("7_energy_shield").transform);
		_ButtonsMover.AddButton(GetDialogComponent("8_mega_bomb").transform);

		SetGamePadSetFocus(_ButtonsMover);
		
		// Init runs before the first focus, so the buttons already hold their SaveGame levels when
		// the shield is focused.
		Init();
		
		_ButtonsMover.SetFoucus("1_shield");
		
		// This goes through the overridden setter, so there is no Init and no fade subscription,
		// and InitTutorial(false) returns without effect.
		Visible = false;
		
	}
	
	private void Init()
	{
		// Every button gets its SaveGame level, the shared cap GlobalGameData._MaxUpgradeVal and
		// the current star total. Refresh passes the same values to the buttons' Refresh instead
		// and also reapplies gamepad focus.
		_BtnUpgradeShield.Init(SaveGame.UpgradeLevelShield, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeSingleShot.Init(SaveGame.UpgradeLevelSingleShot, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeDoubleShot.Init(SaveGame.UpgradeLevelDoubleShot, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeMagnet.Init(SaveGame.UpgradeLevelMagnet, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeMissile.Init(SaveGame.UpgradeLevelMissile, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		
		_BtnUpgradeMegaBomb.Init(SaveGame.UpgradeLevelMegaBomb, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeEnergyShield.Init(SaveGame.UpgradeLevelEnergyShield, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeLaser.Init(SaveGame.UpgradeLevelLaser, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		
		_TextCurrentStars.text = SaveGame.CurrentNumCollectedStars.ToString();
		
	}
	
	private void InitTutorial(bool bVisible)
	{
		// The tutorial runs while the "TutHangar" pref is 1, which is also the default when it is
		// unset. The price readout is then forced into the can-equip colour for the shield before
		// anything is selected, and Btn_B stays hidden until the first shield or single-shot
		// purchase.
		if(PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1 && bVisible)
		{
			m_bTutorialEnabled = true;
			_TextPrice.gameObject.SetActive(true);
			_TextUpradeMax.SetActive(false);
			_TextPrice.color = _PriceStatesColor._ColorCanEquipSelected;
			_RendererPriceStar.material.SetColorKeepAlpha(_PriceStatesColor._ColorCanEquipSelected);
			// An affordable shield price is shown as is. Otherwise the readout shows the current
			// stars, and the shield button is refreshed with its own price in the position where
			// Init and Refresh pass the star total. For example, with price 50 and 30 stars the
			// readout says 30.
			if(_BtnUpgradeShield.GetUpgradePrice() <= SaveGame.CurrentNumCollectedStars)
			{
				_TextPrice.text = _BtnUpgradeShield.GetUpgradePrice().ToString();
			}
			else
			{
				_TextPrice.text = SaveGame.CurrentNumCollectedStars.ToString();
				_BtnUpgradeShield.Refresh(_BtnUpgradeShield.UpgradeLevel, _BtnUpgradeShield.MaxUpgradeLevel, _BtnUpgradeShield.GetUpgradePrice());
			}
			
			// Remove-then-add keeps one EvTutorialEndHiding subscription, because
			// EvComponentSelected calls InitTutorial again each time the shield is selected during
			// the tutorial.
			_Tutorial._FadeInOut._EvEndHiding -= EvTutorialEndHiding;
			_Tutorial._FadeInOut._EvEndHiding += EvTutorialEndHiding;
			
			//Btn_B ButtonRemote display off
			GetDialogComponent("Btn_B").Visible = false;
		}
	}
	
	private void Refresh()
	{
		_BtnUpgradeShield.Refresh(SaveGame.UpgradeLevelShield, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeSingleShot.Refresh(SaveGame.UpgradeLevelSingleShot, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeDoubleShot.Refresh(SaveGame.UpgradeLevelDoubleShot, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeMagnet.Refresh(SaveGame.UpgradeLevelMagnet, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeMissile.Refresh(SaveGame.UpgradeLevelMissile, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		
		_BtnUpgradeMegaBomb.Refresh(SaveGame.UpgradeLevelMegaBomb, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeEnergyShield.Refresh(SaveGame.UpgradeLevelEnergyShield, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		_BtnUpgradeLaser.Refresh(SaveGame.UpgradeLevelLaser, GlobalGameData.singleton._MaxUpgradeVal, SaveGame.CurrentNumCollectedStars);
		
		// Focus is reapplied after the buttons change state.
		SetGamePadSetFocus(_ButtonsMover);
		
		_TextCurrentStars.text = SaveGame.CurrentNumCollectedStars.ToString();
	}
	
	protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera )
	{
		print("Button Pressed -> " + coDialogComponent.name);
		// Names that are not listed fall through with no action, so each case must match the
		// GameObject names registered in Start.
		switch (coDialogComponent.name)
		{
			case "1_shield":
				EvBtnUpgradeShieldPressed();
				break;
			case "2_single_shot":
				EvBtnUpgradeSingleShotPressed();
				break;
			case "3_double_shot":
				EvBtnUpgradeDoubleShotPressed();
				break;
			case "4_magnet":
				EvBtnUpgradeMagnetPressed();
				break;				
			case "5_missile":
				EvBtnUpgradeMissilePressed();
				break;				
			case "6_laser":
				EvBtnUpgradeLaserPressed();
				break;
			case "7_energy_shield":
				EvBtnUpgradeEnergyShieldPressed();
				break;
			case "8_mega_bomb":
				EvBtnUpgradeMegaBombPressed();
				break;
		}
	}
	
	/// <summary>
	/// Allows gamepad button to perform screen functions
	/// </summary>
	/// <param name='eButton'>
	/// E button.
	/// </param>
	/// <param name='nGamePadId'>
	/// N game pad identifier.
	/// </param>
	public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		
		// While the tutorial overlay is up, A dismisses it and re-enables _ButtonsMover, which
		// EvFadeScreenEndHiding disabled. The base handler is skipped, so the press does not also
		// act on the focused button. The mover is re-enabled even when Hide returns early because
		// the tutorial's A button has not appeared yet.
		if(eButton == GamePad.EGamePadButton.ButtonA)
		{
			if(_Tutorial.Visible)
			{
				_Tutorial.Hide();
				_ButtonsMover.Enabled = true;
			}
			else
			{
				base.EvGamePadButtonPressed(eButton, nGamePadId);
			}
		}
		else
		{
			base.EvGamePadButtonPressed(eButton, nGamePadId);
		}
	}
	
	protected void EvTutorialEndHiding()
	{
		// This runs when the tutorial overlay finishes fading out and starts the A prompt
		// blinking.
		_BlinkBtnA.SetActive(true);
	}
	
	protected void EvBtnUpgradeShieldPressed()
	{
		// During the tutorial the shield purchase goes ahead whatever GetCanBuy returns, so the
		// price can exceed the stars held. The clamp below then floors the total at 0: a price of
		// 50 with 30 stars leaves 0, not -20.
		if(_BtnUpgradeShield.GetCanBuy(SaveGame.CurrentNumCollectedStars) || m_bTutorialEnabled)
		{
			if(m_bTutorialEnabled)
			{
				m_bTutorialEnabled = false;
				_BlinkBtnA.SetActive(false);
				
				//Btn_B ButtonRemote display on
				GetDialogComponent("Btn_B").Visible = true;
			}
			// Stars are spent and the level is raised before EvBoughtUpgrade and Refresh, which
			// read the new values. EvComponentSelected then redraws the price for the button's new
			// state.
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeShield.GetUpgradePrice();
			if(SaveGame.CurrentNumCollectedStars < 0)
			{
				SaveGame.CurrentNumCollectedStars = 0;
			}
			++SaveGame.UpgradeLevelShield;
			_BtnUpgradeShield.EvBoughtUpgrade(SaveGame.UpgradeLevelShield);
			Refresh();
			EvComponentSelected(_BtnUpgradeShield.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeSingleShotPressed()
	{
		// Unlike the shield, this purchase needs GetCanBuy even during the tutorial, but a
		// purchase here also ends the tutorial.
		if(_BtnUpgradeSingleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			if(m_bTutorialEnabled)
			{
				m_bTutorialEnabled = false;
				_BlinkBtnA.SetActive(false);
				
				//Btn_B ButtonRemote display on
				GetDialogComponent("Btn_B").Visible = true;
			}
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeSingleShot.GetUpgradePrice();
			++SaveGame.UpgradeLevelSingleShot;
			_BtnUpgradeSingleShot.EvBoughtUpgrade(SaveGame.UpgradeLevelSingleShot);
			Refresh();
			EvComponentSelected(_BtnUpgradeSingleShot.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeDoubleShotPressed()
	{
		// This follows the same sequence as the shield purchase, without tutorial handling or the
		// zero clamp; magnet and missile below follow it too.
		if(_BtnUpgradeDoubleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeDoubleShot.GetUpgradePrice();
			++SaveGame.UpgradeLevelDoubleShot;
			_BtnUpgradeDoubleShot.EvBoughtUpgrade(SaveGame.UpgradeLevelDoubleShot);
			Refresh();
			EvComponentSelected(_BtnUpgradeDoubleShot.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeMagnetPressed()
	{
		if(_BtnUpgradeMagnet.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeMagnet.GetUpgradePrice();
			++SaveGame.UpgradeLevelMagnet;
			_BtnUpgradeMagnet.EvBoughtUpgrade(SaveGame.UpgradeLevelMagnet);
			Refresh();
			EvComponentSelected(_BtnUpgradeMagnet.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeMissilePressed()
	{
		if(_BtnUpgradeMissile.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeMissile.GetUpgradePrice();
			++SaveGame.UpgradeLevelMissile;
			_BtnUpgradeMissile.EvBoughtUpgrade(SaveGame.UpgradeLevelMissile);
			Refresh();
			EvComponentSelected(_BtnUpgradeMissile.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeLaserPressed()
	{
		if(_BtnUpgradeLaser.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeLaser.GetUpgradePrice();
			++SaveGame.UpgradeLevelLaser;
			// This block runs only when the level was -1 before the increment, which is the
			// unlocking purchase. It fills the laser count to _MaxNumCollectedLaser, sets the
			// secure "DontResetEquipLaser" flag and turns on the remote-icon hints.
			if(SaveGame.UpgradeLevelLaser == 0)
			{
				SaveGame.CollectedNumLaser = GlobalGameData.singleton._MaxNumCollectedLaser;
				PlayerPrefsWrapper.SetIntSecure("DontResetEquipLaser", 1);
				ShowRemoteIcons("ShowHint_Laser");
			}
			_BtnUpgradeLaser.EvBoughtUpgrade(SaveGame.UpgradeLevelLaser);
			Refresh();
			EvComponentSelected(_BtnUpgradeLaser.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeEnergyShieldPressed()
	{
		if(_BtnUpgradeEnergyShield.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeEnergyShield.GetUpgradePrice();
			++SaveGame.UpgradeLevelEnergyShield;
			// This is the same unlock step as for the laser, applied to the energy shield's count,
			// flag and hint.
			if(SaveGame.UpgradeLevelEnergyShield == 0)
			{
				SaveGame.CollectedNumEnergyShield = GlobalGameData.singleton._MaxNumCollectedEnergyShield;
				PlayerPrefsWrapper.SetIntSecure("DontResetEquipShield", 1);
				ShowRemoteIcons("ShowHint_EShield");
			}
			_BtnUpgradeEnergyShield.EvBoughtUpgrade(SaveGame.UpgradeLevelEnergyShield);
			Refresh();
			EvComponentSelected(_BtnUpgradeEnergyShield.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvBtnUpgradeMegaBombPressed()
	{
		if(_BtnUpgradeMegaBomb.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			SaveGame.CurrentNumCollectedStars -= _BtnUpgradeMegaBomb.GetUpgradePrice();
			++SaveGame.UpgradeLevelMegaBomb;
			// This is the same unlock step as for the laser, applied to the mega bomb's count,
			// flag and hint.
			if(SaveGame.UpgradeLevelMegaBomb == 0)
			{
				SaveGame.CollectedNumMegaBomb = GlobalGameData.singleton._MaxNumCollectedMegaBomb;
				PlayerPrefsWrapper.SetIntSecure("DontResetEquipBomb", 1);
				ShowRemoteIcons("ShowHint_MBomb");
			}
			_BtnUpgradeMegaBomb.EvBoughtUpgrade(SaveGame.UpgradeLevelMegaBomb);
			Refresh();
			EvComponentSelected(_BtnUpgradeMegaBomb.transform);
		}
		else
		{
			PlaySfxCantBuyUpgrade();
		}
	}
	
	protected void EvComponentSelected(Transform coComponent)
	{
		if(coComponent != null)
		{
			// The button is looked up by the transform's name among the dialog components.
			BtnBuyUpgrade coBtnUpgrade = GetDialogComponent(coComponent.name) as BtnBuyUpgrade;
			// Each buying state sets the price text and the star icon to the matching
			// _PriceStatesColor entry. MAX hides the price and shows the max label instead.
			switch (coBtnUpgrade.State)
			{
				case BtnBuyUpgrade.EState.EQUIP_CANT:
					_TextPrice.gameObject.SetActive(true);
					_TextUpradeMax.SetActive(false);
					_TextPrice.color = _PriceStatesColor._ColorCantEquipSelected;
					_TextPrice.text = coBtnUpgrade.GetUpgradePrice().ToString();
					_RendererPriceStar.material.SetColorKeepAlpha(_PriceStatesColor._ColorCantEquipSelected);
					break;
				case BtnBuyUpgrade.EState.EQUIP_CAN:
					_TextPrice.gameObject.SetActive(true);
					_TextUpradeMax.SetActive(false);
					_TextPrice.color = _PriceStatesColor._ColorCanEquipSelected;
					_TextPrice.text = coBtnUpgrade.GetUpgradePrice().ToString();
					_RendererPriceStar.material.SetColorKeepAlpha(_PriceStatesColor._ColorCanEquipSelected);
					break;
				case BtnBuyUpgrade.EState.ACTIVE_CAN:
					_TextPrice.gameObject.SetActive(true);
					_TextUpradeMax.SetActive(false);
					_TextPrice.color = _PriceStatesColor._ColorAvailableSelected;
					_TextPrice.text = coBtnUpgrade.GetUpgradePrice().ToString();
					_RendererPriceStar.material.SetColorKeepAlpha(_PriceStatesColor._ColorAvailableSelected);
					break;
				case BtnBuyUpgrade.EState.ACTIVE_CANT:
					_TextPrice.gameObject.SetActive(true);
					_TextUpradeMax.SetActive(false);
					_TextPrice.color = _PriceStatesColor._ColorUnavailableSelected;
					_TextPrice.text = coBtnUpgrade.GetUpgradePrice().ToString();
					_RendererPriceStar.material.SetColorKeepAlpha(_PriceStatesColor._ColorUnavailableSelected);
					break;
				case BtnBuyUpgrade.EState.MAX:
					_TextPrice.gameObject.SetActive(false);
					_TextUpradeMax.SetActive(true);
					break;
				default:
					break;
			}
			
			//Tutorial - blink UI spark at bottom if upgrade shield has been selected else if single shot buyable
			if(m_bTutorialEnabled)
			{
				// When the shield is selected, InitTutorial(true) re-forces the tutorial price
				// display and overrides the colour chosen above. Single shot blinks only if it is
				// affordable, and any other selection stops the blink.
				if(_BtnUpgradeShield.IsSelected)
				{
					InitTutorial(true);
					_BlinkBtnA.SetActive(true);
				}	
				else if(_BtnUpgradeSingleShot.IsSelected && _BtnUpgradeSingleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars))
				{
					_BlinkBtnA.SetActive(true);
				}
				else
				{
					_BlinkBtnA.SetActive(false);
				}
			}
		}
	}
	
	public override void EvKeyESCPressed()
	{
		// ESC does nothing while the tutorial runs.
		if(!m_bTutorialEnabled)
		{
			base.EvKeyESCPressed();
			// The dialog may only be hidden once the fade-in finishes, so navigation continues in
			// EvFadeScreenEndShowing. InitCouldBuy records the flags now, using the final star
			// total.
			FadeScreen.EventEndShowing -= EvFadeScreenEndShowing;
			FadeScreen.EventEndShowing += EvFadeScreenEndShowing;
			FadeScreen.singleton.Visible = true;
			InitCouldBuy();
			if(PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1)
			{
				_BlinkBtnA.SetActive(false);
				SaveGame.ShowTutorial = 0;
			}
		}
	}
	
	protected void EvFadeScreenEndHiding()
	{
		// The handler is one-shot: it unsubscribes itself so that only the showing which
		// subscribed reacts. With the tutorial active, it shows the overlay and freezes button
		// navigation until A dismisses it.
		FadeScreen.EventEndHiding -= EvFadeScreenEndHiding;
		
		if(m_bTutorialEnabled)
		{
			_Tutorial.Show();
			_ButtonsMover.Enabled = false;
		}
		
		if(EventEndShowing != null)
		{
			EventEndShowing();
		}
	}
	
	protected void EvFadeScreenEndShowing()
	{
		FadeScreen.EventEndShowing -= EvFadeScreenEndShowing;
		// The dialog is hidden while the screen is covered. The main menu dialog opens when the
		// loaded scene is "MainMenu", and stage selection opens otherwise. EventEndHidingToStage
		// is raised before the fade screen is switched off.
		Visible = false;
		if(Application.loadedLevelName == "MainMenu")
		{
			DialogManager.singleton.ShowDialog("DialogMainMenu");
		}
		else
		{
			DialogManager.singleton.ShowDialog("DialogSelectStageConsole");
		}
		
		if(EventEndHidingToStage != null)
		{
			EventEndHidingToStage();
		}
		FadeScreen.singleton.Visible = false;
	}
	
	protected void PlaySfxCantBuyUpgrade()
	{
		// This plays the AudioSource on this GameObject through Unity's legacy audio property.
		audio.Play();
	}
	
	protected void InitCouldBuy()
	{
		// Each flag is 1 only when the item is under its UpgradeManager cap and affordable at
		// exit. These per-type caps are separate from GlobalGameData._MaxUpgradeVal, which the
		// buttons receive.
		if(SaveGame.UpgradeLevelShield < UpgradeManager._MaxUpgradeShieldLvl &&  _BtnUpgradeShield.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Shield", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Shield", 0);
		}
		
		if(SaveGame.UpgradeLevelSingleShot < UpgradeManager._MaxUpgradeSingleShotLvl && _BtnUpgradeSingleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_SShot", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_SShot", 0);
		}
		
		if(SaveGame.UpgradeLevelDoubleShot < UpgradeManager._MaxUpgradeDoubleShotLvl && _BtnUpgradeDoubleShot.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_DShot", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_DShot", 0);
		}
		
		if(SaveGame.UpgradeLevelMissile < UpgradeManager._MaxUpgradeMissileLvl && _BtnUpgradeMissile.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Missile", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Missile", 0);
		}
		
		if(SaveGame.UpgradeLevelMagnet < UpgradeManager._MaxUpgradeMagnetLvl && _BtnUpgradeMagnet.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Magnet", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Magnet", 0);
		}
		
		if(SaveGame.UpgradeLevelLaser < UpgradeManager._MaxUpgradeLaserLvl && _BtnUpgradeLaser.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Laser", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_Laser", 0);
		}
		
		if(SaveGame.UpgradeLevelEnergyShield < UpgradeManager._MaxUpgradeEnergyShieldLvl && _BtnUpgradeEnergyShield.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_EShield", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_EShield", 0);
		}
		
		if(SaveGame.UpgradeLevelMegaBomb < UpgradeManager._MaxUpgradeMegaBombLvl && _BtnUpgradeMegaBomb.GetCanBuy(SaveGame.CurrentNumCollectedStars))
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_MBomb", 1);
		}
		else
		{
			PlayerPrefsWrapper.SetInt("Upgrade_CB_MBomb", 0);
		}
	}
	
	private void ShowRemoteIcons(string strHindID)
	{
		// Both remote-icon flags are set, plus the hint key passed in, such as "ShowHint_Laser".
		// This uses plain SetInt, unlike the equip flags written with SetIntSecure.
		PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Pad", 1);
		PlayerPrefsWrapper.SetInt("ShowRemoteIcons_Remote", 1);
		PlayerPrefsWrapper.SetInt(strHindID, 1);
	}
}
