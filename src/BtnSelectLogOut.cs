/*
 * Option button that calls IDGameCenterWrapper's LogOut when ButtonA is released, and while
 * selected shows the confirm button and fades in its icon.
 */
using UnityEngine;

public class BtnSelectLogOut : BtnSelectOption
{
    public DialogFadeInOut		_IconFade;
    
    public override void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, System.Action< TDialogComponent, int, Camera > performAction)
    {
        base.EvGamePadButtonReleased(eButton, performAction);
        
        if (eButton == GamePad.EGamePadButton.ButtonA)
        {
            TSingleton< IDGameCenterWrapper >.singleton.LogOut();
        }
    }
    
    protected override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);
        
        if (bSelected)
        {
            // Deselection hides the icon but does not turn the confirm button off.
            _BtnConfirm.SetActive(true);
        }
        
        _IconFade.Visible = bSelected;
    }
}
