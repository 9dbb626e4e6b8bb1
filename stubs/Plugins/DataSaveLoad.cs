// Stand-in for the Reign plug-in's DataSaveLoad (com.reign): a key-value store kept as a JSON object in the file it is given.
using System.IO;
using System.Text.Json.Nodes;

namespace com.reign
{
	public class DataSaveLoad
	{
		readonly string fileName;
		JsonObject values = new JsonObject();

		public bool ChangedSinceLastSave { get; private set; }

		// The values are stored as plain JSON whatever encrypt and key say.
		public DataSaveLoad(string fileName, bool encrypt, string key)
		{
			this.fileName = fileName;
		}

		// Reads the file back if there is one; otherwise the store starts empty.
		public void Load()
		{
			values = File.Exists(fileName) ? JsonNode.Parse(File.ReadAllText(fileName)) as JsonObject ?? new JsonObject() : new JsonObject();
			ChangedSinceLastSave = false;
		}

		public bool Save()
		{
			try
			{
				string dir = Path.GetDirectoryName(fileName);
				if (!string.IsNullOrEmpty(dir))
					Directory.CreateDirectory(dir);
				File.WriteAllText(fileName, values.ToJsonString());
			}
			catch (IOException)
			{
				return false;
			}
			ChangedSinceLastSave = false;
			return true;
		}

		T Get<T>(string key, T defaultValue)
		{
			JsonNode node;
			T value;
			if (values.TryGetPropertyValue(key, out node) && node is JsonValue v && v.TryGetValue(out value))
				return value;
			return defaultValue;
		}

		void Set(string key, JsonNode value)
		{
			values[key] = value;
			ChangedSinceLastSave = true;
		}

		public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }

		public void SetInt(string key, int value) { Set(key, value); }
		public void SetString(string key, string value) { Set(key, value); }
		public void SetBool(string key, bool value) { Set(key, value); }

		public bool HasKey(string key) { return values.ContainsKey(key); }

		public void DeleteKey(string key)
		{
			if (values.Remove(key))
				ChangedSinceLastSave = true;
		}

		public void DeleteAll()
		{
			values.Clear();
			ChangedSinceLastSave = true;
		}
	}
}
