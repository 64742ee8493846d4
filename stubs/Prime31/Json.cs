// Stand-in for the Prime31 JSON helpers, handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prime31
{
	/// <summary>A decoded JSON object; ToString gives its JSON text.</summary>
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString()
		{
			return Json.encode(this);
		}
	}

	/// <summary>A decoded JSON array; ToString gives its JSON text.</summary>
	public class JsonArray : List<object>
	{
		public override string ToString()
		{
			return Json.encode(this);
		}
	}

	public static class Json
	{
		/// <summary>Objects become JsonObject, arrays JsonArray, numbers long or double; null when the text is not JSON.</summary>
		public static object decode(string strJson)
		{
			try
			{
				return ToPlain(Parse(strJson));
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>Throws when the text is not JSON of type T.</summary>
		public static T decode<T>(string strJson)
		{
			JToken oToken = Parse(strJson);
			object oPlain = ToPlain(oToken);
			if (oPlain is T)
				return (T)oPlain;
			return oToken.ToObject<T>();
		}

		public static string encode(object oValue)
		{
			return JsonConvert.SerializeObject(oValue);
		}

		public static object jsonDecode(string strJson)
		{
			return decode(strJson);
		}

		public static string jsonEncode(object oValue)
		{
			return encode(oValue);
		}

		/// <summary>Parses one JSON value, keeping date-like strings as strings.</summary>
		private static JToken Parse(string strJson)
		{
			using (JsonTextReader oReader = new JsonTextReader(new StringReader(strJson)))
			{
				oReader.DateParseHandling = DateParseHandling.None;
				JToken oToken = JToken.ReadFrom(oReader);
				if (oReader.Read())
					throw new JsonReaderException("Text after the JSON value.");
				return oToken;
			}
		}

		private static object ToPlain(JToken oToken)
		{
			switch (oToken.Type)
			{
			case JTokenType.Object:
				JsonObject oObject = new JsonObject();
				foreach (JProperty oProperty in ((JObject)oToken).Properties())
					oObject[oProperty.Name] = ToPlain(oProperty.Value);
				return oObject;
			case JTokenType.Array:
				JsonArray oArray = new JsonArray();
				foreach (JToken oItem in (JArray)oToken)
					oArray.Add(ToPlain(oItem));
				return oArray;
			default:
				return ((JValue)oToken).Value;
			}
		}
	}
}
