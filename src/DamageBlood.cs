/*
 * Tints a damage vignette between a base colour and a blood colour by a blend value in 0..1. Hits
 * raise the blend through Damage, and a tracked player at low shield makes it pulse. Otherwise it
 * fades back and Update switches itself off at zero. Game start fills the player list and player
 * destruction nulls entries. Game over or completion drives the blend steadily up to full blood
 * colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageBlood : MonoBehaviour 
{
	public Renderer _DamageVignette;
	public float _RecoverySpeed;
	public float _NearDeathBlinkFrequency = 1f;
	public Color _VignetteColor = Color.black;
	public Color _BloodColor = Color.red;
	public float _SingleHitStrength;
	
	public Vector3 _LandscapeModeScale;
	
	bool m_bGameOver;
	float m_ColorBlend = 0f;
	bool m_bAlarm;

	void Awake()
	{
		if (QualityManager._Selected != null && QualityManager._Selected._RenderVignette == false)
		{
			Destroy(gameObject);
		}
		
		transform.localScale = _LandscapeModeScale;
		_DamageVignette.enabled = true;
		_DamageVignette.material.color = _VignetteColor;
		Enable(false);
		Player.EventShipTookDamage += EvShipTookDamage;
		Player.EventPlayerDestroyed += EvPlayerDestroyed;
		Stage.EventStartGame += EvStartGame;
		Stage.EventGameOver += EvGameOver;
		Stage.EventGameCompleted += EvGameOver;
		DialogGameOver.EventEndShowing += EvFadeScreenEndShowing;
	}

	void OnDestroy()
	{
		Player.EventShipTookDamage -= EvShipTookDamage;
		Player.EventPlayerDestroyed -= EvPlayerDestroyed;
		Stage.EventStartGame -= EvStartGame;
		Stage.EventGameOver -= EvGameOver;
		Stage.EventGameCompleted -= EvGameOver;
		DialogGameOver.EventEndShowing -= EvFadeScreenEndShowing;
	}
	
	List<Player> m_Players = new List<Player>();
	
	void Update()
	{
		// Starts at full shield so an empty or all-null player list never triggers the low-shield
		// pulse.
		float fShieldMin = 1f;
		
		for (int i = 0; i < m_Players.Count; ++i)
		{		
			if (m_Players[i] != null)
			{
				fShieldMin = Mathf.Min(fShieldMin, m_Players[i].Shield01());
			}
		}
		
		if (m_bGameOver)
		{
			if (m_ColorBlend < 1f)
			{
				m_ColorBlend += Time.deltaTime * _NearDeathBlinkFrequency * 0.45f;
			}
			
			m_ColorBlend = Mathf.Min(m_ColorBlend, 1f);
		}
		else
		{
			// The sine pulse spans 0.1 to 1.0, so the blend never reaches zero here and the
			// component stays enabled while the lowest shield is at or below a quarter.
			if (m_bAlarm || fShieldMin <= 0.25f)
			{
				// Blink when shields are low
				m_ColorBlend = 0.55f + Mathf.Sin(Time.time * _NearDeathBlinkFrequency) * 0.45f;
			}
			else
			{
				// Fade out
				m_ColorBlend -= _RecoverySpeed * Time.deltaTime;
			}
		}

		if (m_ColorBlend <= 0f)
		{
			m_ColorBlend = 0f;
			Enable(false);
		}

		Color c = Color.Lerp(_VignetteColor, _BloodColor, m_ColorBlend);
		_DamageVignette.material.color = c;
	}

	public void Damage()
	{
		Enable(true);
		// Hits stack: with _SingleHitStrength 0.4, three quick hits give 1.2, clamped to 1.
		m_ColorBlend += _SingleHitStrength;
		m_ColorBlend = Mathf.Clamp01(m_ColorBlend);
	}
	
	public void EvShipTookDamage(Player player)
	{
		Damage();
	}

	void EvStartGame()
	{
		if (Player.singleton != null)
		{
			m_Players.Add(Player.singleton);
		}
		
		if (Player.secondPlayer != null)
		{
			m_Players.Add(Player.secondPlayer);
		}
	}

	void EvGameOver()
	{
		// Update may have turned itself off after an earlier fade-out.
		Enable(true);
		m_bGameOver	= true;
	}
	
	void EvPlayerDestroyed(Player player)
	{
		for (int i = 0; i < m_Players.Count; ++i)
		{
			if (m_Players[i] == player)
			{
				// Entries are nulled rather than removed, so Update skips them when taking the
				// minimum shield.
				m_Players[i] = null;
			}
		}
	}

	void Enable(bool enable)
	{
		enabled = enable;
	}

	void EvFadeScreenEndShowing()
	{
		gameObject.SetActive(false);
	}
}
