using UnityEngine;

/// <summary>
/// Option button that, on selection or deselection, fades its icon to match, turns the confirm
/// button on and realigns the console buttons. Init hides the icon immediately.
/// </summary>
public class BtnSelectOptionRestore : BtnSelectOption
{
    public DialogFadeInOut	_Icon;
    public AlignConsoleButtons	_AlignButtons;
    
    public override void Init ()
    {
        base.Init ();
        
        _Icon.SetVisible(false);
    }
    
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _Icon.Visible = bSelected;
		
		_BtnConfirm.SetActive(true);
        _AlignButtons.Align();
	}
    
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _Icon.SetVisible(bVisible);
	}
}
