// Stand-in for the Android display metrics plug-in.
using UnityEngine;

public static class DisplayMetricsAndroid
{
	/// <summary>Density of the screen in dots per inch.</summary>
	public static float DensityDPI
	{
		get { return Screen.dpi; }
	}
}
