// Stand-in for the stage gameplay: the ship's laser weapon and its beam, using the saved laser stock; no firing.
using System;
using UnityEngine;

/// <summary>
/// Starting or reusing the laser takes one laser from SaveGame's stock; while it runs, its beam
/// (a BulletLaser on the same GameObject) counts the enemies it kills.
/// </summary>
public class Weapon_Laser : MonoBehaviour
{
	public static event Action<Weapon_Laser> EventLaserStarted;
	public static event Action<Weapon_Laser> EventLaserStopped;
	public static event Action<Weapon_Laser> EventLaserReused;

	private BulletLaser m_Beam;

	/// <summary>Happening "laser started".</summary>
	public void StartLaser()
	{
		if (m_Beam != null || SaveGame.CollectedNumLaser <= 0)
			return;

		SaveGame.CollectedNumLaser = SaveGame.CollectedNumLaser - 1;
		m_Beam = gameObject.AddComponent<BulletLaser>();

		if (EventLaserStarted != null)
			EventLaserStarted(this);
	}

	/// <summary>Happening "laser reused": another laser from stock keeps the running beam on.</summary>
	public void ReuseLaser()
	{
		if (m_Beam == null || SaveGame.CollectedNumLaser <= 0)
			return;

		SaveGame.CollectedNumLaser = SaveGame.CollectedNumLaser - 1;

		if (EventLaserReused != null)
			EventLaserReused(this);
	}

	/// <summary>Happening "laser stopped": the beam is deactivated too.</summary>
	public void StopLaser()
	{
		if (m_Beam == null)
			return;

		BulletLaser coBeam = m_Beam;
		m_Beam = null;
		coBeam.Deactivate();

		if (EventLaserStopped != null)
			EventLaserStopped(this);
	}
}

public class BulletLaser : MonoBehaviour
{
	public static event Action<BulletLaser> EventLaserDeactivated;

	private int m_nNumKilledEnemies;
	private bool m_bDeactivated;

	public int NumKilledEnemies
	{
		get { return m_nNumKilledEnemies; }
	}

	/// <summary>Happening "enemy killed by the laser beam".</summary>
	public void KillEnemy(Enemy coEnemy)
	{
		if (m_bDeactivated || coEnemy == null)
			return;

		++m_nNumKilledEnemies;
		coEnemy.Kill();
	}

	/// <summary>Happening "laser deactivated": reports the beam's kills and removes it.</summary>
	public void Deactivate()
	{
		if (m_bDeactivated)
			return;

		m_bDeactivated = true;

		if (EventLaserDeactivated != null)
			EventLaserDeactivated(this);

		Destroy(this);
	}
}
