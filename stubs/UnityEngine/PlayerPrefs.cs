// Stands in for the Unity engine: PlayerPrefs, kept in memory and written by Save() to
// Application.persistentDataPath/PlayerPrefs.txt (one "type<TAB>key<TAB>value" line each, escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_file;

		static Dictionary<string, object> Values
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				// Changing Application.persistentDataPath drops the cached values, including any
				// not yet saved, and reloads from the new folder's file; Unity's own preference
				// store does not depend on that path.
				if (s_values != null && file == s_file) return s_values;
				s_file = file;
				s_values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						var key = Uri.UnescapeDataString(p[1]);
						var v = Uri.UnescapeDataString(p[2]);
						s_values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is IFormattable fm ? fm.ToString(type == "f" ? "R" : null, CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v ?? "")).Append('\n');
			}
			File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
		}
	}
}
