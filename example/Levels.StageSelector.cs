using System;
using UnityEngine;

public static partial class Levels
{
	// The stage selection level: stage buttons, the tournament, the hangar entry and the difficulty choice.
	public static void BuildStageSelector()
	{
	}

	// The hangar shop, held by the main menu and the stage selection levels.
	public static void BuildHangar()
	{
	}
}
