using System;
using UnityEngine;

/// <summary>
/// Whether the full version (the stages past the free ones) has been bought. Only the billing
/// service's report of a purchase or a restore that found the product sets it; it is kept under a
/// secure key and written back by SaveConfig (so a progress reset keeps the purchase).
/// </summary>
public class BillingManager
{
	private const string KEY_STAGES_UNLOCKED = "IAPStagesUnlocked";

	/// <summary>
	/// Raised after a purchase of the full version: true when it went through.
	/// </summary>
	public static event Action<bool> EventStagesUnlockedPurchased;

	private static bool		m_bIAPStagesUnlocked;
	private static bool		m_bLoaded;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterBillingEvents()
	{
		IDInAppManager.EventPurchaseSucceeded += EvPurchaseSucceeded;
		IDInAppManager.EventPurchaseFailed += EvPurchaseFailed;
		IDInAppManager.EventRestoreCompleted += EvRestoreCompleted;
	}

	public static bool IAPStagesUnlocked
	{
		get
		{
			Load();
			return m_bIAPStagesUnlocked;
		}
		set
		{
			Load();
			m_bIAPStagesUnlocked = value;
			SaveConfig();
		}
	}

	public static void SaveConfig()
	{
		Load();
		PlayerPrefsWrapper.SetIntSecure(KEY_STAGES_UNLOCKED, m_bIAPStagesUnlocked ? 1 : 0);
	}

	/// <summary>
	/// Read once; after the save is wiped the known value stays until SaveConfig writes it back.
	/// </summary>
	private static void Load()
	{
		if (!m_bLoaded)
			m_bIAPStagesUnlocked = PlayerPrefsWrapper.GetIntSecure(KEY_STAGES_UNLOCKED, 0) == 1;
		m_bLoaded = true;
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
