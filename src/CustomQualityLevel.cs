/// <summary>
/// Quality levels 0..4, lowest first, as the debug console slider walks them.
/// </summary>
public enum CustomQualityLevel
{
	VeryLow = 0,
	Low,
	Medium,
	High,
	VeryHigh,
}
