/// <summary>
/// Anti-aliasing steps 0..3 as the debug console slider walks them; None keeps the project setting.
/// </summary>
public enum AntiAliasingMode
{
	None = 0,
	X2,
	X4,
	X8,
}
