using UnityEngine;

/// <summary>
/// Highest level of each upgrade, and the reset of the upgrade levels to the ship's start (shield
/// and single shot equipped, the rest not).
/// </summary>
public class UpgradeManager : TSingleton<UpgradeManager>
{
	public static int	_MaxUpgradeShieldLvl = 10;
	public static int	_MaxUpgradeSingleShotLvl = 10;
	public static int	_MaxUpgradeDoubleShotLvl = 10;
	public static int	_MaxUpgradeMissileLvl = 10;
	public static int	_MaxUpgradeMagnetLvl = 10;
	public static int	_MaxUpgradeLaserLvl = 10;
	public static int	_MaxUpgradeEnergyShieldLvl = 10;
	public static int	_MaxUpgradeMegaBombLvl = 10;

	public void Reset()
	{
		SaveGame.UpgradeLevelShield = 0;
		SaveGame.UpgradeLevelSingleShot = 0;
		SaveGame.UpgradeLevelDoubleShot = -1;
		SaveGame.UpgradeLevelMissile = -1;
		SaveGame.UpgradeLevelMagnet = -1;
		SaveGame.UpgradeLevelLaser = -1;
		SaveGame.UpgradeLevelEnergyShield = -1;
		SaveGame.UpgradeLevelMegaBomb = -1;
	}
}
