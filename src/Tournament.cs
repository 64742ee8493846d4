using System;
using UnityEngine;

/// <summary>
/// Tournament calendar on the real clock (UTC): every period starts with a tournament that runs for
/// _ActiveHours, then waits for the next one. Each period plays the next of _NumLevels levels.
/// </summary>
public class Tournament : TSingleton<Tournament>
{
	public int	_PeriodHours = 168;
	public int	_ActiveHours = 72;
	public int	_NumLevels = 4;

	private static readonly DateTime FIRST_START = new DateTime(2016, 1, 4, 0, 0, 0, DateTimeKind.Utc);

	private double HoursSinceFirstStart	{ get { return (DateTime.UtcNow - FIRST_START).TotalHours; } }
	private long   Period				{ get { return (long)Math.Floor(HoursSinceFirstStart / _PeriodHours); } }
	private double HoursInPeriod		{ get { return HoursSinceFirstStart - Period * (double)_PeriodHours; } }

	public bool IsActive	{ get { return HoursInPeriod < _ActiveHours; } }

	/// <summary>
	/// Time left of the running tournament, or time until the next one starts.
	/// </summary>
	public TimeSpan getTimeSpan()
	{
		double fHours = HoursInPeriod;
		return TimeSpan.FromHours(fHours < _ActiveHours ? _ActiveHours - fHours : _PeriodHours - fHours);
	}

	/// <summary>
	/// How long a tournament runs.
	/// </summary>
	public TimeSpan getTotalTimeSpan()
	{
		return TimeSpan.FromHours(_ActiveHours);
	}

	/// <summary>
	/// Level of the current period, 1.._NumLevels.
	/// </summary>
	public int LevelID()
	{
		return (int)(Period % _NumLevels) + 1;
	}
}
