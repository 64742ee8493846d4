using System;
using UnityEngine;

public static partial class Levels
{
	// A stage level (every stage name loads it): the gameplay stand-in's objects, the equipment screen, the HUD
	// and the pause menu.
	public static void BuildStage()
	{
		BuildStageHud();
	}
}
