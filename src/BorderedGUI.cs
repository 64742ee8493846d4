using UnityEngine;

/// <summary>
/// Bordered background of a menu button. The owning button recolours it through its renderer's
/// material, so the GameObject needs a Renderer.
/// </summary>
public class BorderedGUI : MonoBehaviour
{
}
