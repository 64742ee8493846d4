// Stand-in for the stage gameplay: the ship's energy shield, using the saved shield stock.
using System;
using System.Collections.Generic;

public class ShipEquipment_EnergyShield
{
	/// <summary>(player, lucky shield: given for free, not taken from stock)</summary>
	public static event Action<Player, bool> EventActivated;
	public static event Action<Player> EventDeactivated;
	public static event Action EventShieldReused;

	private static readonly List<Player> s_vShielded = new List<Player>();

	/// <summary>Happening "energy shield activated" on coPlayer; a shield that is not lucky takes one from stock.</summary>
	public static void Activate(Player coPlayer, bool bLuckyShield)
	{
		s_vShielded.RemoveAll(p => p == null);

		if (coPlayer == null || s_vShielded.Contains(coPlayer))
			return;

		if (!bLuckyShield)
		{
			if (SaveGame.CollectedNumEnergyShield <= 0)
				return;

			SaveGame.CollectedNumEnergyShield = SaveGame.CollectedNumEnergyShield - 1;
		}

		s_vShielded.Add(coPlayer);

		if (EventActivated != null)
			EventActivated(coPlayer, bLuckyShield);
	}

	/// <summary>Happening "energy shield deactivated" on coPlayer.</summary>
	public static void Deactivate(Player coPlayer)
	{
		if (!s_vShielded.Remove(coPlayer))
			return;

		if (EventDeactivated != null)
			EventDeactivated(coPlayer);
	}

	/// <summary>Happening "energy shield reused": one more shield from stock renews a running shield.</summary>
	public static void Reuse()
	{
		s_vShielded.RemoveAll(p => p == null);

		if (s_vShielded.Count == 0 || SaveGame.CollectedNumEnergyShield <= 0)
			return;

		SaveGame.CollectedNumEnergyShield = SaveGame.CollectedNumEnergyShield - 1;

		if (EventShieldReused != null)
			EventShieldReused();
	}
}
