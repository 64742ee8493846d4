// Stand-in for the in-app billing service: it answers unpaid (a purchase fails, a restore finds nothing).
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

	private List<string> m_vOwnedProducts = new List<string>();

	/// <summary>Test-only: the store account is given this product.</summary>
	public void AddOwnedProduct(string strProductId)
	{
		if (!m_vOwnedProducts.Contains(strProductId))
			m_vOwnedProducts.Add(strProductId);
	}

	public void PurchaseProduct(string strProductId)
	{
		if (m_vOwnedProducts.Contains(strProductId))
		{
			if (EventPurchaseSucceeded != null)
				EventPurchaseSucceeded(strProductId);
		}
		else if (EventPurchaseFailed != null)
		{
			EventPurchaseFailed(strProductId, "payment not completed");
		}
	}

	/// <summary>Reports the products the store account owns; the stand-in shows no store window, so bSilent changes nothing.</summary>
	public void RestoreCompletedTransactions(bool bSilent)
	{
		if (EventRestoreCompleted != null)
			EventRestoreCompleted(m_vOwnedProducts.ToArray());
	}
}
