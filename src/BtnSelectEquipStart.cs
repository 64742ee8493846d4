/*
 * A start-equipment menu button that fades its name and background between two colours as
 * selection changes, fading in faster than it fades out. Its confirm object is shown only while it
 * is selected. Init sets the fade endpoints, hides the fades at once, deselects and picks the
 * pitch range.
 */
using UnityEngine;
using System;

public class BtnSelectEquipStart : MovingMenuButton
{
	public TextMesh _Name;
	public DialogFadeColorInOut _NameColorFade;
	public DialogFadeColorInOut _BgrColorFade;
	
	public Color _ColorNotSelected = Color.white;
	public Color _ColorSelected = Color.white;
	public Color _ColorNameNotSelected = Color.white;
	public Color _ColorNameSelected = Color.white;
	
	public float _TimeFadeIn = 0.25f;
	public float _TimeFadeOut = 0.5f;

	public AudioClip _SfxGamePadBtnDown;
	public float _SfxVolume = 1.0f;
	public bool _OverridePitch = false;
	public Vector2 _MinMaxPitch = Vector2.one;
	
	public GameObject _BtnConfirm;
	
	protected bool m_bIsSelected = false;
	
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
		
		if (!_OverridePitch)
		{
			_MinMaxPitch = TSingleton<DialogManager>.singleton._DefaultMinMaxPitch;
		}
	}
	
	protected virtual void SetSelected(bool bSelected)
	{		
		m_bIsSelected = bSelected;
		if (_NameColorFade != null)
		{
			_NameColorFade.Visible = m_bIsSelected;
			// Selecting uses _TimeFadeIn (0.25 s by default) and deselecting uses _TimeFadeOut
			// (0.5 s by default).
			_NameColorFade.FadeTime = m_bIsSelected ? _TimeFadeIn : _TimeFadeOut;
		}
		else
		{
			_Name.color = m_bIsSelected ? _ColorNameSelected : _ColorNameNotSelected;	
		}
		if (_BgrColorFade != null)
		{
			_BgrColorFade.Visible = m_bIsSelected;
			_BgrColorFade.FadeTime = m_bIsSelected ? _TimeFadeIn : _TimeFadeOut;
		}
		else if(_BorderGUI != null)
		{
			_BorderGUI.renderer.material.SetColor(m_bIsSelected ? _ColorSelected : _ColorNotSelected);
		}
		
		// Runs on both selection and deselection, so _BtnConfirm must be assigned.
		_BtnConfirm.SetActive(bSelected);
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
	/// Empty override: the base handler is not called, so a gamepad press triggers nothing in this
	/// class.
	/// </summary>
	public override void EvGamePadBtnDown(System.Action<TDialogComponent,int,Camera> performAction)
	{
	}
	
	/// <summary>
	/// Uses the same source choice and volume and pitch rules as BtnSelectCard.PlayAudio, but only
	/// subclasses can call it.
	/// </summary>
	protected void PlayAudio(AudioClip clip)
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
