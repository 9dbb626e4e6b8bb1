// Stand-in for the older MiniJSON plug-in (twMiniJSON.MiniJSON): a small adapter over System.Text.Json with Hashtable/ArrayList values.
using System.Collections;
using System.Text.Json;

namespace twMiniJSON
{
	public class MiniJSON
	{
		// Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that isn't JSON gives null.
		public static object jsonDecode(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
						table[p.Name] = ToObject(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.GetDouble();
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
