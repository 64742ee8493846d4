// Stand-in for the game server's transport: commands are answered by an in-process server kept in server.json under Application.persistentDataPath (no network).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// "send_news" stores each key ("news:&lt;receiver id&gt;:&lt;sender id&gt;") with its value; "get_news" with
/// {"uid": id} answers the JSON list of the values stored for that id and removes them, or "empty".
/// </summary>
public static class NetTransporter
{
	private static string ServerPath
	{
		get { return Path.Combine(Application.persistentDataPath, "server.json"); }
	}

	public static void SendData(string strCommand, string strJson, Action<bool, string> onComplete)
	{
		bool bOk = true;
		string strAnswer;
		Dictionary<string, string> vStore = ReadStore();

		try
		{
			Dictionary<string, string> vArgs = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJson);
			switch (strCommand)
			{
			case "send_news":
				foreach (KeyValuePair<string, string> kv in vArgs)
					vStore[kv.Key] = kv.Value;
				WriteStore(vStore);
				strAnswer = "ok";
				break;
			case "get_news":
				string strPrefix = "news:" + vArgs["uid"] + ":";
				List<string> vNews = new List<string>();
				foreach (string strKey in new List<string>(vStore.Keys))
				{
					if (strKey.StartsWith(strPrefix, StringComparison.Ordinal))
					{
						vNews.Add(vStore[strKey]);
						vStore.Remove(strKey);
					}
				}
				WriteStore(vStore);
				strAnswer = (vNews.Count == 0) ? "empty" : JsonConvert.SerializeObject(vNews);
				break;
			default:
				bOk = false;
				strAnswer = "unknown command " + strCommand;
				break;
			}
		}
		catch (Exception e)
		{
			bOk = false;
			strAnswer = e.Message;
		}

		if (onComplete != null)
			onComplete(bOk, strAnswer);
	}

	private static Dictionary<string, string> ReadStore()
	{
		if (!File.Exists(ServerPath))
			return new Dictionary<string, string>();

		return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(ServerPath)) ?? new Dictionary<string, string>();
	}

	private static void WriteStore(Dictionary<string, string> vStore)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(ServerPath, JsonConvert.SerializeObject(vStore));
	}
}
