// Stand-in for the GoKit tween library: tweens float properties over scaled time, driven by the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This stub offers only linear and sine-out easing, unlike GoKit, whose ease type enum has many
/// more curves.
/// </summary>
public enum GoEaseType
{
	Linear,
	SineOut,
}

public class GoTweenConfig
{
	internal class FloatProp
	{
		public string	Name;
		public float	End;
	}

	internal List<FloatProp>	m_vProps = new List<FloatProp>();
	internal float				m_fDelay;
	internal GoEaseType			m_eEaseType = GoEaseType.Linear;
	internal Action<GoTween>	m_onComplete;

	/// <summary>Tweens the float property strName to fEnd.</summary>
	public GoTweenConfig floatProp(string strName, float fEnd)
	{
		m_vProps.Add(new FloatProp { Name = strName, End = fEnd });
		return this;
	}

	public GoTweenConfig setDelay(float fSeconds)
	{
		m_fDelay = fSeconds;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType eEaseType)
	{
		m_eEaseType = eEaseType;
		return this;
	}

	public GoTweenConfig onComplete(Action<GoTween> onComplete)
	{
		m_onComplete = onComplete;
		return this;
	}
}

public class GoTween
{
	private object			m_Target;
	private float			m_fDuration;
	private GoTweenConfig	m_Config;
	private float			m_fElapsed;
	private PropertyInfo[]	m_aProps;
	private float[]			m_aStart;
	private float[]			m_aEnd;

	internal GoTween(object oTarget, float fDuration, GoTweenConfig oConfig)
	{
		m_Target = oTarget;
		m_fDuration = fDuration;
		m_Config = oConfig;
		m_fElapsed = -oConfig.m_fDelay;
	}

	/// <summary>Advances the tween; returns false once it is finished or its target is gone.</summary>
	internal bool Update(float fDeltaTime)
	{
		UnityEngine.Object oUnityTarget = m_Target as UnityEngine.Object;
		if (m_Target == null || (oUnityTarget is object && oUnityTarget == null))
			return false;

		m_fElapsed += fDeltaTime;
		if (m_fElapsed < 0)
			return true;

		if (m_aProps == null)
			ReadStartValues();

		float fT = (m_fDuration <= 0) ? 1 : Mathf.Clamp01(m_fElapsed / m_fDuration);
		float fEased = (m_Config.m_eEaseType == GoEaseType.SineOut) ? Mathf.Sin(fT * Mathf.PI * 0.5f) : fT;
		for (int i = 0; i < m_aProps.Length; ++i)
			m_aProps[i].SetValue(m_Target, m_aStart[i] + (m_aEnd[i] - m_aStart[i]) * fEased, null);

		if (fT < 1)
			return true;

		if (m_Config.m_onComplete != null)
			m_Config.m_onComplete(this);
		return false;
	}

	private void ReadStartValues()
	{
		int nCount = m_Config.m_vProps.Count;
		m_aProps = new PropertyInfo[nCount];
		m_aStart = new float[nCount];
		m_aEnd = new float[nCount];
		for (int i = 0; i < nCount; ++i)
		{
			GoTweenConfig.FloatProp oProp = m_Config.m_vProps[i];
			// Only float properties can be tweened here, and any other property type throws on the
			// first frame after the delay; GoKit's config also tweens other property types, such
			// as vectors and colours.
			m_aProps[i] = m_Target.GetType().GetProperty(oProp.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m_aProps[i] == null || m_aProps[i].PropertyType != typeof(float))
				throw new ArgumentException("GoKit: no float property " + oProp.Name + " on " + m_Target.GetType().Name);
			m_aStart[i] = (float)m_aProps[i].GetValue(m_Target, null);
			m_aEnd[i] = oProp.End;
		}
	}
}

public static class Go
{
	/// <summary>Starts a tween of target's properties over fDuration seconds, updated every frame.</summary>
	public static GoTween to(object oTarget, float fDuration, GoTweenConfig oConfig)
	{
		GoTween oTween = new GoTween(oTarget, fDuration, oConfig);
		GoRunner.Get().Add(oTween);
		return oTween;
	}
}

/// <summary>Hidden object that survives level loads and advances the running tweens each frame.</summary>
internal class GoRunner : MonoBehaviour
{
	private static GoRunner m_Instance;

	private List<GoTween> m_vTweens = new List<GoTween>();

	internal static GoRunner Get()
	{
		if (m_Instance == null)
		{
			GameObject oObject = new GameObject("GoKitRunner");
			DontDestroyOnLoad(oObject);
			m_Instance = oObject.AddComponent<GoRunner>();
		}
		return m_Instance;
	}

	internal void Add(GoTween oTween)
	{
		m_vTweens.Add(oTween);
	}

	private void Update()
	{
		foreach (GoTween oTween in m_vTweens.ToArray())
		{
			if (!oTween.Update(Time.deltaTime))
				m_vTweens.Remove(oTween);
		}
	}
}
