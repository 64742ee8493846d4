/*
 * An options button that opens the achievements panel after a short pause when gamepad button A is
 * released, and fades its icon sets in with selection.
 */
using System.Collections;

public class BtnSelectGPGSAchievements : BtnSelectOption
{
	public DialogFadeInOut _FadeIcons;
	public DialogFadeInOut _IconGPGSFade;

	public override void EvGamePadButtonReleased (GamePad.EGamePadButton eButton, System.Action<TDialogComponent, int, UnityEngine.Camera> performAction)
	{
		base.EvGamePadButtonReleased (eButton, performAction);
		
		if (eButton == GamePad.EGamePadButton.ButtonA)
		{
			StartCoroutine(DelayedShowPanel());
		}
	}
	
	/// <summary>
	/// Turns the confirm object on when selected; this override does not turn it off on
	/// deselection.
	/// </summary>
	protected override void SetSelected(bool bSelected)
	{
		base.SetSelected(bSelected);
		if (bSelected) 
		{
			_BtnConfirm.SetActive(true);
		}
		_FadeIcons.Visible = bSelected;
		_IconGPGSFade.Visible = bSelected;
	}
	
	private IEnumerator DelayedShowPanel()
	{
		// Input is off during the 0.5 s wait and is switched back on before the panel opens.
		GameInput.IsActive = false;
		
		yield return new UnityEngine.WaitForSeconds(0.5f);
		
		GameInput.IsActive = true;
		TSingleton<IDGameCenterWrapper>.singleton.ShowPanelAchievements();
				
	}
	
	public override void Init ()
	{
		base.Init ();
		_FadeIcons.SetVisible(false);
	}
}
