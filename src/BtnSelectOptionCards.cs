/*
 * Option button that counts as active only once CardsManager reports any collected card. Its
 * button-down calls PlayAudio with the same clip choice as the base class, after the base call.
 */
using UnityEngine;

public class BtnSelectOptionCards : BtnSelectOption
{
    public override bool IsActive
    {
        get{ return TSingleton< CardsManager >.singleton.HasCollectedAnyCard; }
    }

    public override void EvGamePadBtnDown(System.Action< TDialogComponent, int, Camera > performAction)
    {
        base.EvGamePadBtnDown(performAction);
        
        PlayAudio((_SfxGamePadBtnDown != null) ? _SfxGamePadBtnDown : TSingleton< DialogManager >.singleton._DefaultSfxOnTouchDown);
    }
}
