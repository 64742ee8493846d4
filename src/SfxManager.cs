using UnityEngine;

/// <summary>
/// Plays one-shot sound effects given as prefabs that play themselves when created.
/// </summary>
public class SfxManager : TSingleton<SfxManager>
{
	public void Play(GameObject coSfxPrefab)
	{
		if (coSfxPrefab != null)
			Instantiate(coSfxPrefab);
	}
}
