using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stage level: HUD, pause menu, damage vignette, gamepad hint, effect objects and demo, through the example's
// stage builder, typed keys and stage-play words. The menus that lead here are tested in StageSelectTests.
public class StageTests
{
	// The stage loaded straight from the main menu, the equipment screen's Start pressed and the fly-in over.
	private static Host Play(Host host, int nStage = 1, GameSettings.EStageType eType = GameSettings.EStageType.NORMAL)
	{
		GameSettings.SelectedStage = nStage;
		GameSettings.SelectedStageType = eType;
		Application.LoadLevel(GameSettings.SelectedStageName);
		host.Type("wait 1");
		DialogManager.singleton.ShowDialog("DialogEquipShip");
		host.Type("A");
		host.Type("flyin");
		return host;
	}

	private static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	private static string Pips(Renderer[] vPips)
	{
		return string.Concat(Array.ConvertAll(vPips, r => r.sharedMaterial.name.Contains("On") ? "1" : "0"));
	}

	[Fact] public void HudFollowsHappeningsAndCompletionEndsStage() { Fresh.Run(typeof(StageTests), nameof(HudFollowsHappeningsAndCompletionEndsStageBody)); }
	public static void HudFollowsHappeningsAndCompletionEndsStageBody()
	{
		Host host = Fresh.Boot();
		SaveGame.UpgradeLevelLaser = 0;
		Play(host);
		DialogGamePanel hud = Find<DialogGamePanel>();
		DialogGamePanel.PowerUpBtnsSet set = hud._PowerUpBtnsSet[0];

		host.Type("points 1500");
		Assert.Contains("LEVEL | 2", host.Type("wait 1"));
		Assert.Equal(5.0f, hud._PornoPointsProgressBar._QuadSize.x, 1);

		foreach (string strWord in new[] { "laser", "laser", "shield", "bomb", "bomb" })
			host.Type(strWord);
		Assert.Equal("11000", Pips(set._LaserSlots));
		Assert.Equal("10000", Pips(set._EnergyShieldSlots));
		Assert.Equal("110", Pips(set._MegaBombSlots));
		host.Type("use-bomb");
		host.Type("fire-laser");
		Assert.Equal("100", Pips(set._MegaBombSlots));
		Assert.Equal("10000", Pips(set._LaserSlots));

		Assert.Contains("UNTOUCHED | FAILED", host.Type("hit 30"));
		host.Type("PageDown");
		Assert.Contains("HEALTH | 70% |", host.Screen());
		host.Type("wait 1");
		host.Type("Escape");
		host.Type("wait 2");

		host.Type("star");
		host.Type("star2x");
		int nCollected = 0;
		DialogGamePanel.EventBtnNextPressed += () => ++nCollected;
		string strScreen = host.Type("complete");
		Assert.Contains("| 6 | COLLECT STARS |", strScreen);
		Assert.Contains("focus: BtnCollect", strScreen);
		host.Type("A");
		Assert.Equal(1, nCollected);
		Assert.False(hud._BtnNext.Enabled);
		host.Type("summary-next");
		host.Type("wait 3");
		Assert.Equal("StageSelector", Application.loadedLevelName);
	}

	[Fact] public void PickedUpCardIsSavedHoldsCollectUntilShownAndDoublesStars() { Fresh.Run(typeof(StageTests), nameof(PickedUpCardIsSavedHoldsCollectUntilShownAndDoublesStarsBody)); }
	public static void PickedUpCardIsSavedHoldsCollectUntilShownAndDoublesStarsBody()
	{
		Host host = Play(Fresh.Boot());
		int nCollected = 0;
		DialogGamePanel.EventBtnNextPressed += () => ++nCollected;
		host.Type("card 1");
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("CCard1", 0));
		// Card 1 is the star doubler; the collect button waits for the card's display to end.
		Assert.Contains("| COLLECT STARS | x2 | (disabled) |", host.Type("complete"));
		host.Type("A");
		Assert.Equal(0, nCollected);
		Assert.DoesNotContain("(disabled)", host.Type("card-shown"));
		host.Type("A");
		Assert.Equal(1, nCollected);

		// The last card of the set awards its achievement.
		for (int i = 2; i <= CardsManager.NUM_CARDS; ++i)
			host.Type("card " + i);
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("ACH_JU_23", 0));
	}

	[Fact] public void TimeBombCountsWholeSecondsAndNewsAvatarsKeepTheirOwnBars() { Fresh.Run(typeof(StageTests), nameof(TimeBombCountsWholeSecondsAndNewsAvatarsKeepTheirOwnBarsBody)); }
	public static void TimeBombCountsWholeSecondsAndNewsAvatarsKeepTheirOwnBarsBody()
	{
		// The counter's bar shows in bonus stages only; the counter is set in every stage.
		Host host = Play(Fresh.Boot());
		host.Type("timebomb 59.6");
		Assert.Equal("01:00", Find<DialogGamePanel>()._TimeBombCounter.text);

		// The friend stats bars, 3 against 1 at full height: each avatar rises on its own side. No friend statistics
		// reach this build, so the sum the stats panel would take from them is set here.
		DialogNews news = FadeScreen.singleton._DialogNews;
		news._AvatarPivotL.transform.localPosition = new Vector3(-10.0f, 0.0f, 1.0f);
		news._AvatarPivotR.transform.localPosition = new Vector3(10.0f, 0.0f, 2.0f);
		HerokuStatistics.singleton.ValueL = 3.0f;
		HerokuStatistics.singleton.ValueR = 1.0f;
		typeof(DialogNews).GetField("m_fBarSum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(news, 4.0f);
		news.LeftBarScale = 1.0f;
		news.RightBarScale = 1.0f;
		Assert.Equal(new Vector3(-10.0f, 59.25f, 1.0f), news._AvatarPivotL.transform.localPosition);
		Assert.Equal(new Vector3(10.0f, 19.75f, 2.0f), news._AvatarPivotR.transform.localPosition);
	}

	[Fact] public void PauseShowsStageDetailsResumesAndExitsAfterConfirm() { Fresh.Run(typeof(StageTests), nameof(PauseShowsStageDetailsResumesAndExitsAfterConfirmBody)); }
	public static void PauseShowsStageDetailsResumesAndExitsAfterConfirmBody()
	{
		Host host = Fresh.Boot();
		GameSettings.SelectedDifficulty = EGameDifficulty.Hard;
		PlayerPrefsWrapper.SetIntSecure("Stage3_HiS", 12345);
		PlayerPrefsWrapper.SetInt(MissionsManager.GetNameForMission(3, 1, EGameDifficulty.Hard, GameSettings.EStageType.NORMAL), 1);
		Play(host, 3);

		string strScreen = host.Type("PageDown");
		Assert.Contains("* DialogQuitGame | PAUSED |", strScreen);
		Assert.Contains("EXIT STAGE | Stage 03 | HARD | x7 | HI-SCORE | 12,345 | Finish the stage | Collect every star |", strScreen);
		Assert.Contains("focus: Btn_Pause_Exit", strScreen);
		// Back resumes only once time has stopped.
		Assert.Contains("* DialogQuitGame", host.Type("Escape"));
		host.Type("wait 1");
		Assert.Equal(0.0f, Time.timeScale);
		Assert.DoesNotContain("DialogQuitGame", host.Type("Escape"));
		host.Type("wait 2");
		Assert.Equal(1.0f, Time.timeScale);

		host.Type("PageDown");
		host.Type("wait 1");
		strScreen = host.Type("A");
		Assert.Contains("* DialogQuitGame | PAUSED | (B) RESUME | (A) CONFIRM | NO, KEEP PLAYING | YES, QUIT THE STAGE", strScreen);
		Assert.Contains("focus: Btn_Pause_No", strScreen);
		Assert.Contains("EXIT STAGE", host.Type("A"));
		host.Type("A");
		host.Type("RightArrow");
		host.Type("A");
		host.Type("wait 3");
		Assert.Equal("StageSelector", Application.loadedLevelName);
	}

	[Fact] public void TournamentPauseShowsTournamentPanel() { Fresh.Run(typeof(StageTests), nameof(TournamentPauseShowsTournamentPanelBody)); }
	public static void TournamentPauseShowsTournamentPanelBody()
	{
		Host host = Play(Fresh.Boot(), 1, GameSettings.EStageType.TOURNAMENT);
		host.Type("PageDown");
		string strScreen = host.Type("wait 1");
		Assert.Contains("EXIT STAGE | NEXT TOURNAMENT IN | Not signed in", strScreen);
		Assert.DoesNotContain("HI-SCORE", strScreen);
	}

	[Fact] public void HitTurnsVignetteToBloodFadingBackUnlessQualityTurnsItOff() { Fresh.Run(typeof(StageTests), nameof(HitTurnsVignetteToBloodFadingBackUnlessQualityTurnsItOffBody)); }
	public static void HitTurnsVignetteToBloodFadingBackUnlessQualityTurnsItOffBody()
	{
		Host host = Play(Fresh.Boot());
		DamageBlood blood = Find<DamageBlood>();
		Assert.False(blood.enabled);

		host.Type("hit 10");
		Color vColor = blood._DamageVignette.material.color;
		Assert.True(vColor.r > 0.4f && vColor.r < 0.5f && vColor.g == 0.0f);

		host.Type("wait 1");
		Assert.Equal(Color.black, blood._DamageVignette.material.color);
		Assert.False(blood.enabled);

		// Low shields keep it blinking toward the blood colour instead of fading back.
		host.Type("hit 70");
		host.Type("wait 1");
		Assert.True(blood.enabled);
		Assert.True(blood._DamageVignette.material.color.r > 0.05f);

		// A quality option without vignettes removes it from the next stage.
		QualityManager.SelectQuality(CustomQualityLevel.Low);
		Play(host);
		Assert.Null(Find<DamageBlood>());
		host.Type("hit 10");
	}

	[Fact] public void GamepadHintShowsInIntroStageAndHidesOnEvents() { Fresh.Run(typeof(StageTests), nameof(GamepadHintShowsInIntroStageAndHidesOnEventsBody)); }
	public static void GamepadHintShowsInIntroStageAndHidesOnEventsBody()
	{
		// First run: stage 1 is the intro stage; the hint comes a while after the level starts.
		Host host = Fresh.Boot();
		GameSettings.SelectedStage = 1;
		Application.LoadLevel("Stage1");
		Assert.DoesNotContain("(A) FIRE", host.Type("wait 1"));
		Assert.Contains("(A) FIRE", host.Type("wait 2"));
		TextMesh hint = Find<GamepadTutorial>()._FadeAnimationGamepad.GetComponentInChildren<TextMesh>();
		Assert.Equal(1.0f, hint.color.a);

		// Fire (A) hides it; the stage's end removes it.
		DialogManager.singleton.ShowDialog("DialogEquipShip");
		host.Type("A");
		host.Type("wait 2");
		Assert.Equal(0.0f, hint.color.a);
		host.Type("flyin");
		host.Type("gameover");
		Assert.Null(Find<GamepadTutorial>());

		// Later stages: the hint comes after the stage start and goes for good on fire.
		Play(host);
		Assert.Contains("(A) FIRE", host.Type("wait 2"));
		host.Type("A");
		host.Type("wait 2");
		Assert.Null(Find<GamepadTutorial>());
	}

	[Fact] public void StageEffectsRunAsTheirCodeSays() { Fresh.Run(typeof(StageTests), nameof(StageEffectsRunAsTheirCodeSaysBody)); }
	public static void StageEffectsRunAsTheirCodeSaysBody()
	{
		Host host = Play(Fresh.Boot());
		Assert.Equal(1, GameObject.Find("Particles").GetComponent<ParticleSystem>().particleCount);
		Transform wreck = GameObject.Find("Wreck").transform;
		Transform scroll = Find<CreditsScroller>()._Scroll.transform;
		Transform drone = GameObject.Find("Drone").transform;
		ParticleSystem spray = GameObject.Find("Spray").GetComponent<ParticleSystem>();
		Enemy guard = GameObject.Find("BridgeGuard").GetComponent<Enemy>();
		Vector3 vWreck = wreck.position;
		float fScroll = scroll.localPosition.y;

		for (int i = 0; i < 10; ++i)
		{
			drone.position += Vector3.right * 0.2f;
			host.Frames(Host.FRAME_TIME);
		}
		// The wreck drifted down and forward, and has braked to a stop after a second.
		Assert.True(vWreck.y < -0.5f && vWreck.z > 0.25f);
		Assert.Equal(vWreck, wreck.position);
		Assert.NotEqual(Quaternion.identity, wreck.localRotation);
		Assert.True(scroll.localPosition.y > fScroll);
		Assert.InRange(Quaternion.Angle(Quaternion.identity, drone.localRotation), 14.9f, 15.1f);
		Assert.False(spray.isPlaying);

		// The camera nears the waterfall and the guarded bridge and leaves the smoke behind.
		host.Type("camera 25");
		Assert.True(spray.isPlaying);
		Assert.True(GameObject.Find("Waterfall").animation.isPlaying);
		Assert.Null(GameObject.Find("Smoke"));
		host.Type("wait 1.5");
		Assert.True(guard == null);
		Assert.NotNull(GameObject.Find("Bridge"));
		Assert.Equal(0, TSingleton<Stage>.singleton.Points);
		host.Type("camera 15");
		Assert.False(spray.isPlaying);

		GameObject.Find("Debris").SendMessage("OnTriggerEnter", GameObject.Find("Ground").GetComponent<Collider>());
		host.Type("wait 0.1");
		Assert.Null(GameObject.Find("Debris"));
		Assert.Equal(1, Find<PoolManager>().transform.childCount);

		GameObject rig = GameObject.Find("Rig");
		rig.SendMessage("Hide");
		Assert.Equal(HideFlags.HideInHierarchy, GameObject.Find("Bone2").hideFlags);
		Assert.Equal(HideFlags.None, rig.hideFlags);
	}

	[Fact] public void DemoModeReplaysDemoFileFrames() { Fresh.Run(typeof(StageTests), nameof(DemoModeReplaysDemoFileFramesBody)); }
	public static void DemoModeReplaysDemoFileFramesBody()
	{
		// Two frames (camera z, position, rotation, fire): at z 0 the ship is at the origin, at z 10 at (4, 2, 0).
		Host host = Fresh.Boot();
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "demo_stage0.json"), "[2, 0, 0,0,0, 0,0,0,1, 1, 10, 4,2,0, 0,0,0,1, 1]");
		GameSettings.SelectedStage = 1;
		Application.LoadLevel("Stage1");
		host.Type("wait 0.1");
		Player player = Player.singleton;
		UnityEngine.Object.DestroyImmediate(player.GetComponent<DemoMode>());
		EngineHost.Build(() => player.gameObject.AddComponent<DemoMode>().m_eDemoState = DemoMode.EDemoState.Play);

		host.Type("camera 5");
		Assert.Equal(new Vector3(2.0f, 1.0f, 0.0f), player.transform.localPosition);
		Assert.Equal(Player.EState.DEMO_FLIGHT, player.FlyingState);
		Assert.True(player.WeaponsEnabled);
		host.Type("camera 2.5");
		Assert.Equal(new Vector3(3.0f, 1.5f, 0.0f), player.transform.localPosition);

		// Any button ends the demo: the ship stays where it was.
		host.Type("A");
		host.Type("camera 2.5");
		Assert.False(player.GetComponent<DemoMode>().enabled);
		Assert.Equal(new Vector3(3.0f, 1.5f, 0.0f), player.transform.localPosition);
	}

	[Fact] public void StarGoalsFailOnFirstLossAndAboveThirtyPercentInStage5() { Fresh.Run(typeof(StageTests), nameof(StarGoalsFailOnFirstLossAndAboveThirtyPercentInStage5Body)); }
	public static void StarGoalsFailOnFirstLossAndAboveThirtyPercentInStage5Body()
	{
		Host host = Play(Fresh.Boot(), 5);
		Assert.Contains("| STARS 70% | ALL STARS | ALL RESCUED | UNTOUCHED", host.Type("wait 1"));

		Assert.Contains("ALL STARS | FAILED", host.Type("lose-star"));
		// 37 of 120 stars lost is 30.8%, floored to 30: the 70% goal holds until the 38th.
		for (int i = 1; i < 37; ++i)
			host.Type("lose-star");
		Assert.Contains("STARS 70% | ALL STARS", host.Screen());
		Assert.Contains("STARS 70% | FAILED", host.Type("lose-star"));

		// Kills do not count in stage 5; a lost human fails the rescue goal.
		Assert.DoesNotContain("KILLS", host.Type("escape"));
		Assert.Contains("ALL RESCUED | FAILED", host.Type("lose-human"));
	}

	[Fact] public void KillingHitEndsStageWithCollectButtonNoPauseAndFullBlood() { Fresh.Run(typeof(StageTests), nameof(KillingHitEndsStageWithCollectButtonNoPauseAndFullBloodBody)); }
	public static void KillingHitEndsStageWithCollectButtonNoPauseAndFullBloodBody()
	{
		Host host = Play(Fresh.Boot());
		DialogGamePanel hud = Find<DialogGamePanel>();
		DamageBlood blood = Find<DamageBlood>();
		host.Type("firerate");
		Assert.Equal(Color.yellow.b, hud._FireRateSlots[0]._Renderer.material.color.b);
		host.Type("star");

		host.Type("hit 100");
		string strScreen = host.Type("wait 0.3");
		Assert.Contains("| 1 | COLLECT STARS | (A) |", strScreen);
		Assert.Equal(Color.gray.b, hud._FireRateSlots[0]._Renderer.material.color.b);
		Assert.DoesNotContain("DialogQuitGame", host.Type("PageDown"));
		host.Type("wait 1");
		Assert.Equal(Color.red, blood._DamageVignette.material.color);

		// The game-over screen covers it: the vignette goes.
		host.Type("gameover-shown");
		Assert.False(blood.gameObject.activeSelf);
	}
}
