using UnityEngine;

/// <summary>
/// Main menu: Play loads the stage selector; Hangar, Leaderboards and Options open their dialogs
/// behind the screen fade, and those dialogs come back here by name.
/// </summary>
public class DialogMainMenu : TDialog
{
	public TButtonsMover _ButtonsMover;

	private static readonly string[] m_astrButtons = { "Btn_Play", "Btn_Hangar", "Btn_Leaderboards", "Btn_Options" };

	private string m_strNextDialog;

	protected override void Start()
	{
		base.Start();

		_ButtonsMover.Init(TSingleton<GUICamera>.singleton);

		foreach (string strName in m_astrButtons)
		{
			BtnSelectOption coButton = (BtnSelectOption)GetDialogComponent(strName);
			coButton.Init();
			_ButtonsMover.AddButton(coButton.transform);
		}

		SetGamePadSetFocus(_ButtonsMover);
		_ButtonsMover.SetFoucus(m_astrButtons[0]);
	}

	public override void OnDestroy()
	{
		FadeScreen.EventEndShowing -= EvFadeToDialogCompleted;

		base.OnDestroy();
	}

	protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera)
	{
		// Presses during a running transition are ignored.
		if (TSingleton<FadeScreen>.singleton.Visible)
			return;

		switch (coDialogComponent.name)
		{
		case "Btn_Play":
			TSingleton<FadeScreen>.singleton.LoadLevel("StageSelector", true, false, false);
			break;
		case "Btn_Hangar":
			ShowDialogAfterFade("DialogUpgradeShopConsole");
			break;
		case "Btn_Leaderboards":
			ShowDialogAfterFade("DialogLeaderboards");
			break;
		case "Btn_Options":
			ShowDialogAfterFade("DialogOptionsConsole");
			break;
		}
	}

	private void ShowDialogAfterFade(string strDialogName)
	{
		m_strNextDialog = strDialogName;

		FadeScreen.EventEndShowing -= EvFadeToDialogCompleted;
		FadeScreen.EventEndShowing += EvFadeToDialogCompleted;

		TSingleton<FadeScreen>.singleton.Visible = true;
	}

	/// <summary>
	/// Under the full fade this menu is hidden, the chosen dialog shown, then the fade cleared.
	/// </summary>
	private void EvFadeToDialogCompleted()
	{
		FadeScreen.EventEndShowing -= EvFadeToDialogCompleted;

		Visible = false;

		TSingleton<DialogManager>.singleton.ShowDialog(m_strNextDialog);

		TSingleton<FadeScreen>.singleton.Visible = false;
	}
}
