// Stand-in for the stage gameplay: the stage's game-over, summary and start-coop dialogs, here only the happenings they report.
using System;

public class DialogGameOver
{
	public static event Action EventEndShowing;

	/// <summary>Happening "game over dialog finished showing".</summary>
	public static void EndShowing()
	{
		if (EventEndShowing != null)
			EventEndShowing();
	}
}

public class DialogStageSummaryConsole
{
	public static event Action EventStartAnimation;
	public static event Action EventBtnNextPressed;

	/// <summary>Happening "summary animation started".</summary>
	public static void StartAnimation()
	{
		if (EventStartAnimation != null)
			EventStartAnimation();
	}

	/// <summary>Happening "summary Next pressed": the summary closes and the game goes back to stage selection.</summary>
	public static void PressBtnNext()
	{
		if (EventBtnNextPressed != null)
			EventBtnNextPressed();

		if (TSingleton<FadeScreen>.IsSingletonCreated)
			TSingleton<FadeScreen>.singleton.LoadLevel("StageSelector", true, false, false);
	}
}

public class DialogStartCoop
{
	public static event Action EventCoopDeactivated;

	/// <summary>Happening "cooperative mode deactivated": the second player's ship leaves.</summary>
	public static void DeactivateCoop()
	{
		if (Player.secondPlayer != null)
		{
			UnityEngine.Object.Destroy(Player.secondPlayer.gameObject);
			Player.secondPlayer = null;
		}

		if (EventCoopDeactivated != null)
			EventCoopDeactivated();
	}
}
