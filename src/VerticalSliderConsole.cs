using UnityEngine;

/// <summary>
/// Vertical 0..1 slider of the console options (music and effects volume). The value is shown in
/// _TextValue as a percentage; the handle glides from its place to the value over _MoveTime seconds
/// of unscaled time, so it also moves in the pause menu.
/// </summary>
public class VerticalSliderConsole : MonoBehaviour
{
	public TextMesh		_TextValue;
	public Transform	_Handle;
	public float		_MinY = 0f;
	public float		_MaxY = 1f;
	public float		_MoveTime = 0.15f;

	private float		m_fValue;
	private float		m_fShownValue;

	/// <summary>
	/// Clamped to 0..1 and rounded to a thousandth, so ten steps of 0.1 land exactly on 1.
	/// </summary>
	public float Value
	{
		get { return m_fValue; }
		set
		{
			m_fValue = Mathf.RoundToInt(Mathf.Clamp01(value) * 1000f) / 1000f;
			UpdateText();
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
	/// Sets the value and places the handle at once, without the glide.
	/// </summary>
	public void SetValueNow(float fValue)
	{
		Value = fValue;
		m_fShownValue = m_fValue;
		PlaceHandle();
	}

	void Update()
	{
		if (m_fShownValue != m_fValue)
		{
			float fStep = (_MoveTime > 0f) ? Time.unscaledDeltaTime / _MoveTime : 1f;
			m_fShownValue = (m_fShownValue < m_fValue) ? Mathf.Min(m_fShownValue + fStep, m_fValue) : Mathf.Max(m_fShownValue - fStep, m_fValue);
			PlaceHandle();
		}
	}

	private void UpdateText()
	{
		if (_TextValue != null)
			_TextValue.text = Mathf.RoundToInt(m_fValue * 100f) + "%";
	}

	private void PlaceHandle()
	{
		if (_Handle != null)
		{
			Vector3 vPos = _Handle.localPosition;
			vPos.y = Mathf.Lerp(_MinY, _MaxY, m_fShownValue);
			_Handle.localPosition = vPos;
		}
	}
}
