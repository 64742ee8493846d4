using UnityEngine;

/// <summary>
/// Vertical list slider of the console options (language, cloud on/off): Value is an index into
/// _Strings, shown in _Text.
/// </summary>
public class VerticalSliderStringsConsole : MonoBehaviour
{
	public TextMesh		_Text;
	public string[]		_Strings;

	private int			m_nValue;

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
	/// Nothing animates here, so setting the index now is setting it.
	/// </summary>
	public void SetValueNow(int nValue)
	{
		Value = nValue;
	}
}
