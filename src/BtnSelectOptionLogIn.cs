using UnityEngine;

/// <summary>
/// Option that shows a log-in icon while it is selected.
/// </summary>
public class BtnSelectOptionLogIn : BtnSelectOption
{
    public DialogFadeInOut		_FadeLogInIcon;
    
	protected override void SetSelected (bool bSelected)
	{
		base.SetSelected (bSelected);
		
        _FadeLogInIcon.Visible = bSelected;
	}
    
	public override void SetVisible (bool bVisible)
	{
		base.SetVisible (bVisible);
        
        _FadeLogInIcon.SetVisible(bVisible);
	}
}
