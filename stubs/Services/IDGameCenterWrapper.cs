// Stand-in for the Play Games service: sign-in of one local player, achievements, tournament scores, panels and friends.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Starts signed out. Achievements, scores and the local player's id are kept in playgames.json under
/// Application.persistentDataPath; the friends list and other players' tournament scores are what Friends and
/// OtherTournamentScores hold (empty until a test fills them).
/// </summary>
public class IDGameCenterWrapper : TSingleton<IDGameCenterWrapper>
{
	public class GCFriend
	{
		public string		_Id;
		public string		_Alias;
		public Texture2D	_Avatar;
	}

	private class SavedData
	{
		public string						PlayerId;
		public Dictionary<string, float>	Achievements = new Dictionary<string, float>();
		public List<long>					TournamentScores = new List<long>();
	}

	public static event Action			EventLogInSuccess;
	public static event Action<string>	EventLogInFailed;
	public static event Action			EventLogOutCompleted;

	/// <summary>Friends of the signed-in player as the service reports them; a test may fill it.</summary>
	public List<GCFriend> Friends = new List<GCFriend>();

	/// <summary>Best tournament scores of other players by player id, as the service reports them; a test may fill it.</summary>
	public Dictionary<string, long> OtherTournamentScores = new Dictionary<string, long>();

	/// <summary>Name of the service panel shown over the game ("Achievements", "Leaderboard"), null when none; the host prints it and sets it to null to close it.</summary>
	public string OpenPanel;

	private SavedData	m_Data = new SavedData();
	private bool		m_bLoggedIn = false;

	public bool IsLoggedIn
	{
		get { return m_bLoggedIn; }
	}

	/// <summary>Id of the local player, made at the first sign-in.</summary>
	public string PlayerId
	{
		get { return m_Data.PlayerId; }
	}

	public IList<long> TournamentScores
	{
		get { return m_Data.TournamentScores.AsReadOnly(); }
	}

	private static string DataPath
	{
		get { return Path.Combine(Application.persistentDataPath, "playgames.json"); }
	}

	protected override void Awake()
	{
		base.Awake();

		if (this == singleton && File.Exists(DataPath))
			m_Data = JsonConvert.DeserializeObject<SavedData>(File.ReadAllText(DataPath)) ?? new SavedData();
	}

	public void LogIn()
	{
		if (m_bLoggedIn)
			return;

		if (string.IsNullOrEmpty(m_Data.PlayerId))
		{
			m_Data.PlayerId = Guid.NewGuid().ToString("N");
			Save();
		}

		m_bLoggedIn = true;
		if (EventLogInSuccess != null)
			EventLogInSuccess();
	}

	public void LogOut()
	{
		if (!m_bLoggedIn)
			return;

		m_bLoggedIn = false;
		OpenPanel = null;
		if (EventLogOutCompleted != null)
			EventLogOutCompleted();
	}

	public void ReportAchievement(string strId)
	{
		ReportAchievement(strId, 100.0f);
	}

	/// <summary>Keeps the highest progress reported for the achievement; 100 or more completes it.</summary>
	public void ReportAchievement(string strId, float fPercent)
	{
		float fOld;
		if (m_Data.Achievements.TryGetValue(strId, out fOld) && fOld >= fPercent)
			return;

		m_Data.Achievements[strId] = fPercent;
		Save();
	}

	public bool IsAchievementCompleted(string strId)
	{
		float fPercent;
		return m_Data.Achievements.TryGetValue(strId, out fPercent) && fPercent >= 100.0f;
	}

	public void ReportTournamentScore(long nScore)
	{
		m_Data.TournamentScores.Add(nScore);
		Save();
	}

	public void ShowPanelAchievements()
	{
		OpenPanel = "Achievements";
	}

	public void ShowPanelLeaderboard()
	{
		OpenPanel = "Leaderboard";
	}

	private void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(DataPath, JsonConvert.SerializeObject(m_Data));
	}
}
