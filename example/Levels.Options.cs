using System;
using UnityEngine;

public static partial class Levels
{
	// The persistent achievements and news objects (built with the system objects).
	public static void BuildAchievementsAndNews()
	{
	}

	// The options screen of the main menu level.
	public static void BuildOptions()
	{
	}
}
