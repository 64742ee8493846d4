using UnityEngine;

/// <summary>
/// Fades the alpha of its renderers and texts in and out over FadeTime, in unscaled time so it
/// also runs while the game is paused. It starts hidden; while hidden its GameObject is inactive.
/// Each renderer and text fades up to the alpha it had on Awake, or to the one SetMaxAlpha gives.
/// </summary>
public class DialogFadeInOut : DialogInOut
{
	public Renderer[] _Renderers;	//!< Renderers to fade; empty takes every renderer below.
	public TextMesh[] _Texts;		//!< Texts to fade; empty takes every text below.

	private enum EState
	{
		HIDE,
		FADE_IN,
		ACTIVE,
		FADE_OUT,
	};

	private EState m_eState = EState.HIDE;
	private float m_fProgress;
	private float[] m_afMaxAlpha = new float[0];
	private float[] m_afTextMaxAlpha = new float[0];

	/// <summary>
	/// Current fade from 0 (hidden) to 1 (shown).
	/// </summary>
	public float Alpha
	{
		get { return m_fProgress; }
	}

	/// <summary>
	/// Progress of the fade from 0 to 1.
	/// </summary>
	public float CurrentTime
	{
		get { return m_fProgress; }
	}

	/// <summary>
	/// True while shown or fading in.
	/// </summary>
	public override bool Visible
	{
		get { return m_eState == EState.ACTIVE || m_eState == EState.FADE_IN; }
		set
		{
			if (value)
			{
				gameObject.SetActive(true);

				if (m_eState == EState.HIDE || m_eState == EState.FADE_OUT)
					m_eState = EState.FADE_IN;
			}
			else if (m_eState == EState.ACTIVE || m_eState == EState.FADE_IN)
			{
				m_eState = EState.FADE_OUT;
			}
		}
	}

	public override bool IsActive
	{
		get { return m_eState == EState.ACTIVE; }
	}

	protected override void Awake()
	{
		base.Awake();

		if (_Renderers == null || _Renderers.Length == 0)
			_Renderers = GetComponentsInChildren<Renderer>(true);

		if (_Texts == null || _Texts.Length == 0)
			_Texts = GetComponentsInChildren<TextMesh>(true);

		m_afMaxAlpha = new float[_Renderers.Length];
		for (int i = 0; i < _Renderers.Length; ++i)
			m_afMaxAlpha[i] = (_Renderers[i] != null && _Renderers[i].material != null) ? _Renderers[i].material.color.a : 1f;

		m_afTextMaxAlpha = new float[_Texts.Length];
		for (int i = 0; i < _Texts.Length; ++i)
			m_afTextMaxAlpha[i] = (_Texts[i] != null) ? _Texts[i].color.a : 1f;

		SetVisible(false);
	}

	public void SetMaxAlpha(int nIndex, float fAlpha)
	{
		if (nIndex >= 0 && nIndex < m_afMaxAlpha.Length)
			m_afMaxAlpha[nIndex] = fAlpha;
	}

	public override void SetVisible(bool bVisible)
	{
		m_eState = bVisible ? EState.ACTIVE : EState.HIDE;
		m_fProgress = bVisible ? 1f : 0f;
		ApplyAlpha();
		gameObject.SetActive(bVisible);
	}

	void Update()
	{
		float fStep = (FadeTime > 0f) ? Time.unscaledDeltaTime / FadeTime : 1f;

		if (m_eState == EState.FADE_IN)
		{
			m_fProgress = Mathf.Min(1f, m_fProgress + fStep);
			ApplyAlpha();

			if (m_fProgress >= 1f)
			{
				m_eState = EState.ACTIVE;

				if (_EvEndShowing != null)
					_EvEndShowing();
			}
		}
		else if (m_eState == EState.FADE_OUT)
		{
			m_fProgress = Mathf.Max(0f, m_fProgress - fStep);
			ApplyAlpha();

			if (m_fProgress <= 0f)
			{
				m_eState = EState.HIDE;
				gameObject.SetActive(false);

				if (_EvEndHiding != null)
					_EvEndHiding();
			}
		}
	}

	private void ApplyAlpha()
	{
		for (int i = 0; i < m_afMaxAlpha.Length; ++i)
		{
			if (_Renderers[i] != null && _Renderers[i].material != null)
			{
				Color vColor = _Renderers[i].material.color;
				vColor.a = m_afMaxAlpha[i] * m_fProgress;
				_Renderers[i].material.color = vColor;
			}
		}

		for (int i = 0; i < m_afTextMaxAlpha.Length; ++i)
		{
			if (_Texts[i] != null)
			{
				Color vColor = _Texts[i].color;
				vColor.a = m_afTextMaxAlpha[i] * m_fProgress;
				_Texts[i].color = vColor;
			}
		}
	}
}
