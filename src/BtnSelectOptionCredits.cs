using UnityEngine;

/// <summary>
/// Option button that shows a CreditsScroller while selected and scrolls it while Up or Down is
/// held. A press sets the speed to _SpeedUp or its negative and enables the component. Update moves
/// the scroller by speed × unscaled frame time, e.g. 10 × 0.016 s = 0.16 per frame, so scrolling
/// continues while time is paused. Release zeroes the speed and disables the component.
/// </summary>
public class BtnSelectOptionCredits : BtnSelectOption
{
    public CreditsScroller		_CreditsSctroller;
    
    private float				m_fDeltaSpeedUp;
    public float				_SpeedUp = 10f;
    
    void Start()
    {
        // Disabled at start so Update runs only between a D-pad press and its release.
        enabled = false;
    }

    public override void Init ()
    {
        base.Init();
        
        _CreditsSctroller.SetVisible(false);
    }
    
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
        
        _CreditsSctroller.Visible = bSelected;
        
        _BtnConfirm.SetActive(false);
	}
    
  	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _CreditsSctroller.SetVisible(bVisible);
	}
    
	public override void EvGamePadButtonPressed (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonPressed (eButton, performAction);
		
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            m_fDeltaSpeedUp = _SpeedUp;
            enabled = true;
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            m_fDeltaSpeedUp = -_SpeedUp;
            enabled = true;
        }
	}
	
	public override void EvGamePadButtonReleased (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonReleased (eButton, performAction);
		
        if (eButton == GamePad.EGamePadButton.DPadUp ||
            eButton == GamePad.EGamePadButton.DPadDown)
        {
            m_fDeltaSpeedUp = 0f;
            enabled = false;
        }
	}
	
	void Update ()
	{
        _CreditsSctroller.Move(m_fDeltaSpeedUp * Time.unscaledDeltaTime);
	}
}
