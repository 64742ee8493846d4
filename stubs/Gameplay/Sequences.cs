// Stand-in for the stage gameplay: the scripted sequences (final boss, outro, intro stage) and the happenings they report.
using System;

public class FinalBossSequence
{
	public static event Action EventSequenceStarted;
	public static event Action EventSequenceFinished;

	/// <summary>Happening "final boss sequence started".</summary>
	public static void StartSequence()
	{
		if (EventSequenceStarted != null)
			EventSequenceStarted();
	}

	/// <summary>Happening "final boss sequence finished".</summary>
	public static void FinishSequence()
	{
		if (EventSequenceFinished != null)
			EventSequenceFinished();
	}
}

public class OutroSequence
{
	public static event Action EventSequenceStarted;
	public static event Action EventSequenceFinished;

	/// <summary>Happening "outro sequence started".</summary>
	public static void StartSequence()
	{
		if (EventSequenceStarted != null)
			EventSequenceStarted();
	}

	/// <summary>Happening "outro sequence finished".</summary>
	public static void FinishSequence()
	{
		if (EventSequenceFinished != null)
			EventSequenceFinished();
	}
}

public class StageIntro
{
	public static event Action EventIntroGameOver;

	/// <summary>Happening "intro stage game over".</summary>
	public static void IntroGameOver()
	{
		if (EventIntroGameOver != null)
			EventIntroGameOver();
	}
}
