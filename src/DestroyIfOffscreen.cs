/*
 * Destroys its object once the camera's fast position is more than _Distance steps past the
 * object's; in bonus stages it removes only itself.
 */
using UnityEngine;

public class DestroyIfOffscreen : MonoBehaviour 
{
	public int _Distance = 8;
	
	Transform m_CoTransform;

	void Start()
	{
		if (TSingleton<Stage>.singleton._BonusStage)
		{
			Destroy(this);
			return;
		}

		m_CoTransform = transform;
	}

	void Update()
	{
		if (m_CoTransform)
		{
			int distance = GameCamera.singleton.fast_pos - GameCamera.singleton.DistanceToFastPos(m_CoTransform.position.z);
			if (distance > _Distance)
			{
				Destroy(gameObject);
			}
		}
	}
}
