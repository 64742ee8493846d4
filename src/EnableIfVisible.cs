/*
 * Stops child particle systems and the animation while the object is outside a fast-position
 * window around the camera, and restarts them when it returns. The status flag applies each change
 * once per crossing. Both bounds are adjusted by a water offset computed at start.
 */
using UnityEngine;

public class EnableIfVisible : MonoBehaviour 
{
    int fast_pos;
    public float MinRange=-12f;
    const float MaxRange=8f;
    bool status;
    public bool UseOnParticles;
    public bool UseOnAnimations;
    ParticleSystem[] particles;

	Transform m_CoTransform;

	float m_fMinRange;
	float m_fMaxRange = MaxRange;

    // Use this for initialization
    void Start()
	{
		m_CoTransform = transform;
		
		float waterOffset = GameCamera.GetFastPosWaterOffset(m_CoTransform.position);
		// With MinRange -12 and offset 0 the window is -12 to 8: active from 12 steps before the
		// camera reaches the object until 8 steps after.
		m_fMinRange = MinRange + waterOffset;
		m_fMaxRange = MaxRange - waterOffset;

        if (GameCamera.singleton)
        {
            fast_pos=GameCamera.singleton.DistanceToFastPos(m_CoTransform.position.z);
            // status starts true, so the first out-of-window frame issues the stop calls.
            status=true;
            if (UseOnParticles)
            {
                particles = gameObject.GetComponentsInChildren<ParticleSystem>();                
            }
        }
        else
		{
            // Without a camera the component stays off.
            enabled=false;
		}
    }

    // Update is called once per frame
    void Update()
	{
        // Recomputed every frame so a moving object is tracked.
        fast_pos = GameCamera.singleton.DistanceToFastPos(m_CoTransform.position.z);
        int distance = GameCamera.singleton.fast_pos - fast_pos;
        if ((distance > m_fMaxRange) || (distance < m_fMinRange))
		{
            if (status)
			{
                if (UseOnParticles)
				{
                    foreach (ParticleSystem ps in particles)
                    {
                        ps.Stop();
                    }
                }
                if (UseOnAnimations && animation)
                {
                    animation.Stop();
                }
                status=false;
            }
        }
		else
		{
            if (!status) 
			{
                if (UseOnParticles)
				{
                    foreach (ParticleSystem ps in particles)
					{
                        ps.Play();
                    }
                }
                if (UseOnAnimations && animation)
                {
                    animation.Play();
                }
                status=true;
            }
        }
    }
}
