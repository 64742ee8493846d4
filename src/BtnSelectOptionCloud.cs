/*
 * Option button with a two-entry slider for cloud saving, where index 0 means enabled and 1 means
 * disabled. D-pad Up enables the cloud through IDCloudManager when it is off. D-pad Down sets the
 * slider to 1 and disables the cloud when it is on. Both store "BtnCloudPressed" = 1 in
 * PlayerPrefs. The slider moves to 0 only when IDCloudManager raises EventCloudEnabled.
 */
using UnityEngine;

public class BtnSelectOptionCloud : BtnSelectOption
{
    public VerticalSliderStringsConsole			_EnabledSlider;
    
    protected override void Awake()
    {
        base.Awake();
        
        // The handler is added in Awake and removed in OnDestroy, so the static event holds no
        // destroyed instance.
        IDCloudManager.EventCloudEnabled += EvCloudEnabled;
    }
    
    void OnDestroy()
    {
        IDCloudManager.EventCloudEnabled -= EvCloudEnabled;
    }
    
    void EvCloudEnabled()
    {
        _EnabledSlider.Value = 0;
    }

    public override void Init ()
    {
        base.Init ();
        
        _EnabledSlider.SetValueNow(GetIndex());
        _EnabledSlider.SetVisible(false);
    }
	
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _EnabledSlider.Visible = bSelected;
        
        // The confirm button is hidden on both selection and deselection.
        _BtnConfirm.SetActive(false);
	}
    
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _EnabledSlider.SetVisible(bVisible);
	}
	
	public override void EvGamePadButtonPressed (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonPressed (eButton, performAction);
		
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            if (!IDCloudWrapper.CloudEnabled)
            {
                PlayerPrefs.SetInt("BtnCloudPressed", 1);
                TSingleton< IDCloudManager >.singleton.EnableCloud();
            }
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            if (IDCloudWrapper.CloudEnabled)
            {
                _EnabledSlider.Value = 1;
                TSingleton< IDCloudManager >.singleton.DisableCloud();
                
                PlayerPrefs.SetInt("BtnCloudPressed", 1);
            }
        }
	}
	
    private int	GetIndex()
    {
        return (IDCloudWrapper.CloudEnabled) ? 0 : 1;
    }
    
    public void Refresh()
    {
        _EnabledSlider.SetValueNow(GetIndex());
    }
}
