// Stand-in for the publisher's native bridge SharedPrefs: the device's shared preferences (string
// values by key), kept in memory.
using System.Collections.Generic;

public static class SharedPrefs
{
	static Dictionary<string, string> s_values = new Dictionary<string, string>();

	public static bool HasKey(string key)
	{
		return s_values.ContainsKey(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		string value;
		return s_values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		s_values[key] = value;
	}

	public static void DeleteKey(string key)
	{
		s_values.Remove(key);
	}
}
