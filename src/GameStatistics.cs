/// <summary>
/// The player's play statistics: GameNews keeps the defeats per stage and difficulty under "News".
/// </summary>
public static class GameStatistics
{
	public static void Reset()
	{
		PlayerPrefsWrapper.DeleteKey("News");
	}
}
