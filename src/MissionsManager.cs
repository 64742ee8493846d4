using System;
using UnityEngine;

/// <summary>
/// Missions of the stage being played (selected stage, type and difficulty), as set in the
/// Inspector. A mission counts as completed when its saved flag is set.
/// </summary>
public class MissionsManager : TSingleton<MissionsManager>
{
	[Serializable]
	public class Mission
	{
		public string	_DescriptionID;
		public Material	_MaterialIconMissionCompleted;

		public string Description
		{
			get { return TSingleton<LocalizationManager>.singleton.GetText(_DescriptionID); }
		}

		public bool Completed
		{
			get { return PlayerPrefsWrapper.GetInt(GetNameForMission(GameSettings.SelectedStage, Array.IndexOf(singleton._Missions, this), GameSettings.SelectedDifficulty, GameSettings.SelectedStageType), 0) > 0; }
		}
	}

	public Mission[]	_Missions = new Mission[0];

	public bool AllMissionCompleted
	{
		get
		{
			if (_Missions.Length == 0)
				return false;
			foreach (Mission cMission in _Missions)
				if (!cMission.Completed) return false;
			return true;
		}
	}

	/// <summary>
	/// Save key of one mission's flag, e.g. prefix + "3_M1_Hard".
	/// </summary>
	public static string GetNameForMission(int nStageNr, int nMission, EGameDifficulty eDifficulty, GameSettings.EStageType eStageType)
	{
		return GameSettings.GetShortStageNamePrefix(eStageType) + nStageNr + "_M" + nMission + "_" + eDifficulty;
	}
}
