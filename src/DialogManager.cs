using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every dialog by name and the order in which the shown ones were opened. The last opened
/// dialog that is still shown has the focus and gets the input GameInput sends here.
/// </summary>
public class DialogManager : TSingleton<DialogManager>
{
	public AudioSource _DefaultAudioSource;
	public AudioClip _DefaultSfxOnTouchDown;
	public AudioClip _DefaultSfxBtnBack;
	public Vector2 _DefaultMinMaxPitch = Vector2.one;

	// Static, so a dialog that wakes before the manager, or outlives a level, is still known.
	private static List<TDialog> m_vDialogs = new List<TDialog>();
	private static List<TDialog> m_vOpened = new List<TDialog>();
	private static TDialog m_coFocused;

	public int NumOpenedDialogs
	{
		get { Prune(); return m_vOpened.Count; }
	}

	/// <summary>
	/// Shown dialogs, oldest first; the last one has the focus.
	/// </summary>
	public IList<TDialog> OpenedDialogs
	{
		get { Prune(); return m_vOpened.AsReadOnly(); }
	}

	public TDialog FocusedDialog
	{
		get { Prune(); return m_coFocused; }
	}

	/// <summary>
	/// Shows the dialog of that name on top of the others, which keep their visibility.
	/// </summary>
	public void ShowDialog(string strName)
	{
		Prune();
		TDialog coDialog = m_vDialogs.Find(d => d.name == strName);

		if (coDialog == null)
		{
			Debug.LogWarning("DialogManager -> ShowDialog -> no dialog " + strName);
			return;
		}

		coDialog.Visible = true;
	}

	public void PlayDefaultSfxBtnBackPressed()
	{
		if (_DefaultAudioSource != null && _DefaultSfxBtnBack != null)
		{
			_DefaultAudioSource.volume = GameSettings.SfxVolume;
			_DefaultAudioSource.pitch = Random.Range(_DefaultMinMaxPitch.x, _DefaultMinMaxPitch.y);
			_DefaultAudioSource.playClip(_DefaultSfxBtnBack);
		}
	}

	public void EvGamePadButtonPressed(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		TDialog coDialog = FocusedDialog;

		if (coDialog != null)
			coDialog.EvGamePadButtonPressed(eButton, nGamePadId);
	}

	public void EvGamePadButtonReleased(GamePad.EGamePadButton eButton, int nGamePadId)
	{
		TDialog coDialog = FocusedDialog;

		if (coDialog != null)
			coDialog.EvGamePadButtonReleased(eButton, nGamePadId);
	}

	public void EvGamePadAnalogButtonUpdated(GamePad.EGamePadButton eButton, float fValue, int nGamePadId)
	{
		// No dialog reads analog buttons.
	}

	public void EvKeyBackPressed()
	{
		TDialog coDialog = FocusedDialog;

		if (coDialog != null)
			coDialog.EvKeyESCPressed();
	}

	public void EvKeyNextPressed()
	{
		// A already reaches the focused dialog through EvGamePadButtonPressed.
	}

	public bool EvMouseButtonDown(int nID, Vector3 vPos)
	{
		TDialog coDialog = FocusedDialog;

		return coDialog != null && coDialog.EvMouseButtonDown(nID, vPos, GUICamera.IsSingletonCreated ? GUICamera.singleton._GUICamera : null);
	}

	public void EvMouseButtonUp(int nID, Vector3 vPos, bool bIsClick)
	{
		// Components are pressed on touch down.
	}

	public void EvMouseButton(int nID, Vector3 vPos)
	{
		// Components are pressed on touch down.
	}

	/// <summary>
	/// A dialog that wakes up shown counts as opened.
	/// </summary>
	internal static void Register(TDialog coDialog)
	{
		Prune();
		m_vDialogs.Add(coDialog);

		if (coDialog.gameObject.activeSelf)
			EvDialogVisibilityChanged(coDialog, true);
	}

	internal static void Unregister(TDialog coDialog)
	{
		m_vDialogs.Remove(coDialog);
		m_vOpened.Remove(coDialog);

		if (ReferenceEquals(m_coFocused, coDialog))
			m_coFocused = null;

		Prune();
		UpdateFocus();
	}

	internal static void EvDialogVisibilityChanged(TDialog coDialog, bool bVisible)
	{
		Prune();
		m_vOpened.Remove(coDialog);

		if (bVisible)
			m_vOpened.Add(coDialog);

		UpdateFocus();
	}

	private static void UpdateFocus()
	{
		TDialog coTop = (m_vOpened.Count > 0) ? m_vOpened[m_vOpened.Count - 1] : null;

		if (ReferenceEquals(coTop, m_coFocused))
			return;

		TDialog coPrevious = m_coFocused;
		m_coFocused = coTop;

		if (coPrevious != null)
			coPrevious.EvLostFocus();

		if (coTop != null)
			coTop.EvGotFocus();
	}

	/// <summary>
	/// Drops dialogs destroyed without unregistering (a destroyed object compares equal to null).
	/// </summary>
	private static void Prune()
	{
		m_vDialogs.RemoveAll(d => d == null);
		m_vOpened.RemoveAll(d => d == null);

		if (m_coFocused == null)
			m_coFocused = null;
	}
}
