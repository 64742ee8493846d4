// Stand-in for the stage gameplay: a star bonus lying in the stage, and the kinds of star bonus.
using System;
using UnityEngine;

public enum eBonusType
{
	Star,
	Star2x
}

public class Bonus : MonoBehaviour
{
	public static event Action<Bonus> EventLost;

	public eBonusType Type;

	private bool m_bGone;

	/// <summary>Happening "bonus lost": the bonus leaves the stage uncollected.</summary>
	public void Lose()
	{
		if (m_bGone)
			return;

		m_bGone = true;

		if (EventLost != null)
			EventLost(this);

		Destroy(gameObject);
	}
}
