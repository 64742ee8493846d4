/*
 * These tests drive the game's main menu through a Host that takes typed lines (key names, "wait
 * N", "hold KEY N") and returns the screen as text. Each [Fact] only forwards its public static
 * Body method to Fresh.Run, so the body runs in a new load of the game's assemblies with its own
 * data folder and static state. The bodies then check substrings of the screen text and read
 * fields of the game's singletons directly. OpenLeaderboards is the shared path from boot to the
 * leaderboards dialog, and Find<T> picks a component by the name of its game object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The main menu, the screen fade with its hints, sign-in and the leaderboards, played with typed keys.
public class MenuTests
{
	/// <summary>
	/// Scans EngineHost.AllGameObjects in order and returns the T of the first object whose name
	/// matches and that carries a T. Gives null when none does, so a wrong name fails the test
	/// later as a null dereference rather than here.
	/// </summary>
	private static T Find<T>(string strName) where T : Component
	{
		foreach (GameObject go in EngineHost.AllGameObjects)
			if (go.name == strName && go.GetComponent<T>() != null)
				return go.GetComponent<T>();
		return null;
	}

	/// <summary>
	/// From the boot focus on Btn_Play, two Down presses reach the leaderboards button (Play,
	/// Hangar, then Leaderboards, as the first test shows). A starts the fade, and the 2 s wait
	/// lets it finish, so DialogLeaderboards is on screen when this returns.
	/// </summary>
	private static Host OpenLeaderboards()
	{
		Host host = Fresh.Boot();
		host.Type("DownArrow");
		host.Type("DownArrow");
		host.Type("A");
		host.Type("wait 2");
		return host;
	}

	/// <summary>
	/// Fresh.Run finds the body with GetMethod by name and invokes it with no target, so the body
	/// must stay public and static, and nameof keeps the two names in step.
	/// </summary>
	[Fact] public void MainMenuMovesFocusAndFadesToLeaderboardsAndBack() { Fresh.Run(typeof(MenuTests), nameof(MainMenuMovesFocusAndFadesToLeaderboardsAndBackBody)); }
	public static void MainMenuMovesFocusAndFadesToLeaderboardsAndBackBody()
	{
		Host host = Fresh.Boot();
		Assert.Contains("focus: Btn_Play", host.Screen());
		Assert.Contains("focus: Btn_Hangar", host.Type("DownArrow"));
		Assert.Contains("focus: Btn_Play", host.Type("UpArrow"));
		host.Type("DownArrow");
		host.Type("DownArrow");

		// Pressing A shows the fade at once; the dialog only changes after it, which is why the
		// leaderboards are checked after the 2 s wait.
		Assert.Contains("(screen fade)", host.Type("A"));
		string strScreen = host.Type("wait 2");
		Assert.Contains("* DialogLeaderboards", strScreen);
		Assert.DoesNotContain("DialogMainMenu", strScreen);

		host.Type("Escape");
		strScreen = host.Type("wait 2");
		Assert.Contains("* DialogMainMenu", strScreen);
		// Coming back, focus returns to the button that opened the leaderboards, not to Btn_Play.
		Assert.Contains("focus: Btn_Leaderboards", strScreen);
	}

	[Fact] public void FadeShowsTutorialHintsInOrderThenRandomOnes() { Fresh.Run(typeof(MenuTests), nameof(FadeShowsTutorialHintsInOrderThenRandomOnesBody)); }
	public static void FadeShowsTutorialHintsInOrderThenRandomOnesBody()
	{
		Host host = Fresh.Boot();
		// Seeding after Boot makes the random hints drawn by the fades below the same on every
		// run.
		UnityEngine.Random.InitState(1);
		DialogNews coNews = FadeScreen.singleton._DialogNews;
		string[] vHints = coNews._TutorialoweHintsy;
		string[] vTexts = Array.ConvertAll(vHints, s => LocalizationManager.singleton.GetText(s));
		HashSet<string> vRandom = new HashSet<string>();

		// Runs three fades more than there are tutorial hints. For example, with 4 hints, fades 0
		// to 3 must show them in order, and fades 4 to 6 collect the random draws.
		for (int i = 0; i < vHints.Length + 3; ++i)
		{
			// Each pass starts a fade back to MainMenu. The 0.5 s wait lands while the news dialog
			// is up, and the 2 s wait lets the fade end before the next one starts.
			FadeScreen.singleton.LoadLevel("MainMenu", false, true, false);
			string strScreen = host.Type("wait 0.5");
			Assert.Contains("DialogNews", strScreen);
			if (i < vHints.Length)
				Assert.Equal(vTexts[i], coNews._HintTexts.text);
			else
				vRandom.Add(coNews._HintTexts.text);
			host.Type("wait 2");
		}
		// Then each fade draws from the pool (with nothing unlocked, the tutorial hints), not the last hint again.
		Assert.Subset(new HashSet<string>(vTexts), vRandom);
		// The three random draws must not all be the same text.
		Assert.True(vRandom.Count > 1);
		// HintID ends at the count of tutorial hints and stays there once they have all been
		// shown.
		Assert.Equal(vHints.Length, PlayerPrefsWrapper.GetInt("HintID", 0));
		Assert.Contains("* DialogMainMenu", host.Screen());
	}

	[Fact] public void SignInShowsLeaderboardButtonsAndLogOutHidesThem() { Fresh.Run(typeof(MenuTests), nameof(SignInShowsLeaderboardButtonsAndLogOutHidesThemBody)); }
	public static void SignInShowsLeaderboardButtonsAndLogOutHidesThemBody()
	{
		Host host = OpenLeaderboards();
		// Before sign-in the board shows only the sign-in prompt, and no button holds focus.
		Assert.Contains("(A) SIGN IN", host.Screen());
		Assert.DoesNotContain("focus:", host.Screen());

		host.Type("A");
		string strScreen = host.Type("wait 0.2");
		Assert.True(IDGameCenterWrapper.singleton.IsLoggedIn);
		Assert.DoesNotContain("(A) SIGN IN", strScreen);
		Assert.Contains("focus: Btn_Global", strScreen);
		Assert.Contains("LOG OUT", strScreen);

		// Four Right presses move focus from Btn_Global to Btn_LogOut.
		for (int i = 0; i < 4; ++i)
			host.Type("RightArrow");
		Assert.Contains("focus: Btn_LogOut", host.Screen());
		host.Type("A");
		strScreen = host.Type("wait 0.2");
		Assert.False(IDGameCenterWrapper.singleton.IsLoggedIn);
		Assert.Contains("(A) SIGN IN", strScreen);
		Assert.DoesNotContain("LOG OUT", strScreen);
	}

	[Fact] public void LeaderboardsShowScrollAndOpenThePlayGamesPanels() { Fresh.Run(typeof(MenuTests), nameof(LeaderboardsShowScrollAndOpenThePlayGamesPanelsBody)); }
	public static void LeaderboardsShowScrollAndOpenThePlayGamesPanelsBody()
	{
		Host host = OpenLeaderboards();
		// Fills player1 to player12 with 100 times their index, so player12 leads with 1,200, and
		// twelve scores overflow the five rows.
		for (int i = 1; i <= 12; ++i)
			IDGameCenterWrapper.singleton.OtherTournamentScores["player" + i] = i * 100;
		host.Type("A");
		host.Type("wait 0.2");

		// The local board's title is the localized label followed by the region.
		Assert.Equal(LocalizationManager.singleton.GetText("ID_GM_056") + " " + NetConfig.region, Find<BtnSelectLeaderboardLocal>("Btn_Tournament_Local")._Name.text);

		// The focused board is shown with the player's row.
		host.Type("RightArrow");
		string strScreen = host.Type("LeftArrow");
		Assert.Contains("1. " + IDGameCenterWrapper.singleton.PlayerId, strScreen);

		// Twelve scores on five rows: a held direction moves them one score on press, every 0.15 s and on release.
		TextMesh coFirstRow = Find<LeaderboardControler>("BoardTournamentGlobal")._Rows[0];
		// Right focuses the global board, which lists the scores from the highest down.
		Assert.Contains("| 1. player12  1,200 | 2. player11", host.Type("RightArrow"));
		// Half a second held moves the first row from rank 1 to rank 5, four scores down; holding
		// Up as long brings it back to rank 1.
		host.Type("hold DownArrow 0.5");
		Assert.Equal("5. player8  800", coFirstRow.text);
		host.Type("wait 0.2");
		host.Type("hold UpArrow 0.5");
		Assert.Equal("1. player12  1,200", coFirstRow.text);
		Assert.False(Find<BtnSelectLeaderboard>("Btn_Tournament_Global").enabled);

		// The Play Games panels open on A release, after the input lock.
		host.Type("LeftArrow");
		strScreen = host.Type("LeftArrow");
		Assert.True(strScreen.Contains("focus: Btn_Gpgs_Achievements"), strScreen);
		host.Type("A");
		// The press alone opens nothing and locks input; only after the 0.6 s wait is the panel
		// open and input active again.
		Assert.Null(IDGameCenterWrapper.singleton.OpenPanel);
		Assert.False(GameInput.IsActive);
		Assert.Contains("(panel) Achievements", host.Type("wait 0.6"));
		Assert.True(GameInput.IsActive);
		// Escape closes the achievements panel, and Left moves focus to the leaderboard panel's
		// button.
		host.Type("Escape");
		host.Type("LeftArrow");
		host.Type("A");
		Assert.Contains("(panel) Leaderboard", host.Type("wait 0.6"));
	}
}
