// Stand-in for the Android native alert dialog: the alert waits for the host, which prints it and answers it.
using System;
using System.Collections.Generic;

public static class EtceteraWrapper
{
	private static List<Action<string>> m_vDelegates = new List<Action<string>>();

	/// <summary>The shown alert's title, message and buttons; AlertButtons is null when no alert is shown.</summary>
	public static string	AlertTitle { get; private set; }
	public static string	AlertMessage { get; private set; }
	public static string[]	AlertButtons { get; private set; }

	public static void AddAlertDelegate(Action<string> onButton)
	{
		m_vDelegates.Add(onButton);
	}

	public static void RemoveAlertDelegate(Action<string> onButton)
	{
		m_vDelegates.Remove(onButton);
	}

	public static void ShowAlertWithTitleMessageAndButtons(string strTitle, string strMessage, string[] astrButtons)
	{
		AlertTitle = strTitle;
		AlertMessage = strMessage;
		AlertButtons = (string[])astrButtons.Clone();
	}

	/// <summary>
	/// Host side: presses the shown alert's button whose text matches (ignoring case), closes the alert and
	/// tells the delegates. Returns false, changing nothing, when no alert is shown or no button matches.
	/// </summary>
	public static bool Answer(string strButton)
	{
		if (AlertButtons == null)
			return false;

		string strPressed = Array.Find(AlertButtons, b => string.Equals(b, strButton == null ? null : strButton.Trim(), StringComparison.OrdinalIgnoreCase));
		if (strPressed == null)
			return false;

		AlertTitle = null;
		AlertMessage = null;
		AlertButtons = null;
		foreach (Action<string> onButton in m_vDelegates.ToArray())
			onButton(strPressed);
		return true;
	}
}
