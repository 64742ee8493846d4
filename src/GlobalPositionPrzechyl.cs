/*
 * Tilts the object about its forward axis in proportion to its smoothed horizontal speed, clamped
 * to plus or minus MaxPrzechyl degrees.
 */
using UnityEngine;

public class GlobalPositionPrzechyl : MonoBehaviour {
	Vector3 delta;
	Vector3 prev_pos;
	public float Przechyl = 50;
	public float MaxPrzechyl = 15;
	void Start(){
	}
	
	void Update() {
		if(Time.deltaTime > 1E-03F) {
			// Velocity is previous minus current position, so moving right gives a negative tilt.
			Vector3 delta_now = (prev_pos - transform.position) * (1 / Time.deltaTime);
			delta = Vector3.Lerp(delta, delta_now, 1f * Time.deltaTime);
		
			transform.localRotation = Quaternion.AngleAxis (Mathf.Clamp(delta.x * Przechyl , -MaxPrzechyl , MaxPrzechyl ), Vector3.forward);
		
		prev_pos = transform.position;
		
		}
	}
}
