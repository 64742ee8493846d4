using UnityEngine;

/// <summary>
/// Per-difficulty multipliers edited in the Inspector; 1.0 leaves a value unchanged.
/// </summary>
[System.Serializable]
public class DifficultyLevel
{
	public float damageMultiplier = 1.0f;
	public float scoreMultiplier = 1.0f;
	public float starsMultiplier = 1.0f;
	public float scrollMultiplier = 1.0f;
}

// Dane globalne pomiędzy scenami - klasa singletonowa
public class GlobalGameData : TSingleton<GlobalGameData>
{
	// Ilość ogólnie dostępnych Stage
	public const int TOTAL_NUM_STAGES = 9;

	// Ilość ogólnie dostępnych Bonus Stage
	public const int TOTAL_NUM_BONUS_STAGES = 0;

	// Ilość ogólnie dostępnych Tournament Stage
	public const int TOTAL_NUM_TOURNAMENT_STAGES = 1;

	public Color _FlashTargetColor;								// Docelowy kolor celownika
	public Color _FlashFadeColor;								// Kolor przejściowy do zmiany koloru celownika
	
	/// <summary>
	/// x is the lowest and y the highest slowdown multiplier.
	/// </summary>
	public Vector2 _MinMaxSpeedMultipier = new Vector2(0.5f, 1.0f);					// Minimalny/maksymalny Multiplier dla spowolnienia

	public DifficultyLevel difficultyNormal;
	public DifficultyLevel difficultyHard;
	public DifficultyLevel difficultyInsane;
	public DifficultyLevel difficultyNightmare;

	public float _UpgradeShieldMultiplier = 2.0f;				// Mnożnik upgratowanej tarczy	
	public float _UpgradeSpeedMultiplier = 2.0f;				// Mnożnik upgratowanej prędkości strzału
	public float _UpgradedFireRateMultipier = 2.0f;				// Mnożnik upgradowanej prędkości stzrału
	public float _ShieldPowerupProbability = 0.5f;				// Prawdopodobieństwo dropu power-up upgrade
	public int	 _MaxUpgradeVal = 10;							// Maksymalna wartość upgrade itemu
	public int   _NumGCFriendsToUnlock = 5;						// Po ilu znalezionych GC znajomych podzielimy się nimi z graczem		
	public float _FireRateUpgradeProbabilityIncrement = 0.05f;	// (Weapon Upgrade State)
	public float _fireRateMax = 100.0f;
	
	public int 	 _PointsForStar = 50;							// Punktacja za znalezioną gwiazdę
	public int	 _BonusPointsForAllStars = 2000;				// Bonus za znalezienie wszystkich ukrytych gwiazd
	public int	 _PointsForSavedPeople = 500;					// Punktacja za uratowanego człowieka
	public int	 _BonusPointsForSavedPeople = 4000; 			// Bonus za uratowanie wszystkich ukrytych ludzi
	public int	 _PointsForDestroyedObjects = 100;				// Punktacja za zniszczony pojazdy
	public int	 _BonusPointsForDestroyedObjects = 6000;		// Bonus za zniszczenie wszystkich ukrytych pojazdów
	public int	 _BonusPointsForUntouched = 5000;				// Bonus za brak trafień
	public int	 _BonusPointsForAccuracy = 10;					// Punktacja za każdy procent celności
	/// <summary>
	/// The percent is based on the time taken to find the target.
	/// </summary>
	public int	 _BonusPointsForSpeed = 10;						// Punktacja za każdy procent prędkości (procent - czas znajdowania celu)
	
	public Vector3 _LandscapeModeTrajectoryScale = new Vector3(1.1f, 1.0f, 0.9f);			
	public float _LandscapeModeTrajectoryStartPositionScale = 1.0f;
	public float _LandscapeModeTrajectoryStartOffset = 0.5f;
	
	public int _MaxNumCollectedMegaBomb = 3;
	public int _MaxNumCollectedLaser = 5;
	public int _MaxNumCollectedEnergyShield = 5;
	
	// Return max number of stages
	static public int GetMaxNumStages(GameSettings.EStageType eStageType)
	{
		// A newly added stage type falls through to the error log and is treated as NORMAL.
		switch(eStageType)
		{
			case GameSettings.EStageType.NORMAL:	
				return TOTAL_NUM_STAGES;
			case GameSettings.EStageType.BONUS:	
				return TOTAL_NUM_BONUS_STAGES;
			case GameSettings.EStageType.TOURNAMENT:
				return TOTAL_NUM_TOURNAMENT_STAGES;
		}		
		
		Debug.LogError("Game Settings GetMaxNumStages -> Nieznany Typ -> Uzupełnic !");
		
		return TOTAL_NUM_STAGES;
	}
	
	public DifficultyLevel GetDifficultyLevel(EGameDifficulty mode)
	{
		// Default and any unlisted value fall back to the normal settings.
		DifficultyLevel res = difficultyNormal;
		switch (mode)
		{
			case EGameDifficulty.Hard:
				res = difficultyHard;
				break;
			case EGameDifficulty.Insane:
				res = difficultyInsane;
				break;
			case EGameDifficulty.Nightmare:
				res = difficultyNightmare;
				break;
		}
		return res;
	}

	public float GetScoreMultiplier(EGameDifficulty eDifficulty)
	{
		switch (eDifficulty)
		{
		case EGameDifficulty.Default:
			return difficultyNormal.scoreMultiplier;
		case EGameDifficulty.Hard:
			return difficultyHard.scoreMultiplier;
		case EGameDifficulty.Insane:
			return difficultyInsane.scoreMultiplier;
		case EGameDifficulty.Nightmare:
			return difficultyNightmare.scoreMultiplier;
		}

		// Unlisted difficulties score with multiplier 1, unlike GetDifficultyLevel, which falls
		// back to the normal level.
		return 1.0f;
	}

	static public int GlobalHiScore
	{
        get
        {
			int nScore = 0;
			
			// Stage numbers start at 1; keys read as prefix + number + "_HiS", and a missing key
			// counts as 0.
			for( int i = 1; i <= GlobalGameData.TOTAL_NUM_STAGES; ++i)
			{
				nScore+=PlayerPrefsWrapper.GetIntSecure( GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.NORMAL) + i +"_HiS", 0);
			}
			
			for( int i = 1; i <= GlobalGameData.TOTAL_NUM_BONUS_STAGES; ++i)
			{
				nScore+=PlayerPrefsWrapper.GetIntSecure( GameSettings.GetShortStageNamePrefix(GameSettings.EStageType.BONUS) + i +"_HiS" , 0);
			}
													
			return nScore;
        }
	}
}
