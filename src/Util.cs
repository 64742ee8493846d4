using System.Globalization;

/// <summary>
/// Small text helpers.
/// </summary>
public static class Util
{
	/// <summary>
	/// Score with thousands grouped, e.g. 1234567 gives "1,234,567".
	/// </summary>
	public static string FormatScore(int nScore)
	{
		return nScore.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
