using System;
using UnityEngine;

/// <summary>
/// Tournament status shown beside the tournament entry (while it is selected) and in the pause menu:
/// _Active or _NotActive follows whether a tournament runs, and _TextTime counts down, every frame,
/// to its end or to the next start; signed out it shows the not-logged text instead.
/// </summary>
public class TournamentStatusPanel : MonoBehaviour
{
	public TextMesh		_TextTime;
	public GameObject	_Active;
	public GameObject	_NotActive;

	private StageDataTournamentConsole	m_coStageData;

	public bool Visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public bool Selected
	{
		set { Visible = value; }
	}

	public void Init(StageDataTournamentConsole coStageData)
	{
		m_coStageData = coStageData;
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (m_coStageData == null)
			return;

		bool bActive = m_coStageData.IsTournamentActive;
		if (_Active != null)
			_Active.SetActive(bActive);
		if (_NotActive != null)
			_NotActive.SetActive(!bActive);

		if (IDGameCenterWrapper.singleton == null || !IDGameCenterWrapper.singleton.IsLoggedIn)
		{
			_TextTime.text = LocalizationManager.singleton.GetText("ID_NOT_LOGGED");
		}
		else if (Tournament.singleton != null)
		{
			// Whole seconds rounded up, hours not wrapped at 24, as on the tournament button.
			TimeSpan time = new TimeSpan(0, 0, Mathf.CeilToInt((float)Tournament.singleton.getTimeSpan().TotalSeconds));
			_TextTime.text = Mathf.FloorToInt((float)time.TotalHours).ToString("D2") + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
		}
	}
}
