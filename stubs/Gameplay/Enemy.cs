// Stand-in for the stage gameplay: an enemy unit that can be damaged, killed or escape; no AI.
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public static event Action<Enemy> onKilledEvent;
	public static event Action<Enemy> onEnemyEscaped;

	public event Action<Enemy> EventEnemyDestroyed;

	// Inspector data: points for the kill, stars carried, health.
	public int points;
	public int stars;
	public float health = 100f;

	private bool m_bGone;

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public int GetStarsNo()
	{
		return stars;
	}

	/// <summary>Happening "enemy hit": at no health left the enemy is killed.</summary>
	public void TakeDamage(float fDamage)
	{
		if (m_bGone)
			return;

		health -= fDamage;

		if (health <= 0f)
			Kill();
	}

	/// <summary>Happening "enemy killed": counts for the stage and scores its points.</summary>
	public void Kill()
	{
		if (m_bGone)
			return;

		m_bGone = true;
		health = 0f;

		if (TSingleton<Stage>.IsSingletonCreated)
		{
			++TSingleton<Stage>.singleton._Stats_UnitsDestroyed;
			TSingleton<Stage>.singleton.AddPoints(points);
		}

		if (EventEnemyDestroyed != null)
			EventEnemyDestroyed(this);

		if (onKilledEvent != null)
			onKilledEvent(this);

		Destroy(gameObject);
	}

	/// <summary>Happening "enemy escaped": leaves the stage with its stars.</summary>
	public void Escape()
	{
		if (m_bGone)
			return;

		m_bGone = true;

		if (onEnemyEscaped != null)
			onEnemyEscaped(this);

		Destroy(gameObject);
	}
}
