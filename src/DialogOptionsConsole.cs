/*
 * Options screen driven by a gamepad button mover. It handles restoring purchases and resetting
 * progress, and ESC fades back to the main menu. Reset goes through a localized confirm alert; its
 * callback compares the pressed button's text with the OK text before wiping the save, the game
 * managers and the settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogOptionsConsole : TDialog {
	public TButtonsMover _ButtonsMover;
	public BtnSelectOptionCloud _BtnCloud;
	
	private Dictionary<string, BtnSelectOption> m_vAllButtons = new Dictionary<string, BtnSelectOption>();
	
	public override bool Visible {
		get {
			return base.Visible;
		}
		set {
			base.Visible = value;
			
			if (value) {
				// Runs on every show, so the cloud button is refreshed each time the dialog opens,
				// not just once.
				_BtnCloud.Refresh();
			}
		}
	}
	
	public override void Awake() {
		base.Awake();
		
		m_vAllButtons.Add("Btn_Options_Cloud", GetDialogComponent("Btn_Options_Cloud") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Language", GetDialogComponent("Btn_Options_Language") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Sfx", GetDialogComponent("Btn_Options_Sfx") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Music", GetDialogComponent("Btn_Options_Music") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Restore_IAP", GetDialogComponent("Btn_Options_Restore_IAP") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Credits", GetDialogComponent("Btn_Options_Credits") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Options_Reset_Progress", GetDialogComponent("Btn_Options_Reset_Progress") as BtnSelectOption);
	}
	
	protected override void Start() {
		base.Start();
		
		foreach (KeyValuePair<string, BtnSelectOption> coKeyValue in m_vAllButtons) {
			coKeyValue.Value.Init();
		}
		
		// Hides the dialog and re-enables game input before the gamepad focus and button row are
		// set up; focus starts on the cloud button.
		Visible = false;
		GameInput.IsActive = true;
		
		SetGamePadSetFocus(_ButtonsMover);
		
		_ButtonsMover.Init(TSingleton<GUICamera>.singleton);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Cloud").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Language").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Sfx").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Music").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Restore_IAP").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Credits").transform);
		_ButtonsMover.AddButton(GetDialogComponent("Btn_Options_Reset_Progress").transform);
		
		_ButtonsMover.SetFoucus("Btn_Options_Cloud");
	}
	
	protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera) {
		switch (coDialogComponent.name) {
		case "Btn_Options_Restore_IAP":
			EvBtnRestoreIAPPressed();
			break;
		case "Btn_Options_Reset_Progress":
			EvBtnResetProgressPressed();
			break;
		// A press on "Btn_A" is handled the same way as ESC.
		case "Btn_A":
			EvKeyESCPressed();
			break;
		}
	}
	
	private void EvBtnRestoreIAPPressed() {
		StartCoroutine(RestorePurchases());
	}
	
	private IEnumerator RestorePurchases() {
		// Game input is switched off for half a second, then back on, before the restore request
		// is sent.
		GameInput.IsActive = false;
		yield return new WaitForSeconds(0.5f);
		GameInput.IsActive = true;
		
		TSingleton<IDInAppManager>.singleton.RestoreCompletedTransactions(false);
	}
	
	private void EvBtnResetProgressPressed() {
		// The delegate is added right before the alert is shown and is removed in
		// EvAlertButtonResetProgress on the first answer.
		EtceteraWrapper.AddAlertDelegate(EvAlertButtonResetProgress);
		string[] astrButtons = {TSingleton<LocalizationManager>.singleton.GetText("ID_RESTART_OK"), TSingleton<LocalizationManager>.singleton.GetText("ID_RESTART_CANCEL")};
		EtceteraWrapper.ShowAlertWithTitleMessageAndButtons("", TSingleton<LocalizationManager>.singleton.GetText("ID_RESTART_PROMPT"), astrButtons);
	}
	
	private void ResetProgress() {
		// The language choice is read before the save is wiped and written back only if one was
		// stored. The -1 default marks "none", so a missing entry stays missing.
		int nLanguage = PlayerPrefs.GetInt("SelectedLanguage", -1);

		SaveGame.ResetSave();
		TSingleton<CardsManager>.singleton.Reset();
		TSingleton<AchievementsManager>.singleton.Reset();
		TSingleton<UpgradeManager>.singleton.Reset();

		BillingManager.SaveConfig();
		GameSettings.SaveConfig();
		GameStatistics.Reset();
		
		if (nLanguage >= 0) {
			PlayerPrefs.SetInt("SelectedLanguage", nLanguage);
		}
		
		// After the reset, the selection falls back to stage 1 on default difficulty. Cloud sync
		// is disabled and the cloud button is re-initialized to match.
		GameSettings.SelectedStage = 1;
		GameSettings.SelectedDifficulty = EGameDifficulty.Default;
		
		TSingleton<IDCloudManager>.singleton.DisableCloud();
		m_vAllButtons["Btn_Options_Cloud"].Init();
	}
	
	private void EvAlertButtonResetProgress(string strButton) {
		EtceteraWrapper.RemoveAlertDelegate(EvAlertButtonResetProgress);
		
		// The answer is matched by its localized text, using the same GetText key that labelled
		// the OK button of the alert.
		if (strButton == TSingleton<LocalizationManager>.singleton.GetText("ID_RESTART_OK")) {
			ResetProgress();
		}
	}
	
	private void EvFadeToMainMenuCompleted() {
		FadeScreen.EventEndShowing -= EvFadeToMainMenuCompleted;
		
		Visible = false;
		
		TSingleton<DialogManager>.singleton.ShowDialog("DialogMainMenu");
		
		TSingleton<FadeScreen>.singleton.Visible = false;
	}
	
	public override void EvKeyESCPressed() {
		base.EvKeyESCPressed();
		
		// EvFadeToMainMenuCompleted removes itself when it runs, then hides this dialog and shows
		// the main menu under the fade.
		FadeScreen.EventEndShowing += EvFadeToMainMenuCompleted;
		
		TSingleton<FadeScreen>.singleton.Visible = true;
	}
}
