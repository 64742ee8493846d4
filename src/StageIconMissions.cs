using UnityEngine;

/// <summary>
/// Medals of a stage icon. _Medals are slots shown for the medals already awarded (a mission just
/// completed waits for UpdateMissionsJustCompleted); _Difficulties are the Hard, Insane and Nightmare
/// marks, each shown once every medal of the difficulty before it is awarded.
/// </summary>
public class StageIconMissions : MonoBehaviour
{
	public GameObject[]		_Medals;
	public GameObject[]		_Difficulties;

	private static readonly EGameDifficulty[] DIFFICULTIES = { EGameDifficulty.Default, EGameDifficulty.Hard, EGameDifficulty.Insane, EGameDifficulty.Nightmare };

	private StageDataNormalConsole	m_coStageData;
	private int						m_nShownDifficulties;

	public void Init(StageDataNormalConsole coStageData)
	{
		m_coStageData = coStageData;
		ShowMedals();
		m_nShownDifficulties = NumUnlockedDifficulties();
		ShowDifficulties();
	}

	/// <summary>
	/// Called after the stage data has awarded one waiting medal.
	/// </summary>
	public void UpdateMissionsJustCompleted()
	{
		ShowMedals();
	}

	public bool HasDifficultiesJustUnlocked()
	{
		return NumUnlockedDifficulties() > m_nShownDifficulties;
	}

	public void UpdatetDifficultiesJustUnlocked(int nStageNr)
	{
		m_nShownDifficulties = NumUnlockedDifficulties();
		ShowDifficulties();
	}

	private int NumAwarded(EGameDifficulty eDifficulty)
	{
		StageDataConsole.MissionsData cMissions = m_coStageData.GetMissionsData(eDifficulty);
		int nNum = 0;
		for (int i = 0; cMissions != null && i < StageDataConsole.MissionsData.NUM_MISSIONS; ++i)
		{
			if (cMissions.IsCompleted(i))
				++nNum;
		}
		return nNum;
	}

	private void ShowMedals()
	{
		int nAwarded = 0;
		for (int i = 0; i < DIFFICULTIES.Length; ++i)
			nAwarded += NumAwarded(DIFFICULTIES[i]);

		for (int i = 0; i < _Medals.Length; ++i)
			_Medals[i].SetActive(i < nAwarded);
	}

	private int NumUnlockedDifficulties()
	{
		int nNum = 0;
		while (nNum < _Difficulties.Length && nNum + 1 < DIFFICULTIES.Length && NumAwarded(DIFFICULTIES[nNum]) == StageDataConsole.MissionsData.NUM_MISSIONS)
			++nNum;
		return nNum;
	}

	private void ShowDifficulties()
	{
		for (int i = 0; i < _Difficulties.Length; ++i)
			_Difficulties[i].SetActive(i < m_nShownDifficulties);
	}
}
