// Stand-in for the Unity engine: PlayerPrefs, kept in prefs.json in the device folder (Host.DeviceFolder),
// written at each change as a phone keeps them.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

public static class PlayerPrefs {
	static Dictionary<string, object> values;

	static string FilePath { get { return Path.Combine(Host.DeviceFolder, "prefs.json"); } }

	static Dictionary<string, object> Values {
		get {
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (File.Exists(FilePath)) {
				foreach (KeyValuePair<string, JsonElement> e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))) {
					int i;
					if (e.Value.ValueKind == JsonValueKind.String) values[e.Key] = e.Value.GetString();
					else if (e.Value.TryGetInt32(out i)) values[e.Key] = i;
					else values[e.Key] = e.Value.GetSingle();
				}
			}
			return values;
		}
	}

	/// <summary>
	/// Each set, like each DeleteKey, rewrites prefs.json at once, whereas Unity keeps changes in
	/// memory and writes them at Save or on application quit.
	/// </summary>
	static void Set(string key, object value) {
		Values[key] = value;
		Save();
	}

	public static void SetInt(string key, int value) { Set(key, value); }
	public static void SetFloat(string key, float value) { Set(key, value); }
	public static void SetString(string key, string value) { Set(key, value); }

	public static int GetInt(string key) {
		object v;
		return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
	}

	public static float GetFloat(string key) {
		object v;
		if (!Values.TryGetValue(key, out v)) return 0f;
		return v is float ? (float)v : v is int ? (int)v : 0f;
	}

	public static string GetString(string key) {
		object v;
		return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
	}

	public static bool HasKey(string key) { return Values.ContainsKey(key); }

	public static void DeleteKey(string key) {
		Values.Remove(key);
		Save();
	}

	public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
}
}
