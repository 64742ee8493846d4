/*
 * Tracks game achievements by counting play events and checking thresholds, and passes completed
 * ones to IDGameCenterWrapper. At Start, Init builds a completion table per achievement index from
 * the service and a secure local flag, then subscribes to the static game and UI events only for
 * indices that are still open. Each handler updates a counter or a per-stage flag, marks its index
 * true, usually records a pending flag through AwardAchievement, and unsubscribes itself once that
 * event can earn nothing more. ReportAchievements runs when the stage summary animation starts; it
 * sends pending completions and percentage progress for the counted achievements. Lifetime
 * counters are loaded in Awake and written back on pause and quit.
 */
using UnityEngine;

public class AchievementsManager : TSingleton<AchievementsManager>
{
    /// <summary>
    /// Tiers for achievements 0, 1 and 2, compared with the lifetime kill count; keep them positive
    /// because ReportAchievements divides by them to get progress.
    /// </summary>
    public int	_DestroyEnemies1 = 1000;
    public int	_DestroyEnemies2 = 2500;
    public int	_DestroyEnemies3 = 10000;

    /// <summary>
    /// Tiers for achievements 3 to 5, checked against the lifetime count of collected humans in
    /// EvSavedHuman.
    /// </summary>
    public int _SaveHumans1 = 100;
    public int _SaveHumans2 = 500;
    public int _SaveHumans3 = 1000;

    /// <summary>
    /// Tiers for achievements 6 to 8, compared with the total medal count passed in by the
    /// medal-award animation event rather than with a local tally.
    /// </summary>
    public int	_NumMedals1 = 10;
    public int	_NumMedals2 = 50;
    public int	_NumMedals3 = 100;

    /// <summary>
    /// Tiers for achievements 9 and 10, compared with the lifetime star total that
    /// EvBtnCollectPressed accumulates.
    /// </summary>
    public int _CollectedStars1 = 100000;
    public int _CollectedStars2 = 500000;

    /// <summary>
    /// Achievement 11 compares this with SaveGame.CurrentNumCollectedStars, the current bank
    /// balance, when the upgrade shop finishes showing.
    /// </summary>
    public int _CollectNumStarsInBank = 20000;

    /// <summary>
    /// Threshold for achievement 17, in the units of Player.singleton.Shield01() multiplied by 100;
    /// the test is strictly less than.
    /// </summary>
    public float _CompleteWithLowHealth = 5f;

    /// <summary>
    /// Achievement 18 needs this many power-up uses within one stage, because the use counter
    /// resets at every stage start.
    /// </summary>
    public int _NumUsePowerUps = 5;

    /// <summary>
    /// Lifetime counts needed for achievements 19 and 20.
    /// </summary>
    public int _NumFriendsToSave = 20;
    public int _NumVipsToSave = 5;

    /// <summary>
    /// Achievement 13: the minimum sum of the three SaveGame power-up counts when a stage
    /// completes.
    /// </summary>
    public int	_NumPowerUpsToFinishWith = 5;

    /// <summary>
    /// Achievements 15 and 16: kills needed from a single mega bomb wave and from a single laser
    /// bullet.
    /// </summary>
    public int	_NumKilledByOneMegaBomb = 15;
    public int	_NumKilledByOneLaser = 10;


    /// <summary>
    /// Completion state for each achievement index; index n is reported as SFA_ followed by n in
    /// two digits. A true entry stops Init from subscribing for that index and stops its progress
    /// reports.
    /// </summary>
    private bool[]	m_tAchievementsStatus		= new bool[30];

    /// <summary>
    /// Lifetime counters that SaveData writes, Awake reloads and Reset zeroes.
    /// </summary>
    private int		m_nNumDestroyedEnemies;
    private int		m_nNumSavedHumans;
    private int		m_nNumCollectedMedals;
    private int		m_nNumCollectedStars;
    private int		m_nNumSavedFriends;
    private int		m_nNumSavedVips;

    /// <summary>
    /// Power-up uses in the current stage only; this value is not saved.
    /// </summary>
    private int		m_nNumUsedPowerUps;

    /// <summary>
    /// Set by activation events during a stage and cleared at stage start and after each completion
    /// check, so achievement 12 needs all three within one stage.
    /// </summary>
    private bool	m_bLaserActivated;
    private bool	m_bEnergyShieldActivated;
    private bool	m_bMegaBombActivated;


    protected override void Awake()
    {
        base.Awake();

        // Only the instance registered as singleton loads the saved counters; any other instance
        // skips this.
        if (singleton == this)
        {
            // Missing keys default to 0, so on a first run every counter starts from zero.
            m_nNumDestroyedEnemies	= PlayerPrefsWrapper.GetInt("AchNDE", 0);
            m_nNumSavedHumans		= PlayerPrefsWrapper.GetInt("AchNSH", 0);
            m_nNumCollectedMedals	= PlayerPrefsWrapper.GetInt("AchNCM", 0);
            m_nNumCollectedStars	= PlayerPrefsWrapper.GetInt("AchNCS", 0);
            m_nNumSavedFriends		= PlayerPrefsWrapper.GetInt("AchNSF", 0);
            m_nNumSavedVips			= PlayerPrefsWrapper.GetInt("AchNSV", 0);
        }
    }


	// Use this for initialization
	void Start ()
    {
        // Init reads the IDGameCenterWrapper and CardsManager singletons, so it runs in Start,
        // after this object's Awake.
        Init();
	}

    protected override void OnDestroy()
    {
        // The events are static, so unless the handlers are removed here the destroyed singleton
        // would still be referenced and invoked by them.
        if (singleton == this)
        {
            UnregisterEvents();
        }

        base.OnDestroy();
    }


    private void OnApplicationPause(bool bPause)
    {
        // Counters are saved on pause because a paused app may be ended without OnApplicationQuit
        // being called.
        if (bPause == true)
        {
            SaveData();
        }
    }

    private void Init()
    {
        // An index counts as done if the service reports it completed or a pending local flag from
        // AwardAchievement is still waiting; index 7, for example, checks SFA_07 and ACH_JU_7,
        // since the local key has no zero padding.
        for (int nIndex = 0; nIndex < m_tAchievementsStatus.Length; ++nIndex)
        {
            m_tAchievementsStatus[nIndex] = 
                TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted("SFA_" + nIndex.ToString("D2")) ||
                PlayerPrefsWrapper.GetIntSecure("ACH_JU_" + nIndex, 0) == 1;
        }

        // Each group below subscribes while at least one of its indices is open; the tiered
        // handlers re-check every tier flag, so a lower tier that is already done is not awarded
        // again.
        if (!m_tAchievementsStatus[0] ||
            !m_tAchievementsStatus[1] ||
            !m_tAchievementsStatus[2])
        {
            Enemy.onKilledEvent += EvEnemyDestroyed;
        }

        if (!m_tAchievementsStatus[3] ||
            !m_tAchievementsStatus[4] ||
            !m_tAchievementsStatus[5])
        {
            Human.onCollectedEvent += EvSavedHuman;
        }

        if (!m_tAchievementsStatus[6] ||
            !m_tAchievementsStatus[7] ||
            !m_tAchievementsStatus[8])
        {
            // Subscribes while any medal tier is open; the handler receives the running total of
            // medals, not an increment.
            DialogSelectStageConsole.EventEndAwardingMedalsCompleted += EvAnimationAwardMedalsCompleted;
        }

        if (!m_tAchievementsStatus[9] ||
            !m_tAchievementsStatus[10])
        {
            DialogGamePanel.EventBtnNextPressed += EvBtnCollectPressed;
        }

        if (!m_tAchievementsStatus[11])
        {
            DialogUpgradeShopConsole.EventEndShowing += EvDialogUpgradeShopEndShowing;
        }

        // Achievement 12 needs the completion check, the stage-start reset and all three
        // activation listeners together.
        if (!m_tAchievementsStatus[12])
        {
            Stage.EventGameCompleted += EvCheckActivatedAllPowerUps;
            Stage.EventStartGame += EvResetActivatedAllPowerUps;

            Weapon_Laser.EventLaserStarted += EvCheckLaserActivated;
            Weapon_MegaBomb.EventMegaBombActivated += EvCheckMegaBombActivated;
            ShipEquipment_EnergyShield.EventActivated += EvCheckEnergyShieldActivated;
        }

        if (!m_tAchievementsStatus[13])
        {
            // Evaluated at every stage completion until the power-up total reaches the threshold.
            Stage.EventGameCompleted += EvCheckCompletedWithNumPowerUps;
        }

        if (!m_tAchievementsStatus[14])
        {
            Wave.EventWaveDestroyedByEnergyShield += EvCheckCompletedDestroyWaveWithES;
        }

        if (!m_tAchievementsStatus[15])
        {
            MegaBombWave.EventWaveFinished += EvCheckNumKilledByOneMegaBomb;
        }

        if (!m_tAchievementsStatus[16])
        {
            BulletLaser.EventLaserDeactivated += EvCheckNumKilledByLaser;
        }

        if (!m_tAchievementsStatus[17])
        {
            Stage.EventGameCompleted += EvCheckStageCompletedWithLowHealth;
        }

        // Achievement 18 counts uses, including laser and shield reuses, between one stage start
        // and the next.
        if (!m_tAchievementsStatus[18])
        {
            RegisterEventsForPowerUps();

            Stage.EventStartGame += EvResetUsedPowerUps;
        }

        if (!m_tAchievementsStatus[19])
        {
            FriendWreck.EventCollected += EvSavedFriend;
        }

        if (!m_tAchievementsStatus[20])
        {
            Human.EventCollectedVip += EvCollectedVIP;
        }

        if (!m_tAchievementsStatus[21])
        {
            DialogSelectStageConsole.EventBtnStartTournamentPressed += EvCheckTournamentStarted;
        }

        if (!m_tAchievementsStatus[22])
        {
            BulletFallingWreck.EventDestroyedEnvObj += EvStage1FallingWreckDestroyedEnvObj;
        }

        // If the last card is already collected at startup, the achievement is awarded at once
        // instead of waiting for a card event; the handler does not read its argument, so null is
        // passed.
        if (!m_tAchievementsStatus[23])
        {
            if (TSingleton<CardsManager>.singleton.LastCardCollected == false)
            {
                CardsManager.EventCollectedCard += EvCheckLastCardCollected;
                CardsManager.EventNewCardFromCloud += EvCheckLastCardCollected;
            }
            else
            {
                EvCheckLastCardCollected(null);
            }
        }

        if (!m_tAchievementsStatus[24])
        {
            Stage.EventGameCompleted += EvStage3CheckAllStarsCollected;
        }

        // Achievement 25 is armed per stage: EvCheckStartStage8 hooks the stage 8 listeners every
        // time a stage starts.
        if (!m_tAchievementsStatus[25])
        {
            Stage.EventStartGame += EvCheckStartStage8;
        }

        if (!m_tAchievementsStatus[26])
        {
            // Evaluated at every stage completion; the handler itself filters for classic stage 5.
            Stage.EventGameCompleted += EvStage5CheckAllEnemiesDestroyed;
        }

        // achievements reporting
        DialogStageSummaryConsole.EventStartAnimation += ReportAchievements;
    }

    /// <summary>
    /// Zeroes the lifetime counters in memory and re-runs Init, which rebuilds the status table
    /// from the service and the local flags, so completed achievements stay completed.
    /// </summary>
    public void Reset()
    {
        m_nNumDestroyedEnemies	= 0;
        m_nNumSavedHumans		= 0;
        m_nNumCollectedMedals	= 0;
        m_nNumCollectedStars	= 0;
        m_nNumSavedFriends		= 0;
        m_nNumSavedVips			= 0;

        // Handlers are removed before Init because += on an event adds a second copy, and each
        // copy would count every event again.
        UnregisterEvents();
        Init();
    }

    /// <summary>
    /// Removes every handler this class may have added; removing a handler that was never added has
    /// no effect on a C# event, so this works whichever groups Init subscribed.
    /// </summary>
    private void UnregisterEvents()
    {
        Enemy.onKilledEvent -= EvEnemyDestroyed;

        Human.onCollectedEvent -= EvSavedHuman;

        DialogSelectStageConsole.EventEndAwardingMedalsCompleted -= EvAnimationAwardMedalsCompleted;

        DialogGamePanel.EventBtnNextPressed -= EvBtnCollectPressed;

        DialogUpgradeShopConsole.EventEndShowing -= EvDialogUpgradeShopEndShowing;

        Stage.EventGameCompleted -= EvCheckActivatedAllPowerUps;
        Stage.EventStartGame -= EvResetActivatedAllPowerUps;

        Weapon_Laser.EventLaserStarted -= EvCheckLaserActivated;
        Weapon_MegaBomb.EventMegaBombActivated -= EvCheckMegaBombActivated;
        ShipEquipment_EnergyShield.EventActivated -= EvCheckEnergyShieldActivated;

        UnregisterEventsForPowerups();

        Stage.EventStartGame -= EvResetUsedPowerUps;

        Stage.EventGameCompleted -= EvCheckCompletedWithNumPowerUps;

        Wave.EventWaveDestroyedByEnergyShield -= EvCheckCompletedDestroyWaveWithES;

        MegaBombWave.EventWaveFinished -= EvCheckNumKilledByOneMegaBomb;

        BulletLaser.EventLaserDeactivated -= EvCheckNumKilledByLaser;

        Stage.EventGameCompleted -= EvCheckStageCompletedWithLowHealth;

        FriendWreck.EventCollected -= EvSavedFriend;

        Human.EventCollectedVip -= EvCollectedVIP;

        DialogSelectStageConsole.EventBtnStartTournamentPressed -= EvCheckTournamentStarted;

        BulletFallingWreck.EventDestroyedEnvObj -= EvStage1FallingWreckDestroyedEnvObj;

        Stage.EventGameCompleted -= EvStage3CheckAllStarsCollected;

        Stage.EventGameCompleted -= EvStage5CheckAllEnemiesDestroyed;

        // reporting
        DialogStageSummaryConsole.EventStartAnimation -= ReportAchievements;

        CardsManager.EventCollectedCard -= EvCheckLastCardCollected;
        CardsManager.EventNewCardFromCloud -= EvCheckLastCardCollected;

        Stage.EventStartGame -= EvCheckStartStage8;
        UnregisterEventsForPowerupsOnStage8();
    }


    /// <summary>
    /// Counts every kill, then checks each open tier in turn; with the default tiers, the 1000th
    /// kill completes index 0 only, while 2500 and 10000 are still waiting.
    /// </summary>
    private void EvEnemyDestroyed(Enemy coEnemy)
    {
        ++m_nNumDestroyedEnemies;

        if (m_tAchievementsStatus[0] == false &&
            m_nNumDestroyedEnemies >= _DestroyEnemies1)
        {
            m_tAchievementsStatus[0] = true;
            AwardAchievement(0);
        }

        if (m_tAchievementsStatus[1] == false &&
            m_nNumDestroyedEnemies >= _DestroyEnemies2)
        {
            m_tAchievementsStatus[1] = true;
            AwardAchievement(1);
        }

        if (m_tAchievementsStatus[2] == false &&
            m_nNumDestroyedEnemies >= _DestroyEnemies3)
        {
            m_tAchievementsStatus[2] = true;
            AwardAchievement(2);

            // Detaches only after the top tier; when tiers ascend, the lower ones are already
            // complete at this point.
            Enemy.onKilledEvent -= EvEnemyDestroyed;
        }
    }

    /// <summary>
    /// Same tiered pattern as EvEnemyDestroyed, applied to the humans counter.
    /// </summary>
    private void EvSavedHuman(Human coHuman)
    {
        ++m_nNumSavedHumans;

        if (m_tAchievementsStatus[3] == false &&
            m_nNumSavedHumans >= _SaveHumans1)
        {
            m_tAchievementsStatus[3] = true;
            AwardAchievement(3);
        }

        if (m_tAchievementsStatus[4] == false &&
            m_nNumSavedHumans >= _SaveHumans2)
        {
            m_tAchievementsStatus[4] = true;
            AwardAchievement(4);
        }

        if (m_tAchievementsStatus[5] == false &&
            m_nNumSavedHumans >= _SaveHumans3)
        {
            m_tAchievementsStatus[5] = true;
            AwardAchievement(5);

            Human.onCollectedEvent -= EvSavedHuman;
        }
    }

    /// <summary>
    /// Stores the total as given instead of incrementing, and reports each tier straight to the
    /// service without the pending local flag that AwardAchievement sets.
    /// </summary>
    private void EvAnimationAwardMedalsCompleted(int nTotalNumMedals)
    {
        m_nNumCollectedMedals = nTotalNumMedals;
        
        if (m_tAchievementsStatus[6] == false &&
            nTotalNumMedals >= _NumMedals1)
        {
            m_tAchievementsStatus[6] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_06");
        }

        if (m_tAchievementsStatus[7] == false &&
            nTotalNumMedals >= _NumMedals2)
        {
            m_tAchievementsStatus[7] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_07");
        }

        if (m_tAchievementsStatus[8] == false &&
            nTotalNumMedals >= _NumMedals3)
        {
            m_tAchievementsStatus[8] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_08");

            DialogSelectStageConsole.EventEndAwardingMedalsCompleted -= EvAnimationAwardMedalsCompleted;
        }
    }

    private void EvBtnCollectPressed()
    {
        // Adds the stars from the finished stage, doubled when the star doubler is owned: 300
        // collected stars add 600. Tiers 9 and 10 then report directly to the service.
        m_nNumCollectedStars += TSingleton<CardsManager>.singleton.HasStarDoubler ? TSingleton<Stage>.singleton._Stats_StarsCollected * 2 : TSingleton<Stage>.singleton._Stats_StarsCollected;

        if (m_tAchievementsStatus[9] == false &&
            m_nNumCollectedStars >= _CollectedStars1)
        {
            m_tAchievementsStatus[9] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_09");
        }

        if (m_tAchievementsStatus[10] == false &&
            m_nNumCollectedStars >= _CollectedStars2)
        {
            m_tAchievementsStatus[10] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_10");

            DialogGamePanel.EventBtnNextPressed -= EvBtnCollectPressed;
        }
    }

    /// <summary>
    /// Uses the current bank balance, not a lifetime total, so stars spent before the shop finishes
    /// showing reduce the value checked.
    /// </summary>
    private void EvDialogUpgradeShopEndShowing()
    {
        if (m_tAchievementsStatus[11] == false &&
            SaveGame.CurrentNumCollectedStars >= _CollectNumStarsInBank)
        {
            m_tAchievementsStatus[11] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_11");

            DialogUpgradeShopConsole.EventEndShowing -= EvDialogUpgradeShopEndShowing;
        }
    }

    private void EvCheckLaserActivated(Weapon_Laser coLaser)
    {
        m_bLaserActivated = true;
    }

    /// <summary>
    /// Activations flagged as lucky do not count; the same rule applies in the other shield
    /// handlers.
    /// </summary>
    private void EvCheckEnergyShieldActivated(Player coPlayer, bool bLuckyShield)
    {
        if (bLuckyShield == false)
        {
            m_bEnergyShieldActivated = true;
        }
    }

    private void EvCheckMegaBombActivated(int nNumLeft)
    {
        m_bMegaBombActivated = true;
    }

    /// <summary>
    /// Runs at stage completion; the three flags are cleared whether or not the achievement is
    /// awarded, so each stage is judged on its own.
    /// </summary>
    private void EvCheckActivatedAllPowerUps()
    {
        if (m_tAchievementsStatus[12] == false &&
            m_bLaserActivated &&
            m_bEnergyShieldActivated &&
            m_bMegaBombActivated)
        {
            m_tAchievementsStatus[12] = true;
            AwardAchievement(12);

            Weapon_Laser.EventLaserStarted -= EvCheckLaserActivated;

            Weapon_MegaBomb.EventMegaBombActivated -= EvCheckMegaBombActivated;

            ShipEquipment_EnergyShield.EventActivated -= EvCheckEnergyShieldActivated;

            Stage.EventGameCompleted -= EvCheckActivatedAllPowerUps;
            Stage.EventStartGame -= EvResetActivatedAllPowerUps;
        }

        m_bLaserActivated = false;
        m_bEnergyShieldActivated = false;
        m_bMegaBombActivated = false;
    }

    private void EvResetActivatedAllPowerUps()
    {
        m_bLaserActivated = false;
        m_bEnergyShieldActivated = false;
        m_bMegaBombActivated = false;
    }

    /// <summary>
    /// Sums SaveGame's shield, laser and mega bomb counts at completion; for example 2 + 2 + 1 = 5
    /// meets the default threshold of 5.
    /// </summary>
    private void EvCheckCompletedWithNumPowerUps()
    {
        if (m_tAchievementsStatus[13] == false)
        {
            int nTotalPowerUps;

            nTotalPowerUps = SaveGame.CollectedNumEnergyShield + SaveGame.CollectedNumLaser + SaveGame.CollectedNumMegaBomb;

            if (nTotalPowerUps >= _NumPowerUpsToFinishWith)
            {
                m_tAchievementsStatus[13] = true;
                AwardAchievement(13);

                Stage.EventGameCompleted -= EvCheckCompletedWithNumPowerUps;
            }
        }
    }

    /// <summary>
    /// Any wave destroyed by the energy shield completes index 14 at once.
    /// </summary>
    private void EvCheckCompletedDestroyWaveWithES()
    {
        if (m_tAchievementsStatus[14] == false)
        {
            m_tAchievementsStatus[14] = true;
            AwardAchievement(14);

            Wave.EventWaveDestroyedByEnergyShield -= EvCheckCompletedDestroyWaveWithES;
        }
    }

    /// <summary>
    /// nNumKilled covers one mega bomb wave; kills are not added up across bombs.
    /// </summary>
    private void EvCheckNumKilledByOneMegaBomb(int nNumKilled)
    {
        if (m_tAchievementsStatus[15] == false &&
            nNumKilled >= _NumKilledByOneMegaBomb)
        {
            m_tAchievementsStatus[15] = true;
            AwardAchievement(15);

            MegaBombWave.EventWaveFinished -= EvCheckNumKilledByOneMegaBomb;
        }
    }

    /// <summary>
    /// Reads the kill count of the laser bullet when it is deactivated, so each laser shot is
    /// judged separately.
    /// </summary>
    private void EvCheckNumKilledByLaser(BulletLaser coLaser)
    {
        if (m_tAchievementsStatus[16] == false &&
            coLaser.NumKilledEnemies >= _NumKilledByOneLaser)
        {
            m_tAchievementsStatus[16] = true;
            AwardAchievement(16);

            BulletLaser.EventLaserDeactivated -= EvCheckNumKilledByLaser;
        }
    }

    private void EvCheckStageCompletedWithLowHealth()
    {
        if (m_tAchievementsStatus[17] == false)
        {
            // Shield01 is scaled by 100 before the comparison: 0.04 gives 4, which is below the
            // default 5, while 0.05 gives 5 and fails the strict test.
            float fPlayerHealth = Player.singleton.Shield01() * 100;

            if (fPlayerHealth < _CompleteWithLowHealth)
            {
                m_tAchievementsStatus[17] = true;
                AwardAchievement(17);

                Stage.EventGameCompleted -= EvCheckStageCompletedWithLowHealth;
            }
        }
    }

    /// <summary>
    /// These four adapters send laser starts and reuses, non-lucky shield activations, shield
    /// reuses and mega bomb activations into the shared use counter.
    /// </summary>
    private void EvUsedLaser(Weapon_Laser coLaser)
    {
        EvUsedPowerup();
    }
    private void EvUsedEShield(Player coPlayer, bool bLuckyShield)
    {
        if (bLuckyShield == false)
        {
            EvUsedPowerup();
        }
    }
    private void EvReusedEShield()
    {
        EvUsedPowerup();
    }
    private void EvMegabombActivated(int nNumLeft)
    {
        EvUsedPowerup();
    }


    /// <summary>
    /// Counts toward achievement 18 until the counter reaches _NumUsePowerUps within the current
    /// stage, then detaches all of its listeners and the stage-start reset.
    /// </summary>
    private void EvUsedPowerup()
    {
        if (m_tAchievementsStatus[18] == false)
        {
            ++m_nNumUsedPowerUps;

            if (m_nNumUsedPowerUps >= _NumUsePowerUps)
            {
                m_tAchievementsStatus[18] = true;
                AwardAchievement(18);

                UnregisterEventsForPowerups();

                Stage.EventStartGame -= EvResetUsedPowerUps;
            }
        }
    }

    /// <summary>
    /// Handlers are removed first so that repeated calls never leave two copies of a handler on the
    /// same event.
    /// </summary>
    private void RegisterEventsForPowerUps()
    {
        UnregisterEventsForPowerups();

        Weapon_Laser.EventLaserStarted += EvUsedLaser;
        Weapon_Laser.EventLaserReused += EvUsedLaser;

        ShipEquipment_EnergyShield.EventActivated += EvUsedEShield;

        ShipEquipment_EnergyShield.EventShieldReused += EvReusedEShield;

        Weapon_MegaBomb.EventMegaBombActivated += EvMegabombActivated;
    }

    private void UnregisterEventsForPowerups()
    {
        Weapon_Laser.EventLaserStarted -= EvUsedLaser;
        Weapon_Laser.EventLaserReused -= EvUsedLaser;

        ShipEquipment_EnergyShield.EventActivated -= EvUsedEShield;

        ShipEquipment_EnergyShield.EventShieldReused -= EvReusedEShield;

        Weapon_MegaBomb.EventMegaBombActivated -= EvMegabombActivated;
    }

    /// <summary>
    /// Subscribed to stage start, so uses from earlier stages never carry over.
    /// </summary>
    private void EvResetUsedPowerUps()
    {
        m_nNumUsedPowerUps = 0;
    }

    /// <summary>
    /// Lifetime count of collected friend wrecks, saved by SaveData.
    /// </summary>
    private void EvSavedFriend()
    {
        ++m_nNumSavedFriends;

        if (m_tAchievementsStatus[19] == false &&
            m_nNumSavedFriends >= _NumFriendsToSave)
        {
            m_tAchievementsStatus[19] = true;
            AwardAchievement(19);

            FriendWreck.EventCollected -= EvSavedFriend;
        }
    }

    /// <summary>
    /// Counts collected VIPs across sessions, in the same way as friend wrecks.
    /// </summary>
    private void EvCollectedVIP(Human coVip)
    {
        ++m_nNumSavedVips;

        if (m_tAchievementsStatus[20] == false &&
            m_nNumSavedVips >= _NumVipsToSave)
        {
            m_tAchievementsStatus[20] = true;
            AwardAchievement(20);

            Human.EventCollectedVip -= EvCollectedVIP;
        }
    }

    /// <summary>
    /// Fires on the tournament start button but also checks the selected stage type, so only a
    /// tournament selection completes index 21, which is reported straight to the service.
    /// </summary>
    private void EvCheckTournamentStarted()
    {
        if (m_tAchievementsStatus[21] == false &&
            GameSettings.SelectedStageType == GameSettings.EStageType.TOURNAMENT)
        {
            m_tAchievementsStatus[21] = true;

            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_21");

            DialogSelectStageConsole.EventBtnStartTournamentPressed -= EvCheckTournamentStarted;
        }
    }

    /// <summary>
    /// Any environment object destroyed by a falling wreck bullet completes index 22; the enemy
    /// argument is not inspected.
    /// </summary>
    private void EvStage1FallingWreckDestroyedEnvObj(Enemy coEnemy)
    {
        if (m_tAchievementsStatus[22] == false)
        {
            m_tAchievementsStatus[22] = true;
            AwardAchievement(22);

            BulletFallingWreck.EventDestroyedEnvObj -= EvStage1FallingWreckDestroyedEnvObj;
        }
    }

    /// <summary>
    /// Only classic stage 3 qualifies; the &lt;= test also accepts a collected count above the
    /// total.
    /// </summary>
    private void EvStage3CheckAllStarsCollected()
    {
        if (m_tAchievementsStatus[24] == false       &&
            GameSettings.SelectedStage == 3          &&
            GameSettings.SelectedStageType == GameSettings.EStageType.CLASSIC &&
            TSingleton<Stage>.singleton._Stats_StarsTotal <= TSingleton<Stage>.singleton._Stats_StarsCollected )
        {
            m_tAchievementsStatus[24] = true;
            AwardAchievement(24);

            Stage.EventGameCompleted -= EvStage3CheckAllStarsCollected;
        }
    }

    /// <summary>
    /// The nonzero unit total is required so that a stage with 0 units cannot match 0 destroyed.
    /// </summary>
    private void EvStage5CheckAllEnemiesDestroyed()
    {
        if (m_tAchievementsStatus[26] == false    &&
            GameSettings.SelectedStage == 5       &&
            GameSettings.SelectedStageType == GameSettings.EStageType.CLASSIC &&
            TSingleton<Stage>.singleton._Stats_UnitsTotal > 0 &&
            TSingleton<Stage>.singleton._Stats_UnitsDestroyed == TSingleton<Stage>.singleton._Stats_UnitsTotal)
        {
            m_tAchievementsStatus[26] = true;
            AwardAchievement(26);

            Stage.EventGameCompleted -= EvStage5CheckAllEnemiesDestroyed;
        }
    }

    // Stage 8
    private void RegisterEventsForPowerupsOnStage8()
    {
        // Handlers are cleared first so that re-arming on every stage 8 start never adds duplicate
        // copies.
        UnregisterEventsForPowerupsOnStage8();

        Stage.EventGameCompleted += EvStage8CompletedNoPowerUpUsed;

        Weapon_Laser.EventLaserStarted += EvLaserActivatedOnStage8;
        ShipEquipment_EnergyShield.EventActivated += EvEShieldActivatedOnStage8;
        Weapon_MegaBomb.EventMegaBombActivated += EvMegabombActivatedOnStage8;
    }

    private void UnregisterEventsForPowerupsOnStage8()
    {
        Stage.EventGameCompleted -= EvStage8CompletedNoPowerUpUsed;

        Weapon_Laser.EventLaserStarted -= EvLaserActivatedOnStage8;
        ShipEquipment_EnergyShield.EventActivated -= EvEShieldActivatedOnStage8;
        Weapon_MegaBomb.EventMegaBombActivated -= EvMegabombActivatedOnStage8;
    }

    private void EvLaserActivatedOnStage8(Weapon_Laser coLaser)
    {
        EvPowerUpPressedOnStage8();
    }

    private void EvEShieldActivatedOnStage8(Player coPlayer, bool bLuckyShield)
    {
        if (bLuckyShield == false)
        {
            EvPowerUpPressedOnStage8();
        }
    }

    private void EvMegabombActivatedOnStage8(int nNumLeft)
    {
        EvPowerUpPressedOnStage8();
    }

    /// <summary>
    /// Runs at every stage start: stage 8 arms the completion handler together with the three
    /// power-up listeners, and any other stage disarms them, so completing another stage cannot
    /// award index 25.
    /// </summary>
    private void EvCheckStartStage8()
    {
        if (GameSettings.SelectedStage == 8)
        {
            RegisterEventsForPowerupsOnStage8();
        }
        else
        {
            UnregisterEventsForPowerupsOnStage8();
        }
    }

    /// <summary>
    /// Using any power-up removes all stage 8 handlers, including the completion handler, so index
    /// 25 cannot fire for this attempt; the next stage 8 start re-arms them.
    /// </summary>
    private void EvPowerUpPressedOnStage8()
    {
        UnregisterEventsForPowerupsOnStage8();
    }

    /// <summary>
    /// Reached only when stage 8 completes with no laser start, non-lucky shield activation or mega
    /// bomb activation since it started; the stage-start hook is also removed so it is not armed
    /// again.
    /// </summary>
    private void EvStage8CompletedNoPowerUpUsed()
    {
        m_tAchievementsStatus[25] = true;
        AwardAchievement(25);

        Stage.EventStartGame -= EvCheckStartStage8;

        UnregisterEventsForPowerupsOnStage8();
    }

    /// <summary>
    /// Init passes null here; only CardsManager's LastCardCollected is read, never the card
    /// argument.
    /// </summary>
    private void EvCheckLastCardCollected(CardsManager.CardData cCardData)
    {
        if (TSingleton<CardsManager>.singleton.LastCardCollected)
        {
            m_tAchievementsStatus[23] = true;
            AwardAchievement(23);

            CardsManager.EventCollectedCard -= EvCheckLastCardCollected;
            CardsManager.EventNewCardFromCloud -= EvCheckLastCardCollected;
        }
    }

    /// <summary>
    /// Marks an index as pending: ReportAchievements sends it and deletes the flag, and until then
    /// Init still treats the index as completed.
    /// </summary>
    private void AwardAchievement(int nIndex)
    {
        PlayerPrefsWrapper.SetIntSecure("ACH_JU_" + nIndex, 1);
    }

    /// <summary>
    /// The loop sends every pending completion and deletes its flag; index 12, for example, goes
    /// out as SFA_12. Achievements reported directly by their handlers set no flag and are skipped
    /// here.
    /// </summary>
    private void ReportAchievements()
    {
        for (int nIndex = 0; nIndex < m_tAchievementsStatus.Length; ++nIndex)
        {
            if (m_tAchievementsStatus[nIndex] == true && PlayerPrefsWrapper.GetIntSecure("ACH_JU_" + nIndex, 0) == 1)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_" + nIndex.ToString("D2"));
                PlayerPrefsWrapper.DeleteKeySecure("ACH_JU_" + nIndex);
            }
        }

        // Progress is sent only for counters above zero and open tiers, as a percentage: 250 kills
        // against the tier of 1000 gives 100 * 250 / 1000 = 25.
        if (m_nNumDestroyedEnemies > 0)
        {
            if (m_tAchievementsStatus[0] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_00", 100.0f * m_nNumDestroyedEnemies / _DestroyEnemies1);
            }

            if (m_tAchievementsStatus[1] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_01", 100.0f * m_nNumDestroyedEnemies / _DestroyEnemies2);
            }

            if (m_tAchievementsStatus[2] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_02", 100.0f * m_nNumDestroyedEnemies / _DestroyEnemies3);
            }
        }

        if (m_nNumSavedHumans > 0)
        {
            if (m_tAchievementsStatus[3] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_03", 100.0f * m_nNumSavedHumans / _SaveHumans1);
            }

            if (m_tAchievementsStatus[4] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_04", 100.0f * m_nNumSavedHumans / _SaveHumans2);
            }

            if (m_tAchievementsStatus[5] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_05", 100.0f * m_nNumSavedHumans / _SaveHumans3);
            }
        }

        // Medal progress uses the last total received from the award animation event.
        if (m_nNumCollectedMedals > 0)
        {
            if (m_tAchievementsStatus[6] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_06", 100.0f * m_nNumCollectedMedals / _NumMedals1);
            }

            if (m_tAchievementsStatus[7] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_07", 100.0f * m_nNumCollectedMedals / _NumMedals2);
            }

            if (m_tAchievementsStatus[8] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_08", 100.0f * m_nNumCollectedMedals / _NumMedals3);
            }
        }

        if (m_nNumCollectedStars > 0)
        {
            if (m_tAchievementsStatus[9] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_09", 100.0f * m_nNumCollectedStars / _CollectedStars1);
            }

            if (m_tAchievementsStatus[10] == false)
            {
                TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_10", 100.0f * m_nNumCollectedStars / _CollectedStars2);
            }
        }

        // Friends and VIPs each have a single tier, so one progress report covers each.
        if (m_nNumSavedFriends > 0 && m_tAchievementsStatus[19] == false)
        {
            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_19", 100.0f * m_nNumSavedFriends / _NumFriendsToSave);
        }

        if (m_nNumSavedVips > 0 && m_tAchievementsStatus[20] == false)
        {
            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement("SFA_20", 100.0f * m_nNumSavedVips / _NumVipsToSave);
        }
    }

    /// <summary>
    /// Counters are saved on quit as well as on pause.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
    }

    /// <summary>
    /// Only the lifetime counters are written; completion state lives in the service and in the
    /// secure pending flags.
    /// </summary>
    private void SaveData()
    {
        PlayerPrefsWrapper.SetInt("AchNDE", m_nNumDestroyedEnemies);
        PlayerPrefsWrapper.SetInt("AchNSH", m_nNumSavedHumans);
        PlayerPrefsWrapper.SetInt("AchNCM", m_nNumCollectedMedals);
        PlayerPrefsWrapper.SetInt("AchNCS", m_nNumCollectedStars);
        PlayerPrefsWrapper.SetInt("AchNSF", m_nNumSavedFriends);
        PlayerPrefsWrapper.SetInt("AchNSV", m_nNumSavedVips);
    }


    /// <summary>
    /// Calls to Log, including the evaluation of their arguments, are removed at compile time
    /// unless DEBUG_ACHIEVEMENTS is defined.
    /// </summary>
    [System.Diagnostics.Conditional ("DEBUG_ACHIEVEMENTS")]
    public static void	Log(string strLog)
    {
        Debug.Log("AchievementsManager -> " + strLog);
    }
}
