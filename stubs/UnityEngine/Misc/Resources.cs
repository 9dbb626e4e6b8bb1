// Stand-in for the Unity engine: Resources (reads text assets from EngineHost.DataPath; art, sound and controllers are blank placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".csv", "" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
			string key = EngineHost.DataPath + "|" + path + "|" + systemTypeInstance.FullName;
			if (s_Loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
			Object asset = Create(path, systemTypeInstance);
			if (asset != null) s_Loaded[key] = asset;
			return asset;
		}

		static Object Create(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(EngineHost.DataPath, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file), name);
				}
				return null;
			}
			Object asset;
			// For sprites, textures, audio clips, animator controllers and materials a blank asset
			// is made for any path, even with no file behind it, where Unity's Load returns null
			// when nothing is at the path.
			if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
			else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100);
			else if (type == typeof(GameObject)) asset = EngineHost.Prefab(name);
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else if (type == typeof(RuntimeAnimatorController)) asset = new RuntimeAnimatorController();
			else if (type == typeof(Material)) asset = new Material();
			else return null;
			asset.name = name;
			return asset;
		}
	}
}
