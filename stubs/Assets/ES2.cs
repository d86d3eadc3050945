// Stand-in for the ES2 save library: values saved by tag in save files under the data folder.
// A path is "File?tag=Name": the file part names the save file, the tag part the value in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2 {
	static void Split(string path, out string file, out string tag) {
		int q = path.IndexOf("?tag=", StringComparison.Ordinal);
		file = Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
		tag = q < 0 ? null : path.Substring(q + 5);
	}

	static Dictionary<string, string> Read(string file) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (File.Exists(file))
			foreach (string line in File.ReadAllLines(file)) {
				int eq = line.IndexOf('=');
				if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
			}
		return values;
	}

	public static void Save<T>(T data, string path) {
		string file, tag;
		Split(path, out file, out tag);
		Dictionary<string, string> values = Read(file);
		values[tag ?? ""] = Convert.ToString(data, CultureInfo.InvariantCulture);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> p in values) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
		File.WriteAllLines(file, lines);
	}

	public static T Load<T>(string path) {
		string file, tag, value;
		Split(path, out file, out tag);
		if (!Read(file).TryGetValue(tag ?? "", out value))
			throw new Exception("ES2: no data saved in " + path);
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	public static bool Exists(string path) {
		string file, tag;
		Split(path, out file, out tag);
		return tag == null ? File.Exists(file) : Read(file).ContainsKey(tag);
	}
}
