using System;

/// <summary>
/// The player's progress: star bank, power-up stock and upgrade levels, kept as secure
/// PlayerPrefs keys. Upgrade keys are the ones IDCloudManager syncs ("UShield" ... "UMBomb");
/// level -1 means not yet equipped.
/// </summary>
public static class SaveGame
{
	/// <summary>
	/// Raised with the new count when the stock changes.
	/// </summary>
	public static event Action<int> EventNumLaserChanged;
	public static event Action<int> EventNumEnergyShieldChanged;

	public static int CurrentNumCollectedStars
	{
		get { return PlayerPrefsWrapper.GetIntSecure("Stars", 0); }
		set { PlayerPrefsWrapper.SetIntSecure("Stars", value); }
	}

	public static int CollectedNumLaser
	{
		get { return PlayerPrefsWrapper.GetIntSecure("NLaser", 0); }
		set { SetCount("NLaser", value, EventNumLaserChanged); }
	}

	public static int CollectedNumEnergyShield
	{
		get { return PlayerPrefsWrapper.GetIntSecure("NEShield", 0); }
		set { SetCount("NEShield", value, EventNumEnergyShieldChanged); }
	}

	public static int CollectedNumMegaBomb
	{
		get { return PlayerPrefsWrapper.GetIntSecure("NMBomb", 0); }
		set { PlayerPrefsWrapper.SetIntSecure("NMBomb", value); }
	}

	// The ship starts with its shield and single shot; the rest must be equipped first.
	public static int UpgradeLevelShield { get { return PlayerPrefsWrapper.GetIntSecure("UShield", 0); } set { PlayerPrefsWrapper.SetIntSecure("UShield", value); } }
	public static int UpgradeLevelSingleShot { get { return PlayerPrefsWrapper.GetIntSecure("USingle", 0); } set { PlayerPrefsWrapper.SetIntSecure("USingle", value); } }
	public static int UpgradeLevelDoubleShot { get { return PlayerPrefsWrapper.GetIntSecure("UDouble", -1); } set { PlayerPrefsWrapper.SetIntSecure("UDouble", value); } }
	public static int UpgradeLevelMissile { get { return PlayerPrefsWrapper.GetIntSecure("UMissile", -1); } set { PlayerPrefsWrapper.SetIntSecure("UMissile", value); } }
	public static int UpgradeLevelLaser { get { return PlayerPrefsWrapper.GetIntSecure("ULaser", -1); } set { PlayerPrefsWrapper.SetIntSecure("ULaser", value); } }
	public static int UpgradeLevelEnergyShield { get { return PlayerPrefsWrapper.GetIntSecure("UEShield", -1); } set { PlayerPrefsWrapper.SetIntSecure("UEShield", value); } }
	public static int UpgradeLevelMagnet { get { return PlayerPrefsWrapper.GetIntSecure("UMagnet", -1); } set { PlayerPrefsWrapper.SetIntSecure("UMagnet", value); } }
	public static int UpgradeLevelMegaBomb { get { return PlayerPrefsWrapper.GetIntSecure("UMBomb", -1); } set { PlayerPrefsWrapper.SetIntSecure("UMBomb", value); } }

	/// <summary>
	/// Tutorial stage as a TUTORIAL_ENUM value (2 all, 1 hangar only, 0 none), kept in the flags
	/// "TutFirstPlay" and "TutHangar" the way SystemVersion maps it.
	/// </summary>
	public static int ShowTutorial
	{
		get
		{
			if (PlayerPrefsWrapper.GetInt("TutFirstPlay", 1) == 1) return (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_ALLENABLED;
			if (PlayerPrefsWrapper.GetInt("TutHangar", 1) == 1) return (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_HANGARONLY;
			return (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_DISABLED;
		}
		set
		{
			PlayerPrefsWrapper.SetInt("TutFirstPlay", value == (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_ALLENABLED ? 1 : 0);
			PlayerPrefsWrapper.SetInt("TutHangar", value == (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_ALLENABLED ||
				value == (int)PlayerPrefsWrapper.TUTORIAL_ENUM.TUTORIAL_HANGARONLY ? 1 : 0);
		}
	}

	/// <summary>
	/// Wipes every stored value; the options screen puts the language back and the managers
	/// save their own state again afterwards.
	/// </summary>
	public static void ResetSave()
	{
		UnityEngine.PlayerPrefs.DeleteAll();
	}

	private static void SetCount(string strKey, int nValue, Action<int> evChanged)
	{
		int nOld = PlayerPrefsWrapper.GetIntSecure(strKey, 0);
		PlayerPrefsWrapper.SetIntSecure(strKey, nValue);
		if (nOld != nValue && evChanged != null)
			evChanged(nValue);
	}
}
