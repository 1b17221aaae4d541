// Stand-in for UnityEngine.PlayerPrefs (the save-game store): kept in prefs.txt in the folder named by the
// environment variable PIRATE_PREFS_DIR (else LocalApplicationData/PirateMysteries), loaded on first use and
// written on every change. One key a line: escaped key, tab, type tag (i or s), tab, escaped value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> prefs;

		private static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PIRATE_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PirateMysteries");
				return Path.Combine(dir, "prefs.txt");
			}
		}

		private static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							string value = Unescape(parts[2]);
							prefs[Unescape(parts[0])] = parts[1] == "i" ? (object)int.Parse(value) : value;
						}
					}
				}
				return prefs;
			}
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static int GetInt(string key)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			Write();
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Write();
		}

		public static void DeleteKey(string key)
		{
			if (Prefs.Remove(key))
				Write();
		}

		/// <summary>
		/// Rewrites the whole file on each call, whereas Unity saves changes only on
		/// PlayerPrefs.Save or when the application quits.
		/// </summary>
		private static void Write()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pref in prefs)
				text.Append(Escape(pref.Key) + "\t" + (pref.Value is int ? "i" : "s") + "\t" + Escape(pref.Value.ToString()) + "\n");
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, text.ToString(), new UTF8Encoding(false));
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c;
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
