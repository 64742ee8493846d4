/*
 * Base menu option that the other option buttons extend. Init sets up the optional name and
 * background colour fades, applies the unselected state, and takes the DialogManager's default
 * pitch range unless _OverridePitch is set. SetSelected stores the flag and drives the fades, or
 * sets colours directly when a fade is absent. Subclasses override it and call base first.
 * PlayAudio plays a clip on this object's AudioSource, or else on the DialogManager default
 * source, at a random pitch.
 */
using UnityEngine;

public class BtnSelectOption : MovingMenuButton
{
    public TextMesh				_Name;
    public DialogFadeColorInOut	_NameColorFade;
    public DialogFadeColorInOut	_BgrColorFade;
    public AudioClip			_SfxGamePadBtnDown;
    public bool                 _OverridePitch;
    public GameObject			_BtnConfirm;
	
    public Color				_ColorNotSelected = Color.white;
    public Color				_ColorSelected = Color.white;
    
    public Color				_ColorNameNotSelected = Color.white;
    public Color				_ColorNameSelected = Color.white;
    
    public float				_TimeFadeIn = 0.25f;
    public float				_TimeFadeOut = 0.5f;
    
    public float				_SfxVolume = 1f;
    public Vector2				_MinMaxPitch = Vector2.one;
    
    /// <summary>
    /// Selection state, written by SetSelected. The IsSelected setter goes through SetSelected, so
    /// subclass overrides run.
    /// </summary>
    protected bool				m_bIsSelected;
   
    
    public override bool IsActive
    {
        get{ return true; }
    }
    
    public override bool IsSelected
    {
        get{ return m_bIsSelected; }
        set{ SetSelected(value); }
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
        
        // SetSelected is virtual, so this also runs each subclass override in its deselected form.
        SetSelected(false);
        
        if (!_OverridePitch)
        {
            _MinMaxPitch = TSingleton< DialogManager >.singleton._DefaultMinMaxPitch;
        }
    }
    
    protected virtual void SetSelected(bool bSelected)
    {
        m_bIsSelected = bSelected;
		
        if (_NameColorFade != null)
        {
            _NameColorFade.Visible = m_bIsSelected;
            // Fading in uses _TimeFadeIn (0.25 s by default) and fading out uses _TimeFadeOut (0.5
            // s).
            _NameColorFade.FadeTime = (m_bIsSelected) ? _TimeFadeIn : _TimeFadeOut;
        }
        else
        {
            // Without a name fade, _Name must be assigned, because its colour is set directly
            // here.
            _Name.color = (m_bIsSelected) ? _ColorNameSelected : _ColorNameNotSelected;
        }
        
        if (_BgrColorFade != null)
        {
            _BgrColorFade.Visible = m_bIsSelected;
            _BgrColorFade.FadeTime = (m_bIsSelected) ? _TimeFadeIn : _TimeFadeOut;
        }
        else if (_BorderGUI != null)
        {
            _BorderGUI.renderer.material.SetColor((m_bIsSelected) ? _ColorSelected : _ColorNotSelected);
        }
    }
	
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        if (_NameColorFade != null)
        {
            _NameColorFade.SetVisible(bVisible);
        }
        
        if (_BgrColorFade != null)
        {
            _BgrColorFade.SetVisible(bVisible);
        }  
	}
    
    public override void EvGamePadBtnDown(System.Action< TDialogComponent, int, Camera > performAction)
    {
        base.EvGamePadBtnDown(performAction);
        
        PlayAudio((_SfxGamePadBtnDown != null) ? _SfxGamePadBtnDown : TSingleton< DialogManager >.singleton._DefaultSfxOnTouchDown);
    }
    
    protected void PlayAudio(AudioClip clip)
    {
        AudioSource source = audio;
        
        if (source == null)
        {
            source = TSingleton< DialogManager >.singleton._DefaultAudioSource;
        }
        
        // Nothing plays if there is no source or the clip is null; destroyed Unity objects also
        // test false.
        if (source && clip)
        {
            source.clip = clip;
            // Volume is scaled by the global setting, e.g. 0.8 × 0.5 = 0.4.
            source.volume = _SfxVolume * GameSettings.SfxVolume;
            // Float Random.Range includes both ends, so a range of (1, 1) always gives a pitch of
            // 1.
            source.pitch = Random.Range(_MinMaxPitch.x, _MinMaxPitch.y);
            source.Play();
        } 
    }
}
