// Stand-in for Unity's Application, Time, Debug, PlayerPrefs, Resources, AssetBundle, TextAsset, Input, Screen and GUI (engine stand-in).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		internal static string level = "";

		public static string dataPath { get { return Engine.DataPath; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string loadedLevelName { get { return level; } }
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			if (!Engine.QuitRequested)
			{
				Engine.QuitRequested = true;
				Engine.Quit();
			}
		}

		/// <summary>
		/// This only logs the URL and opens nothing, unlike Unity, which hands it to the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float step, now, fixedStep;
		static int frames;
		internal static bool inFixed;

		public static float timeScale { get; set; } = 1f;
		public static float time { get { return now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : step; } }
		public static float fixedDeltaTime { get { return fixedStep > 0f ? fixedStep : Engine.FrameTime; } set { fixedStep = value; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return frames; } }

		internal static void Advance()
		{
			frames++;
			step = Engine.FrameTime * timeScale;
			now += step;
		}

		internal static void Reset()
		{
			frames = 0;
			step = now = fixedStep = 0f;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		static void Print(object message)
		{
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
			Console.Out.Flush();
		}

		public static void Log(object message) { Print(message); }
		/// <summary>
		/// Warnings and errors print exactly like Log here, with no severity mark. Unity tags each
		/// entry by level.
		/// </summary>
		public static void LogWarning(object message) { Print(message); }
		public static void LogError(object message) { Print(message); }
		public static void LogException(Exception exception) { Print("Exception: " + exception); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values()
		{
			string path = Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt");
			if (values != null && path == file)
				return values;
			values = new Dictionary<string, object>();
			file = path;
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3)
						continue;
					string v = Unescape(p[2]);
					values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
				}
			}
			return values;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		internal static void Unload()
		{
			values = null;
		}

		/// <summary>
		/// Every set rewrites the whole PlayerPrefs.txt at once, unlike Unity, which writes to disk
		/// on Save or on quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Values()[key] = value;
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object o;
			return Values().TryGetValue(key, out o) && o is T ? (T)o : defaultValue;
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Values())
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				b.Append(kind).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, b.ToString());
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
		public static void DeleteAll() { Values().Clear(); Save(); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];

		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
				if (Directory.Exists(dir))
				{
					foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					{
						if (Path.GetFileNameWithoutExtension(f) != Path.GetFileName(path))
							continue;
						TextAsset t = new TextAsset();
						t._name = Path.GetFileName(path);
						t.data = File.ReadAllBytes(f);
						return t;
					}
				}
			}
			Object o = Engine.AssetLoader == null ? null : Engine.AssetLoader(path, type);
			// Unlike Unity, where a missing resource loads as null, an asset the loader can't
			// give, or gives as the wrong type, comes back as a cached blank placeholder.
			return o != null && type.IsInstanceOfType(o) ? o : Placeholder(path, type);
		}

		// A blank asset (missing art): a prefab template for GameObjects and components, else a new asset of the type.
		internal static Object Placeholder(string path, Type type)
		{
			string key = path + "|" + type.FullName, name = Path.GetFileNameWithoutExtension(path.Substring(path.IndexOf(':') + 1));
			Object o;
			if (cache.TryGetValue(key, out o) && o != null)
				return o;
			if (type == typeof(Object) || type == typeof(GameObject))
				o = Engine.NewPrefab(name);
			else if (typeof(Component).IsAssignableFrom(type))
				o = Engine.NewPrefab(name).AddComponent(type);
			else
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
			}
			cache[key] = o;
			return o;
		}
	}

	public sealed class AssetBundle : Object
	{
		Object main;

		public Object mainAsset { get { return main; } }

		/// <summary>
		/// The file's contents are never read here, unlike Unity. mainAsset comes from the asset
		/// loader under "bundle:" plus the file name, or is a placeholder.
		/// </summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
				return null;
			string key = "bundle:" + Path.GetFileName(path);
			AssetBundle b = new AssetBundle();
			b._name = Path.GetFileName(path);
			b.main = Engine.AssetLoader == null ? null : Engine.AssetLoader(key, typeof(Object));
			if (b.main == null)
				b.main = Resources.Placeholder(key, typeof(Object));
			return b;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				main = null;
		}
	}

	public static class Input
	{
		static HashSet<KeyCode> last = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

		internal static void Snapshot()
		{
			last = held;
			held = new HashSet<KeyCode>(Engine.KeysHeld);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// This is fixed at 1280 by 720 in this stub, unlike Unity, which reports the current
		/// screen size. Camera pixel sizes and rays rest on these values.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class GUI
	{
		public static Color color { get; set; }

		/// <summary>
		/// Unlike Unity's immediate-mode GUI, this draws nothing here, and so does Label.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}
	}
}
