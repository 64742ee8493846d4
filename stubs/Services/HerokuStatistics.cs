// Stand-in for the game server's statistics and news feed shown between screens.
using UnityEngine;

/// <summary>
/// PrepareNextStatistics takes the next news item GameNews holds and fills the left side (alias, avatar)
/// from the friend who sent it. Friend statistics would come from the server, and nothing in the game
/// uploads any, so stats_friend stays null and the stats panel is not shown.
/// </summary>
public class HerokuStatistics : TSingleton<HerokuStatistics>
{
	public static IDGameCenterWrapper.GCFriend	stats_friend;
	public static cNewsData						news;
	public static Texture2D						AvatarL;
	public static Texture2D						AvatarR;

	public string	AliasL = string.Empty;
	public string	AliasR = string.Empty;
	public float	ValueL;
	public float	ValueR;
	public string	Title = string.Empty;
	public int		type;

	public void PrepareNextStatistics()
	{
		stats_friend = null;
		AvatarL = null;
		AvatarR = null;
		AliasL = string.Empty;

		news = (GameNews.singleton != null) ? GameNews.singleton.getNextNews() : null;
		if (news != null)
		{
			IDGameCenterWrapper.GCFriend oSender = FriendsManager.IsSingletonCreated ? FriendsManager.singleton.GetAppFriend(news.uid) : null;
			AliasL = (oSender != null && oSender._Alias != null) ? oSender._Alias : (news.uid ?? string.Empty);
			AvatarL = (oSender != null) ? oSender._Avatar : null;
		}
	}
}
