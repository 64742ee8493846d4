using UnityEngine;
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// PlayerPrefs access for the game. Plain keys pass straight through; "Secure" keys keep both the
/// key and the value encoded (Encrypt), so PlayerPrefs holds Encrypt(key) -> Encrypt(value).
/// </summary>
public static class PlayerPrefsWrapper
{
	/// <summary>
	/// Old single tutorial value, mapped by SystemVersion and SaveGame.ShowTutorial to the flags
	/// "TutFirstPlay" and "TutHangar".
	/// </summary>
	public enum TUTORIAL_ENUM
	{
		TUTORIAL_DISABLED = 0,
		TUTORIAL_HANGARONLY = 1,
		TUTORIAL_ALLENABLED = 2,
	}

	// Storage encoding only: UTF-8 bytes XOR-ed with this key, then Base64.
	private static readonly byte[] m_vKey = Encoding.UTF8.GetBytes("PrefsWrapperKey7");

	public static int GetInt(string strKey, int nDefault) { return PlayerPrefs.GetInt(strKey, nDefault); }
	public static void SetInt(string strKey, int nValue) { PlayerPrefs.SetInt(strKey, nValue); }
	public static float GetFloat(string strKey, float fDefault) { return PlayerPrefs.GetFloat(strKey, fDefault); }
	public static void SetFloat(string strKey, float fValue) { PlayerPrefs.SetFloat(strKey, fValue); }
	public static string GetString(string strKey, string strDefault) { return PlayerPrefs.GetString(strKey, strDefault); }
	public static void SetString(string strKey, string strValue) { PlayerPrefs.SetString(strKey, strValue); }
	public static bool HasKey(string strKey) { return PlayerPrefs.HasKey(strKey); }
	public static void DeleteKey(string strKey) { PlayerPrefs.DeleteKey(strKey); }

	public static int GetIntSecure(string strKey, int nDefault)
	{
		string strEncKey = Encrypt(strKey);
		if (!PlayerPrefs.HasKey(strEncKey)) return nDefault;
		return ParseInt(Decrypt(PlayerPrefs.GetString(strEncKey, string.Empty)), nDefault);
	}

	public static void SetIntSecure(string strKey, int nValue)
	{
		PlayerPrefs.SetString(Encrypt(strKey), Encrypt(nValue.ToString(CultureInfo.InvariantCulture)));
	}

	public static float GetFloatSecure(string strKey, float fDefault)
	{
		string strEncKey = Encrypt(strKey);
		if (!PlayerPrefs.HasKey(strEncKey)) return fDefault;
		return ParseFloat(Decrypt(PlayerPrefs.GetString(strEncKey, string.Empty)), fDefault);
	}

	public static void SetFloatSecure(string strKey, float fValue)
	{
		PlayerPrefs.SetString(Encrypt(strKey), Encrypt(fValue.ToString("R", CultureInfo.InvariantCulture)));
	}

	public static bool HasKeySecure(string strKey) { return PlayerPrefs.HasKey(Encrypt(strKey)); }
	public static void DeleteKeySecure(string strKey) { PlayerPrefs.DeleteKey(Encrypt(strKey)); }

	/// <summary>
	/// The number in the text, or the default when it does not parse.
	/// </summary>
	public static int ParseInt(string strValue, int nDefault)
	{
		int nValue;
		return int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : nDefault;
	}

	public static float ParseFloat(string strValue, float fDefault)
	{
		float fValue;
		return float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue) ? fValue : fDefault;
	}

	public static string Encrypt(string strText)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(strText ?? string.Empty)));
	}

	/// <summary>
	/// Reverses Encrypt; text that is not an encoded value gives an empty string.
	/// </summary>
	public static string Decrypt(string strText)
	{
		try
		{
			return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(strText ?? string.Empty)));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}

	private static byte[] Xor(byte[] vData)
	{
		for (int i = 0; i < vData.Length; ++i)
			vData[i] ^= m_vKey[i % m_vKey.Length];
		return vData;
	}
}
