using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signed-in player's friends who play the game, as the Play Games service lists them, taken
/// again on each sign-in and on each request.
/// </summary>
public class FriendsManager : TSingleton<FriendsManager>
{
	private List<IDGameCenterWrapper.GCFriend>	m_vFriends = new List<IDGameCenterWrapper.GCFriend>();

	protected override void Awake()
	{
		base.Awake();
		if (this == singleton)
			IDGameCenterWrapper.EventLogInSuccess += EvLogInSuccess;
	}

	protected override void OnDestroy()
	{
		if (this == singleton)
			IDGameCenterWrapper.EventLogInSuccess -= EvLogInSuccess;
		base.OnDestroy();
	}

	/// <summary>
	/// Takes the service's friends list; empty while signed out. The leaderboard id is the one the
	/// friends are ranked on, which the service does not report.
	/// </summary>
	public void RetrieveAllAppFriends(string strLeaderboardId)
	{
		m_vFriends.Clear();
		IDGameCenterWrapper coService = TSingleton<IDGameCenterWrapper>.singleton;
		if (coService != null && coService.IsLoggedIn)
			m_vFriends.AddRange(coService.Friends);
	}

	/// <summary>
	/// The friends taken last, by alias.
	/// </summary>
	public List<IDGameCenterWrapper.GCFriend> GetSortedAllAppFriends()
	{
		List<IDGameCenterWrapper.GCFriend> vSorted = new List<IDGameCenterWrapper.GCFriend>(m_vFriends);
		vSorted.Sort((a, b) => string.Compare(a._Alias, b._Alias, StringComparison.OrdinalIgnoreCase));
		return vSorted;
	}

	public IDGameCenterWrapper.GCFriend GetAppFriend(string strId)
	{
		return m_vFriends.Find(f => f._Id == strId);
	}

	private void EvLogInSuccess()
	{
		RetrieveAllAppFriends(null);
	}
}
