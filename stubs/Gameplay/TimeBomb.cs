// Stand-in for the stage gameplay: the bonus stage's time bomb countdown, reported to the HUD.
using System;
using UnityEngine;

public class TimeBomb
{
	/// <summary>(fraction of time left, seconds left, counter colour, counter shown)</summary>
	public static event Action<float, float, Color, bool> EventTimeUpdated;

	/// <summary>
	/// Happening "time bomb time updated": fTimeLeft of fTotalTime seconds remain. The counter turns
	/// from white to red as time runs out and is hidden at zero.
	/// </summary>
	public static void UpdateTime(float fTimeLeft, float fTotalTime)
	{
		fTimeLeft = Mathf.Max(0f, fTimeLeft);
		float fPercent = fTotalTime > 0f ? Mathf.Clamp01(fTimeLeft / fTotalTime) : 0f;

		if (EventTimeUpdated != null)
			EventTimeUpdated(fPercent, fTimeLeft, Color.Lerp(Color.red, Color.white, fPercent), fTimeLeft > 0f);
	}
}
