using UnityEngine;

/// <summary>
/// The tournament stage: open once the required normal stage is completed, playable while signed in
/// and a tournament is running.
/// </summary>
public class StageDataTournamentConsole : StageDataConsole
{
	public int	_RequiredCompletedStage = 3;

	public override GameSettings.EStageType StageType	{ get { return GameSettings.EStageType.TOURNAMENT; } }

	public bool HasRequiredNumCompletedStages
	{
		get { return GameSettings.IsStageCompleted(GameSettings.EStageType.NORMAL, _RequiredCompletedStage); }
	}

	public bool IsTournamentActive
	{
		get { return Tournament.singleton != null && Tournament.singleton.IsActive; }
	}

	public bool IsPlayable
	{
		get { return HasRequiredNumCompletedStages && IDGameCenterWrapper.singleton != null && IDGameCenterWrapper.singleton.IsLoggedIn && IsTournamentActive; }
	}

	public void InitAvailable(int nStageNr, DialogSelectStageConsole coDialog)
	{
		Init(nStageNr, coDialog);
	}
}
