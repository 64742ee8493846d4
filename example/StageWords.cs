using System;
using UnityEngine;

// The stage-play words: each typed word calls one happening of the gameplay stand-in (stubs/Gameplay).
public static class StageWords
{
	public static bool Play(string[] vWords)
	{
		return false;
	}
}
