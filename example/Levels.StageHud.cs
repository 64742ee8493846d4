using System;
using UnityEngine;

public static partial class Levels
{
	// The stage's HUD (DialogGamePanel), the pause menu (DialogQuitGame) and the stage effects.
	public static void BuildStageHud()
	{
	}
}
