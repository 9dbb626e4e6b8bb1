// Stand-in for the SmartLocalization plug-in: LanguageManager reads its texts from the game's data file Localization/<language code> (a JSON object key -> text).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string englishName;

		public SmartCultureInfo(string languageCode, string englishName)
		{
			this.languageCode = languageCode;
			this.englishName = englishName;
		}
	}

	public class LanguageManager
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

		const string Folder = "Localization";
		const string DefaultLanguage = "en";

		static LanguageManager instance;

		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new LanguageManager(DefaultLanguage);
				return instance;
			}
		}

		public static bool HasInstance => instance != null;

		LanguageManager(string languageCode)
		{
			TextAsset data = Resources.Load<TextAsset>(Folder + "/" + languageCode);
			if (data == null)
				return;
			using (JsonDocument doc = JsonDocument.Parse(data.text))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					texts[p.Name] = p.Value.GetString();
		}

		// The text for key in the current language, or the key itself where there is none.
		public string GetTextValue(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}

		// One language for each data file in the Localization folder.
		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			List<SmartCultureInfo> list = new List<SmartCultureInfo>();
			string dir = Path.Combine(EngineHost.DataPath, Folder);
			if (!Directory.Exists(dir))
				return list;
			foreach (string file in Directory.GetFiles(dir, "*.json"))
			{
				string code = Path.GetFileNameWithoutExtension(file);
				list.Add(new SmartCultureInfo(code, CultureInfo.GetCultureInfo(code).EnglishName));
			}
			return list;
		}

		// The English name of the system's language ("English"), or "Unknown".
		public string GetSystemLanguageEnglishName()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture)
				culture = culture.Parent;
			return culture.Equals(CultureInfo.InvariantCulture) ? "Unknown" : culture.EnglishName;
		}
	}
}

namespace Assets.SmartLocalization
{
	// The game imports this namespace; nothing in it is used.
	internal static class Namespace
	{
	}
}
