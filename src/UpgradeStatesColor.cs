using UnityEngine;

/// <summary>
/// Palette of one shop element (name, background or price) for every upgrade state, selected and
/// not selected.
/// </summary>
public class UpgradeStatesColor : MonoBehaviour
{
	public Color	_ColorAvailableSelected = Color.white;
	public Color	_ColorAvailableNotSelected = Color.white;
	public Color	_ColorUnavailableSelected = Color.white;
	public Color	_ColorUnavailableNotSelected = Color.white;
	public Color	_ColorMaxSelected = Color.white;
	public Color	_ColorMaxNotSelected = Color.white;
	public Color	_ColorCanEquipSelected = Color.white;
	public Color	_ColorCanEquipNotSelected = Color.white;
	public Color	_ColorCantEquipSelected = Color.white;
	public Color	_ColorCantEquipNotSelected = Color.white;
}
