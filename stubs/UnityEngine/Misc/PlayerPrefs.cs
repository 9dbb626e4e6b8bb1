// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json under Application.persistentDataPath (read lazily, written on each change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_File;
		static DateTime s_Stamp;

		// Reads the file again when the save folder changed or the file was changed or removed by someone else.
		static Store Current()
		{
			string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
			DateTime stamp = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
			if (s_Store == null || file != s_File || stamp != s_Stamp)
			{
				s_Store = stamp != DateTime.MinValue ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
				s_File = file;
				s_Stamp = stamp;
			}
			return s_Store;
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store));
			s_Stamp = File.GetLastWriteTimeUtc(s_File);
		}

		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Store s = Current();
			Remove(s, key);
			s.ints[key] = value;
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Store s = Current();
			Remove(s, key);
			s.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Store s = Current();
			Remove(s, key);
			s.strings[key] = value ?? "";
			Write();
		}

		public static int GetInt(string key, int defaultValue = 0) => Current().ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Current().floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Current().strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static bool HasKey(string key)
		{
			Store s = Current();
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(Current(), key);
			Write();
		}

		public static void DeleteAll()
		{
			Current();
			s_Store = new Store();
			Write();
		}

		public static void Save()
		{
			Current();
			Write();
		}
	}
}
