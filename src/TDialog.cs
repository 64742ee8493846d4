using System;
using UnityEngine;

/// <summary>
/// Base of every dialog. It registers with the DialogManager under its GameObject name, shows and
/// hides by switching its GameObject, and passes the gamepad buttons it gets while focused on to
/// its gamepad-focused component; a pressed component ends in ButtonPressed.
/// </summary>
public class TDialog : MonoBehaviour
{
	/// <summary>
	/// Raised with the dialog name once it is shown (Visible = true) or hidden (Visible = false).
	/// </summary>
	public event Action<string> EvDialogEndShowing;
	public event Action<string> EvDialogEndHiding;

	private TDialogComponent m_coGamePadFocus;

	/// <summary>
	/// The component that receives the gamepad buttons: a TButtonsMover, a single button, or null.
	/// </summary>
	public TDialogComponent GamePadFocus
	{
		get { return m_coGamePadFocus; }
	}

	public virtual bool Visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			SetVisible(value);

			if (value)
			{
				if (EvDialogEndShowing != null)
					EvDialogEndShowing(name);
			}
			else if (EvDialogEndHiding != null)
			{
				EvDialogEndHiding(name);
			}
		}
	}

	public virtual void Awake()
	{
		DialogManager.Register(this);
	}

	protected virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
		DialogManager.Unregister(this);
	}

	/// <summary>
	/// Shows or hides at once, without the end events. A shown dialog comes on top and gets the
	/// focus; a hidden one gives the focus back to the dialog below.
	/// </summary>
	public void SetVisible(bool bVisible)
	{
		gameObject.SetActive(bVisible);
		DialogManager.EvDialogVisibilityChanged(this, bVisible);
	}

	public virtual void EvGotFocus()
	{
	}

	public virtual void EvLostFocus()
	{
	}

	/// <summary>
	/// The component on the child GameObject of that name, hidden ones included; null if none.
	/// </summary>
	public TDialogComponent GetDialogComponent(string strName)
	{
		foreach (TDialogComponent coComponent in GetComponentsInChildren<TDialogComponent>(true))
		{
			if (coComponent.name == strName)
				return coComponent;
		}

		return null;
	}

	public void SetGamePadSetFocus(TDialogComponent coComponent)
	{
		m_coGamePadFocus = coComponent;
	}

	protected virtual void ButtonPressed(TDialogComponent coDialogComponent, int nTouchID, Camera coCamera)
	{
	}

	public virtual void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		if (m_coGamePadFocus != null && m_coGamePadFocus.Enabled)
			m_coGamePadFocus.EvGamePadButtonPressed(eButton, ButtonPressed);
	}

	public virtual void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		if (m_coGamePadFocus != null && m_coGamePadFocus.Enabled)
			m_coGamePadFocus.EvGamePadButtonReleased(eButton, ButtonPressed);
	}

	/// <summary>
	/// Back: the base plays the default back sound; subclasses decide where back leads.
	/// </summary>
	public virtual void EvKeyESCPressed()
	{
		if (DialogManager.IsSingletonCreated)
			DialogManager.singleton.PlayDefaultSfxBtnBackPressed();
	}

	/// <summary>
	/// True when the touch pressed one of the dialog's components.
	/// </summary>
	public virtual bool EvMouseButtonDown(int nID, Vector3 vPos, Camera coCamera)
	{
		return CheckMouseBtnDown(nID, vPos, coCamera);
	}

	/// <summary>
	/// Presses the first shown, enabled component whose touch area holds the screen position.
	/// </summary>
	protected bool CheckMouseBtnDown(int nID, Vector3 vPos, Camera coCamera)
	{
		if (coCamera == null)
			return false;

		Vector3 vWorldPos = coCamera.ScreenToWorldPoint(vPos);

		foreach (TDialogComponent coComponent in GetComponentsInChildren<TDialogComponent>(false))
		{
			if (coComponent.Enabled && coComponent.IsTouched(vWorldPos))
			{
				ButtonPressed(coComponent, nID, coCamera);
				return true;
			}
		}

		return false;
	}
}
