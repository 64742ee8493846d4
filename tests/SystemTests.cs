/*
 * Checks start-up and gamepad input. A first boot stores version 1.11 with high quality. An older
 * stored version migrates its tutorial flag and applies its saved quality. A quality.json in the
 * data folder is applied and written to preferences. Each test body runs through Fresh.Run and
 * boots a Host on a new data path, so preferences set before Boot must be written to that same
 * path. The last test types keys and checks what arrives as pad buttons and pause events.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Start-up and gamepad input, through the example's system objects and typed keys.
public class SystemTests
{
	[Fact] public void FirstRunStoresVersionAndDefaultQuality() { Fresh.Run(typeof(SystemTests), nameof(FirstRunStoresVersionAndDefaultQualityBody)); }
	public static void FirstRunStoresVersionAndDefaultQualityBody()
	{
		new Host(Fresh.NewDataPath()).Boot();

		Assert.Equal(1.11f, PlayerPrefs.GetFloat("SystemVers", 0.0f));
		Assert.False(PlayerPrefs.HasKey("TutHangar"));
		Assert.Equal(CustomQualityLevel.High, QualityManager._CurrentQualityLevel);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(1.0f, ScreenManager.ScreenScaleLow);
	}

	[Fact] public void OldVersionMigratesTutorialAndSavedQualityApplies() { Fresh.Run(typeof(SystemTests), nameof(OldVersionMigratesTutorialAndSavedQualityAppliesBody)); }
	public static void OldVersionMigratesTutorialAndSavedQualityAppliesBody()
	{
		string strPath = Fresh.NewDataPath();
		// Reset on the path Boot will use, then Save, so the preferences below are on disk when
		// the Host starts.
		EngineHost.Reset(strPath);
		PlayerPrefs.SetFloat("SystemVers", 1.1f);
		PlayerPrefs.SetInt("ShowTutorial", 1);
		PlayerPrefs.SetInt("QualityLevel", (int)CustomQualityLevel.Low);
		PlayerPrefs.SetInt("QualityResolution", (int)ScreenResolutionID.Res720p);
		PlayerPrefs.Save();

		new Host(strPath).Boot();

		// The old ShowTutorial flag becomes TutHangar 1 with TutFirstPlay cleared, and the version
		// is raised to 1.11.
		Assert.Equal(0, PlayerPrefs.GetInt("TutFirstPlay", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("TutHangar", -1));
		Assert.Equal(1.11f, PlayerPrefs.GetFloat("SystemVers", 0.0f));
		Assert.Equal(CustomQualityLevel.Low, QualityManager._CurrentQualityLevel);
		Assert.Equal(30, Application.targetFrameRate);
		// Low quality at 720p: 720 / 1080 gives about 0.667, checked to three places.
		Assert.Equal(720.0f / 1080.0f, ScreenManager.ScreenScaleLow, 3);
	}

	[Fact] public void QualityConfigInDataFolderAppliesAndIsSaved() { Fresh.Run(typeof(SystemTests), nameof(QualityConfigInDataFolderAppliesAndIsSavedBody)); }
	public static void QualityConfigInDataFolderAppliesAndIsSavedBody()
	{
		string strPath = Fresh.NewDataPath();
		File.WriteAllText(Path.Combine(strPath, "quality.json"), "{\"QualityOptions\":[{\"QualityLevel\":\"Low\",\"QualityResolution\":0}]}");

		new Host(strPath).Boot();

		Assert.Equal(CustomQualityLevel.Low, QualityManager._CurrentQualityLevel);
		// Resolution 0 is stored as Res540p, and 540 / 1080 gives the 0.5 scale.
		Assert.Equal(0.5f, ScreenManager.ScreenScaleLow);
		Assert.Equal((int)CustomQualityLevel.Low, PlayerPrefs.GetInt("QualityLevel", -1));
		Assert.Equal((int)ScreenResolutionID.Res540p, PlayerPrefs.GetInt("QualityResolution", -1));
	}

	// Records what DialogManager hands to the dialog in focus.
	public class ProbeDialog : TDialog
	{
		public List<string> m_vGot = new List<string>();

		/// <summary>
		/// Each button is kept as name@pad id, so ButtonA from pad 1 reads ButtonA@1.
		/// </summary>
		public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId) { m_vGot.Add(eButton + "@" + nGamePadId); }
	}

	[Fact] public void TypedKeysReachDialogManagerAsPadButtons() { Fresh.Run(typeof(SystemTests), nameof(TypedKeysReachDialogManagerAsPadButtonsBody)); }
	public static void TypedKeysReachDialogManagerAsPadButtonsBody()
	{
		Host host = new Host(Fresh.NewDataPath());
		host.Boot();
		Assert.Equal(1, GameInput.GamePadsNum);

		// B (typed S) is back: it leaves the leaderboards for the main menu.
		host.Type("DownArrow");
		host.Type("DownArrow");
		host.Type("A");
		Assert.Contains("* DialogLeaderboards", host.Type("wait 2"));
		host.Type("S");
		Assert.Contains("* DialogMainMenu", host.Type("wait 2"));

		ProbeDialog coProbe = new GameObject("Probe").AddComponent<ProbeDialog>();
		int nPauses = 0;
		GameInput.EventBtnPausePressed += () => ++nPauses;

		host.Type("A");
		Assert.Equal(new[] { "ButtonA@1" }, coProbe.m_vGot);

		// PageDown is Start: it raises the pause event once and still reaches the probe as
		// ButtonStart@1.
		host.Type("PageDown");
		Assert.Equal(1, nPauses);
		Assert.Contains("ButtonStart@1", coProbe.m_vGot);
	}
}
