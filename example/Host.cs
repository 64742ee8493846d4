using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// The Unity player's part: registers the level builders, builds the persistent system objects, runs frames at a
// fixed step and turns typed lines into keys, waits and stage happenings, then describes the screen.
public class Host
{
	public const float FRAME_TIME = 1.0f / 30.0f;

	private string m_strDataPath;
	private string m_strLastScreen = string.Empty;

	public Host(string strDataPath)
	{
		m_strDataPath = strDataPath;
	}

	public string Boot()
	{
		EngineHost.Reset(m_strDataPath);
		Levels.Register();
		// The keyboard is reported as one connected pad.
		Input.SetJoystickNames("Keyboard");
		Levels.BuildSystem();
		Application.LoadLevel("MainMenu");
		Frames(0.5f);
		return Screen();
	}

	public void Frames(float fSeconds)
	{
		int nFrames = Mathf.Max(1, Mathf.RoundToInt(fSeconds / FRAME_TIME));
		for (int i = 0; i < nFrames; ++i)
			EngineHost.Step(FRAME_TIME);
	}

	// A KeyCode name is pressed for a frame and released the next; "wait N" runs N seconds of frames.
	public string Type(string strLine)
	{
		string[] vWords = strLine.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (vWords.Length == 0)
			return Screen();

		KeyCode eKey;
		if (IDGameCenterWrapper.singleton != null && IDGameCenterWrapper.singleton.OpenPanel != null && vWords[0] == "Escape")
		{
			// The service's panel lies over the game until it is closed with back.
			IDGameCenterWrapper.singleton.OpenPanel = null;
		}
		else if (EtceteraWrapper.AlertButtons != null)
		{
			// The alert is modal: only one of its buttons answers it.
			if (!EtceteraWrapper.Answer(strLine.Trim()))
				return "answer the alert with one of its buttons\n" + Screen();
			Frames(FRAME_TIME);
		}
		else if (vWords[0] == "wait" && vWords.Length > 1)
		{
			Frames(float.Parse(vWords[1], CultureInfo.InvariantCulture));
		}
		else if (vWords[0] == "hold" && vWords.Length > 2 && Enum.TryParse<KeyCode>(vWords[1], out eKey))
		{
			Input.SetKey(eKey, true);
			Frames(float.Parse(vWords[2], CultureInfo.InvariantCulture));
			Input.SetKey(eKey, false);
			EngineHost.Step(FRAME_TIME);
		}
		else if (vWords.Length == 1 && Enum.TryParse<KeyCode>(vWords[0], out eKey) && !char.IsDigit(vWords[0][0]))
		{
			Input.SetKey(eKey, true);
			EngineHost.Step(FRAME_TIME);
			Input.SetKey(eKey, false);
			EngineHost.Step(FRAME_TIME);
		}
		else if (StageWords.Play(vWords))
		{
			EngineHost.Step(FRAME_TIME);
		}
		else
		{
			return "unknown: " + strLine.Trim() + "\n" + Screen();
		}
		return Screen();
	}

	// Leaving the game: the player quits the application, which tells the scripts.
	public void Quit()
	{
		Application.Quit();
		EngineHost.Step(FRAME_TIME);
	}

	// What a player sees: the level, each visible dialog with its texts, the focused button, toasts and alerts.
	public string Screen()
	{
		StringBuilder text = new StringBuilder();
		text.Append("[level ").Append(Application.loadedLevelName).Append("]");
		if (FadeScreen.IsSingletonCreated && FadeScreen.singleton.Visible)
		{
			text.Append(" (screen fade)");
			foreach (TextMesh coText in FadeScreen.singleton.GetComponentsInChildren<TextMesh>(false))
			{
				if (Shown(coText) && coText.GetComponentInParent<DialogNews>() == null)
					text.Append(" | ").Append(Plain(coText.text));
			}
		}
		if (DialogManager.IsSingletonCreated)
		{
			foreach (TDialog coDialog in DialogManager.singleton.OpenedDialogs)
			{
				bool bFocused = coDialog == DialogManager.singleton.FocusedDialog;
				text.Append("\n").Append(bFocused ? "* " : "  ").Append(coDialog.name);
				foreach (TextMesh coText in coDialog.GetComponentsInChildren<TextMesh>(false))
				{
					if (Shown(coText))
						text.Append(" | ").Append(Plain(coText.text));
				}
				if (bFocused && coDialog.GamePadFocus != null)
					text.Append("\n  focus: ").Append(FocusName(coDialog.GamePadFocus));
			}
		}
		foreach (string strToast in EtceteraAndroid.Toasts)
			text.Append("\n(toast) ").Append(strToast);
		EtceteraAndroid.Toasts.Clear();
		if (EtceteraWrapper.AlertButtons != null)
			text.Append("\n(alert) ").Append(EtceteraWrapper.AlertTitle).Append(": ").Append(EtceteraWrapper.AlertMessage).Append(" [").Append(string.Join(" / ", EtceteraWrapper.AlertButtons)).Append("]");
		if (IDGameCenterWrapper.singleton != null && IDGameCenterWrapper.singleton.OpenPanel != null)
			text.Append("\n(panel) ").Append(IDGameCenterWrapper.singleton.OpenPanel);
		if (IDInAppManager.singleton != null && IDInAppManager.singleton.StoreWindow != null)
		{
			text.Append("\n(billing) ").Append(IDInAppManager.singleton.StoreWindow);
			IDInAppManager.singleton.StoreWindow = null;
		}
		return text.ToString();
	}

	// A text is seen when its renderer is on, it is not faded out and it says something.
	private static bool Shown(TextMesh coText)
	{
		return coText.renderer.enabled && coText.color.a > 0.0f && !string.IsNullOrEmpty(coText.text);
	}

	// A text as it reads on screen: one line, without the rich-text colour tags.
	private static string Plain(string strText)
	{
		return System.Text.RegularExpressions.Regex.Replace(strText, "<[^>]*>", string.Empty).Replace("\n", " ");
	}

	private static string FocusName(TDialogComponent coFocus)
	{
		TButtonsMover coMover = coFocus as TButtonsMover;
		if (coMover != null)
			return coMover.SelectedButton != null ? coMover.SelectedButton.Name : "-";
		return coFocus.name;
	}
}
