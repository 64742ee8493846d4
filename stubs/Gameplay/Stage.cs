// Stand-in for the stage gameplay: the stage run (start, points, stars, kills, game over, completion) as plain state.
using System;
using UnityEngine;

/// <summary>
/// The stage's state. The level builder sets the inspector fields (_BonusStage, the totals, _IntroStage);
/// the happening methods change the rest and raise the events the menus and HUD listen to.
/// </summary>
public class Stage : TSingleton<Stage>
{
	public static event Action EventStartGame;
	public static event Action EventGameOver;
	public static event Action EventGameCompleted;
	public static event Action EventDelayedGameCompletedStarted;
	/// <summary>(level min points, current points, level max points, level)</summary>
	public static event Action<int, int, int, int> EventPornoPointsChanged;

	public static bool _IntroStage;

	public bool _BonusStage;
	public int _Stats_StarsTotal;
	public int _Stats_UnitsTotal;
	public int _Stats_StarsCollected;
	public int _Stats_UnitsDestroyed;

	// Each points level of the HUD bar spans this many points.
	private const int POINTS_PER_LEVEL = 1000;

	private int m_nPoints;
	private bool m_bGameActive;
	private bool m_bGameCompleted;
	private bool m_bDelayedCompletion;

	// The stage starts when the equipment screen's Start is pressed, as the stage's gameplay does.
	protected override void Awake()
	{
		base.Awake();
		if (this == singleton)
			DialogEquipShip.EventStartStagePressed += StartGame;
	}

	protected override void OnDestroy()
	{
		if (this == singleton)
			DialogEquipShip.EventStartStagePressed -= StartGame;
		base.OnDestroy();
	}

	public int Points
	{
		get { return m_nPoints; }
	}

	public bool isGameActive()
	{
		return m_bGameActive;
	}

	public bool isGameCompleted()
	{
		return m_bGameCompleted;
	}

	/// <summary>The label of a points level: its number counted from 1.</summary>
	public string getPornoName(int nLevel)
	{
		return (nLevel + 1).ToString();
	}

	/// <summary>Happening "stage start": clears the run's counters and starts the game.</summary>
	public void StartGame()
	{
		m_nPoints = 0;
		_Stats_StarsCollected = 0;
		_Stats_UnitsDestroyed = 0;
		m_bGameActive = true;
		m_bGameCompleted = false;
		m_bDelayedCompletion = false;

		if (EventStartGame != null)
			EventStartGame();

		RaisePointsChanged();
	}

	/// <summary>Happening "points scored".</summary>
	public void AddPoints(int nPoints)
	{
		m_nPoints += nPoints;
		RaisePointsChanged();
	}

	/// <summary>Happening "star collected": a Star counts 1, a Star2x counts 5 (as the HUD counts a lost one).</summary>
	public void CollectStar(eBonusType eType)
	{
		_Stats_StarsCollected += eType == eBonusType.Star2x ? 5 : 1;
	}

	/// <summary>Happening "game over": ends a running game.</summary>
	public void GameOver()
	{
		if (!m_bGameActive)
			return;

		m_bGameActive = false;
		CancelInvoke();

		if (EventGameOver != null)
			EventGameOver();
	}

	/// <summary>Happening "delayed completion": announces the end, and completes the game fDelay seconds later.</summary>
	public void StartDelayedGameCompleted(float fDelay)
	{
		if (!m_bGameActive || m_bDelayedCompletion)
			return;

		m_bDelayedCompletion = true;

		if (EventDelayedGameCompletedStarted != null)
			EventDelayedGameCompletedStarted();

		Invoke("CompleteGame", fDelay);
	}

	/// <summary>Happening "stage completed": ends a running game as won.</summary>
	public void CompleteGame()
	{
		if (!m_bGameActive)
			return;

		m_bGameActive = false;
		m_bGameCompleted = true;

		if (EventGameCompleted != null)
			EventGameCompleted();
	}

	private void RaisePointsChanged()
	{
		int nLevel = m_nPoints / POINTS_PER_LEVEL;

		if (EventPornoPointsChanged != null)
			EventPornoPointsChanged(nLevel * POINTS_PER_LEVEL, m_nPoints, (nLevel + 1) * POINTS_PER_LEVEL, nLevel);
	}
}
