using UnityEngine;

/// <summary>
/// Fades every renderer and text under this GameObject in or out over _FadeTime seconds of unscaled
/// time, scaling the alpha each had when the GameObject woke up, and raises the matching event when
/// the fade ends.
/// </summary>
public class FadeAnimation : MonoBehaviour
{
	public float		_FadeTime = 0.5f;

	private Renderer[]	m_arrRenderers;
	private float[]		m_arrRendererAlpha;
	private TextMesh[]	m_arrTexts;
	private float[]		m_arrTextAlpha;

	private float		m_fAlpha = 1f;
	private float		m_fDirection = 0f;

	public event System.Action EventFadeInFinished;
	public event System.Action EventFadeOutFinished;

	void Awake()
	{
		m_arrRenderers = GetComponentsInChildren<Renderer>(true);
		m_arrRendererAlpha = new float[m_arrRenderers.Length];
		for (int i = 0; i < m_arrRenderers.Length; ++i)
			m_arrRendererAlpha[i] = m_arrRenderers[i].material.color.a;

		m_arrTexts = GetComponentsInChildren<TextMesh>(true);
		m_arrTextAlpha = new float[m_arrTexts.Length];
		for (int i = 0; i < m_arrTexts.Length; ++i)
			m_arrTextAlpha[i] = m_arrTexts[i].color.a;
	}

	/// <summary>
	/// Starts from fully transparent.
	/// </summary>
	public void FadeIn()
	{
		m_fAlpha = 0f;
		m_fDirection = 1f;
		ApplyAlpha();
	}

	/// <summary>
	/// Starts from the current alpha.
	/// </summary>
	public void FadeOut()
	{
		m_fDirection = -1f;
	}

	void Update()
	{
		if (m_fDirection == 0f)
			return;

		m_fAlpha = Mathf.Clamp01(m_fAlpha + m_fDirection * ((_FadeTime > 0f) ? Time.unscaledDeltaTime / _FadeTime : 1f));
		ApplyAlpha();

		if ((m_fDirection > 0f && m_fAlpha >= 1f) || (m_fDirection < 0f && m_fAlpha <= 0f))
		{
			bool bFadedIn = m_fDirection > 0f;
			m_fDirection = 0f;

			if (bFadedIn && EventFadeInFinished != null)
				EventFadeInFinished();
			else if (!bFadedIn && EventFadeOutFinished != null)
				EventFadeOutFinished();
		}
	}

	private void ApplyAlpha()
	{
		for (int i = 0; i < m_arrRenderers.Length; ++i)
		{
			Color vColor = m_arrRenderers[i].material.color;
			vColor.a = m_arrRendererAlpha[i] * m_fAlpha;
			m_arrRenderers[i].material.color = vColor;
		}

		for (int i = 0; i < m_arrTexts.Length; ++i)
		{
			Color vColor = m_arrTexts[i].color;
			vColor.a = m_arrTextAlpha[i] * m_fAlpha;
			m_arrTexts[i].color = vColor;
		}
	}
}
