using UnityEngine;

/// <summary>
/// Plays the Animation on this GameObject each time it is enabled and raises EventEndAnimation once
/// the animation has stopped playing (at the next frame when there is no animation to play).
/// </summary>
public class AnimControl : MonoBehaviour
{
	private bool	m_bWaitingForEnd = false;

	public event System.Action EventEndAnimation;

	void OnEnable()
	{
		if (animation != null && animation.clip != null)
			animation.Play();

		m_bWaitingForEnd = true;
	}

	void Update()
	{
		if (m_bWaitingForEnd && (animation == null || !animation.isPlaying))
		{
			m_bWaitingForEnd = false;

			if (EventEndAnimation != null)
				EventEndAnimation();
		}
	}
}
