// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json under Application.persistentDataPath (read once at first use, written on each change).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Holds only ints and strings; Unity's PlayerPrefs also has SetFloat, GetFloat, HasKey,
	/// DeleteKey and Save, none of which exists in this stub.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_File;

		static Store Current()
		{
			if (s_Store == null)
			{
				s_File = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				s_Store = File.Exists(s_File) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_File)) ?? new Store() : new Store();
			}
			return s_Store;
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store));
		}

		public static void SetInt(string key, int value)
		{
			Store s = Current();
			s.strings.Remove(key);
			s.ints[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Store s = Current();
			s.ints.Remove(key);
			s.strings[key] = value ?? "";
			Write();
		}

		public static int GetInt(string key, int defaultValue = 0) => Current().ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Current().strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void DeleteAll()
		{
			Current();
			s_Store = new Store();
			Write();
		}
	}
}
