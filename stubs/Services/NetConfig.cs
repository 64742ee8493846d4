// Stand-in for the game server's client settings: news exchange switch and the player's region.
using System.Globalization;

public static class NetConfig
{
	/// <summary>News are exchanged with the game server (the in-process stand-in of NetTransporter).</summary>
	public static bool News = true;

	/// <summary>Two-letter region of the machine's culture, e.g. "PL".</summary>
	public static string region
	{
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}
}
