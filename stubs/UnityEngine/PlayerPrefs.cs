// Stand-in for Unity's PlayerPrefs (strings kept in one file, one "key<TAB>value" a line) and
// JsonUtility (public fields through System.Text.Json).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>Stand-in only: the file that holds the preferences.</summary>
		public static string path = "playerprefs.txt";

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> all = read();
			all[key] = value;
			var lines = new List<string>();
			foreach (var pair in all)
				lines.Add(pair.Key + "\t" + pair.Value);
			// Each SetString rewrites the whole file at once, whereas Unity keeps changes in
			// memory until Save or quit.
			File.WriteAllLines(path, lines);
		}

		static Dictionary<string, string> read()
		{
			var all = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
						all[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return all;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
