using System;
using UnityEngine;

/// <summary>
/// Base of every part of a dialog that can be shown, hidden, enabled and pressed: buttons, gamepad
/// hints, button movers. Showing and hiding switches the component's GameObject.
/// </summary>
public class TDialogComponent : MonoBehaviour
{
	public Vector2 _TouchSize;	//!< Touch area around the position, in world units; zero is not touchable.

	/// <summary>
	/// Raised with the component name each time it is shown.
	/// </summary>
	public event Action<string> EvComponentEndShowing;

	private bool m_bEnabled = true;

	public virtual bool Enabled
	{
		get { return m_bEnabled; }
		set { m_bEnabled = value; }
	}

	public virtual bool Visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			SetVisible(value);

			if (value && EvComponentEndShowing != null)
				EvComponentEndShowing(name);
		}
	}

	protected virtual void Awake()
	{
	}

	public virtual void SetVisible(bool bVisible)
	{
		gameObject.SetActive(bVisible);
	}

	/// <summary>
	/// Button A presses the component; every other button is left to the subclasses.
	/// </summary>
	public virtual void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, Action<TDialogComponent, int, Camera> performAction)
	{
		if (eButton == GamePad.EGamePadButton.ButtonA)
			EvGamePadBtnDown(performAction);
	}

	public virtual void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, Action<TDialogComponent, int, Camera> performAction)
	{
	}

	/// <summary>
	/// Performs the dialog's action for this component. Gamepad presses carry touch id -1.
	/// </summary>
	public virtual void EvGamePadBtnDown(Action<TDialogComponent, int, Camera> performAction)
	{
		if (performAction != null)
			performAction(this, -1, GUICamera.IsSingletonCreated ? GUICamera.singleton._GUICamera : null);
	}

	/// <summary>
	/// True when the world position lies inside the touch area centred on this component.
	/// </summary>
	public bool IsTouched(Vector3 vWorldPos)
	{
		Vector3 vPos = transform.position;
		return _TouchSize.x > 0f && _TouchSize.y > 0f
			&& Mathf.Abs(vWorldPos.x - vPos.x) <= _TouchSize.x / 2f
			&& Mathf.Abs(vWorldPos.y - vPos.y) <= _TouchSize.y / 2f;
	}
}
