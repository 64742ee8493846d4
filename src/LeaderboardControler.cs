using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One leaderboard of the leaderboards screen, shown as rows of TextMesh ("rank. player score").
/// Init reads the scores: the global board (_Tournament false) ranks the signed-in player's global
/// hi score (the sum of this device's stage hi scores); the tournament boards (global, region,
/// friends) the best tournament score the Play Games service keeps for the player, once a score
/// exists, and those it reports for other players. ScrollUp/ScrollDown move the
/// rows one entry, at most once every _ScrollDelay seconds, so holding a direction scrolls.
/// </summary>
public class LeaderboardControler : MonoBehaviour
{
	private class Entry
	{
		public string	m_strName;
		public long		m_nScore;
	}

	public bool			_Tournament;
	public TextMesh[]	_Rows;
	public float		_ScrollDelay = 0.15f;

	private List<Entry>	m_vEntries = new List<Entry>();
	private int			m_nFirstRow;
	private float		m_fLastScrollTime = float.MinValue;

	public bool Visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public void SetVisible(bool bVisible)
	{
		gameObject.SetActive(bVisible);
	}

	/// <summary>
	/// Scores are read again each time the board is shown, so a sign-in or a new score made while
	/// the screen was open appears.
	/// </summary>
	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		m_vEntries.Clear();
		m_nFirstRow = 0;

		IDGameCenterWrapper coService = TSingleton<IDGameCenterWrapper>.singleton;
		if (coService != null && coService.IsLoggedIn)
		{
			if (!_Tournament)
			{
				AddEntry(coService.PlayerId, GlobalGameData.GlobalHiScore);
			}
			else if (coService.TournamentScores.Count > 0)
			{
				long nBest = long.MinValue;
				foreach (long nScore in coService.TournamentScores)
					nBest = System.Math.Max(nBest, nScore);
				AddEntry(coService.PlayerId, nBest);
			}
			if (_Tournament)
				foreach (KeyValuePair<string, long> kvScore in coService.OtherTournamentScores)
					AddEntry(kvScore.Key, kvScore.Value);
		}

		m_vEntries.Sort((a, b) => b.m_nScore.CompareTo(a.m_nScore));
		ShowRows();
	}

	public void ScrollUp()
	{
		Scroll(-1);
	}

	public void ScrollDown()
	{
		Scroll(1);
	}

	private void AddEntry(string strName, long nScore)
	{
		Entry cEntry = new Entry();
		cEntry.m_strName = strName;
		cEntry.m_nScore = nScore;
		m_vEntries.Add(cEntry);
	}

	private void Scroll(int nDelta)
	{
		if (Time.realtimeSinceStartup - m_fLastScrollTime < _ScrollDelay)
			return;

		m_fLastScrollTime = Time.realtimeSinceStartup;
		m_nFirstRow = Mathf.Clamp(m_nFirstRow + nDelta, 0, Mathf.Max(0, m_vEntries.Count - _Rows.Length));
		ShowRows();
	}

	private void ShowRows()
	{
		for (int i = 0; i < _Rows.Length; ++i)
		{
			int nEntry = m_nFirstRow + i;
			if (nEntry < m_vEntries.Count)
			{
				int nScore = (int)System.Math.Min(m_vEntries[nEntry].m_nScore, int.MaxValue);
				_Rows[i].text = (nEntry + 1) + ". " + m_vEntries[nEntry].m_strName + "  " + Util.FormatScore(nScore);
			}
			else
			{
				_Rows[i].text = string.Empty;
			}
		}
	}
}
