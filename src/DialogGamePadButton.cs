using UnityEngine;

/// <summary>
/// On-screen hint for a gamepad button (A, B, X...) with its label.
/// </summary>
public class DialogGamePadButton : TDialogComponent
{
	public TextMesh _Text;
}
