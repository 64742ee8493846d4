using UnityEngine;

/// <summary>
/// Vertical 0..1 slider of the console options (music and effects volume). The value is shown in
/// _TextValue as a percentage.
/// </summary>
public class VerticalSliderConsole : MonoBehaviour
{
	public TextMesh		_TextValue;

	private float		m_fValue;

	/// <summary>
	/// Clamped to 0..1 and rounded to a thousandth, so ten steps of 0.1 land exactly on 1.
	/// </summary>
	public float Value
	{
		get { return m_fValue; }
		set
		{
			m_fValue = Mathf.RoundToInt(Mathf.Clamp01(value) * 1000f) / 1000f;
			if (_TextValue != null)
				_TextValue.text = Mathf.RoundToInt(m_fValue * 100f) + "%";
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
	/// Nothing animates here, so setting the value now is setting it.
	/// </summary>
	public void SetValueNow(float fValue)
	{
		Value = fValue;
	}
}
