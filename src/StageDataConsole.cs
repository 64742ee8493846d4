using UnityEngine;

/// <summary>
/// Saved progress of one stage as the stage-select screen shows it: hi score and the medals of the
/// missions of every difficulty. Subclasses add the rules that make the stage playable.
/// </summary>
public class StageDataConsole : MonoBehaviour
{
	/// <summary>
	/// Values stored under "Stage"+n+"Status". JUST_UNLOCKED waits for the unlock popup,
	/// UNLOCKED_NOT_SELECTED for the first selection after it.
	/// </summary>
	public enum EStageStatus
	{
		LOCKED = 0,
		JUST_UNLOCKED = 1,
		UNLOCKED = 2,
		COMPLETED = 3,
		UNLOCKED_NOT_SELECTED = 4,
	}

	/// <summary>
	/// Missions of one stage at one difficulty. Each mission is stored under
	/// MissionsManager.GetNameForMission: 0 not done, 1 done, 2 done but its medal not yet awarded.
	/// </summary>
	public class MissionsData
	{
		public const int NUM_MISSIONS = 4;

		private string[]	m_vKeys = new string[NUM_MISSIONS];
		private int[]		m_vStates = new int[NUM_MISSIONS];

		public MissionsData(GameSettings.EStageType eStageType, int nStageNr, EGameDifficulty eDifficulty)
		{
			for (int i = 0; i < NUM_MISSIONS; ++i)
			{
				m_vKeys[i] = MissionsManager.GetNameForMission(nStageNr, i, eDifficulty, eStageType);
				m_vStates[i] = PlayerPrefsWrapper.GetInt(m_vKeys[i], 0);
			}
		}

		public bool IsCompleted(int nMission)		{ return nMission >= 0 && nMission < NUM_MISSIONS && m_vStates[nMission] == 1; }
		public bool IsJustCompleted(int nMission)	{ return nMission >= 0 && nMission < NUM_MISSIONS && m_vStates[nMission] == 2; }

		public int NumCompleted
		{
			get
			{
				int nNum = 0;
				for (int i = 0; i < NUM_MISSIONS; ++i)
					if (m_vStates[i] > 0) ++nNum;
				return nNum;
			}
		}

		public bool AllCompleted	{ get { return NumCompleted == NUM_MISSIONS; } }

		public bool HasJustCompleted
		{
			get
			{
				for (int i = 0; i < NUM_MISSIONS; ++i)
					if (m_vStates[i] == 2) return true;
				return false;
			}
		}

		/// <summary>
		/// Awards the medal of the first mission waiting for it; false when none waits.
		/// </summary>
		public bool UpdateJustCompleted()
		{
			for (int i = 0; i < NUM_MISSIONS; ++i)
			{
				if (m_vStates[i] == 2)
				{
					m_vStates[i] = 1;
					PlayerPrefsWrapper.SetInt(m_vKeys[i], 1);
					return true;
				}
			}
			return false;
		}
	}

	private static readonly EGameDifficulty[] DIFFICULTIES = { EGameDifficulty.Default, EGameDifficulty.Hard, EGameDifficulty.Insane, EGameDifficulty.Nightmare };

	protected int							m_nStageNr;
	protected DialogSelectStageConsole		m_coDialog;
	private MissionsData[]					m_vMissions = new MissionsData[0];
	private bool							m_bSelected;

	public virtual GameSettings.EStageType StageType	{ get { return GameSettings.EStageType.NORMAL; } }

	public bool	Selected	{ get { return m_bSelected; } set { m_bSelected = value; } }

	public int HiScore
	{
		get { return PlayerPrefsWrapper.GetIntSecure(GameSettings.GetShortStageNamePrefix(StageType) + m_nStageNr + "_HiS", 0); }
	}

	public bool IsCompleted
	{
		get { return GameSettings.IsStageCompleted(StageType, m_nStageNr); }
	}

	public int TotalNumMedals
	{
		get
		{
			int nNum = 0;
			foreach (MissionsData cMissions in m_vMissions)
				nNum += cMissions.NumCompleted;
			return nNum;
		}
	}

	public bool HasMissionJustUnlocked
	{
		get
		{
			foreach (MissionsData cMissions in m_vMissions)
				if (cMissions.HasJustCompleted) return true;
			return false;
		}
	}

	public MissionsData GetMissionsData(EGameDifficulty eDifficulty)
	{
		int nIdx = System.Array.IndexOf(DIFFICULTIES, eDifficulty);
		return nIdx >= 0 && nIdx < m_vMissions.Length ? m_vMissions[nIdx] : null;
	}

	/// <summary>
	/// Awards one waiting medal; true when one was awarded.
	/// </summary>
	public bool UpdateMissionsJustCompleted()
	{
		foreach (MissionsData cMissions in m_vMissions)
			if (cMissions.UpdateJustCompleted()) return true;
		return false;
	}

	/// <summary>
	/// Loads the stage's missions; the dialog may be null (pause menu).
	/// </summary>
	public virtual void Init(int nStageNr, DialogSelectStageConsole coDialog)
	{
		m_nStageNr = nStageNr;
		m_coDialog = coDialog;
		m_vMissions = new MissionsData[DIFFICULTIES.Length];
		for (int i = 0; i < DIFFICULTIES.Length; ++i)
			m_vMissions[i] = new MissionsData(StageType, nStageNr, DIFFICULTIES[i]);
	}

	public virtual void InitState(DialogSelectStageConsole coDialog)
	{
		if (coDialog != null)
			m_coDialog = coDialog;
	}
}
