/*
 * After _Delay seconds, emits one stationary, faintly transparent white particle from each listed
 * system; a delay of zero or less emits nothing.
 */
using UnityEngine;

public class EmitParticle : MonoBehaviour
{
	public ParticleSystem[] _ParticleSystems;
	public float _Delay;

	void Start()
	{
		if (_Delay > 0f)
		{
			Invoke("Emit", _Delay);
		}
	}

	void Emit()
	{
		Debug.Log("Emitting particles");
		foreach (ParticleSystem ps in _ParticleSystems)
		{
			ps.Emit(ps.transform.position, Vector3.zero, 1f, 1f, new Color32(255, 255, 255, 5));
		}
	}
}
