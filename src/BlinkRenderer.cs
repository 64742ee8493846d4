using UnityEngine;

/// <summary>
/// Blinks a renderer's colour between an active and a not-active colour, one phase every
/// CurrentDelay seconds, keeping the material's alpha (a fade may own it). A second blinker can start
/// from this one's Timer, phase and delay to blink in step with it.
/// </summary>
public class BlinkRenderer : MonoBehaviour
{
	public Renderer	_Renderer;
	public float	_Delay = 0.25f;

	private bool	m_bIsBlinking = false;
	private bool	m_bIsActiveBlink;
	private float	m_fTimer;
	private float	m_fCurrentDelay;
	private Color	m_ColorActive;
	private Color	m_ColorNotActive;

	public bool IsBlinking		{ get { return m_bIsBlinking; } }
	public bool IsActiveBlink	{ get { return m_bIsActiveBlink; } }
	public float Timer			{ get { return m_fTimer; } }
	public float CurrentDelay	{ get { return m_fCurrentDelay; } }

	void Awake()
	{
		if (_Renderer == null)
			_Renderer = renderer;
	}

	public void StartAnim(Color colorActive, Color colorNotActive)
	{
		StartAnim(0f, true, colorActive, colorNotActive, _Delay);
	}

	public void StartAnim(float fTimer, bool bIsActiveBlink, Color colorActive, Color colorNotActive, float fCurrentDelay)
	{
		m_ColorActive = colorActive;
		m_ColorNotActive = colorNotActive;
		m_fTimer = fTimer;
		m_bIsActiveBlink = bIsActiveBlink;
		m_fCurrentDelay = (fCurrentDelay > 0f) ? fCurrentDelay : _Delay;
		m_bIsBlinking = true;
		ApplyColor();
	}

	/// <summary>
	/// Ends blinking on the active colour.
	/// </summary>
	public void Stop()
	{
		if (m_bIsBlinking)
		{
			m_bIsBlinking = false;
			m_bIsActiveBlink = true;
			ApplyColor();
		}
	}

	void Update()
	{
		if (!m_bIsBlinking)
			return;

		m_fTimer += Time.deltaTime;
		if (m_fTimer >= m_fCurrentDelay)
		{
			m_fTimer -= m_fCurrentDelay;
			m_bIsActiveBlink = !m_bIsActiveBlink;
			ApplyColor();
		}
	}

	private void ApplyColor()
	{
		if (_Renderer != null)
		{
			Color vColor = m_bIsActiveBlink ? m_ColorActive : m_ColorNotActive;
			vColor.a = _Renderer.material.color.a;
			_Renderer.material.color = vColor;
		}
	}
}
