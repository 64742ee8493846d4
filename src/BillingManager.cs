using System;
using UnityEngine;

/// <summary>
/// Whether the full version (the stages past the free ones) has been bought. Only the billing
/// service's report of a purchase or a restore that found the product sets it; it is kept under a
/// secure key, read when the program starts and written back by SaveConfig (so a progress reset
/// keeps the purchase).
/// </summary>
public class BillingManager : TSingleton<BillingManager>
{
	private const string KEY_STAGES_UNLOCKED = "IAPStagesUnlocked";

	/// <summary>
	/// Raised after a purchase of the full version: true when it went through.
	/// </summary>
	public static event Action<bool> EventStagesUnlockedPurchased;

	private static bool		m_bIAPStagesUnlocked;

	/// <summary>
	/// Read once; after the save is wiped the known value stays until SaveConfig writes it back.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (this != singleton)
			return;
		m_bIAPStagesUnlocked = PlayerPrefsWrapper.GetIntSecure(KEY_STAGES_UNLOCKED, 0) == 1;
		IDInAppManager.EventPurchaseSucceeded += EvPurchaseSucceeded;
		IDInAppManager.EventPurchaseFailed += EvPurchaseFailed;
		IDInAppManager.EventRestoreCompleted += EvRestoreCompleted;
	}

	protected override void OnDestroy()
	{
		if (this == singleton)
		{
			IDInAppManager.EventPurchaseSucceeded -= EvPurchaseSucceeded;
			IDInAppManager.EventPurchaseFailed -= EvPurchaseFailed;
			IDInAppManager.EventRestoreCompleted -= EvRestoreCompleted;
		}
		base.OnDestroy();
	}

	public static bool IAPStagesUnlocked
	{
		get { return m_bIAPStagesUnlocked; }
		set
		{
			m_bIAPStagesUnlocked = value;
			SaveConfig();
		}
	}

	public static void SaveConfig()
	{
		PlayerPrefsWrapper.SetIntSecure(KEY_STAGES_UNLOCKED, m_bIAPStagesUnlocked ? 1 : 0);
	}

	// The full version is the only product the game sells.
	private static void EvPurchaseSucceeded(string strProductId)
	{
		IAPStagesUnlocked = true;
		if (EventStagesUnlockedPurchased != null)
			EventStagesUnlockedPurchased(true);
	}

	private static void EvPurchaseFailed(string strProductId, string strError)
	{
		if (EventStagesUnlockedPurchased != null)
			EventStagesUnlockedPurchased(false);
	}

	private static void EvRestoreCompleted(string[] vProductIds)
	{
		if (vProductIds.Length == 0)
			return;
		IAPStagesUnlocked = true;
		if (EventStagesUnlockedPurchased != null)
			EventStagesUnlockedPurchased(true);
	}
}
