using UnityEngine;

/// <summary>
/// A normal stage: it unlocks once the previous stage is completed and enough medals are collected;
/// stages past the free ones also need the full version bought through billing.
/// </summary>
public class StageDataNormalConsole : StageDataConsole
{
	public int	_NumMedalsToUnlock = 0;		// total medals over all stages needed to unlock
	public const int	_NumFreeStages = 2;		// later stages need the full version

	private EStageStatus	m_eStatus = EStageStatus.LOCKED;

	private string StatusKey	{ get { return "Stage" + m_nStageNr + "Status"; } }

	/// <summary>
	/// The stored status, read as LOCKED while the full version is missing.
	/// </summary>
	public EStageStatus StageState
	{
		get { return RequireInAppToPlay ? EStageStatus.LOCKED : m_eStatus; }
		set
		{
			m_eStatus = value;
			PlayerPrefsWrapper.SetInt(StatusKey, (int)value);
		}
	}

	public bool IsPlayable					{ get { return StageState != EStageStatus.LOCKED; } }
	public bool IsJustUnlocked				{ get { return StageState == EStageStatus.JUST_UNLOCKED; } }
	public bool IsJustUnlockedNotSelected	{ get { return StageState == EStageStatus.UNLOCKED_NOT_SELECTED; } }

	public bool RequireInAppToPlay
	{
		get { return m_nStageNr > _NumFreeStages && !BillingManager.IAPStagesUnlocked; }
	}

	public bool RequirePrevStageToPlay
	{
		get { return m_nStageNr > 1 && !GameSettings.IsStageCompleted(GameSettings.EStageType.NORMAL, m_nStageNr - 1); }
	}

	/// <summary>
	/// The medals needed while the player has fewer, otherwise 0.
	/// </summary>
	public int RequireMedalsToPlay
	{
		get
		{
			int nMedals = m_coDialog != null ? m_coDialog.TotalNumMedals : 0;
			return nMedals < _NumMedalsToUnlock ? _NumMedalsToUnlock : 0;
		}
	}

	public override void Init(int nStageNr, DialogSelectStageConsole coDialog)
	{
		base.Init(nStageNr, coDialog);
		LoadStatus();
	}

	/// <summary>
	/// A locked stage whose requirements are now met becomes JUST_UNLOCKED.
	/// </summary>
	public override void InitState(DialogSelectStageConsole coDialog)
	{
		base.InitState(coDialog);
		LoadStatus();
		if (m_eStatus == EStageStatus.LOCKED && !RequireInAppToPlay && !RequirePrevStageToPlay && RequireMedalsToPlay == 0)
			StageState = EStageStatus.JUST_UNLOCKED;
	}

	private void LoadStatus()
	{
		m_eStatus = (EStageStatus)PlayerPrefsWrapper.GetInt(StatusKey, m_nStageNr == 1 ? (int)EStageStatus.JUST_UNLOCKED : (int)EStageStatus.LOCKED);
	}
}
