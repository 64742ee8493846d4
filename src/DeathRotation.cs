/*
 * On start, picks a target yaw of MinStopni to MaxStopni degrees with random sign about local up.
 * Each frame it eases toward that rotation while drifting by real_velocity, scaled down linearly
 * to zero over CzasHamowania seconds.
 */
using UnityEngine;

public class DeathRotation : MonoBehaviour {
	
    private float hamowanie_timer;
    
    public float MinStopni=5f;
    public float MaxStopni=15f;
    public float Predkosc=2f;
    public float CzasHamowania=1f;
    
    [HideInInspector]
    public Vector3 real_velocity;

    private Quaternion target;

    // Use this for initialization
    void Start () 	
	{
        float angle = Random.Range(MinStopni, MaxStopni);
        if (Random.value > 0.5f) angle = -angle;
        target = transform.localRotation * Quaternion.AngleAxis(angle, Vector3.up);
	}	
	
	// Update is called once per frame
	void Update () 	
	{
        // Lerp clamps its factor, so the drift stops once CzasHamowania elapses; with
        // CzasHamowania 1, at 0.5 s it moves at half speed.
        transform.position += real_velocity *
                              Mathf.Lerp(1f, 0f, hamowanie_timer / CzasHamowania) * Time.deltaTime;

        transform.localRotation =  Quaternion.Slerp(
            transform.localRotation, target, Predkosc*Time.deltaTime);
        hamowanie_timer += Time.deltaTime;
	}
}
