/// <summary>
/// Difficulty of a stage run, easiest first. GameNews stores it plus one (1..4).
/// </summary>
public enum EGameDifficulty
{
	Default = 0,
	Hard,
	Insane,
	Nightmare,
}
