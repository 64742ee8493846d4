using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row or column of MovingMenuButtons with one focused button. The DPad moves the focus along the
/// list (Up/Down, or Left/Right when _Horizontal), skipping hidden and inactive buttons; every other
/// gamepad button goes to the focused button, so A presses it.
/// </summary>
public class TButtonsMover : TDialogComponent
{
	public class ButtonData
	{
		public Transform Transform;
		public MovingMenuButton Button;
		public float Width;
		public TButtonsMover Mover;

		public string Name
		{
			get { return Transform.name; }
		}

		/// <summary>
		/// Setting true focuses this button again.
		/// </summary>
		public bool Selected
		{
			get { return Mover.m_coFocus == this; }
			set
			{
				if (value)
				{
					Mover.SetFocus(this);
				}
				else if (Mover.m_coFocus == this)
				{
					Button.IsSelected = false;
					Mover.m_coFocus = null;
				}
			}
		}
	}

	public bool _Horizontal;		//!< Left/Right move the focus instead of Up/Down.
	public float _WidthTime = 0.2f;	//!< Seconds of the width animation of a newly (de)selected button.

	/// <summary>
	/// Raised with the button's transform each time a button gets the focus.
	/// </summary>
	public event Action<Transform> EventComponentSelected;

	private List<ButtonData> m_vButtons = new List<ButtonData>();
	private ButtonData m_coFocus;

	public ButtonData SelectedButton
	{
		get { return m_coFocus; }
	}

	/// <summary>
	/// Visible while any of its buttons is shown.
	/// </summary>
	public override bool Visible
	{
		get
		{
			foreach (ButtonData coData in m_vButtons)
			{
				if (coData.Transform.gameObject.activeSelf)
					return true;
			}

			return false;
		}
	}

	public ButtonData GetFocusBtn()
	{
		return m_coFocus;
	}

	/// <summary>
	/// Starts an empty list.
	/// </summary>
	public void Init(GUICamera coGUICamera)
	{
		m_vButtons.Clear();
		m_coFocus = null;
	}

	public void AddButton(Transform coButton)
	{
		MovingMenuButton coMenuButton = coButton.GetComponent<MovingMenuButton>();

		if (coMenuButton == null)
			return;

		ButtonData coData = new ButtonData();
		coData.Transform = coButton;
		coData.Button = coMenuButton;
		coData.Mover = this;
		m_vButtons.Add(coData);

		coMenuButton.SetWidth(0f);
	}

	public void SetFoucus(string strName)
	{
		foreach (ButtonData coData in m_vButtons)
		{
			if (coData.Name == strName)
			{
				SetFocus(coData);
				return;
			}
		}
	}

	public override void SetVisible(bool bVisible)
	{
		foreach (ButtonData coData in m_vButtons)
			coData.Button.SetVisible(bVisible);
	}

	public override void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, Action<TDialogComponent, int, Camera> performAction)
	{
		int nStep = GetStep(eButton);

		if (nStep != 0)
			MoveFocus(nStep);
		else if (m_coFocus != null)
			m_coFocus.Button.EvGamePadButtonPressed(eButton, performAction);
	}

	public override void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, Action<TDialogComponent, int, Camera> performAction)
	{
		if (GetStep(eButton) == 0 && m_coFocus != null)
			m_coFocus.Button.EvGamePadButtonReleased(eButton, performAction);
	}

	private int GetStep(GamePad.EGamePadButton eButton)
	{
		if (eButton == (_Horizontal ? GamePad.EGamePadButton.DPadLeft : GamePad.EGamePadButton.DPadUp))
			return -1;

		if (eButton == (_Horizontal ? GamePad.EGamePadButton.DPadRight : GamePad.EGamePadButton.DPadDown))
			return 1;

		return 0;
	}

	private void MoveFocus(int nStep)
	{
		for (int i = m_vButtons.IndexOf(m_coFocus) + nStep; i >= 0 && i < m_vButtons.Count; i += nStep)
		{
			ButtonData coData = m_vButtons[i];

			if (coData.Transform.gameObject.activeInHierarchy && coData.Button.IsActive)
			{
				SetFocus(coData);
				return;
			}
		}
	}

	private void SetFocus(ButtonData coData)
	{
		if (m_coFocus != null && m_coFocus != coData)
			m_coFocus.Button.IsSelected = false;

		m_coFocus = coData;
		coData.Button.IsSelected = true;

		if (EventComponentSelected != null)
			EventComponentSelected(coData.Transform);
	}

	/// <summary>
	/// Grows the focused button to full width and shrinks the others, in unscaled time so it also
	/// runs while the game is paused.
	/// </summary>
	void Update()
	{
		float fStep = (_WidthTime > 0f) ? Time.unscaledDeltaTime / _WidthTime : 1f;

		foreach (ButtonData coData in m_vButtons)
		{
			float fTarget = (coData == m_coFocus) ? 1f : 0f;

			if (coData.Width != fTarget)
			{
				coData.Width = (fTarget > coData.Width) ? Mathf.Min(fTarget, coData.Width + fStep) : Mathf.Max(fTarget, coData.Width - fStep);
				coData.Button.SetWidth(coData.Width);
			}
		}
	}
}
