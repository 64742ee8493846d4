using System;
using UnityEngine;

public static partial class Levels
{
	// The options screen of the main menu level.
	public static void BuildOptions()
	{
	}
}
