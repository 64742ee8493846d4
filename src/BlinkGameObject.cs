using UnityEngine;

/// <summary>
/// Blinks _Items on and off, one toggle every _BlinkTime seconds, for _NumBlinks blinks (0 or less:
/// until Stop). Ending, by itself or through Stop, raises EventStoppedBlinking.
/// </summary>
public class BlinkGameObject : MonoBehaviour
{
	public GameObject[]	_Items;
	public float		_BlinkTime = 0.15f;
	public int			_NumBlinks = 3;

	private bool		m_bBlinking = false;
	private bool		m_bItemsVisible = true;
	private float		m_fTimer;
	private int			m_nToggles;

	public event System.Action EventStoppedBlinking;

	/// <summary>
	/// Starts (or restarts) blinking from the hidden phase.
	/// </summary>
	public void Start()
	{
		m_bBlinking = true;
		m_fTimer = 0f;
		m_nToggles = 0;
		SetItemsVisible(false);
	}

	/// <summary>
	/// Ends blinking and leaves the items shown or hidden as asked. The event is raised only when a
	/// blink was running.
	/// </summary>
	public void Stop(bool bItemsVisible = true)
	{
		bool bWasBlinking = m_bBlinking;
		m_bBlinking = false;
		SetItemsVisible(bItemsVisible);

		if (bWasBlinking && EventStoppedBlinking != null)
			EventStoppedBlinking();
	}

	public void SetItemsVisible(bool bVisible)
	{
		m_bItemsVisible = bVisible;
		if (_Items != null)
		{
			for (int i = 0; i < _Items.Length; ++i)
			{
				if (_Items[i] != null)
					_Items[i].SetActive(bVisible);
			}
		}
	}

	void Update()
	{
		if (!m_bBlinking)
			return;

		m_fTimer += Time.deltaTime;
		while (m_bBlinking && m_fTimer >= _BlinkTime)
		{
			m_fTimer -= _BlinkTime;
			SetItemsVisible(!m_bItemsVisible);
			++m_nToggles;

			// One blink is a hide and a show, so it ends on a shown phase.
			if (_NumBlinks > 0 && m_nToggles >= _NumBlinks * 2)
				Stop(true);
		}
	}
}
