using UnityEngine;

/// <summary>
/// Option button that shows a LeaderboardControler while selected and scrolls it with the D-pad. A
/// press scrolls once and enables the component, so Update scrolls again each frame while GameInput
/// reports the same direction held. Update disables itself in the first frame that neither Up nor
/// Down is held. Releasing Up or Down triggers one more scroll step.
/// </summary>
public class BtnSelectLeaderboard : BtnSelectOption
{
	public LeaderboardControler	_LeaderboardControler;
    
    protected virtual void Start()
    {
         // Starting disabled means Update runs only during a D-pad hold begun in
         // EvGamePadButtonPressed.
         enabled = false;
    }
    
    void Update()
    {
        if (GameInput.GetGamePadKey(GamePad.EGamePadButton.DPadUp))
        {
            _LeaderboardControler.ScrollUp();   
        }
        else if (GameInput.GetGamePadKey(GamePad.EGamePadButton.DPadDown))
        {
            _LeaderboardControler.ScrollDown();
        }
        else
        {
            enabled = false;
        }
    }
	
	public override void SetVisible (bool bVisible)
	{
        base.SetVisible(bVisible);
        
		_LeaderboardControler.SetVisible(bVisible);
	}
    
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _LeaderboardControler.Visible = bSelected;
        
        if (bSelected)
        {
            // Selecting hides the confirm button, and deselecting leaves it unchanged.
            _BtnConfirm.SetActive(false);   
        }
	}
	
	public override void EvGamePadButtonPressed (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonPressed (eButton, performAction);
        
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            enabled = true;
            _LeaderboardControler.ScrollUp();   
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            enabled = true;
            _LeaderboardControler.ScrollDown();
        }
	}
	
	public override void EvGamePadButtonReleased (GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
	{
		base.EvGamePadButtonReleased (eButton, performAction);
        
        if (eButton == GamePad.EGamePadButton.DPadUp)
        {
            _LeaderboardControler.ScrollUp();   
        }
        else if (eButton == GamePad.EGamePadButton.DPadDown)
        {
            _LeaderboardControler.ScrollDown();
        }
	}
}
