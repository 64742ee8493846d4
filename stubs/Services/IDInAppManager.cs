// Stand-in for the in-app billing service: it answers unpaid (a purchase fails, a restore finds nothing); its store window's answer is printed.
using System;
using System.Collections.Generic;

/// <summary>
/// The store account owns nothing. Only a test's own call to AddOwnedProduct gives it a product; then a
/// purchase of that product succeeds and a restore returns it.
/// </summary>
public class IDInAppManager : TSingleton<IDInAppManager>
{
	[Serializable]
	public class InAppData
	{
	}

	/// <summary>Product id of a purchase that went through.</summary>
	public static event Action<string>			EventPurchaseSucceeded;
	/// <summary>Product id and the store's error text of a purchase that failed.</summary>
	public static event Action<string, string>	EventPurchaseFailed;
	/// <summary>Product ids found by a restore (empty when nothing was restored).</summary>
	public static event Action<string[]>		EventRestoreCompleted;

	public InAppData[]	_InApps;

	/// <summary>The text of the store's own window with the last answer, until the host has printed it.</summary>
	public string StoreWindow;

	private List<string> m_vOwnedProducts = new List<string>();

	/// <summary>Test-only: the store account is given this product.</summary>
	public void AddOwnedProduct(string strProductId)
	{
		if (!m_vOwnedProducts.Contains(strProductId))
			m_vOwnedProducts.Add(strProductId);
	}

	public void PurchaseProduct(string strProductId)
	{
		bool bPaid = m_vOwnedProducts.Contains(strProductId);
		StoreWindow = "purchase " + strProductId + (bPaid ? ": paid" : ": not paid");
		if (bPaid)
		{
			if (EventPurchaseSucceeded != null)
				EventPurchaseSucceeded(strProductId);
		}
		else if (EventPurchaseFailed != null)
		{
			EventPurchaseFailed(strProductId, "payment not completed");
		}
	}

	/// <summary>Reports the products the store account owns; unless bSilent, the store's window tells what it found.</summary>
	public void RestoreCompletedTransactions(bool bSilent)
	{
		if (!bSilent)
			StoreWindow = "restore: " + (m_vOwnedProducts.Count == 0 ? "nothing to restore" : string.Join(", ", m_vOwnedProducts));
		if (EventRestoreCompleted != null)
			EventRestoreCompleted(m_vOwnedProducts.ToArray());
	}
}
