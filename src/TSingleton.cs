using UnityEngine;

/// <summary>
/// Base of the scene singletons: the first instance that wakes up is kept as singleton, a later
/// duplicate destroys its own GameObject.
/// </summary>
public class TSingleton<T> : MonoBehaviour where T : TSingleton<T>
{
	private static T m_Singleton = null;

	public static T singleton
	{
		get { return m_Singleton; }
	}

	public static bool IsSingletonCreated
	{
		get { return m_Singleton != null; }
	}

	protected virtual void Awake()
	{
		if (m_Singleton != null && m_Singleton != this)
		{
			Destroy(gameObject);
			return;
		}

		m_Singleton = (T)this;
	}

	protected virtual void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}
}
