using UnityEngine;

/// <summary>
/// Star prices of one shop item: _Prices[0] equips it (level -1), _Prices[n + 1] buys level n + 1.
/// Levels past the table cost its last price.
/// </summary>
public class UpgradeData : MonoBehaviour
{
	public int[]	_Prices = { 500, 1000, 2000, 3500, 5000, 7500, 10000, 15000, 20000, 30000, 40000 };

	public int GetUpgradePrice(int nUpgradeLevel)
	{
		if (_Prices == null || _Prices.Length == 0)
			return int.MaxValue;
		return _Prices[Mathf.Clamp(nUpgradeLevel + 1, 0, _Prices.Length - 1)];
	}
}
