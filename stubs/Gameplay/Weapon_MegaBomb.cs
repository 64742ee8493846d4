// Stand-in for the stage gameplay: the mega bomb (using the saved bomb stock) and the blast wave that counts its kills.
using System;
using UnityEngine;

public class Weapon_MegaBomb
{
	/// <summary>(bombs left)</summary>
	public static event Action<int> EventMegaBombActivated;

	/// <summary>Happening "mega bomb activated": takes one bomb from stock and starts a new blast wave.</summary>
	public static void Activate()
	{
		if (SaveGame.CollectedNumMegaBomb <= 0)
			return;

		SaveGame.CollectedNumMegaBomb = SaveGame.CollectedNumMegaBomb - 1;
		MegaBombWave.Begin();

		if (EventMegaBombActivated != null)
			EventMegaBombActivated(SaveGame.CollectedNumMegaBomb);
	}
}

public class MegaBombWave
{
	/// <summary>(enemies killed by the wave)</summary>
	public static event Action<int> EventWaveFinished;

	private static int s_nNumKilled;

	internal static void Begin()
	{
		s_nNumKilled = 0;
	}

	/// <summary>Happening "enemy killed by the mega bomb wave".</summary>
	public static void KillEnemy(Enemy coEnemy)
	{
		if (coEnemy == null)
			return;

		++s_nNumKilled;
		coEnemy.Kill();
	}

	/// <summary>Happening "mega bomb wave finished": reports the wave's kills.</summary>
	public static void Finish()
	{
		int nNumKilled = s_nNumKilled;
		s_nNumKilled = 0;

		if (EventWaveFinished != null)
			EventWaveFinished(nNumKilled);
	}
}
