// Stand-in for the Android toast of the Etcetera plug-in: toasts are kept for the host to print.
using System.Collections.Generic;

public static class EtceteraAndroid
{
	/// <summary>Texts of the toasts shown since the host last drained (cleared) this list.</summary>
	public static List<string> Toasts = new List<string>();

	public static void showToast(string strText, bool bUseShortDuration)
	{
		Toasts.Add(strText);
	}
}
