// Stand-in for the stage gameplay: a human to rescue (saved, VIP saved or lost).
using System;
using UnityEngine;

public class Human : MonoBehaviour
{
	public static event Action<Human> onCollectedEvent;
	public static event Action<Human> EventCollectedVip;
	public static event Action<Human> EventHumanLost;

	private bool m_bGone;

	/// <summary>Happening "human saved".</summary>
	public void Collect()
	{
		if (!Leave())
			return;

		if (onCollectedEvent != null)
			onCollectedEvent(this);
	}

	/// <summary>Happening "VIP collected": a saved human who is a VIP.</summary>
	public void CollectVip()
	{
		if (!Leave())
			return;

		if (onCollectedEvent != null)
			onCollectedEvent(this);

		if (EventCollectedVip != null)
			EventCollectedVip(this);
	}

	/// <summary>Happening "human lost".</summary>
	public void Lose()
	{
		if (!Leave())
			return;

		if (EventHumanLost != null)
			EventHumanLost(this);
	}

	private bool Leave()
	{
		if (m_bGone)
			return false;

		m_bGone = true;
		Destroy(gameObject);
		return true;
	}
}
