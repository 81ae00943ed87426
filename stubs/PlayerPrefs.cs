// Stand-in for PreviewLabs.PlayerPrefs, a free script that no registry serves: values are kept in
// memory, read from a file on first use and written to it by Flush.
using System;
using System.Collections.Generic;
using System.IO;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string s_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Archery");
		static Dictionary<string, string> s_values;

		/// <summary>A setting: the folder of the prefs file. Setting it drops what was read.</summary>
		public static string folder { get { return s_folder; } set { s_folder = value; s_values = null; } }

		static string FilePath { get { return Path.Combine(s_folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			int value;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static bool GetBool(string key, bool defaultValue = false)
		{
			string s;
			return Values.TryGetValue(key, out s) ? s == "True" : defaultValue;
		}

		public static void SetBool(string key, bool value) { Values[key] = value.ToString(); }

		public static void Flush()
		{
			Directory.CreateDirectory(s_folder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
