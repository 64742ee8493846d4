/*
 * A menu button for choosing a card that shows selection by fading or recolouring its name and
 * background. Each selection is announced through a static event carrying the GameObject's name.
 * Init should run first: it sets the fade endpoints, hides the fades at once, deselects and picks
 * the pitch range.
 */
using UnityEngine;
using System;

/// <summary>
/// Card select button in xInfoDetails view, in order to display
/// the coresponding card enemy details (Image, names, info)
/// </summary>
public class BtnSelectCard : MovingMenuButton
{
	public TextMesh _Name;
	public BorderedGUI _BorderedGUI;
	public DialogFadeColorInOut _NameColorFade;
	public DialogFadeColorInOut _BgrColorFade;
	
	public Color _ColorNotSelected = Color.white;
	public Color _ColorSelected = Color.white;
	public Color _ColorNameNotSelected = Color.white;
	public Color _ColorNameSelected = Color.white;

	public AudioClip _SfxGamePadBtnDown;
	public float _SfxVolume = 1.0f;
	public bool _OverridePitch = false;
	public Vector2 _MinMaxPitch = Vector2.one;

	
	protected bool m_bIsSelected = false;
	
	/// <summary>
	/// Static, so subscribers hear selections from every instance; it is raised on selection only,
	/// never on deselection.
	/// </summary>
	public static event Action<string> EventCardSelected;
	
	public override bool IsActive
	{
		get { return (true); }
	}
	
	public override bool IsSelected
	{
		get { return (m_bIsSelected); }
		set { SetSelected(value); }
	}
	
	
	public virtual void Init()
	{
		if (_NameColorFade != null) 
		{
			_NameColorFade.SetFromTo(_ColorNameNotSelected, _ColorNameSelected);
			_NameColorFade.SetVisible(false);
		}
		if (_BgrColorFade != null) 
		{
			_BgrColorFade.SetFromTo(_ColorNotSelected, _ColorSelected);
			_BgrColorFade.SetVisible(false);
		}

		SetSelected(false);

		// Unless the inspector overrides it, the pitch range comes from DialogManager's default.
		if (!_OverridePitch)
		{
			_MinMaxPitch = TSingleton<DialogManager>.singleton._DefaultMinMaxPitch;
		}
	}
	
	protected virtual void SetSelected(bool bSelected)
	{		
		m_bIsSelected = bSelected;
		// Each visual falls back to a direct colour when its fade component is absent; the
		// background fallback also needs _BorderedGUI.
		if (_NameColorFade != null)
		{
			_NameColorFade.Visible = m_bIsSelected;
		}
		else
		{
			_Name.color = m_bIsSelected ? _ColorNameSelected : _ColorNameNotSelected;	
		}
		if (_BgrColorFade != null)
		{
			_BgrColorFade.Visible = m_bIsSelected;
		}
		else if(_BorderedGUI != null)
		{
			_BorderedGUI.renderer.material.SetColor(m_bIsSelected ? _ColorSelected : _ColorNotSelected);
		}
		
		if (bSelected && EventCardSelected != null)
		{
			EventCardSelected(name);
		}
	}
	
	public override void SetVisible(bool bVisible)
	{
		base.SetVisible(bVisible);

		if (_NameColorFade != null) 
		{
			_NameColorFade.SetVisible(bVisible);
		}
		if (_BgrColorFade != null)
		{
			_BgrColorFade.SetVisible(bVisible);
		}
			
	}

	/// <summary>
	/// Only forwards to the base handler; _SfxGamePadBtnDown is not played here.
	/// </summary>
	public override void EvGamePadBtnDown(System.Action<TDialogComponent,int,Camera> performAction)
	{
		base.EvGamePadBtnDown(performAction);
	}
	
	/// <summary>
	/// Prefers this object's AudioSource, otherwise DialogManager's default, and does nothing
	/// unless both a source and a clip exist. Volume is scaled by the global setting, for example
	/// 0.8 × 0.5 = 0.4, and pitch is redrawn from the range on every call.
	/// </summary>
	public void PlayAudio(AudioClip clip)
	{
		AudioSource source = audio != null ? audio : TSingleton<DialogManager>.singleton._DefaultAudioSource != null ? TSingleton<DialogManager>.singleton._DefaultAudioSource : null;
		if (source && clip)
		{
			source.clip = clip;
			source.volume = _SfxVolume * GameSettings.SfxVolume;
			source.pitch = UnityEngine.Random.Range(_MinMaxPitch.x, _MinMaxPitch.y);
			source.Play();
		}
	}
}


/// <summary>
/// Adds nothing and behaves exactly as BtnSelectCard.
/// </summary>
public class BtnSelectCardAll : BtnSelectCard
{
}
