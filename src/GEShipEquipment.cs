/*
 * Colours and animates one ship-equipment model according to a BtnBuyUpgrade state and whether it
 * is selected. SetSelected records the selection, then routes equip states to a blinking display
 * and active or max states to steadily tinted renderers. PlayFXBought plays the purchase effects.
 */
using UnityEngine;

public class GEShipEquipment : MonoBehaviour
{
	
	public DialogInOut _InOut;
	
	public BlinkGameObject _Blinker;
	
	public Color _ColorSelected = Color.white;
	public Color _ColorNotSelected = Color.white;
	public Color _ColorMaxSelected = Color.white;
	public Color _ColorMaxNotSelected = Color.white;
	
	public Animator _AnimFXBought;
	public ParticleSystem _FXBought;
	
	private bool m_bIsSelected = false;
	
	void Awake()
	{
		// Every child renderer starts in the not-selected colour, since m_bIsSelected is still
		// false here.
		Renderer[] arrRenderer = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < arrRenderer.Length; ++i)
		{
			arrRenderer[i].material.SetColorKeepAlpha(m_bIsSelected ? _ColorSelected : _ColorNotSelected);
		}
	}
	
	public void SetSelected( bool bSelected, BtnBuyUpgrade.EState eState )
	{
		m_bIsSelected = bSelected;
		
		switch(eState)
		{
			case BtnBuyUpgrade.EState.EQUIP_CANT:
				InitEquip();
				break;
			case BtnBuyUpgrade.EState.EQUIP_CAN:
				InitEquip();
				break;
			case BtnBuyUpgrade.EState.ACTIVE_CAN:
				InitActive();
				
				break;
			case BtnBuyUpgrade.EState.ACTIVE_CANT:
				InitActive();
				
				break;
			case BtnBuyUpgrade.EState.MAX:
				InitMax();
				break;
			default:
				break;
		}
	}
	
	private void InitActive()
	{
		_Blinker.Stop(true);
		_Blinker.SetItemsVisible(true);
		
		// _InOut is optional; when it is assigned, it is shown only while selected.
		if(_InOut)
		{
			_InOut.Visible = m_bIsSelected;
		}
		
		Renderer[] arrRenderer = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < arrRenderer.Length; ++i)
		{
			arrRenderer[i].material.SetColorKeepAlpha(m_bIsSelected ? _ColorSelected : _ColorNotSelected);
		}
	}
	
	private void InitMax()
	{
		_Blinker.Stop(true);
		_Blinker.SetItemsVisible(true);
		
		if(_InOut)
		{
			_InOut.Visible = m_bIsSelected;
		}
		
		Renderer[] arrRenderer = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < arrRenderer.Length; ++i)
		{
			// Max states use their own pair of colours in place of _ColorSelected and
			// _ColorNotSelected.
			arrRenderer[i].material.SetColorKeepAlpha(m_bIsSelected ? _ColorMaxSelected : _ColorMaxNotSelected);
		}
	}
	
	private void InitEquip()
	{
		_Blinker.SetItemsVisible(false);
		
		// Equip states hide the blinker items and blink only while selected. Their renderers
		// always take _ColorNotSelected, whatever the selection.
		if(m_bIsSelected)
		{
			_Blinker.Start();
		}
		else
		{
			_Blinker.Stop(false);
		}
		
		Renderer[] arrRenderer = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < arrRenderer.Length; ++i)
		{
			arrRenderer[i].material.SetColorKeepAlpha(_ColorNotSelected);
		}
	}
	
	public void PlayFXBought()
	{
		if(_AnimFXBought != null)
		{
			// This restarts the "Glow" state from normalized time 0 on the default layer. Both
			// effects are optional.
			_AnimFXBought.Play("Glow", -1, 0);
		}
		if(_FXBought != null)
		{
			_FXBought.Play(true);
		}
	}
}
