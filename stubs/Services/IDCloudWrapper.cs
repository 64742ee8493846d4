// Stand-in for the cloud-save service: a key/value store kept in cloud.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Set*ForCloud and RemoveKeyForCloud queue changes that Save pushes to the cloud; Load fetches the cloud's
/// values, which ConsumeCloudData hands over once. Save and Load reach the cloud only while it is enabled
/// by the player (kept in PlayerPrefs) and available (the cloud manager reports it after sign-in).
/// </summary>
public static class IDCloudWrapper
{
	private const string ENABLED_KEY = "IDCloudWrapperEnabled";

	private static Dictionary<string, string> m_vPending = new Dictionary<string, string>();
	private static Dictionary<string, object> m_vFetched = null;

	public static bool CloudAvailable { get; set; }

	public static bool CloudEnabled
	{
		get { return PlayerPrefs.GetInt(ENABLED_KEY, 0) == 1; }
		set { PlayerPrefs.SetInt(ENABLED_KEY, value ? 1 : 0); }
	}

	public static bool HasDataFromCloud
	{
		get { return m_vFetched != null; }
	}

	private static string CloudPath
	{
		get { return Path.Combine(Application.persistentDataPath, "cloud.json"); }
	}

	/// <summary>Starts the wrapper with nothing queued, nothing fetched and the cloud not yet available.</summary>
	public static void Init()
	{
		m_vPending.Clear();
		m_vFetched = null;
		CloudAvailable = false;
	}

	public static void SetIntForCloud(string strKey, int nValue)
	{
		m_vPending[strKey] = nValue.ToString(CultureInfo.InvariantCulture);
	}

	public static void SetFloatForCloud(string strKey, float fValue)
	{
		m_vPending[strKey] = fValue.ToString("R", CultureInfo.InvariantCulture);
	}

	public static void SetStringForCloud(string strKey, string strValue)
	{
		m_vPending[strKey] = strValue;
	}

	public static void RemoveKeyForCloud(string strKey)
	{
		m_vPending[strKey] = null;
	}

	/// <summary>Pushes the queued values (and removals) to the cloud.</summary>
	public static void Save()
	{
		if (!CloudEnabled || !CloudAvailable || m_vPending.Count == 0)
			return;

		Dictionary<string, string> vCloud = ReadCloud();
		foreach (KeyValuePair<string, string> kv in m_vPending)
		{
			if (kv.Value == null)
				vCloud.Remove(kv.Key);
			else
				vCloud[kv.Key] = kv.Value;
		}
		m_vPending.Clear();

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(CloudPath, JsonConvert.SerializeObject(vCloud));
	}

	/// <summary>Fetches the cloud's values; HasDataFromCloud is true when the cloud holds any.</summary>
	public static void Load()
	{
		if (!CloudEnabled || !CloudAvailable)
			return;

		Dictionary<string, string> vCloud = ReadCloud();
		m_vFetched = null;
		if (vCloud.Count > 0)
		{
			m_vFetched = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> kv in vCloud)
				m_vFetched[kv.Key] = kv.Value;
		}
	}

	/// <summary>Hands over the fetched values (strings by key), or null when none; each fetch is handed over once.</summary>
	public static void ConsumeCloudData(out Dictionary<string, object> vData)
	{
		vData = m_vFetched;
		m_vFetched = null;
	}

	private static Dictionary<string, string> ReadCloud()
	{
		if (!File.Exists(CloudPath))
			return new Dictionary<string, string>();

		return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(CloudPath)) ?? new Dictionary<string, string>();
	}
}
