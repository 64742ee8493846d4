/*
 * On touching a ground-layer collider the piece may spawn a ground effect and is destroyed. On a
 * water-layer collider it may spawn a splash and loses its rigidbody and collider, so it stops
 * simulating but stays visible.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
	public GameObject _GroundHitFx;
	public LayerMask _GroundLayerMask;
	public GameObject _WaterHitFx;
	public LayerMask _WaterLayerMask;

	void OnTriggerEnter(Collider other)
	{
		int layerMask = 1 << other.gameObject.layer;
		bool nullifyH = true;

		// On quality levels up to 1, one coin flip decides whether effects appear, shared by the
		// ground and water checks.
		if (QualityManager._Selected != null && (int)QualityManager._Selected._QualityLevel <= 1)
		{
			// Show only half on the low-end devices
			nullifyH = Random.value < 0.5f ? true : false;
		}

		if ((layerMask & _GroundLayerMask.value) != 0 && _GroundHitFx)
		{
			if (nullifyH == true)
			{
				GameObject hitFx = (GameObject)Instantiate(_GroundHitFx, transform.position, Quaternion.identity);
				hitFx.transform.parent = PoolManager.singleton.transform;
			}

			Destroy(gameObject);
		}
		
		if ((layerMask & _WaterLayerMask.value) != 0 && _WaterHitFx)
		{
			if (nullifyH == true)
			{
				GameObject hitFx = (GameObject)Instantiate(_WaterHitFx, transform.position, Quaternion.identity);
				hitFx.transform.parent = PoolManager.singleton.transform;
			}

			Destroy(rigidbody);
			Destroy(collider);
		}
	}
}
