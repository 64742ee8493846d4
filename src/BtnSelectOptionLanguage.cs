using UnityEngine;

/// <summary>
/// Option button whose string slider picks the game language, with slider index i mapping to
/// ELanguageID i + 1. A D-pad press steps one entry and loads that language at once. If a further
/// step is possible, it enables Update for auto-repeat, which moves only the slider, one entry per
/// _TimeBtwSpeedUp after _TimeToStartSpeedUp of hold, until an end is reached. On release, the
/// language for the final slider position is loaded if it differs from the one recorded at the
/// press.
/// </summary>
public class BtnSelectOptionLanguage : BtnSelectOption
{
    public VerticalSliderStringsConsole		_ItemSlider;
    
    private int				m_nCurrentValue;
    private int				m_nDeltaNextIndex;
    
    private float			m_fTimerToSpeedUp;
    private float			m_fTimerSpeedUp;
    
    public float			_TimeToStartSpeedUp = 0.5f;
    public float			_TimeBtwSpeedUp = 0.25f;

    public override void Init ()
    {
        base.Init ();
     
        // The enum value minus one gives the slider index, e.g. an ELanguageID of 3 selects entry
        // 2.
        _ItemSlider.SetValueNow((int)TSingleton< LocalizationManager >.singleton.SelectedLanguage - 1);
        _ItemSlider.SetVisible(false);
        
        enabled = false;
    }
    
    void Update()
    {
        // With the defaults, the first repeat step comes about 0.75 s after the press: 0.5 s of
        // delay, then 0.25 s.
        if (m_fTimerToSpeedUp < _TimeToStartSpeedUp)
        {
            m_fTimerToSpeedUp += Time.unscaledDeltaTime;
        }
        else
        {
            m_fTimerSpeedUp += Time.unscaledDeltaTime;
            
            if (m_fTimerSpeedUp >= _TimeBtwSpeedUp)
            {
                // Subtracting rather than zeroing keeps the leftover time, so steps stay evenly
                // spaced across frames of uneven length.
                m_fTimerSpeedUp -= _TimeBtwSpeedUp;
                
                _ItemSlider.Value += m_nDeltaNextIndex;

                // Repeating stops at either end, 0 or MaxValue, and resets both timers for the
                // next hold.
                if ((m_nDeltaNextIndex >= 0 && _ItemSlider.Value >= _ItemSlider.MaxValue) || 
                    (m_nDeltaNextIndex <= 0 && _ItemSlider.Value <= 0))
                {
                    m_nDeltaNextIndex = 0;
                    m_fTimerSpeedUp = 0f;
                    m_fTimerToSpeedUp = 0f;
                    enabled = false;
                }
            }
        }
    }
    
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _ItemSlider.Visible = bSelected;
        
        _BtnConfirm.SetActive(false);
	}
    
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _ItemSlider.SetVisible(bVisible);
	}
	
	public override void EvGamePadButtonPressed (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonPressed (eButton, performAction);
		
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            LocalizationManager.ELanguageID	eNewLang = (LocalizationManager.ELanguageID)(_ItemSlider.Value + 1);
            
            // When the current entry is ENGLISH, Up neither steps nor loads a language; INDONESIAN
            // plays the same role for Down.
            if (eNewLang != LocalizationManager.ELanguageID.ENGLISH)
            {
                --_ItemSlider.Value;
                
                TSingleton< LocalizationManager >.singleton.LoadLanguage((LocalizationManager.ELanguageID)(_ItemSlider.Value + 1));
            }
            
            // Auto-repeat starts only if one more step up remains; e.g. a press from index 1 moves
            // to 0, and 0 - 1 < 0 keeps repeat off.
            if (_ItemSlider.Value - 1 >= 0)
            {
                m_nCurrentValue = _ItemSlider.Value;
                m_nDeltaNextIndex = -1;
                enabled = true;
            }
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            LocalizationManager.ELanguageID	eNewLang = (LocalizationManager.ELanguageID)(_ItemSlider.Value + 1);
            
            if (eNewLang != LocalizationManager.ELanguageID.INDONESIAN)
            {
                ++_ItemSlider.Value;
                
                TSingleton< LocalizationManager >.singleton.LoadLanguage((LocalizationManager.ELanguageID)(_ItemSlider.Value + 1));
            }
            
            if (_ItemSlider.Value + 1 <= _ItemSlider.MaxValue)
            {
                m_nCurrentValue = _ItemSlider.Value;
                m_nDeltaNextIndex = 1;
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
            if (_ItemSlider.Value != m_nCurrentValue)
            {
                // Only the language at the final index is loaded, so entries passed during
                // auto-repeat are shown on the slider but never loaded.
                TSingleton< LocalizationManager >.singleton.LoadLanguage((LocalizationManager.ELanguageID)(_ItemSlider.Value + 1));
                m_nCurrentValue = _ItemSlider.Value;
            }
            
            m_nDeltaNextIndex = 0;
            m_fTimerSpeedUp = 0f;
            m_fTimerToSpeedUp = 0f;
            enabled = false;
        }
	}
}
