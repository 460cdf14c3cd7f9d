// Stand-in for MiniJSON: JSON text <-> Dictionary<string, object> / List<object> / string / long / double / bool, done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dic = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dic[p.Name] = ToObject(p.Value);
					return dic;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement v in e.EnumerateArray()) list.Add(ToObject(v));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) Write(w, obj);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string || v is char) w.WriteStringValue(v.ToString());
			else if (v is bool) w.WriteBooleanValue((bool)v);
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry d in (IDictionary)v) { w.WritePropertyName(d.Key.ToString()); Write(w, d.Value); }
				w.WriteEndObject();
			}
			else if (v is IList)
			{
				w.WriteStartArray();
				foreach (object o in (IList)v) Write(w, o);
				w.WriteEndArray();
			}
			else if (v is float || v is double || v is decimal) w.WriteNumberValue(Convert.ToDouble(v));
			else if (v is ulong) w.WriteNumberValue((ulong)v);
			else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long) w.WriteNumberValue(Convert.ToInt64(v));
			else w.WriteStringValue(v.ToString());
		}
	}
}
