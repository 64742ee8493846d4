using UnityEngine;

/// <summary>
/// Vertical list slider of the console options (language, cloud on/off): Value is an index into
/// _Strings, shown in _Text. Index 0 sits at _MinY; the handle glides to the selected entry over
/// _MoveTime seconds of unscaled time.
/// </summary>
public class VerticalSliderStringsConsole : MonoBehaviour
{
	public TextMesh		_Text;
	public string[]		_Strings;
	public Transform	_Handle;
	public float		_MinY = 0f;
	public float		_MaxY = 1f;
	public float		_MoveTime = 0.15f;

	private int			m_nValue;
	private float		m_fShownValue;

	/// <summary>
	/// Index of the last entry.
	/// </summary>
	public int MaxValue
	{
		get { return (_Strings != null) ? Mathf.Max(0, _Strings.Length - 1) : 0; }
	}

	/// <summary>
	/// Clamped to 0..MaxValue.
	/// </summary>
	public int Value
	{
		get { return m_nValue; }
		set
		{
			m_nValue = Mathf.Clamp(value, 0, MaxValue);
			if (_Text != null)
				_Text.text = (_Strings != null && m_nValue < _Strings.Length) ? _Strings[m_nValue] : string.Empty;
		}
	}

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
	/// Sets the index and places the handle at once, without the glide.
	/// </summary>
	public void SetValueNow(int nValue)
	{
		Value = nValue;
		m_fShownValue = m_nValue;
		PlaceHandle();
	}

	void Update()
	{
		if (m_fShownValue != m_nValue)
		{
			float fStep = (_MoveTime > 0f) ? Time.unscaledDeltaTime / _MoveTime : MaxValue + 1f;
			m_fShownValue = (m_fShownValue < m_nValue) ? Mathf.Min(m_fShownValue + fStep, m_nValue) : Mathf.Max(m_fShownValue - fStep, m_nValue);
			PlaceHandle();
		}
	}

	private void PlaceHandle()
	{
		if (_Handle != null)
		{
			Vector3 vPos = _Handle.localPosition;
			vPos.y = (MaxValue > 0) ? Mathf.Lerp(_MinY, _MaxY, m_fShownValue / MaxValue) : _MinY;
			_Handle.localPosition = vPos;
		}
	}
}
