// Stand-in for the Unity engine: PlayerPrefs, the player's keyed int, float and string settings, kept
// in PlayerPrefs.json under Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if(store == null)
					ResetState();
				return store;
			}
		}

		internal static void ResetState()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return Prefs.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Prefs.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Remove(key);
			Prefs.ints[key] = value;
			// Unity keeps changes in memory and writes them to disk on Save or when the
			// application quits, but this stub rewrites the whole file on each set and delete.
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Remove(key);
			Prefs.floats[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			Prefs.strings[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(key);
			Save();
		}

		static void Remove(string key)
		{
			Prefs.ints.Remove(key);
			Prefs.floats.Remove(key);
			Prefs.strings.Remove(key);
		}

		public static void DeleteAll()
		{
			store = new Store();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
