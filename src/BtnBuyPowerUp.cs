using System;
using UnityEngine;

/// <summary>
/// Equip-screen button that buys one more laser, energy shield or mega bomb for the next stage with
/// stars. _Prices holds the price of the first, second ... unit, so its length is the most one stage
/// can carry. Not available means the hangar upgrade is not owned. Shows the count carried, the
/// price of the next unit, and colours the name by state; DialogEquipShip does the buying.
/// </summary>
public class BtnBuyPowerUp : MovingMenuButton
{
	public TextMesh				_Name;
	public TextMesh				_TextCount;
	public TextMesh				_TextPrice;
	public GameObject			_BtnConfirm;
	public UpgradeStatesColor	_NameStatesColor;
	public int[]				_Prices = new int[0];

	private bool	m_bIsSelected = false;
	private bool	m_bIsAvailable = false;
	private int		m_nNumCollected = 0;
	private int		m_nNumStars = 0;

	/// <summary>
	/// Raised with the new selection state each time it is set.
	/// </summary>
	public event Action<bool> EventSelected;

	public bool IsAvailable
	{
		get { return m_bIsAvailable; }
	}

	public bool IsMaxUpgrade
	{
		get { return m_nNumCollected >= _Prices.Length; }
	}

	public override bool IsSelected
	{
		get { return m_bIsSelected; }
		set { SetSelected(value); }
	}

	/// <summary>
	/// Price of the next unit; int.MaxValue once the most are carried, so no star count affords it.
	/// </summary>
	public int GetBuyPrice()
	{
		return IsMaxUpgrade ? int.MaxValue : _Prices[Mathf.Max(0, m_nNumCollected)];
	}

	public void Init(bool bAvailable, int nNumCollected, int nNumStars)
	{
		Refresh(bAvailable, nNumCollected, nNumStars);
		SetSelected(false);
	}

	public void Refresh(bool bAvailable, int nNumCollected, int nNumStars)
	{
		m_bIsAvailable = bAvailable;
		m_nNumCollected = nNumCollected;
		m_nNumStars = nNumStars;
		Show();
	}

	/// <summary>
	/// Called with the new count after a unit is bought; plays this button's sound.
	/// </summary>
	public void EvBoughtUpgrade(int nNumCollected)
	{
		m_nNumCollected = nNumCollected;
		Show();

		if (audio != null)
			audio.Play();
	}

	private void SetSelected(bool bSelected)
	{
		m_bIsSelected = bSelected;
		Show();

		if (EventSelected != null)
			EventSelected(bSelected);
	}

	private void Show()
	{
		bool bCanBuy = m_bIsAvailable && !IsMaxUpgrade && m_nNumStars >= GetBuyPrice();

		if (_TextCount != null)
			_TextCount.text = m_nNumCollected + "/" + _Prices.Length;

		if (_TextPrice != null)
		{
			_TextPrice.gameObject.SetActive(m_bIsAvailable && !IsMaxUpgrade);
			_TextPrice.text = IsMaxUpgrade ? string.Empty : GetBuyPrice().ToString();
		}

		if (_NameStatesColor != null)
		{
			if (!m_bIsAvailable)
				_Name.color = m_bIsSelected ? _NameStatesColor._ColorCantEquipSelected : _NameStatesColor._ColorCantEquipNotSelected;
			else if (IsMaxUpgrade)
				_Name.color = m_bIsSelected ? _NameStatesColor._ColorMaxSelected : _NameStatesColor._ColorMaxNotSelected;
			else if (bCanBuy)
				_Name.color = m_bIsSelected ? _NameStatesColor._ColorAvailableSelected : _NameStatesColor._ColorAvailableNotSelected;
			else
				_Name.color = m_bIsSelected ? _NameStatesColor._ColorUnavailableSelected : _NameStatesColor._ColorUnavailableNotSelected;
		}

		if (_BtnConfirm != null)
			_BtnConfirm.SetActive(m_bIsSelected && bCanBuy);
	}
}
