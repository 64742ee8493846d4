// Stand-in for the stage gameplay: the power-up bonuses (energy shield, laser, mega bomb) that add to the saved stock.
using System;
using UnityEngine;

public class BonusEnergyShield : MonoBehaviour
{
	public static event Action<BonusEnergyShield> EventEnergyShieldCollected;

	/// <summary>Happening "energy shield collected": one more shield, up to GlobalGameData's maximum.</summary>
	public void Collect()
	{
		int nMax = TSingleton<GlobalGameData>.IsSingletonCreated ? TSingleton<GlobalGameData>.singleton._MaxNumCollectedEnergyShield : int.MaxValue;
		SaveGame.CollectedNumEnergyShield = Mathf.Min(SaveGame.CollectedNumEnergyShield + 1, nMax);

		if (EventEnergyShieldCollected != null)
			EventEnergyShieldCollected(this);

		Destroy(gameObject);
	}
}

public class BonusLaser : MonoBehaviour
{
	public static event Action<BonusLaser, Player> EventLaserCollected;

	/// <summary>Happening "laser collected" by coPlayer: one more laser, up to GlobalGameData's maximum.</summary>
	public void Collect(Player coPlayer)
	{
		int nMax = TSingleton<GlobalGameData>.IsSingletonCreated ? TSingleton<GlobalGameData>.singleton._MaxNumCollectedLaser : int.MaxValue;
		SaveGame.CollectedNumLaser = Mathf.Min(SaveGame.CollectedNumLaser + 1, nMax);

		if (EventLaserCollected != null)
			EventLaserCollected(this, coPlayer);

		Destroy(gameObject);
	}
}

public class BonusMegaBomb : MonoBehaviour
{
	public static event Action<BonusMegaBomb> EventMegaBombCollected;

	/// <summary>Happening "mega bomb collected": one more bomb, up to GlobalGameData's maximum.</summary>
	public void Collect()
	{
		int nMax = TSingleton<GlobalGameData>.IsSingletonCreated ? TSingleton<GlobalGameData>.singleton._MaxNumCollectedMegaBomb : int.MaxValue;
		SaveGame.CollectedNumMegaBomb = Mathf.Min(SaveGame.CollectedNumMegaBomb + 1, nMax);

		if (EventMegaBombCollected != null)
			EventMegaBombCollected(this);

		Destroy(gameObject);
	}
}
