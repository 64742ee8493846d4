/*
 * Drives one upgrade entry in a shop menu. From the current upgrade level, the maximum level and
 * the player's star count, it picks one of five button states. It then colours the name text, the
 * background and a row of level slots to match. Init and Refresh both classify the entry: Init
 * also stops every slot's purchase effect, while Refresh also updates the confirm label. Selecting
 * or deselecting through IsSelected re-runs the colour setup for the stored state, and each change
 * is passed on to the ship equipment view.
 */
using UnityEngine;

public class BtnBuyUpgrade : MovingMenuButton
{
	[System.Serializable]
	public class UpgradeSlot
	{
		public enum EState
		{
			HIDE = 0,
			OFF = 1,
			ON = 2,
			MAX = 3,
			JUST_BOUGHT = 4,
		}

		public Renderer		_Renderer;
		public DialogInOut	_InOut;
		public GameObject	_Root;
		public GameObject	_PrFxUpgradeBought;

		/// <summary>
		/// Last state given to SetState; SetVisible reads it so slots in HIDE stay hidden.
		/// </summary>
		private EState			m_eCurrentState;
		/// <summary>
		/// Particle system found inside the effect instance spawned under _Root; it is created on
		/// the first enable and reused afterwards.
		/// </summary>
		private ParticleSystem	m_COFxUpgradeBought;

		public bool EnableFxBought
		{
			set
			{
				if (value)
				{
					// Instantiates the prefab at most once while a particle system is cached,
					// parented under _Root with worldPositionStays false so it takes the slot's
					// local placement.
					if (m_COFxUpgradeBought == null && _PrFxUpgradeBought != null)
					{
						GameObject goFx = Object.Instantiate(_PrFxUpgradeBought) as GameObject;
						goFx.transform.SetParent(_Root.transform, false);
						m_COFxUpgradeBought = goFx.GetComponentInChildren<ParticleSystem>();
					}
					if (m_COFxUpgradeBought != null)
					{
						// Play(true) and Stop(true) also act on child particle systems.
						m_COFxUpgradeBought.Play(true);
					}
				}
				else if (m_COFxUpgradeBought != null)
				{
					m_COFxUpgradeBought.Stop(true);
				}
			}
		}

		/// <summary>
		/// Records the state before applying it. HIDE hides the slot and the other four states show
		/// it; all five apply the passed colour to the renderer material, so OFF, ON, MAX and
		/// JUST_BOUGHT differ only by the colour the caller passes.
		/// </summary>
		public void SetState(EState eState, Color vColor)
		{
			m_eCurrentState = eState;
			switch (eState)
			{
			case EState.HIDE:
				SetStateHide(vColor);
				break;
			case EState.OFF:
				SetStateOff(vColor);
				break;
			case EState.ON:
				SetStateOn(vColor);
				break;
			case EState.JUST_BOUGHT:
				SetStateJustBought(vColor);
				break;
			case EState.MAX:
				SetStateMax(vColor);
				break;
			}
		}

		/// <summary>
		/// Unlike the Visible setter, this skips slots in HIDE, so showing the row does not reveal
		/// slots that the current state hides.
		/// </summary>
		public void SetVisible(bool bVisible)
		{
			if (m_eCurrentState != EState.HIDE)
			{
				if (_InOut != null)
				{
					_InOut.SetVisible(bVisible);
				}
				else
				{
					_Root.SetActive(bVisible);
				}
			}
		}

		/// <summary>
		/// Uses the same _InOut-or-_Root choice as the state methods, but ignores the stored state.
		/// </summary>
		public bool Visible
		{
			get
			{
				if (_InOut != null)
				{
					return _InOut.Visible;
				}
				return _Root.activeSelf;
			}
			set
			{
				if (_InOut != null)
				{
					_InOut.Visible = value;
				}
				else
				{
					_Root.SetActive(value);
				}
			}
		}

		private void SetStateHide(Color vColor)
		{
			_Renderer.material.SetColorKeepAlpha(vColor);
			if (_InOut != null)
			{
				_InOut.Visible = false;
			}
			else
			{
				_Root.SetActive(false);
			}
		}

		private void SetStateOff(Color vColor)
		{
			_Renderer.material.SetColorKeepAlpha(vColor);
			if (_InOut != null)
			{
				_InOut.Visible = true;
			}
			else
			{
				_Root.SetActive(true);
			}
		}

		private void SetStateOn(Color vColor)
		{
			_Renderer.material.SetColorKeepAlpha(vColor);
			if (_InOut != null)
			{
				_InOut.Visible = true;
			}
			else
			{
				_Root.SetActive(true);
			}
		}

		private void SetStateMax(Color vColor)
		{
			_Renderer.material.SetColorKeepAlpha(vColor);
			if (_InOut != null)
			{
				_InOut.Visible = true;
			}
			else
			{
				_Root.SetActive(true);
			}
		}

		private void SetStateJustBought(Color vColor)
		{
			_Renderer.material.SetColorKeepAlpha(vColor);
			if (_InOut != null)
			{
				_InOut.Visible = true;
			}
			else
			{
				_Root.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Chosen by the classification in Init and Refresh: EQUIP_* when the level is -1, ACTIVE_*
	/// while the level is below the max, and MAX otherwise. The CAN or CANT suffix depends on
	/// whether the price is at most the star count.
	/// </summary>
	public enum EState
	{
		EQUIP_CANT = 0,
		EQUIP_CAN = 1,
		ACTIVE_CAN = 2,
		ACTIVE_CANT = 3,
		MAX = 4,
	}

	public Color	_ColorUpgradeSlotOn;
	public Color	_ColorUpgradeSlotOff;
	public Color	_ColorUpgradeSlotSelectedOn;
	public Color	_ColorUpgradeSlotJustBought;
	public Color	_ColorUpgradeSlotMax;
	public Color	_ColorUpgradeSlotSelectedMax;
	public UpgradeData	_UpgradeData;
	public TextMesh	_Name;
	public UpgradeStatesColor	_NameStatesColor;
	public Renderer	_Bgr;
	public UpgradeStatesColor	_BgrStatesColor;
	public GEShipEquipment	_ShipEquipment;
	public UpgradeShopDetails	_UpgradeDetails;
	public AudioSource	_SfxEquip;
	public AudioSource	_SfxBuy;
	public DialogMoveFromTo	_BarSelectMover;
	public TextMesh	_BtnConfirm;
	public GameObject	_BtnConfirmRoot;
	public AlignConsoleButtons	_AlignButtons;
	public UpgradeSlot[]	_UpgradeSlots;

	private bool	m_bIsSelected;
	/// <summary>
	/// Clamped to the range -1 through the slot count; -1 selects the EQUIP states.
	/// </summary>
	private int		m_nUpgradeLevel;
	/// <summary>
	/// Clamped to the range 1 through the slot count.
	/// </summary>
	private int		m_nMaxUpgradeLevel;
	private EState	m_eState;

	public override bool IsSelected
	{
		get { return (m_bIsSelected); }
		set { SetSelected(value); }
	}

	public int UpgradeLevel
	{
		get { return (m_nUpgradeLevel); }
	}

	public int MaxUpgradeLevel
	{
		get { return (m_nMaxUpgradeLevel); }
	}

	public EState State
	{
		get { return (m_eState); }
		private set { m_eState = value; }
	}

	/// <summary>
	/// Clamps both levels to the slot array, stops all purchase effects, then classifies. Example
	/// with 5 slots and 40 stars: level 2, max 5 and a price of 30 gives ACTIVE_CAN, while a price
	/// of 50 gives ACTIVE_CANT. Level 5 gives MAX without consulting the price, and a requested
	/// level of 9 clamps to 5.
	/// </summary>
	public void Init(int nUpgradeLevel, int nMaxUpgradeLevel, int nCurrentNumStars)
	{
		m_nMaxUpgradeLevel = Mathf.Clamp(nMaxUpgradeLevel, 1, _UpgradeSlots.Length);
		m_nUpgradeLevel = Mathf.Clamp(nUpgradeLevel, -1, _UpgradeSlots.Length);
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			_UpgradeSlots[i].EnableFxBought = false;
		}
		if (m_nUpgradeLevel == -1)
		{
			// The price is queried with level -1 to choose between the two EQUIP states.
			if (_UpgradeData.GetUpgradePrice(m_nUpgradeLevel) <= nCurrentNumStars)
			{
				InitEquipCanBuy();
			}
			else
			{
				InitEquipCantBuy();
			}
		}
		else if (m_nUpgradeLevel < m_nMaxUpgradeLevel)
		{
			if (_UpgradeData.GetUpgradePrice(m_nUpgradeLevel) <= nCurrentNumStars)
			{
				InitActiveCanBuy();
			}
			else
			{
				InitActiveCantBuy();
			}
		}
		else
		{
			InitMaxNumUpgrades();
		}
		_ShipEquipment.SetSelected(m_bIsSelected, State);
	}

	/// <summary>
	/// Uses the same clamping and classification as Init, but leaves running purchase effects
	/// alone, so a slot effect started by EvBoughtUpgrade is not stopped by a refresh.
	/// </summary>
	public void Refresh(int nUpgradeLevel, int nMaxUpgradeLevel, int nCurrentNumStars)
	{
		m_nMaxUpgradeLevel = Mathf.Clamp(nMaxUpgradeLevel, 1, _UpgradeSlots.Length);
		m_nUpgradeLevel = Mathf.Clamp(nUpgradeLevel, -1, _UpgradeSlots.Length);
		if (m_nUpgradeLevel == -1)
		{
			if (_UpgradeData.GetUpgradePrice(m_nUpgradeLevel) <= nCurrentNumStars)
			{
				InitEquipCanBuy();
			}
			else
			{
				InitEquipCantBuy();
			}
		}
		else if (m_nUpgradeLevel < m_nMaxUpgradeLevel)
		{
			if (_UpgradeData.GetUpgradePrice(m_nUpgradeLevel) <= nCurrentNumStars)
			{
				InitActiveCanBuy();
			}
			else
			{
				InitActiveCantBuy();
			}
		}
		else
		{
			InitMaxNumUpgrades();
		}
		if (m_bIsSelected)
		{
			// The label picks one of two localization keys by whether the level is at least 0; the
			// confirm button appears only in the two CAN states.
			_BtnConfirm.text = m_nUpgradeLevel >= 0 ? TSingleton<LocalizationManager>.singleton.GetText("ID_M_058") : TSingleton<LocalizationManager>.singleton.GetText("ID_M_059");
			BtnConfirmVisible = State == EState.ACTIVE_CAN || State == EState.EQUIP_CAN;
		}
		if (_ShipEquipment != null)
		{
			_ShipEquipment.SetSelected(m_bIsSelected, State);
		}
	}

	/// <summary>
	/// Both EQUIP states hide every slot, and they differ from each other only in the name and
	/// background colours.
	/// </summary>
	private void InitEquipCanBuy()
	{
		State = EState.EQUIP_CAN;
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			_UpgradeSlots[i].SetState(UpgradeSlot.EState.HIDE, _ColorUpgradeSlotOff);
		}
		InitColorForEquipCanBuy();
	}

	private void InitColorForEquipCanBuy()
	{
		_Name.color = m_bIsSelected ? _NameStatesColor._ColorCanEquipSelected : _NameStatesColor._ColorCanEquipNotSelected;
		_Bgr.material.SetColorKeepAlpha(m_bIsSelected ? _BgrStatesColor._ColorCanEquipSelected : _BgrStatesColor._ColorCanEquipNotSelected);
	}

	private void InitEquipCantBuy()
	{
		State = EState.EQUIP_CANT;
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			_UpgradeSlots[i].SetState(UpgradeSlot.EState.HIDE, _ColorUpgradeSlotOff);
		}
		InitColorForEquipCantBuy();
	}

	private void InitColorForEquipCantBuy()
	{
		_Name.color = m_bIsSelected ? _NameStatesColor._ColorCantEquipSelected : _NameStatesColor._ColorCantEquipNotSelected;
		_Bgr.material.SetColorKeepAlpha(m_bIsSelected ? _BgrStatesColor._ColorCantEquipSelected : _BgrStatesColor._ColorCantEquipNotSelected);
	}

	private void InitActiveCanBuy()
	{
		State = EState.ACTIVE_CAN;
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			// Slots below the level count as bought. With level 2 and 5 slots, indices 0 and 1 get
			// state OFF with the on colour (its selected variant when selected), and indices 2 to
			// 4 get state ON with the off colour.
			bool bBought = i < m_nUpgradeLevel;
			Color vSlotColor = bBought ? (m_bIsSelected ? _ColorUpgradeSlotSelectedOn : _ColorUpgradeSlotOn) : _ColorUpgradeSlotOff;
			_UpgradeSlots[i].SetState(bBought ? UpgradeSlot.EState.OFF : UpgradeSlot.EState.ON, vSlotColor);
		}
		InitColorForActiveCanBuy();
	}

	private void InitColorForActiveCanBuy()
	{
		_Name.color = m_bIsSelected ? _NameStatesColor._ColorAvailableSelected : _NameStatesColor._ColorAvailableNotSelected;
		_Bgr.material.SetColorKeepAlpha(m_bIsSelected ? _BgrStatesColor._ColorAvailableSelected : _BgrStatesColor._ColorAvailableNotSelected);
	}

	private void InitActiveCantBuy()
	{
		State = EState.ACTIVE_CANT;
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			bool bBought = i < m_nUpgradeLevel;
			// Bought slots here take their colour from the unavailable pair in _BgrStatesColor
			// rather than from the slot colour fields.
			Color vSlotColor = bBought ? (m_bIsSelected ? _BgrStatesColor._ColorUnavailableSelected : _BgrStatesColor._ColorUnavailableNotSelected) : _ColorUpgradeSlotOff;
			_UpgradeSlots[i].SetState(bBought ? UpgradeSlot.EState.OFF : UpgradeSlot.EState.ON, vSlotColor);
		}
		InitColorForActiveCantBuy();
	}

	private void InitColorForActiveCantBuy()
	{
		_Name.color = m_bIsSelected ? _NameStatesColor._ColorUnavailableSelected : _NameStatesColor._ColorUnavailableNotSelected;
		_Bgr.material.SetColorKeepAlpha(m_bIsSelected ? _BgrStatesColor._ColorUnavailableSelected : _BgrStatesColor._ColorUnavailableNotSelected);
	}

	private void InitMaxNumUpgrades()
	{
		State = EState.MAX;
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			// At MAX every slot is shown in the max colour, whatever the level.
			_UpgradeSlots[i].SetState(UpgradeSlot.EState.ON, m_bIsSelected ? _ColorUpgradeSlotSelectedMax : _ColorUpgradeSlotMax);
		}
		InitColorForMaxNumUpgrades();
	}

	private void InitColorForMaxNumUpgrades()
	{
		_Name.color = m_bIsSelected ? _NameStatesColor._ColorMaxSelected : _NameStatesColor._ColorMaxNotSelected;
		_Bgr.material.SetColorKeepAlpha(m_bIsSelected ? _BgrStatesColor._ColorMaxSelected : _BgrStatesColor._ColorMaxNotSelected);
	}

	/// <summary>
	/// Public show or hide that skips slots in HIDE; ShowUpgradeSlots below sets all slots
	/// regardless.
	/// </summary>
	public void SetUpgradeSlotsVisible(bool bVisible)
	{
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			_UpgradeSlots[i].SetVisible(bVisible);
		}
	}

	private void ShowUpgradeSlots(bool bVisible)
	{
		for (int i = 0; i < _UpgradeSlots.Length; ++i)
		{
			_UpgradeSlots[i].Visible = bVisible;
		}
	}

	/// <summary>
	/// Stores the flag first because every colour helper reads it. EQUIP states only recolour the
	/// name and background and force the slots off. The other states rebuild the slots as well,
	/// because slot colours also depend on selection. When selected, the details panel opens at the
	/// current level and the confirm label and visibility are set as in Refresh.
	/// </summary>
	private void SetSelected(bool bSelected)
	{
		m_bIsSelected = bSelected;
		switch (State)
		{
		case EState.EQUIP_CANT:
			ShowUpgradeSlots(false);
			InitColorForEquipCantBuy();
			break;
		case EState.EQUIP_CAN:
			ShowUpgradeSlots(false);
			InitColorForEquipCanBuy();
			break;
		case EState.ACTIVE_CAN:
			ShowUpgradeSlots(true);
			InitActiveCanBuy();
			break;
		case EState.ACTIVE_CANT:
			ShowUpgradeSlots(true);
			InitActiveCantBuy();
			break;
		case EState.MAX:
			ShowUpgradeSlots(true);
			InitMaxNumUpgrades();
			break;
		}
		if (_ShipEquipment != null)
		{
			_ShipEquipment.SetSelected(m_bIsSelected, State);
		}
		if (_UpgradeDetails != null)
		{
			if (m_bIsSelected)
			{
				_UpgradeDetails.Show(m_nUpgradeLevel);
			}
			else
			{
				_UpgradeDetails.Hide();
			}
		}
		if (m_bIsSelected)
		{
			_BtnConfirm.text = m_nUpgradeLevel >= 0 ? TSingleton<LocalizationManager>.singleton.GetText("ID_M_058") : TSingleton<LocalizationManager>.singleton.GetText("ID_M_059");
			BtnConfirmVisible = State == EState.ACTIVE_CAN || State == EState.EQUIP_CAN;
		}
	}

	/// <summary>
	/// Moves the selection bar instantly to the same width fraction as the button.
	/// </summary>
	public override void SetWidth(float fPercent)
	{
		base.SetWidth(fPercent);
		_BarSelectMover.SetPosNow(fPercent);
	}

	/// <summary>
	/// Realigns the console buttons each time the confirm root is shown.
	/// </summary>
	public bool BtnConfirmVisible
	{
		set
		{
			_BtnConfirmRoot.SetActive(value);
			if (value)
			{
				_AlignButtons.Align();
			}
		}
	}

	public bool IsMaxUpgrade
	{
		// True only when the level exactly equals the clamped max.
		get { return (m_nUpgradeLevel == m_nMaxUpgradeLevel); }
	}

	/// <summary>
	/// At max, GetUpgradePrice returns int.MaxValue; the explicit IsMaxUpgrade check rules out
	/// buying at max regardless of the star count.
	/// </summary>
	public bool GetCanBuy(int nCurrentNumStars)
	{
		return !IsMaxUpgrade && GetUpgradePrice() <= nCurrentNumStars;
	}

	public int GetUpgradePrice()
	{
		if (!IsMaxUpgrade)
		{
			return _UpgradeData.GetUpgradePrice(m_nUpgradeLevel);
		}
		return int.MaxValue;
	}

	/// <summary>
	/// Plays the feedback for the level just reached: the details at that level, this object's own
	/// audio if any, then the equip sound at level 0 or the buy sound above it. For level 3, slot
	/// index 2 starts its effect and index 1 stops, so only the newest slot keeps playing. At level
	/// 1 there is no earlier slot to stop.
	/// </summary>
	public void EvBoughtUpgrade(int nUpgradeLvl)
	{
		_UpgradeDetails.Show(nUpgradeLvl);
		if (audio != null)
		{
			audio.Play();
		}
		if (nUpgradeLvl == 0 && _SfxEquip != null)
		{
			_SfxEquip.Play();
		}
		if (nUpgradeLvl > 0 && _SfxBuy != null)
		{
			_SfxBuy.Play();
		}
		if (nUpgradeLvl > 0)
		{
			_UpgradeSlots[nUpgradeLvl - 1].EnableFxBought = true;
			if (nUpgradeLvl > 1)
			{
				_UpgradeSlots[nUpgradeLvl - 2].EnableFxBought = false;
			}
		}
		_ShipEquipment.PlayFXBought();
	}
}
