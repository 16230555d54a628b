// Stand-in for the MiniJSON library (MiniJSON.Json): it hands on to System.Text.Json. Objects
// come back as Dictionary<string, object>, arrays as List<object>, integers as long, other
// numbers as double, then strings, bools and null.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
		{
			// Keeps Japanese text as it is instead of \u escapes.
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		/// <summary>The value as JSON text; null gives "null".</summary>
		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, s_Options);
		}

		/// <summary>The value of the JSON text; null when the text is null or not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				var dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dictionary[property.Name] = ToObject(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long integer;
				if (element.TryGetInt64(out integer)) return integer;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
