/*
 * Pause menu for a running stage with two button rows: the main row (sfx, music, exit) and a
 * confirm row (no, yes), with one visible and focused at a time. Exit swaps to the confirm row.
 * Yes raises the main-menu and quit events, then loads the stage selector; No or ESC swaps back.
 * At each game start, UpdateDetails fills in the stage name, high score, difficulty badge, score
 * multiplier and mission list from GameSettings and MissionsManager. ESC from the main row resumes
 * only while time is stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogPauseMenu : TDialog {
	/// <summary>
	/// Widgets for one mission slot. The not-completed material is captured from the icon in Awake,
	/// overwriting whatever was set in the inspector.
	/// </summary>
	[Serializable]
	public class MissionData {
		public TextMesh _Description;
		public Renderer _StatusIcon;
		public Material _MaterialMissionNotCompleted;
	}
	
	public string _StageLocalizationID;
	public string _TournamentLocalizationID;

	public TButtonsMover _ButtonsMover;
	public TButtonsMover _ButtonsMoverConfirm;
	
	public Color _ColorMissionCompleted;
	public Color _ColorMissionNotCompleted;
	
	public TextMesh _DetailsStageName;
	public TextMesh _DetailsDifficultyMultiplier;
	public GameObject _DifficultyData_Default;
	public GameObject _DifficultyData_Hard;
	public GameObject _DifficultyData_Insine;
	public GameObject _DifficultyData_Nightmare;
	public TextMesh _HiScore;
	public MissionData[] _MissionsDetails;
	
	private Dictionary<string, BtnSelectOption> m_vAllButtons = new Dictionary<string, BtnSelectOption>();
	
	public static event Action EventQuitStage;
	public static event Action EventRestartStage;
	public static event Action EventBtnMainMenuPressed;
	public static event Action EventBtnRestartPressed;
	public static event Action EventBtnResumePressed;
	
	public override bool Visible {
		get {
			return base.Visible;
		}
		set {
			// The gamepad lock is set only on a real visibility change, to the inverse of the new
			// value, so repeated sets with the same value leave it untouched.
			if (base.Visible != value) {
				GameInput.LockDefaultGamePad(!value);
			}
			
			base.Visible = value;
		}
	}
	
	public override void Awake() {
		base.Awake();
		
		m_vAllButtons.Add("Btn_Pause_Sfx", GetDialogComponent("Btn_Pause_Sfx") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Pause_Music", GetDialogComponent("Btn_Pause_Music") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Pause_Exit", GetDialogComponent("Btn_Pause_Exit") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Pause_No", GetDialogComponent("Btn_Pause_No") as BtnSelectOption);
		m_vAllButtons.Add("Btn_Pause_Yes", GetDialogComponent("Btn_Pause_Yes") as BtnSelectOption);
		
		for (int i = 0; i < _MissionsDetails.Length; i++) {
			// Keeps each icon's starting material as the not-completed look, so UpdateDetails can
			// switch an icon back after it was shown as completed.
			_MissionsDetails[i]._MaterialMissionNotCompleted = _MissionsDetails[i]._StatusIcon.material;
		}
		
		// Details are rebuilt each time the stage starts; opening the menu does not refresh them.
		Stage.EventStartGame += EvStartGame;
	}
	
	public override void OnDestroy() {
		Stage.EventStartGame -= EvStartGame;
		
		base.OnDestroy();
	}
	
	protected override void Start() {
		base.Start();
		
		foreach (KeyValuePair<string, BtnSelectOption> coKeyValue in m_vAllButtons) {
			coKeyValue.Value.Init();
		}
		
		Visible = false;
		
		SetGamePadSetFocus(_ButtonsMover);
		_ButtonsMover.Init(TSingleton<GUICamera>.singleton);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Pause_Sfx"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Pause_Music"].transform);
		_ButtonsMover.AddButton(m_vAllButtons["Btn_Pause_Exit"].transform);
		_ButtonsMover.SetFoucus("Btn_Pause_Exit");
		
		_ButtonsMoverConfirm.Init(TSingleton<GUICamera>.singleton);
		_ButtonsMoverConfirm.AddButton(m_vAllButtons["Btn_Pause_No"].transform);
		_ButtonsMoverConfirm.AddButton(m_vAllButtons["Btn_Pause_Yes"].transform);
	}
	
	protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera) {
		switch (coDialogComponent.name) {
		case "Btn_Pause_Exit":
			EvBtnExitPressed();
			break;
		case "Btn_Pause_Yes":
			EvBtnYesPressed();
			break;
		case "Btn_Pause_No":
			EvBtnNoPressed();
			break;
		case "Btn_A":
			EvKeyESCPressed();
			break;
		}
	}
	
	private void EvBtnExitPressed() {
		_ButtonsMover.Visible = false;
		// Hides the main row and hands focus to the confirm row, starting on No; EvBtnNoPressed
		// undoes these steps.
		_ButtonsMoverConfirm.SetFoucus("Btn_Pause_No");
		SetGamePadSetFocus(_ButtonsMoverConfirm);
		_ButtonsMoverConfirm.Visible = true;
	}
	
	private void EvBtnYesPressed() {
		// The main-menu event fires before the quit event, and both fire before the level load
		// starts.
		if (EventBtnMainMenuPressed != null) {
			EventBtnMainMenuPressed();
		}
		
		if (EventQuitStage != null) {
			EventQuitStage();
		}
		
		TSingleton<FadeScreen>.singleton.LoadLevel("StageSelector", true, false, false);
	}
	
	private void EvBtnNoPressed() {
		_ButtonsMover.Visible = true;
		SetGamePadSetFocus(_ButtonsMover);
		_ButtonsMoverConfirm.Visible = false;
	}
	
	private void EvStartGame() {
		UpdateDetails();
	}

	public override void EvKeyESCPressed() {
		if (!_ButtonsMoverConfirm.Visible) {
			// Resuming requires timeScale below 0.01, meaning the game is stopped. Outside coop,
			// the default gamepad is updated before hiding changes the gamepad lock.
			if (Time.timeScale < 0.01f) {
				if (!GameSettings.CooperativeMode) {
					GameInput.UpdateDefaultGamePad();
				}
				
				Visible = false;
				
				if (EventBtnResumePressed != null) {
					EventBtnResumePressed();
				}
			}
		} else {
			// With the confirm row open, ESC only goes back to the main row.
			EvBtnNoPressed();
		}
	}
	
	void UpdateDetails() {
		bool bUnlockDifficulty = (GameSettings.SelectedDifficulty != EGameDifficulty.Default || TSingleton<MissionsManager>.singleton.AllMissionCompleted);
		
		// Tournament stages hide the high score. Otherwise it is read from the key prefix + stage
		// number + "_HiS" (stage 3 gives prefix + "3_HiS"), defaulting to 0.
		if (GameSettings.IsSelectedTournamentStage) {
			bUnlockDifficulty = false;
			_HiScore.gameObject.SetActive(false);
		} else {
			_HiScore.text = Util.FormatScore(PlayerPrefsWrapper.GetIntSecure(GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.NORMAL) + GameSettings.SelectedStage + "_HiS", 0));
		}

		// Exactly one of the four difficulty badges ends up active; a difficulty outside these
		// cases leaves the badges as they were.
		switch (GameSettings.SelectedDifficulty) {
		case EGameDifficulty.Default:
			_DifficultyData_Default.SetActive(true);
			_DifficultyData_Hard.SetActive(false);
			_DifficultyData_Insine.SetActive(false);
			_DifficultyData_Nightmare.SetActive(false);
			break;
		case EGameDifficulty.Hard:
			_DifficultyData_Default.SetActive(false);
			_DifficultyData_Hard.SetActive(true);
			_DifficultyData_Insine.SetActive(false);
			_DifficultyData_Nightmare.SetActive(false);
			break;
		case EGameDifficulty.Insane:
			_DifficultyData_Default.SetActive(false);
			_DifficultyData_Hard.SetActive(false);
			_DifficultyData_Insine.SetActive(true);
			_DifficultyData_Nightmare.SetActive(false);
			break;
		case EGameDifficulty.Nightmare:
			_DifficultyData_Default.SetActive(false);
			_DifficultyData_Hard.SetActive(false);
			_DifficultyData_Insine.SetActive(false);
			_DifficultyData_Nightmare.SetActive(true);
			break;
		}
		
		_DetailsStageName.text = TSingleton<LocalizationManager>.singleton.GetText(GetStageNameID(GameSettings.SelectedStageType));
		if (!GameSettings.IsSelectedTournamentStage) {
			// Normal stages append a two-digit number, so stage 3 shows as the name followed by "
			// 03".
			_DetailsStageName.text += " " + GameSettings.SelectedStage.ToString("D2");
		}
		_DetailsDifficultyMultiplier.text = "x" + GetMultiplier(GameSettings.SelectedDifficulty);

		// Missions
		for (int i = 0; i < _MissionsDetails.Length; i++) {
			// Slots beyond the mission count are hidden, and missions beyond the slot count are
			// not shown.
			if (i < TSingleton<MissionsManager>.singleton._Missions.Length) {
				_MissionsDetails[i]._Description.gameObject.SetActive(true);
				_MissionsDetails[i]._Description.text = TSingleton<MissionsManager>.singleton._Missions[i].Description;
				
				if (TSingleton<MissionsManager>.singleton._Missions[i].Completed) {
					// Writes the text's current alpha into the shared color field, so only the
					// tint changes and any fade applied to the text is kept.
					_ColorMissionCompleted.a = _MissionsDetails[i]._Description.color.a;
					_MissionsDetails[i]._Description.color = _ColorMissionCompleted;
					_MissionsDetails[i]._StatusIcon.SetMaterialKeepAlpha(TSingleton<MissionsManager>.singleton._Missions[i]._MaterialIconMissionCompleted);
				} else {
					_ColorMissionNotCompleted.a = _MissionsDetails[i]._Description.color.a;
					_MissionsDetails[i]._Description.color = _ColorMissionNotCompleted;
					_MissionsDetails[i]._StatusIcon.SetMaterialKeepAlpha(_MissionsDetails[i]._MaterialMissionNotCompleted);
				}
			} else {
				_MissionsDetails[i]._Description.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Base value by difficulty plus one for each completed mission. For example, Hard with two of
	/// three missions done gives 6 + 2 = 8; a difficulty not listed starts from 0.
	/// </summary>
	public int GetMultiplier(EGameDifficulty eDifficulty) {
		int nMultiplier = 0;
		
		switch (eDifficulty) {
		case EGameDifficulty.Default:
			nMultiplier = 1;
			break;
		case EGameDifficulty.Hard:
			nMultiplier = 6;
			break;
		case EGameDifficulty.Insane:
			nMultiplier = 11;
			break;
		case EGameDifficulty.Nightmare:
			nMultiplier = 16;
			break;
		}
		
		for (int i = 0; i < TSingleton<MissionsManager>.singleton._Missions.Length; i++) {
			nMultiplier += (TSingleton<MissionsManager>.singleton._Missions[i].Completed ? 1 : 0);
		}
		
		return nMultiplier;
	}
	
	private string GetStageNameID(GameSettings.EStageType eStageType) {
		switch (eStageType) {
		case GameSettings.EStageType.NORMAL:
			return _StageLocalizationID;
		case GameSettings.EStageType.TOURNAMENT:
			return _TournamentLocalizationID;
		// An unknown stage type logs an error and falls back to the normal stage ID.
		default:
			Debug.LogError("DialogQuitStage -> GetStageName -> Nieznany Typ! Uzupelnic!");
			break;
		}
		
		return _StageLocalizationID;
	}
}
