using UnityEngine;

/// <summary>
/// Tournament icon on the stage map: the locked mark follows the tournament's playability every
/// frame (a tournament opens and closes over time), plus the selection colour.
/// </summary>
public class StageIconTournament : MonoBehaviour
{
	public Renderer		_Renderer;
	public GameObject	_IconLocked;

	public Color		_ColorSelected = Color.white;
	public Color		_ColorNotSelected = Color.white;

	private StageDataTournamentConsole	m_coStageData;

	public bool Selected
	{
		set
		{
			if (_Renderer != null)
				_Renderer.material.color = value ? _ColorSelected : _ColorNotSelected;
		}
	}

	public void Init(StageDataTournamentConsole coStageData)
	{
		m_coStageData = coStageData;
		Selected = false;
	}

	public void InitState(StageDataTournamentConsole coStageData)
	{
		m_coStageData = coStageData;
		ShowState();
	}

	void Update()
	{
		ShowState();
	}

	private void ShowState()
	{
		if (_IconLocked != null && m_coStageData != null)
			_IconLocked.SetActive(!m_coStageData.IsPlayable);
	}
}
