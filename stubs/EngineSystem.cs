// Stand-in for the game engine (UnityEngine): Resources (placeholder files), PlayerPrefs, Application, SystemInfo, Screen and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		internal static void Reset() => _cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>
		/// Reads loose files from a Resources folder next to the program and matches them by file
		/// name without extension. Unity loads packed project assets instead. Any type other than
		/// AudioClip, TextAsset or Object gives null here.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			if (_cache.TryGetValue(key, out Object o) && o != null) return o;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == name && (o = Make(f, name, systemTypeInstance)) != null)
					return _cache[key] = o;
			return null;
		}

		static Object Make(string file, string name, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool audio = ext == ".wav" || ext == ".mp3" || ext == ".ogg" || ext == ".aif" || ext == ".aiff";
			Object r;
			if (type == typeof(AudioClip) || type == typeof(Object) && audio) r = Clip(file, name);
			else if (type == typeof(TextAsset) || type == typeof(Object)) r = new TextAsset(File.ReadAllBytes(file));
			else return null;
			r.name = name;
			return r;
		}

		/// <summary>
		/// Only a WAV file gets a real length, worked out as the data chunk size divided by the fmt
		/// byte rate. Other audio, such as mp3 or ogg, becomes a clip of length 0.
		/// </summary>
		static AudioClip Clip(string file, string name)
		{
			using (var r = new BinaryReader(File.OpenRead(file)))
			{
				Func<string> id = () => Encoding.ASCII.GetString(r.ReadBytes(4));
				if (r.BaseStream.Length < 12 || id() != "RIFF") return new AudioClip(name, 0);
				r.ReadInt32();
				if (id() != "WAVE") return new AudioClip(name, 0);
				int byteRate = 0;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string chunk = id();
					int size = r.ReadInt32();
					if (chunk == "data") return new AudioClip(name, byteRate > 0 ? (float)size / byteRate : 0);
					long next = r.BaseStream.Position + size + (size & 1);
					if (chunk == "fmt ")
					{
						r.ReadBytes(8);
						byteRate = r.ReadInt32();
					}
					r.BaseStream.Position = next;
				}
				return new AudioClip(name, 0);
			}
		}

	}

	public static partial class PlayerPrefs
	{
		static Dictionary<string, object> _data;
		static string _loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		internal static void Reset() => _data = null;

		static Dictionary<string, object> Data
		{
			get
			{
				// Prefs live in a tab-separated text file under persistentDataPath. They are read
				// again whenever that path changes, unlike Unity's platform prefs store.
				if (_data != null && _loadedFrom == FilePath) return _data;
				_data = new Dictionary<string, object>();
				_loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						_data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return _data;
			}
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var p in Data)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, sb.ToString());
		}

	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public static partial class Application
	{
		static string _persistentDataPath;
		public static string persistentDataPath
		{
			// Unity's persistentDataPath is read-only. Here it can be set, and it defaults to a
			// PersistentData folder beside the program.
			get => _persistentDataPath ??= Path.Combine(AppContext.BaseDirectory, "PersistentData");
			set => _persistentDataPath = value;
		}
		/// <summary>
		/// Stays English unless set, whereas Unity reports the device's language and allows no
		/// setting.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		// The game's device-specific parts (sound pool, store links) are its Android ones.
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static partial class SystemInfo
	{
		public static string deviceModel => "Headless host (" + Environment.OSVersion.Platform + ")";
	}

	public static partial class Screen
	{
		/// <summary>
		/// A fixed portrait size, whatever the host's display.
		/// </summary>
		public static int width => 750;
		public static int height => 1334;
	}

	public static partial class Debug
	{
		public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
	}
}
