// Stand-in for SeltaVex's localization manager: the texts by key from the strings file shipped with the game (Data/strings.json beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SeltaVex
{
	public class LocalizationManager
	{
		public const string FileName = "strings.json";

		readonly Dictionary<string, string> strings;

		/// <summary>Reads the strings file, a JSON object of key and text; without the file there are no texts.</summary>
		public LocalizationManager()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Data", FileName);
			strings = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		/// <summary>The text of the key; a key that the file lacks comes back as the key.</summary>
		public string GetString(string key)
		{
			string text;
			if (key != null && strings.TryGetValue(key, out text))
				return text;
			return key;
		}
	}
}
