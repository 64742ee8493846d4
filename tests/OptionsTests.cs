/*
 * These tests exercise the options screen, achievements, news and the debug console by typed keys,
 * by direct key and mouse states, and by calling game code directly. Most bodies run once through
 * Fresh.Run. The Restart tests run two bodies one after the other on one data folder, to check
 * what survives a new start. The folder is passed in the OPTIONS_TEST_DATA environment variable,
 * because the static fields are reset by each new load but the process environment is not. Helpers
 * build the common steps: opening options, moving focus, holding keys, killing enemies, playing
 * stages, reading the server's news and dragging sliders.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

// The options screen, achievements, news and the debug console, through the example's levels and typed keys.
public class OptionsTests
{
	static void OpenOptions(Host host)
	{
		// Presses Down at most six times, stopping as soon as Btn_Options has focus. It then
		// presses A and waits 2 s for the fade.
		for (int i = 0; i < 6 && !host.Screen().Contains("focus: Btn_Options"); ++i)
			host.Type("DownArrow");
		host.Type("A");
		host.Type("wait 2");
	}

	// Left/Right move between the options; Up/Down belong to the option in focus.
	static TDialog To(Host host, string strButton)
	{
		// Right is pressed at most eight times. The cast to TDialog throws if the focused dialog
		// is of another type.
		for (int i = 0; i < 8 && !host.Screen().Contains("focus: " + strButton); ++i)
			host.Type("RightArrow");
		return (TDialog)DialogManager.singleton.FocusedDialog;
	}

	static void Hold(Host host, KeyCode eKey, float fSeconds)
	{
		// The key stays down for fSeconds worth of frames. One frame more after the release lets
		// the game see the key go up.
		Input.SetKey(eKey, true);
		host.Frames(fSeconds);
		Input.SetKey(eKey, false);
		host.Frames(Host.FRAME_TIME);
	}

	// A restart is a new process on the same data folder.
	static void Restart(string strBefore, string strAfter)
	{
		// Both bodies then boot with this class's Boot, which reads the folder back from the
		// variable, so the second body sees the prefs that the first one wrote.
		Environment.SetEnvironmentVariable("OPTIONS_TEST_DATA", Fresh.NewDataPath());
		Fresh.Run(typeof(OptionsTests), strBefore);
		Fresh.Run(typeof(OptionsTests), strAfter);
	}

	static Host Boot()
	{
		Host host = new Host(Environment.GetEnvironmentVariable("OPTIONS_TEST_DATA"));
		host.Boot();
		return host;
	}

	/// <summary>
	/// Reads the secure pref ACH_JU_ followed by the index, with 0 when the pref is missing. For
	/// example, Awarded(14) reads ACH_JU_14, which ResetBody seeds.
	/// </summary>
	static int Awarded(int nIndex) { return PlayerPrefsWrapper.GetIntSecure("ACH_JU_" + nIndex, 0); }

	static void Kill(int nEnemies)
	{
		// Each kill needs a new Enemy object, since Kill is called once on each.
		for (int i = 0; i < nEnemies; ++i)
			new GameObject("Enemy").AddComponent<Enemy>().Kill();
	}

	[Fact] public void VolumesStepRepeatWhenHeldAndStopAtTheEnds() { Fresh.Run(typeof(OptionsTests), nameof(VolumesBody)); }
	public static void VolumesBody()
	{
		Host host = Fresh.Boot();
		OpenOptions(host);
		TDialog options = To(host, "Btn_Options_Sfx");
		AudioSource source = DialogManager.singleton._DefaultAudioSource;

		// One Down press from full volume gives 90%, a step of 0.1.
		Assert.Contains("SOUND EFFECTS | 90%", host.Type("DownArrow"));
		Assert.Equal(0.9f, GameSettings.SfxVolume, 3);
		// The step plays the option's down sound on the dialog manager's default source, whose
		// volume follows the new effects volume.
		Assert.Same(((BtnSelectOption)options.GetDialogComponent("Btn_Options_Sfx"))._SfxGamePadBtnDown, source.clip);
		Assert.Equal(0.9f, source.volume, 3);
		// Held for 0.4 s gives only one more step (0.9 to 0.8); held for 3 s it stops at 0 rather
		// than going below.
		Hold(host, KeyCode.DownArrow, 0.4f);
		Assert.Equal(0.8f, GameSettings.SfxVolume, 3);
		Hold(host, KeyCode.DownArrow, 3.0f);
		Assert.Equal(0.0f, GameSettings.SfxVolume, 3);
		Assert.Equal(0.0f, source.volume, 3);

		To(host, "Btn_Options_Music");
		host.Type("DownArrow");
		host.Type("DownArrow");
		Assert.Equal(0.8f, GameSettings.MusicVolume, 3);
		// Up is pressed and never released: from 0.8, two steps reach 1.0, and the volume stays
		// there for the rest of the second.
		Input.SetKey(KeyCode.UpArrow, true);
		host.Frames(1.0f);
		Assert.Equal(1.0f, GameSettings.MusicVolume, 3);
		Assert.False(options.GetDialogComponent("Btn_Options_Music").enabled);
	}

	[Fact] public void LanguageChangesTheTextsAndIsKeptAfterRestart() { Restart(nameof(LanguageBody), nameof(LanguageAfterRestartBody)); }
	public static void LanguageBody()
	{
		Host host = Boot();
		OpenOptions(host);
		To(host, "Btn_Options_Language");
		Assert.Contains("LANGUAGE | ENGLISH", host.Screen());
		Assert.Contains("LANGUAGE | INDONESIAN", host.Type("DownArrow"));
		To(host, "Btn_Options_Reset_Progress");
		// The reset prompt now shows Indonesian text. Typing a button's caption presses it, so the
		// caption typed has to be in the current language.
		Assert.Contains("Hapus semua kemajuan", host.Type("A"));
		host.Type("Batal");
	}
	public static void LanguageAfterRestartBody()
	{
		Host host = Boot();
		OpenOptions(host);
		To(host, "Btn_Options_Language");
		// After the restart the language is read back from the saved prefs of the first run.
		Assert.Contains("LANGUAGE | INDONESIAN", host.Screen());
		Assert.Contains("LANGUAGE | ENGLISH", host.Type("UpArrow"));
	}

	[Fact] public void CloudSwitchesOnAndOff() { Fresh.Run(typeof(OptionsTests), nameof(CloudBody)); }
	public static void CloudBody()
	{
		Host host = Fresh.Boot();
		OpenOptions(host);
		// There is no To call here: Up and Down act on the option that has focus when the screen
		// opens, here the cloud save.
		Assert.Contains("CLOUD SAVE | OFF", host.Screen());
		Assert.Contains("CLOUD SAVE | ON", host.Type("UpArrow"));
		Assert.True(IDCloudWrapper.CloudEnabled);
		Assert.Contains("CLOUD SAVE | OFF", host.Type("DownArrow"));
		Assert.False(IDCloudWrapper.CloudEnabled);
	}

	[Fact] public void CreditsScrollWhileUpOrDownIsHeld() { Fresh.Run(typeof(OptionsTests), nameof(CreditsBody)); }
	public static void CreditsBody()
	{
		Host host = Fresh.Boot();
		OpenOptions(host);
		// The credits text moves with this transform, so its local y tells how far it has
		// scrolled.
		Transform scroll = To(host, "Btn_Options_Credits").GetComponentInChildren<CreditsScroller>()._Scroll.transform;
		Assert.Contains("THANK YOU FOR PLAYING", host.Screen());
		float fStart = scroll.localPosition.y;

		Hold(host, KeyCode.UpArrow, 0.5f);
		float fHeld = scroll.localPosition.y;
		// Half a second held scrolls more than 4 units; in the half second after release it moves
		// less than 0.5, so the scrolling stops with the key.
		Assert.True(fHeld > fStart + 4.0f);
		host.Frames(0.5f);
		Assert.True(scroll.localPosition.y - fHeld < 0.5f);
		// Down scrolls back, down to the first line.
		Hold(host, KeyCode.DownArrow, 1.0f);
		// Held Down stops at y = -4.0, checked to one decimal place.
		Assert.Equal(-4.0f, scroll.localPosition.y, 1);
	}

	[Fact] public void RestoreLocksInputThenFindsNothingAndIgnoresPressesMeanwhile() { Fresh.Run(typeof(OptionsTests), nameof(RestoreBody)); }
	public static void RestoreBody()
	{
		Host host = Fresh.Boot();
		OpenOptions(host);
		To(host, "Btn_Options_Restore_IAP");
		List<string[]> vRestores = new List<string[]>();
		// The static event starts with no handlers, because each Fresh.Run loads the game anew.
		IDInAppManager.EventRestoreCompleted += p => vRestores.Add(p);

		// The second A comes while the restore holds input locked, so it starts no second restore,
		// as the single event below shows.
		host.Type("A");
		host.Type("A");
		Assert.False(GameInput.IsActive);
		Assert.Empty(vRestores);
		Assert.Contains("(billing) restore: nothing to restore", host.Type("wait 0.5"));
		Assert.True(GameInput.IsActive);
		// Exactly one restore event arrives, carrying an empty array of products.
		Assert.Empty(Assert.Single(vRestores));
		Assert.False(BillingManager.IAPStagesUnlocked);
	}

	[Fact] public void PurchaseRestoredBeforeTheStageScreenIsKeptByResetAfterRestart() { Restart(nameof(RestorePurchaseBody), nameof(ResetKeepsPurchaseBody)); }
	public static void RestorePurchaseBody()
	{
		Host host = Boot();
		// Owning "full" before the restore is what makes the restore report it and unlock the
		// stages.
		IDInAppManager.singleton.AddOwnedProduct("full");
		OpenOptions(host);
		To(host, "Btn_Options_Restore_IAP");
		host.Type("A");
		Assert.Contains("(billing) restore: full", host.Type("wait 0.5"));
		Assert.True(BillingManager.IAPStagesUnlocked);
	}
	public static void ResetKeepsPurchaseBody()
	{
		Host host = Boot();
		OpenOptions(host);
		To(host, "Btn_Options_Reset_Progress");
		host.Type("A");
		// Confirming the reset leaves the restored purchase unlocked in the second run.
		host.Type("Reset");
		Assert.True(BillingManager.IAPStagesUnlocked);
	}

	[Fact] public void ResetProgressAsksAndClearsOnlyOnOk() { Fresh.Run(typeof(OptionsTests), nameof(ResetBody)); }
	public static void ResetBody()
	{
		Host host = Fresh.Boot();
		// Seeds progress of each kind that the reset clears: a card, achievement 14, a laser
		// level, a selected stage, and a sign-in that switches cloud save on.
		PlayerPrefsWrapper.SetIntSecure("CCard5", 1);
		PlayerPrefsWrapper.SetIntSecure("ACH_JU_14", 1);
		SaveGame.UpgradeLevelLaser = 2;
		GameSettings.SelectedStage = 4;
		IDGameCenterWrapper.singleton.LogIn();
		Assert.True(IDCloudWrapper.CloudEnabled);
		OpenOptions(host);
		To(host, "Btn_Options_Reset_Progress");

		Assert.Contains("[Reset / Cancel]", host.Type("A"));
		host.Type("Cancel");
		Assert.True(CardsManager.singleton.HasCollectedAnyCard);
		// The order is stage, laser level, award 14; after Cancel all three keep their seeded
		// values.
		Assert.Equal(new[] { 4, 2, 1 }, new[] { GameSettings.SelectedStage, SaveGame.UpgradeLevelLaser, Awarded(14) });
		Assert.True(IDCloudWrapper.CloudEnabled);

		// The language is switched before confirming, so the caption typed is Indonesian, and the
		// language choice must survive the reset.
		LocalizationManager.singleton.LoadLanguage(LocalizationManager.ELanguageID.INDONESIAN);
		host.Type("A");
		Assert.DoesNotContain("(alert)", host.Type("Atur ulang"));
		Assert.False(CardsManager.singleton.HasCollectedAnyCard);
		// After the reset: stage 1, laser level -1, award 0.
		Assert.Equal(new[] { 1, -1, 0 }, new[] { GameSettings.SelectedStage, SaveGame.UpgradeLevelLaser, Awarded(14) });
		Assert.Equal(LocalizationManager.ELanguageID.INDONESIAN, LocalizationManager.singleton.SelectedLanguage);
		Assert.False(IDCloudWrapper.CloudEnabled);
		// The achievements count again from zero, once per kill.
		Kill(500);
		Assert.Equal(0, Awarded(0));
		Kill(500);
		Assert.Equal(1, Awarded(0));
	}

	[Fact] public void CardsOptionIsSkippedUntilACardIsCollected() { Fresh.Run(typeof(OptionsTests), nameof(CardsBody)); }
	public static void CardsBody()
	{
		// No screen of the first commit holds the cards option: it is put between two options here.
		Fresh.Boot();
		// The mover is built by hand with three options, so BtnSelectOptionCards sits between two
		// plain options.
		TButtonsMover mover = null;
		EngineHost.Build(() =>
		{
			mover = new GameObject("Mover").AddComponent<TButtonsMover>();
			Levels.Option<BtnSelectOption>(mover.transform, "Btn_First", "FIRST");
			Levels.Option<BtnSelectOptionCards>(mover.transform, "Btn_Cards", "CARDS");
			Levels.Option<BtnSelectOption>(mover.transform, "Btn_Last", "LAST");
		});
		mover.Init(GUICamera.singleton);
		foreach (string strName in new[] { "Btn_First", "Btn_Cards", "Btn_Last" })
			mover.AddButton(mover.transform.Find(strName));
		mover.SetFoucus("Btn_First");

		// With no card collected, Down from Btn_First skips Btn_Cards and lands on Btn_Last; once
		// card 7 is collected, Up from Btn_Last stops on Btn_Cards.
		mover.EvGamePadButtonPressed(GamePad.EGamePadButton.DPadDown, null);
		Assert.Equal("Btn_Last", mover.SelectedButton.Name);
		CardsManager.singleton.CollectCard(7);
		mover.EvGamePadButtonPressed(GamePad.EGamePadButton.DPadUp, null);
		Assert.Equal("Btn_Cards", mover.SelectedButton.Name);
	}

	[Fact] public void AchievementsAreAwardedOnceReportedAndCountedAcrossRestart() { Restart(nameof(AchievementsBody), nameof(AchievementsAfterRestartBody)); }
	public static void AchievementsBody()
	{
		Boot();
		IDGameCenterWrapper playGames = IDGameCenterWrapper.singleton;
		// The 999th kill gives nothing and the 1000th gives award 0.
		Kill(999);
		Assert.Equal(0, Awarded(0));
		Kill(1);
		Assert.Equal(1, Awarded(0));
		for (int i = 0; i < 100; ++i)
			new GameObject("Human").AddComponent<Human>().Collect();
		SaveGame.CollectedNumMegaBomb = 5;
		for (int i = 0; i < 5; ++i)
			Weapon_MegaBomb.Activate();
		// Play Games learns of an award only from the stage summary, so SFA_00 is not completed
		// yet.
		Assert.False(playGames.IsAchievementCompleted("SFA_00"));

		// The stage summary reports the awards to Play Games; an award is made once.
		DialogStageSummaryConsole.StartAnimation();
		Assert.Equal(new[] { true, true, true, false }, Array.ConvertAll(new[] { "SFA_00", "SFA_03", "SFA_18", "SFA_01" }, playGames.IsAchievementCompleted));
		Kill(1);
		// After the report, ACH_JU_0 reads 0, and one more kill does not set it again.
		Assert.Equal(0, Awarded(0));
		Application.Quit();
	}
	public static void AchievementsAfterRestartBody()
	{
		Boot();
		// The first run counted 1001 kills (999, 1 and 1), so the 1499th kill here is kill 2500
		// overall, and that is where award 1 comes.
		Kill(1498);
		Assert.Equal(0, Awarded(1));
		Kill(1);
		Assert.Equal(1, Awarded(1));
	}

	// Plays the selected stage (its level, loaded when another is on) once per result: false loses it, true completes it.
	static void Play(params bool[] abWon)
	{
		// The level is loaded only when no Stage singleton exists yet; later calls reuse the stage
		// already running.
		if (!Stage.IsSingletonCreated)
		{
			// The level is built at the end of the first frame; its scripts start on the second.
			Application.LoadLevel(GameSettings.SelectedStageName);
			EngineHost.Step(Host.FRAME_TIME);
			EngineHost.Step(Host.FRAME_TIME);
		}
		foreach (bool bWon in abWon)
		{
			// Each result is one whole game, started and then ended by completion or game over.
			// For example, Play(false, false, true) is two losses and then a win.
			Stage.singleton.StartGame();
			if (bWon) Stage.singleton.CompleteGame(); else Stage.singleton.GameOver();
		}
	}

	static void SignInWithFriend()
	{
		// One friend, friend1 with the alias Ann, must exist before LogIn so that news has someone
		// to go to.
		IDGameCenterWrapper.singleton.Friends.Add(new IDGameCenterWrapper.GCFriend { _Id = "friend1", _Alias = "Ann" });
		IDGameCenterWrapper.singleton.LogIn();
	}

	// The news the game server holds for the user, read as that user's game would.
	static cNewsData NewsFor(string strUserId)
	{
		string strAnswer = null;
		// strAnswer is read right after SendData, so the callback has to run before SendData
		// returns. "empty" gives null; any other answer is a JSON list whose first item is itself
		// the JSON of one cNewsData.
		NetTransporter.SendData("get_news", Json.encode(new Dictionary<string, string> { { "uid", strUserId } }), (ok, data) => strAnswer = data);
		return strAnswer == "empty" ? null : Json.decode<cNewsData>(Json.decode<List<string>>(strAnswer)[0]);
	}

	/// <summary>
	/// Counts the entries of the NewsQueue pref, read as a JSON list; with no pref, "[]" gives 0.
	/// </summary>
	static int Queued() { return Json.decode<List<string>>(PlayerPrefsWrapper.GetString("NewsQueue", "[]")).Count; }

	[Fact] public void NewsCountLossesSendThemOnCompletionAndShowFetchedNews() { Fresh.Run(typeof(OptionsTests), nameof(NewsBody)); }
	public static void NewsBody()
	{
		Host host = Fresh.Boot();
		SignInWithFriend();
		string strMe = IDSocial.singleton.ID();
		GameSettings.SelectedStage = 2;
		// On stage 2, two losses and then a win send news to friend1 with s = 2 and n = 2, the
		// losses counted.
		Play(false, false, true);
		cNewsData sent = NewsFor("friend1");
		Assert.Equal(new[] { 2, 1, 2 }, new[] { sent.s, sent.d, sent.n });
		Assert.Equal(strMe, sent.uid);
		Play(true);
		Assert.Null(NewsFor("friend1"));
		// The count sent starts again from zero.
		Play(false, true);
		Assert.Equal(1, NewsFor("friend1").n);
		// A stage completed without a loss counted sends nothing.
		GameSettings.SelectedStage = 3;
		Play(true);
		Assert.Null(NewsFor("friend1"));

		// The friend's news for the player, and one that is not news; the first fetch ever only marks the start (old news are not shown).
		string strNews = Json.encode(new Dictionary<string, string> { { "news:" + strMe + ":friend1", Json.encode(new cNewsData { uid = "friend1", typ = 0, s = 3, d = 2, n = 4 }) }, { "news:" + strMe + ":friend2", "{" } });
		for (int i = 0; i < 2; ++i)
		{
			NetTransporter.SendData("send_news", strNews, null);
			GameNews.singleton.DownloadNews();
		}
		Assert.Equal(2, Queued());
		UnityEngine.Random.InitState(1);
		FadeScreen.singleton.LoadLevel("MainMenu", false, true, true);
		host.Frames(1.0f);
		// The fade shows Ann's news, and showing it empties the queue, the unreadable entry
		// included.
		Assert.Contains("DialogNews | ANN | Stage 03 - Hard | Ships lost: 4", host.Screen());
		Assert.Equal(0, Queued());
	}

	[Fact] public void NewsLossesAreKeptUntilThereIsAFriendToTell() { Fresh.Run(typeof(OptionsTests), nameof(NewsWithoutFriendsBody)); }
	public static void NewsWithoutFriendsBody()
	{
		Fresh.Boot();
		GameSettings.SelectedStage = 7;
		GameSettings.SelectedDifficulty = EGameDifficulty.Hard;
		// The loss on stage 7 on Hard happens before any friend exists. The sent n = 2 shows it
		// was kept and added to the loss after sign-in.
		Play(false, true);
		SignInWithFriend();
		Play(false, true);
		cNewsData sent = NewsFor("friend1");
		Assert.Equal(new[] { 7, 2, 2 }, new[] { sent.s, sent.d, sent.n });
	}

	[Fact] public void NewsLossesLostBeforeResetProgressAreNotCountedAfter() { Fresh.Run(typeof(OptionsTests), nameof(NewsAfterResetBody)); }
	public static void NewsAfterResetBody()
	{
		Host host = Fresh.Boot();
		GameSettings.SelectedStage = 1;
		// Two losses before the reset are dropped by it, so one loss after it sends n = 1.
		Play(false, false);
		Application.LoadLevel("MainMenu");
		OpenOptions(host);
		To(host, "Btn_Options_Reset_Progress");
		host.Type("A");
		host.Type("Reset");
		SignInWithFriend();
		Play(false, true);
		Assert.Equal(1, NewsFor("friend1").n);
	}

	// A press on the slider (at its handle, kept inside the slider), a move by fDeltaX, a release.
	static void Drag(Host host, SliderHorizontal slider, float fDeltaX)
	{
		// The press point is the handle's x, clamped to 45% of the width on each side of the
		// slider's centre. For example, a width of 4 clamps it to plus or minus 1.8.
		float fLimit = slider._Width * 0.45f;
		Vector3 vPress = slider.transform.position + Vector3.right * Mathf.Clamp(slider._Handle.localPosition.x, -fLimit, fLimit);
		Input.mousePosition = slider._Camera.WorldToScreenPoint(vPress);
		// Press, move and release each get a frame of their own, so the slider sees three separate
		// mouse states.
		Input.SetMouseButton(0, true);
		host.Frames(Host.FRAME_TIME);
		Input.mousePosition = slider._Camera.WorldToScreenPoint(vPress + Vector3.right * fDeltaX);
		host.Frames(Host.FRAME_TIME);
		Input.SetMouseButton(0, false);
		host.Frames(Host.FRAME_TIME);
	}

	[Fact] public void DebugConsoleShownByDialogManagerChangesQuality() { Fresh.Run(typeof(OptionsTests), nameof(DebugConsoleBody)); }
	public static void DebugConsoleBody()
	{
		Host host = Fresh.Boot();
		Assert.DoesNotContain("DialogDebugConsole", host.Screen());
		DialogManager.singleton.ShowDialog("DialogDebugConsole");
		Assert.Contains("* DialogDebugConsole", host.Type("wait 0.1"));
		DialogDebugConsole console = (DialogDebugConsole)DialogManager.singleton.FocusedDialog;
		QualityManager quality = QualityManager.singleton;
		ScreenResolutionID eResolution = quality.ScreenResolution;

		// Dragging left by 1 lowers the quality to Medium, and the resolution by one step.
		Drag(host, console._SliderQuality, -1.0f);
		Assert.Equal(CustomQualityLevel.Medium, quality.CustomQuality);
		Drag(host, console._SliderResolutionScale, -1.0f);
		Assert.Equal(eResolution - 1, quality.ScreenResolution);
		// The lower resolution's DPI follows the width.
		Assert.True(ScreenManager.Width < ScreenManager.ScreenWidth);
		// For example, a ScreenDPI of 320 with Width 960 of ScreenWidth 1920 gives a DPI of 160.
		Assert.Equal(ScreenManager.ScreenDPI * ScreenManager.Width / ScreenManager.ScreenWidth, ScreenManager.DPI, 3);
		Drag(host, console._SliderAntiAliasing, 1.0f);
		Assert.Equal(AntiAliasingMode.X2, quality.AntiAliasing);
		// Post-processing is a switch: a click flips it, a drag sets it to the drag's side.
		Assert.True(quality.Postpro);
		// A drag of 0 is a click and flips post-processing off; a drag to the right sets it on
		// again.
		Drag(host, console._SliderPostpro, 0.0f);
		Assert.False(quality.Postpro);
		Drag(host, console._SliderPostpro, 1.0f);
		Assert.True(quality.Postpro);
	}
}
