using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers the scripts call on engine types.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// Plays the clip on the source; nothing happens when either is missing.
	/// </summary>
	public static void playClip(this AudioSource coSource, AudioClip coClip)
	{
		if (coSource == null || coClip == null)
			return;

		coSource.clip = coClip;
		coSource.Play();
	}

	/// <summary>
	/// Coroutine: lowers the volume to zero over fTime seconds, stops, then restores the volume
	/// for the next play.
	/// </summary>
	public static IEnumerator fadeOut(this AudioSource coSource, float fTime)
	{
		if (coSource == null)
			yield break;

		float fVolume = coSource.volume;

		for (float fTimer = 0f; fTimer < fTime; fTimer += Time.deltaTime)
		{
			coSource.volume = fVolume * (1f - fTimer / fTime);
			yield return null;
		}

		coSource.Stop();
		coSource.volume = fVolume;
	}

	public static void SetColor(this Material coMaterial, Color vColor)
	{
		coMaterial.color = vColor;
	}

	public static void SetColorKeepAlpha(this Material coMaterial, Color vColor)
	{
		vColor.a = coMaterial.color.a;
		coMaterial.color = vColor;
	}

	public static void SetColorKeepAlpha(this TextMesh coText, Color vColor)
	{
		vColor.a = coText.color.a;
		coText.color = vColor;
	}

	/// <summary>
	/// Swaps the material and keeps the alpha the renderer showed, so a running fade goes on.
	/// </summary>
	public static void SetMaterialKeepAlpha(this Renderer coRenderer, Material coMaterial)
	{
		float fAlpha = coRenderer.material.color.a;
		Color vColor = coMaterial.color;
		vColor.a = fAlpha;
		coRenderer.material = coMaterial;
		coRenderer.material.color = vColor;
	}
}
