using UnityEngine;

/// <summary>
/// Console menu button moved through by a TButtonsMover: it is selected, can be inactive (skipped)
/// and follows the mover's width animation through SetWidth.
/// </summary>
public class MovingMenuButton : TDialogComponent
{
	public BorderedGUI _BorderGUI;

	private bool m_bBtnSelected;

	/// <summary>
	/// An inactive button is skipped when moving the selection.
	/// </summary>
	public virtual bool IsActive
	{
		get { return true; }
	}

	public virtual bool IsSelected
	{
		get { return m_bBtnSelected; }
		set { m_bBtnSelected = value; }
	}

	/// <summary>
	/// Width animation step from 0 (not selected) to 1 (selected); the base button has no part of
	/// its own that follows it.
	/// </summary>
	public virtual void SetWidth(float fPercent)
	{
	}
}
