/*
 * These tests cover the services that run at start-up, the stage screen, difficulty choice, the
 * hangar shop, equipment and cloud save, each body run through Fresh.Run. Boot can write
 * PlayerPrefs into a new data folder before the game starts, so a test can begin with a chosen
 * save, such as tutorials done, stages cleared or stars owned. From there the bodies type key
 * lines through the Host and check the returned screen text, the saved prefs and the game's
 * singletons. Keys, WaitFor and Find<T> are the shared helpers for typing several lines, waiting
 * for a text and picking a component.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// Start-up services, stage selection, difficulty, the hangar shop, equipment and cloud save, played with typed keys.
public class StageSelectTests
{
	// Boots on a save prepared by seed (PlayerPrefs written before the start); null seed is a fresh save.
	private static Host Boot(Action seed)
	{
		// The data folder is reset before seed runs, so the prefs seed writes land in that folder.
		// Save then writes them to disk before the Host boots and reads them.
		if (seed == null)
			return Fresh.Boot();
		string strPath = Fresh.NewDataPath();
		EngineHost.Reset(strPath);
		seed();
		PlayerPrefs.Save();
		Host host = new Host(strPath);
		host.Boot();
		return host;
	}

	// From the main menu's Play to the stage screen, once its unlock sequence is over.
	private static Host ToStages(Action seed)
	{
		Host host = Boot(seed);
		// A on Play starts the fade, and the 4 s wait also covers any unlock sequence on the stage
		// screen.
		Keys(host, "A", "wait 4");
		return host;
	}

	// Types the lines; returns the screen after the last.
	private static string Keys(Host host, params string[] vLines)
	{
		// With no lines, the current screen is returned.
		string strScreen = host.Screen();
		foreach (string strLine in vLines)
			strScreen = host.Type(strLine);
		return strScreen;
	}

	// Waits (up to 10 s) until the screen shows the text; returns the screen then.
	private static string WaitFor(Host host, string strText)
	{
		string strScreen = host.Screen();
		// At most 40 waits of 0.25 s, i.e. 10 s. If the text never appears, the last screen is
		// returned anyway, and the caller's assertion reports it.
		for (int i = 0; i < 40 && !strScreen.Contains(strText); ++i)
			strScreen = host.Type("wait 0.25");
		return strScreen;
	}

	// Both tutorials done.
	private static void Played() { PlayerPrefs.SetInt("TutFirstPlay", 0); PlayerPrefs.SetInt("TutHangar", 0); }

	/// <summary>
	/// Always names the mission of a NORMAL stage.
	/// </summary>
	private static string Mission(int nStage, int nMission, EGameDifficulty eDifficulty) { return MissionsManager.GetNameForMission(nStage, nMission, eDifficulty, GameSettings.EStageType.NORMAL); }

	private static T Find<T>() where T : Component
	{
		// Unlike MenuTests.Find, this takes the first object carrying a T whatever its name.
		foreach (GameObject go in EngineHost.AllGameObjects)
			if (go.GetComponent<T>() != null)
				return go.GetComponent<T>();
		return null;
	}

	[Fact] public void SystemManagerRefreshesInternetConnectionOnResume() { Fresh.Run(typeof(StageSelectTests), nameof(SystemManagerRefreshesInternetConnectionOnResumeBody)); }
	public static void SystemManagerRefreshesInternetConnectionOnResumeBody()
	{
		Host host = Fresh.Boot();
		List<string> vEvents = new List<string>();
		SystemManager.EventStartRefreshingInternetConnection += () => vEvents.Add("start");
		SystemManager.EventEndRefreshingInternetConnection += b => vEvents.Add("end " + b);
		// Resuming with no network starts a refresh that does not end. Once the network is
		// reachable, the end event follows within 0.5 s with true.
		Application.internetReachability = NetworkReachability.NotReachable;
		EngineHost.SendApplicationPause(false);
		host.Type("wait 1");
		Assert.Equal(new[] { "start" }, vEvents);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		host.Type("wait 0.5");
		Assert.Equal(new[] { "start", "end True" }, vEvents);
	}

	[Fact] public void ArrowsBrowseStagesAndSelectionIsKept() { Fresh.Run(typeof(StageSelectTests), nameof(ArrowsBrowseStagesAndSelectionIsKeptBody)); }
	public static void ArrowsBrowseStagesAndSelectionIsKeptBody()
	{
		Host host = ToStages(() => { Played(); PlayerPrefs.SetInt("Stage3Status", 3); });
		Assert.Contains("focus: BtnStage1", host.Screen());
		Assert.Contains("focus: BtnStage2", host.Type("DownArrow"));
		Assert.Equal(2, GameSettings.SelectedStage);
		// From stage 2, two Up presses reach the hangar and one more the tournament. The fresh
		// save in the next test lists no tournament.
		Assert.Contains("focus: BtnHangar", Keys(host, "UpArrow", "UpArrow"));
		Assert.Contains("focus: BtnTournament", host.Type("UpArrow"));
		Assert.Equal(GameSettings.EStageType.TOURNAMENT, GameSettings.SelectedStageType);

		// S goes back to the main menu, and coming back the focus is still on BtnTournament.
		Assert.Contains("* DialogMainMenu", Keys(host, "S", "wait 3"));
		Assert.Contains("focus: BtnTournament", Keys(host, "A", "wait 4"));
	}

	[Fact] public void LockedStagesDoNotStartAndBillingAnswersUnpaid() { Fresh.Run(typeof(StageSelectTests), nameof(LockedStagesDoNotStartAndBillingAnswersUnpaidBody)); }
	public static void LockedStagesDoNotStartAndBillingAnswersUnpaidBody()
	{
		Host host = ToStages(null);
		string strAsked = null;
		IDInAppManager.EventPurchaseFailed += (id, error) => strAsked = id;
		Assert.DoesNotContain("| Tournament |", host.Screen());

		// On the locked stage 2, A starts no fade and only shows what unlocks it.
		Assert.DoesNotContain("(screen fade)", Keys(host, "DownArrow", "A"));
		Assert.Contains("To unlock this stage: Finish the previous stage", WaitFor(host, "previous stage"));

		// On stage 3, A asks billing to buy, the purchase fails, and the screen stays on the
		// StageSelector level.
		Assert.StartsWith("[level StageSelector]\n", Keys(host, "DownArrow", "A", "wait 2"));
		Assert.NotNull(strAsked);
		Assert.False(BillingManager.IAPStagesUnlocked);
		Assert.Contains("Stage 3: locked", WaitFor(host, "This stage is part of the full game."));
	}

	[Fact] public void UnlockSequenceRunsAfterTheFadeWithInputOff() { Fresh.Run(typeof(StageSelectTests), nameof(UnlockSequenceRunsAfterTheFadeWithInputOffBody)); }
	public static void UnlockSequenceRunsAfterTheFadeWithInputOffBody()
	{
		Host host = Boot(() =>
		{
			PlayerPrefs.SetInt("TutFirstPlay", 0);
			PlayerPrefs.SetInt("Stage1Status", 3);
			PlayerPrefs.SetInt("Stage8Status", 3);
			PlayerPrefs.SetInt(Mission(1, 0, EGameDifficulty.Default), 2);
		});
		host.Type("A");
		List<string> vScreens = new List<string>();
		// Records a screen every 0.25 s until there are at least 20 and input is active again,
		// with a cap of 200 screens (50 s).
		for (int i = 0; i < 200 && (vScreens.Count < 20 || !GameInput.IsActive); ++i)
			vScreens.Add(host.Type("wait 0.25"));

		// Gives the index of the first recorded screen that contains the text, or -1 if none does.
		Func<string, int> first = s => vScreens.FindIndex(x => x.Contains(s));
		// A part of the message is on screen before the whole of it, so the message appears step
		// by step.
		Assert.True(first("Stage 02 un") < first("Stage 02 unlocked!"));
		Assert.True(first("Stage 02 unlocked!") < first("Nightmare difficulty unlocked!"));
		Assert.True(first("Nightmare difficulty unlocked!") < first("The hangar is open!"));
		// The stage list is hidden while the hangar message shows, and back on the last screen.
		Assert.DoesNotContain("| Stage 01 |", vScreens[first("The hangar is open!")]);
		Assert.Contains("| Stage 01 |", vScreens[vScreens.Count - 1]);
		Assert.Contains("Hangar: new item", vScreens[vScreens.Count - 1]);
		// The seeded mission value 2 reads 1 once the sequence has run.
		Assert.Equal(1, PlayerPrefs.GetInt(Mission(1, 0, EGameDifficulty.Default)));
		Assert.True(GameSettings.NightmareUnlocked);
	}

	// The tournament countdown the screen shows ("Tournament | 71:05:09"), in seconds.
	private static int SecondsLeft(string strScreen)
	{
		Match match = Regex.Match(strScreen, @"Tournament \| (\d+):(\d\d):(\d\d)");
		Assert.True(match.Success, strScreen);
		// For example, 71:05:09 gives 71 * 3600 + 5 * 60 + 9 = 255909 seconds.
		return int.Parse(match.Groups[1].Value) * 3600 + int.Parse(match.Groups[2].Value) * 60 + int.Parse(match.Groups[3].Value);
	}

	[Fact] public void TournamentAsksForSignInAndCountsDown() { Fresh.Run(typeof(StageSelectTests), nameof(TournamentAsksForSignInAndCountsDownBody)); }
	public static void TournamentAsksForSignInAndCountsDownBody()
	{
		Host host = ToStages(() => { Played(); PlayerPrefs.SetInt("Stage3Status", 3); });
		Tournament.singleton._ActiveHours = Tournament.singleton._PeriodHours;
		Assert.Contains("Tournament | Not signed in", Keys(host, "UpArrow", "UpArrow"));

		host.Type("A");
		Assert.True(IDGameCenterWrapper.singleton.IsLoggedIn);
		// The countdown runs on the real clock: a second later it shows less.
		int nLeft = SecondsLeft(host.Type("wait 0.1"));
		// Sleeping 1.1 s on the real clock makes the next reading at least one second lower, while
		// it must stay above 0.
		Thread.Sleep(1100);
		Assert.InRange(SecondsLeft(host.Type("wait 0.1")), 1, nLeft - 1);
		Assert.StartsWith("[level StageT1]", Keys(host, "A", "wait 5"));
	}

	[Fact] public void DifficultyShowsPlayableOnesStoresChoiceAndLoadsStage() { Fresh.Run(typeof(StageSelectTests), nameof(DifficultyShowsPlayableOnesStoresChoiceAndLoadsStageBody)); }
	public static void DifficultyShowsPlayableOnesStoresChoiceAndLoadsStageBody()
	{
		// Every mission up to Insane done, but Nightmare is not unlocked yet.
		Host host = ToStages(() =>
		{
			Played();
			// Sets missions 0 to 3 of stage 1 for difficulties 0 to 2.
			for (int d = 0; d < 3; ++d)
				for (int m = 0; m < 4; ++m)
					PlayerPrefs.SetInt(Mission(1, m, (EGameDifficulty)d), 1);
		});
		Assert.Contains("* DialogSelectDifficulty | DIFFICULTY | NORMAL | HARD | INSANE | (A)", Keys(host, "A", "wait 3"));
		// The fourth medal dot of the first difficulty button uses a DotCompleted material.
		Assert.StartsWith("DotCompleted ", Find<DialogSelectDifficulty>()._Buttons[0]._DotsMedals[3]._Renderer.sharedMaterial.name);

		Assert.Contains("* DialogSelectStageConsole", Keys(host, "Escape", "wait 3"));
		// A opens the difficulty dialog again, Down moves to Hard, and A picks it.
		Keys(host, "A", "wait 3", "DownArrow", "A");
		Assert.Equal(EGameDifficulty.Hard, GameSettings.SelectedDifficulty);
		Assert.StartsWith("[level Stage1]", host.Type("wait 5"));
	}

	[Fact] public void HangarShopBuysWhenStarsSufficeAndStopsAtMaximum() { Fresh.Run(typeof(StageSelectTests), nameof(HangarShopBuysWhenStarsSufficeAndStopsAtMaximumBody)); }
	public static void HangarShopBuysWhenStarsSufficeAndStopsAtMaximumBody()
	{
		Host host = Boot(() => { Played(); SaveGame.CurrentNumCollectedStars = 1500; SaveGame.UpgradeLevelSingleShot = 10; });
		// A maximum above the 10 slots stops at the slots.
		GlobalGameData.singleton._MaxUpgradeVal = 12;
		// The shop opens with focus on the shield, which costs 1000 of the 1500 stars.
		Assert.Contains("(A) | Upgrade | (B) | Back", Keys(host, "DownArrow", "A", "wait 2"));
		Assert.Contains("Price | 1000 | Stars | 1500", host.Screen());
		BtnBuyUpgrade shield = Find<DialogUpgradeShopConsole>()._BtnUpgradeShield;
		// A maximum of 12 with 10 slots stops at 10, so single shot at level 10 is already MAX.
		Assert.Equal(BtnBuyUpgrade.EState.MAX, Find<DialogUpgradeShopConsole>()._BtnUpgradeSingleShot.State);

		// Buying spends 1000 stars, leaving 500, and the next shield level costs 2000.
		Assert.Contains("Price | 2000 | Stars | 500", host.Type("A"));
		Assert.Equal(1, SaveGame.UpgradeLevelShield);
		Assert.Equal(BtnBuyUpgrade.EState.ACTIVE_CANT, shield.State);
		// Only the first of the shield's slots is lit after one upgrade.
		Assert.NotEqual(shield._ColorUpgradeSlotOff, shield._UpgradeSlots[0]._Renderer.material.color);
		Assert.Equal(shield._ColorUpgradeSlotOff, shield._UpgradeSlots[1]._Renderer.material.color);

		// With 500 stars for a 2000 price, A buys nothing, but a sound plays.
		host.Type("A");
		Assert.Equal(500, SaveGame.CurrentNumCollectedStars);
		Assert.True(Find<DialogUpgradeShopConsole>().audio.isPlaying);
		Assert.Contains("Price | MAX | Stars | 500", host.Type("DownArrow"));
		// A on an item at MAX leaves its level at 10.
		host.Type("A");
		Assert.Equal(10, SaveGame.UpgradeLevelSingleShot);
		Assert.Contains("* DialogMainMenu", Keys(host, "Escape", "wait 2"));
	}

	[Fact] public void HangarTutorialForcesShieldAndCouldBuyFlagsDriveNewItemIcon() { Fresh.Run(typeof(StageSelectTests), nameof(HangarTutorialForcesShieldAndCouldBuyFlagsDriveNewItemIconBody)); }
	public static void HangarTutorialForcesShieldAndCouldBuyFlagsDriveNewItemIconBody()
	{
		Host host = ToStages(() => PlayerPrefs.SetInt("TutFirstPlay", 0));
		// With the hangar tutorial still pending, its prompt tells the player to buy the shield,
		// and Escape does not leave the shop.
		Assert.Contains("Spend your stars: buy the shield upgrade. | (A) | OK", Keys(host, "wait 6", "UpArrow", "A", "wait 3"));
		Assert.Contains("* DialogUpgradeShopConsole", Keys(host, "Escape", "wait 2"));

		// Two A presses buy the shield and spend every star. Only then does Escape lead back to
		// the stage screen, with both flags cleared.
		Keys(host, "A", "A");
		Assert.Equal(1, SaveGame.UpgradeLevelShield);
		Assert.Equal(0, SaveGame.CurrentNumCollectedStars);
		Assert.Contains("* DialogSelectStageConsole", Keys(host, "Escape", "wait 2"));
		Assert.Equal(0, PlayerPrefs.GetInt("TutHangar"));
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade_CB_DShot"));

		SaveGame.CurrentNumCollectedStars = 600;
		// With 600 stars the new-item mark is shown again on the stage screen.
		Assert.Contains("Hangar: new item", Keys(host, "S", "wait 3", "A", "wait 4"));
	}

	[Fact] public void EquipmentBuysUpToMaximumRefundsOnBackAndStartBeginsStage() { Fresh.Run(typeof(StageSelectTests), nameof(EquipmentBuysUpToMaximumRefundsOnBackAndStartBeginsStageBody)); }
	public static void EquipmentBuysUpToMaximumRefundsOnBackAndStartBeginsStageBody()
	{
		Host host = ToStages(() => { Played(); SaveGame.CurrentNumCollectedStars = 2000; SaveGame.UpgradeLevelLaser = 0; });
		// The key lines from the stage screen to the equipment dialog, used twice below.
		string[] vToEquip = { "A", "wait 3", "A", "wait 5", "A", "wait 2" };
		Assert.Contains("* DialogEquipShip", Keys(host, vToEquip));
		Assert.Contains("focus: Btn_Laser", Keys(host, "DownArrow", "DownArrow"));
		// Passing the energy shield, its demo scales out over its time.
		Transform demo = Find<DialogEquipShip>()._EnergyShieldDemo.transform;
		// Focus passing over the energy shield has its demo part way through scaling, between 0.5
		// and 0.99.
		Assert.InRange(demo.localScale.x, 0.5f, 0.99f);
		// Six presses buy only five lasers, spending 1000 of the 2000 stars.
		Keys(host, "A", "A", "A", "A", "A", "A");
		Assert.Equal(5, SaveGame.CollectedNumLaser);
		Assert.Equal(1000, SaveGame.CurrentNumCollectedStars);

		// Leaving with Escape goes back to the stage screen and refunds the stars, back to 2000.
		Assert.StartsWith("[level StageSelector]", Keys(host, "Escape", "wait 4"));
		Assert.Equal(2000, SaveGame.CurrentNumCollectedStars);

		Keys(host, vToEquip);
		// A in the equipment dialog starts the stage.
		host.Type("A");
		Assert.True(Stage.singleton.isGameActive());
	}

	[Fact] public void CloudGetsSyncedKeysOnLeavingHangarAndMergesHigherValues() { Fresh.Run(typeof(StageSelectTests), nameof(CloudGetsSyncedKeysOnLeavingHangarAndMergesHigherValuesBody)); }
	public static void CloudGetsSyncedKeysOnLeavingHangarAndMergesHigherValuesBody()
	{
		Host host = Boot(() => { Played(); PlayerPrefs.SetInt("Stage1Status", 3); });
		IDGameCenterWrapper.singleton.LogIn();
		// Signed in, opening the hangar and leaving it writes cloud.json, where values are stored
		// as strings.
		Keys(host, "DownArrow", "A", "wait 2", "Escape", "wait 2");
		string strCloud = Path.Combine(Application.persistentDataPath, "cloud.json");
		Assert.Contains("\"Stage1Status\":\"3\"", File.ReadAllText(strCloud));

		// The cloud holds a lower stage 1 and a higher stage 2 (stored as unlocked); the next sign-in fetches it.
		File.WriteAllText(strCloud, "{\"Stage1Status\":\"0\",\"Stage2Status\":\"4\"}");
		IDGameCenterWrapper.singleton.LogOut();
		IDGameCenterWrapper.singleton.LogIn();
		Keys(host, "UpArrow", "A", "wait 4");
		Assert.Equal(3, PlayerPrefs.GetInt("Stage1Status"));
		Assert.Equal(2, PlayerPrefs.GetInt("Stage2Status"));
	}

	[Fact] public void OnlyAPurchaseByTheTestUnlocksFullVersionStage() { Fresh.Run(typeof(StageSelectTests), nameof(OnlyAPurchaseByTheTestUnlocksFullVersionStageBody)); }
	public static void OnlyAPurchaseByTheTestUnlocksFullVersionStageBody()
	{
		Host host = ToStages(() => { Played(); PlayerPrefs.SetInt("Stage1Status", 3); PlayerPrefs.SetInt("Stage2Status", 3); });
		string strAsked = null;
		IDInAppManager.EventPurchaseFailed += (id, error) => strAsked = id;
		// The purchase that fails (LockedStagesDoNotStartAndBillingAnswersUnpaid) names the product.
		Keys(host, "DownArrow", "DownArrow", "A", "wait 2");
		IDInAppManager.singleton.AddOwnedProduct(strAsked);
		Keys(host, "A", "wait 2");
		Assert.True(BillingManager.IAPStagesUnlocked);
		Assert.Contains("Stage 03 unlocked!", WaitFor(host, "Stage 03 unlocked!"));
		WaitFor(host, "(A) | Select");
		host.Type("DownArrow");
		// Stage 4 still needs the previous stage finished and 2 medals.
		Assert.Contains("To unlock this stage: Finish the previous stage Collect 2 medals", WaitFor(host, "medals"));
		Assert.Contains("* DialogSelectDifficulty", Keys(host, "UpArrow", "A", "wait 3"));
	}
}
