// Stand-in for the stage gameplay: an enemy wave, here only its destruction by an energy shield.
using System;

public class Wave
{
	public static event Action EventWaveDestroyedByEnergyShield;

	/// <summary>Happening "wave destroyed by an energy shield": kills the wave's enemies.</summary>
	public static void DestroyByEnergyShield(params Enemy[] vEnemies)
	{
		foreach (Enemy coEnemy in vEnemies)
		{
			if (coEnemy != null)
				coEnemy.Kill();
		}

		if (EventWaveDestroyedByEnergyShield != null)
			EventWaveDestroyedByEnergyShield();
	}
}
