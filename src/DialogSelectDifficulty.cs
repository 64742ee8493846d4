using UnityEngine;

/// <summary>
/// Difficulty choice of the selected stage, opened by name from the stage screen. It shows one button
/// per playable difficulty with the stage's mission dots of that difficulty; A stores the difficulty and
/// loads the stage, back returns to the stage screen.
/// </summary>
public class DialogSelectDifficulty : TDialog
{
	public TButtonsMover _ButtonsMover;
	public BtnSelectDifficulty[] _Buttons;		// in EGameDifficulty order: Normal, Hard, Insane, Nightmare

	public override bool Visible
	{
		set
		{
			base.Visible = value;

			if (value)
				InitShow();
		}
	}

	protected override void Start()
	{
		base.Start();

		_ButtonsMover.Init(TSingleton<GUICamera>.singleton);
		for (int i = 0; i < _Buttons.Length; ++i)
			_ButtonsMover.AddButton(_Buttons[i].transform);

		SetGamePadSetFocus(_ButtonsMover);

		Visible = false;
	}

	public override void OnDestroy()
	{
		FadeScreen.EventEndShowing -= EvFadeToDialogSelectStageCompleted;

		base.OnDestroy();
	}

	/// <summary>
	/// A difficulty is playable once every mission of the one before it is completed; Nightmare also
	/// needs Nightmare unlocked. The stored difficulty keeps the focus while it is still playable.
	/// </summary>
	private void InitShow()
	{
		int nStage = GameSettings.SelectedStage;
		bool bPrevCompleted = true;

		for (int i = 0; i < _Buttons.Length; ++i)
		{
			EGameDifficulty eDifficulty = (EGameDifficulty)i;
			StageDataConsole.MissionsData cMissions = new StageDataConsole.MissionsData(GameSettings.SelectedStageType, nStage, eDifficulty);
			bool bPlayable = bPrevCompleted && (eDifficulty != EGameDifficulty.Nightmare || GameSettings.NightmareUnlocked);

			_Buttons[i].SetVisible(bPlayable);
			if (bPlayable)
				_Buttons[i].Init(nStage, cMissions);

			bPrevCompleted = bPlayable && cMissions.AllCompleted;
		}

		int nSelected = (int)GameSettings.SelectedDifficulty;
		if (nSelected < 0 || nSelected >= _Buttons.Length || !_Buttons[nSelected].Visible)
			nSelected = 0;

		_ButtonsMover.SetFoucus(_Buttons[nSelected].name);
	}

	protected override void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera)
	{
		// Presses during a running transition are ignored.
		int nDifficulty = System.Array.IndexOf(_Buttons, coDialogComponent as BtnSelectDifficulty);
		if (nDifficulty < 0 || TSingleton<FadeScreen>.singleton.Visible)
			return;

		GameSettings.SelectedDifficulty = (EGameDifficulty)nDifficulty;
		TSingleton<FadeScreen>.singleton.LoadLevel(GameSettings.SelectedStageName, true, true, true);
	}

	public override void EvKeyESCPressed()
	{
		if (TSingleton<FadeScreen>.singleton.Visible)
			return;

		base.EvKeyESCPressed();

		FadeScreen.EventEndShowing -= EvFadeToDialogSelectStageCompleted;
		FadeScreen.EventEndShowing += EvFadeToDialogSelectStageCompleted;

		TSingleton<FadeScreen>.singleton.Visible = true;
	}

	/// <summary>
	/// Under the full fade this dialog is hidden, the stage screen shown, then the fade cleared.
	/// </summary>
	private void EvFadeToDialogSelectStageCompleted()
	{
		FadeScreen.EventEndShowing -= EvFadeToDialogSelectStageCompleted;

		Visible = false;
		TSingleton<DialogManager>.singleton.ShowDialog("DialogSelectStageConsole");
		TSingleton<FadeScreen>.singleton.Visible = false;
	}
}
