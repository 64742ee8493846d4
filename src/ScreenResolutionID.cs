/// <summary>
/// Render height choices 0..3, lowest first, as the debug console slider walks them.
/// </summary>
public enum ScreenResolutionID
{
	Res540p = 0,
	Res720p,
	Res900p,
	Res1080p,
}
