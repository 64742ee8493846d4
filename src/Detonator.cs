/*
 * Blows up a linked enemy a random delay after the camera comes within ten fast-position steps of
 * it. It destroys a set of linked objects if the enemy is destroyed some other way.
 */
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public Enemy _DetonateEnemy;
	public Vector2 _DelayMinMax;
	public GameObject[] _DestroyObjects;

	int m_nFastPos;
	bool m_bVisible = true;

	void Awake()
	{
		Stage.EventStartGame += EvStartGame;
		_DetonateEnemy.EventEnemyDestroyed += EvEnemyDestroyed;
	}

	void OnDestroy()
	{
		Stage.EventStartGame -= EvStartGame;
		_DetonateEnemy.EventEnemyDestroyed -= EvEnemyDestroyed;
	}

	void Update()
	{
		if (m_bVisible == false)
		{
			// Calculate distance to enemy
			int distance = m_nFastPos - GameCamera.singleton.fast_pos;
			// Negative distances also pass, so an enemy already behind the camera still detonates;
			// the flag flips first so Invoke is scheduled only once.
			if (distance < 10)
			{
				m_bVisible = true;
                float delay = Random.Range(_DelayMinMax.x, _DelayMinMax.y);
				
                Invoke("Detonate", delay);
			}
		}
	}

	void Detonate()
	{
		// Unsubscribing first keeps this detonation from destroying _DestroyObjects, and zero
		// points keeps the kill from scoring.
		_DetonateEnemy.EventEnemyDestroyed -= EvEnemyDestroyed;
		_DetonateEnemy.points = 0;
		_DetonateEnemy.TakeDamage(1000f);
	}

	/// <summary>
	/// Event functions
	/// </summary>
	void EvStartGame()
	{
		m_nFastPos = GameCamera.singleton.DistanceToFastPos(_DetonateEnemy.Position.z);
		m_bVisible = false;
	}

	void EvEnemyDestroyed(Enemy enemy)
	{
		foreach (GameObject obj in _DestroyObjects)
		{
			if (obj)
			{
				Destroy(obj);
			}
		}
	}
}
