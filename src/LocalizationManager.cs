using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Texts of the selected language. Each language is a TextAsset "Languages/&lt;code&gt;" loaded through
/// Resources (one "ID=text" per line, "\n" for a line break, '#' starts a comment). The choice is
/// kept in PlayerPrefs "SelectedLanguage".
/// </summary>
public class LocalizationManager : TSingleton<LocalizationManager>
{
	/// <summary>
	/// Counts from 1: the options slider index is the id minus 1, English first, Indonesian last.
	/// </summary>
	public enum ELanguageID
	{
		ENGLISH = 1,
		INDONESIAN = 2,
	}

	private static readonly string[] m_vFileCodes = { "en", "id" };

	public static event Action<ELanguageID> EventNewLanguageLoaded;

	private Dictionary<string, string> m_vTexts;

	public ELanguageID SelectedLanguage
	{
		get
		{
			int nLanguage = PlayerPrefs.GetInt("SelectedLanguage", (int)ELanguageID.ENGLISH);
			return Enum.IsDefined(typeof(ELanguageID), nLanguage) ? (ELanguageID)nLanguage : ELanguageID.ENGLISH;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if (singleton == this)
			LoadLanguage(SelectedLanguage);
	}

	/// <summary>
	/// Loads the language's texts, makes it the selected one and raises EventNewLanguageLoaded.
	/// </summary>
	public void LoadLanguage(ELanguageID eLanguage)
	{
		if (!Enum.IsDefined(typeof(ELanguageID), eLanguage))
			eLanguage = ELanguageID.ENGLISH;

		m_vTexts = ReadTexts(m_vFileCodes[(int)eLanguage - 1]);
		PlayerPrefs.SetInt("SelectedLanguage", (int)eLanguage);

		if (EventNewLanguageLoaded != null)
			EventNewLanguageLoaded(eLanguage);
	}

	/// <summary>
	/// The text for the id, or the id itself when the language has none.
	/// </summary>
	public string GetText(string strID)
	{
		string strText;
		if (strID != null && m_vTexts.TryGetValue(strID, out strText))
			return strText;
		return strID;
	}

	private static Dictionary<string, string> ReadTexts(string strCode)
	{
		Dictionary<string, string> vTexts = new Dictionary<string, string>();
		string strPath = "Languages/" + strCode;
		TextAsset coFile = Resources.Load(strPath) as TextAsset;
		if (coFile == null)
		{
			Debug.LogError("LocalizationManager -> missing language file " + strPath);
			return vTexts;
		}

		foreach (string strLine in coFile.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None))
		{
			int nSplit = strLine.IndexOf('=');
			if (strLine.StartsWith("#") || nSplit <= 0)
				continue;
			vTexts[strLine.Substring(0, nSplit).Trim()] = strLine.Substring(nSplit + 1).Replace("\\n", "\n");
		}
		return vTexts;
	}
}
