/*
 * Option button that, when ButtonA is released, opens the IDGameCenterWrapper leaderboard panel
 * after a half-second pause during which GameInput is switched off. Selecting it shows the confirm
 * button and fades in both icon groups. Deselecting fades them out but leaves the confirm button
 * as it is.
 */
using System.Collections;
using UnityEngine;

public class BtnSelectGPGSLeaderboard : BtnSelectOption
{
    public DialogFadeInOut		_FadeIcons;
    public DialogFadeInOut		_IconGPGSFade;
    
    public override void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, System.Action<TDialogComponent, int, Camera> performAction)
    {
        base.EvGamePadButtonReleased(eButton, performAction);
        
    	if (eButton == GamePad.EGamePadButton.ButtonA)
        {
    		StartCoroutine(DelayedShowPanel());
    	}
    }
	
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
		if (bSelected)
		{
			_BtnConfirm.SetActive(true);
		}
		
		_FadeIcons.Visible = bSelected;
		_IconGPGSFade.Visible = bSelected;
	}
    
    private IEnumerator DelayedShowPanel()
    {
        GameInput.IsActive = false;
        yield return new WaitForSeconds(0.5f);
        GameInput.IsActive = true;
        
        TSingleton< IDGameCenterWrapper >.singleton.ShowPanelLeaderboard();
    }
    
    public override void Init ()
    {
        base.Init ();
        // base.Init already ran SetSelected(false), which set the Visible flag of both fades to
        // false. This line also calls SetVisible(false) on _FadeIcons.
        _FadeIcons.SetVisible(false);
    }
}
