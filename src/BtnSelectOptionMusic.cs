using UnityEngine;

/// <summary>
/// Option button whose slider sets GameSettings.MusicVolume, writing the setting after every slider
/// change. A D-pad press changes the volume by _DeltaVolume and, unless the slider has reached 1 or
/// 0, enables Update for auto-repeat. After _TimeToStartSpeedUp of hold, Update applies the step
/// every _TimeBtwSpeedUp until an end is reached. Releasing Up or Down stops repeat and clears the
/// timers.
/// </summary>
public class BtnSelectOptionMusic : BtnSelectOption
{
    public VerticalSliderConsole		_VolumeSlider;

    private float						m_fTimerToSpeedUp;
    private float						m_fTimerSpeedUp;
    
    /// <summary>
    /// Signed step applied on each repeat: +_DeltaVolume for Up, -_DeltaVolume for Down, 0 when
    /// idle.
    /// </summary>
    private float						m_fDeltaVolume;
    
    public float						_DeltaVolume = 0.1f;
    public float						_TimeToStartSpeedUp = 0.5f;
    public float						_TimeBtwSpeedUp = 0.25f;
    
    public override void Init ()
    {
        base.Init ();
     
        _VolumeSlider.SetValueNow(GameSettings.MusicVolume);
        _VolumeSlider.SetVisible(false);
        
        // Update stays off until a D-pad press arms auto-repeat.
        enabled = false;
    }

	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _VolumeSlider.Visible = bSelected;
        
        _BtnConfirm.SetActive(false);
	}
    
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _VolumeSlider.SetVisible(bVisible);
	}
	
	public override void EvGamePadButtonPressed (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonPressed (eButton, performAction);
        
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            _VolumeSlider.Value += _DeltaVolume;
            GameSettings.MusicVolume = _VolumeSlider.Value;
            
            // Repeat is armed only if the value read back from the slider is still below 1; Down
            // mirrors this with 0.
            if (_VolumeSlider.Value < 1f)
            {
                m_fDeltaVolume = _DeltaVolume;
                enabled = true;
            }
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            _VolumeSlider.Value -= _DeltaVolume;
            GameSettings.MusicVolume = _VolumeSlider.Value;
            
            if (_VolumeSlider.Value > 0f)
            {               
                m_fDeltaVolume = -_DeltaVolume;
                enabled = true;
            }
        }
	}
	
	public override void EvGamePadButtonReleased (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonReleased (eButton, performAction);
		
        if (eButton == GamePad.EGamePadButton.DPadUp ||
            eButton == GamePad.EGamePadButton.DPadDown)
        {
            m_fDeltaVolume = 0f;
            m_fTimerSpeedUp = 0f;
            m_fTimerToSpeedUp = 0f;
            enabled = false;
        }
	}
	
	void Update ()
	{
		if (m_fTimerToSpeedUp < _TimeToStartSpeedUp)
        {
            m_fTimerToSpeedUp += Time.unscaledDeltaTime;
        }
        else
        {
            m_fTimerSpeedUp += Time.unscaledDeltaTime;
            
            if (m_fTimerSpeedUp >= _TimeBtwSpeedUp)
            {
                // Leftover time carries over instead of being dropped, so with the defaults steps
                // stay 0.25 s apart on average.
                m_fTimerSpeedUp -= _TimeBtwSpeedUp;
                
                _VolumeSlider.Value += m_fDeltaVolume;
                GameSettings.MusicVolume = _VolumeSlider.Value;

                // Hitting either end stops repeat and resets the timers, just as a release does.
                if ((m_fDeltaVolume >= 0f && _VolumeSlider.Value >= 1f) || (m_fDeltaVolume <= 0f && _VolumeSlider.Value <= 0f))
                {
                    m_fDeltaVolume = 0f;
                    m_fTimerSpeedUp = 0f;
                    m_fTimerToSpeedUp = 0f;
                    enabled = false;
                }
            }
        }
	}
}
