using UnityEngine;

/// <summary>
/// Player settings and the current stage selection. Stored ones are read from and written to
/// PlayerPrefs on each access; the control type holds for the running session only. Mouse control
/// and co-op play are not offered.
/// </summary>
public static class GameSettings
{
	public enum EStageType
	{
		NORMAL = 0,
		BONUS,
		TOURNAMENT,
		CLASSIC,
	}

	public enum EControlType
	{
		TOUCH = 0,
		JOYSTICK,
	}

	private static EControlType m_eControlType = EControlType.TOUCH;

	public static EControlType ControlType
	{
		get { return m_eControlType; }
		set { m_eControlType = value; }
	}

	public static bool MouseEnabled { get { return false; } }
	public static bool CooperativeMode { get { return false; } }

	/// <summary>
	/// 0..1, full volume until set.
	/// </summary>
	public static float MusicVolume
	{
		get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
		set { PlayerPrefs.SetFloat("MusicVolume", Mathf.Clamp01(value)); }
	}

	public static float SfxVolume
	{
		get { return PlayerPrefs.GetFloat("SfxVolume", 1f); }
		set { PlayerPrefs.SetFloat("SfxVolume", Mathf.Clamp01(value)); }
	}

	public static EGameDifficulty SelectedDifficulty
	{
		get { return (EGameDifficulty)PlayerPrefs.GetInt("SelectedDifficulty", (int)EGameDifficulty.Default); }
		set { PlayerPrefs.SetInt("SelectedDifficulty", (int)value); }
	}

	public static bool NightmareUnlocked
	{
		get { return PlayerPrefs.GetInt("NightmareUnlocked", 0) == 1; }
		set { PlayerPrefs.SetInt("NightmareUnlocked", value ? 1 : 0); }
	}

	/// <summary>
	/// Stage number from 1; -1 until a stage has ever been selected.
	/// </summary>
	public static int SelectedStage
	{
		get { return PlayerPrefs.GetInt("SelectedStage", -1); }
		set { PlayerPrefs.SetInt("SelectedStage", value); }
	}

	public static EStageType SelectedStageType
	{
		get { return (EStageType)PlayerPrefs.GetInt("SelectedStageType", (int)EStageType.NORMAL); }
		set { PlayerPrefs.SetInt("SelectedStageType", (int)value); }
	}

	/// <summary>
	/// Level loaded for the selection: prefix and number, e.g. "Stage3" or "StageT1".
	/// </summary>
	public static string SelectedStageName
	{
		get { return GetShortStageNamePrefix(SelectedStageType) + SelectedStage; }
	}

	public static bool IsSelectedNormalStage { get { return SelectedStageType == EStageType.NORMAL; } }
	public static bool IsSelectedBonusStage { get { return SelectedStageType == EStageType.BONUS; } }
	public static bool IsSelectedTournamentStage { get { return SelectedStageType == EStageType.TOURNAMENT; } }

	/// <summary>
	/// Prefix of the per-stage keys ("Stage1Status", "StageB1Status", prefix + n + "_HiS") and of
	/// the stage level names.
	/// </summary>
	public static string GetShortStageNamePrefix(EStageType eStageType)
	{
		switch (eStageType)
		{
			case EStageType.BONUS: return "StageB";
			case EStageType.TOURNAMENT: return "StageT";
			case EStageType.CLASSIC: return "StageC";
			default: return "Stage";
		}
	}

	public static bool IsStageCompleted(EStageType eStageType, int nStageNr)
	{
		return PlayerPrefs.GetInt(GetShortStageNamePrefix(eStageType) + nStageNr + "Status", 1) == (int)StageDataConsole.EStageStatus.COMPLETED;
	}

	/// <summary>
	/// Writes the settings out, so after a progress reset the stored values are the cleared ones.
	/// </summary>
	public static void SaveConfig()
	{
		MusicVolume = MusicVolume;
		SfxVolume = SfxVolume;
		PlayerPrefs.Save();
	}
}
