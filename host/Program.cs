// The start of the game: the Unity player stand-in. It sets Unity's part up (settings, the stand-in server and
// activity, the proxy), builds the Logo scene and reads typed commands from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Holds the run's one server and activity, which are set in Start.
	/// </summary>
	public static class Program
	{
		public static GameServer.Server Server;
		public static Android.Activity Activity;
		/// <summary>
		/// The writer through which all console output passes while Run is active.
		/// </summary>
		static LineLog _log;
		/// <summary>
		/// Set when a command throws or a wait times out. It makes Run return 1.
		/// </summary>
		static bool _failed;
		/// <summary>
		/// The log index just after the line the last wait matched. The next wait searches from
		/// there, so two waits for the same text need two printed lines.
		/// </summary>
		static int _waitMark;

		public static int Main(string[] args)
		{
			return Run(args, Console.In, Console.Out);
		}

		// Runs the game on the commands read from input, printing to output; tests call it too.
		public static int Run(string[] args, TextReader input, TextWriter output)
		{
			// Invariant culture for this thread and every new one, so numbers are parsed and
			// printed with '.' whatever the machine's locale.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			string dataFolder = Path.Combine(Path.GetTempPath(), "zombie-game");
			int port = 0;
			// Arguments are read in pairs. An unknown flag skips its value, and a last flag with
			// no value is ignored. Example: "--port 5000" sets port to 5000, and int.Parse throws
			// on a value that is not a number.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data")
				{
					dataFolder = args[i + 1];
				}
				else if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
			}
			_log = new LineLog(output);
			// From here on everything written to Console, the game's own logs included, goes into
			// the LineLog, where wait can find it.
			Console.SetOut(_log);
			Start(dataFolder, port);
			string line;
			// The loop ends when quit is requested or the input runs out.
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				// The echo starts with "> ", so LineLog.Find skips it and a wait cannot match its
				// own command.
				Console.WriteLine("> " + line);
				try
				{
					Command(line);
				}
				catch (Exception e)
				{
					// A failed command is recorded and the run goes on with the next line.
					Console.WriteLine("command failed: " + e.Message);
					_failed = true;
				}
			}
			// The game's last posts (the logout log on quit) are sent on their own threads: give them time to land.
			Thread.Sleep(500);
			// The original writer is put back after a flush. The exit code is 1 if any command
			// failed, any wait timed out or the engine counted an exception.
			Server.Stop();
			Console.Out.Flush();
			Console.SetOut(output);
			return _failed || Engine.ExceptionCount > 0 ? 1 : 0;
		}

		/// <summary>
		/// Paths and platform are set before the server starts. The proxy and the asset and scene
		/// loaders are set before Logo is loaded.
		/// </summary>
		public static void Start(string dataFolder, int port)
		{
			Directory.CreateDirectory(dataFolder);
			Engine.PersistentDataPath = dataFolder;
			Engine.DataPath = dataFolder;
			Engine.Platform = RuntimePlatform.Android;
			Server = new GameServer.Server(SynchronizedRemoteAPI.keyString, Path.Combine(AppContext.BaseDirectory, "data"));
			// Port 0 is handed to the server, and the port it returns is the one the proxy points
			// at.
			port = Server.Start(port);
			// WebRequest, HttpClient and the engine all use this one proxy, so every request goes
			// to the local server.
			IWebProxy proxy = new WebProxy("http://127.0.0.1:" + port);
			WebRequest.DefaultWebProxy = proxy;
			HttpClient.DefaultProxy = proxy;
			Engine.Proxy = proxy;
			Activity = new Android.Activity(dataFolder);
			AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", new Android.UnityPlayer(Activity));
			Engine.AssetLoader = Assets.Load;
			Engine.SceneLoader = Scenes.Load;
			Scenes.Load("Logo");
		}

		static void Frames(int count)
		{
			// Runs count frames and stops early on quit. The 1 ms sleep leaves time to other
			// threads between frames.
			for (int i = 0; i < count && !Engine.QuitRequested; i++)
			{
				Engine.Frame();
				Thread.Sleep(1);
			}
		}

		static void Command(string line)
		{
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// rest is the line after the command word. For "wait scene Lobby 5", rest is "scene
			// Lobby 5".
			string rest = line.Substring(words[0].Length).Trim();
			switch (words[0])
			{
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "wait":
				float seconds = 20f;
				// A last word is taken as a timeout only when at least two words follow "wait". So
				// "wait scene Lobby 5" waits 5 s for "scene Lobby", while "wait 5" waits 20 s for
				// "5".
				if (words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					rest = rest.Substring(0, rest.LastIndexOf(' ')).Trim();
				}
				else
				{
					// TryParse leaves 0 in seconds when it fails, so the default is set again
					// here.
					seconds = 20f;
				}
				Wait(rest, seconds);
				break;
			case "tap":
				// Active finds only active objects. A disabled collider blocks the tap and prints
				// a note instead of failing the command.
				GameObject target = Active(words[1]);
				Collider touch = target.GetComponent<Collider>();
				if (touch != null && !touch.enabled)
				{
					Console.WriteLine("tap: " + words[1] + " takes no touch");
				}
				else
				{
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
				Frames(1);
				break;
			case "send":
				// The argument is everything after the message name, typed by Argument, and null
				// is sent when there is none. Example: "send Lobby SetCount 3" sends the int 3.
				Active(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(line.Substring(line.IndexOf(words[2]) + words[2].Length).Trim()) : null, SendMessageOptions.RequireReceiver);
				Frames(1);
				break;
			case "broadcast":
				Messenger.Broadcast(words[1], MessengerMode.DONT_REQUIRE_LISTENER);
				Frames(1);
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				// The key is held for one frame, released, and one more frame is run, so both the
				// press and the release are seen.
				Engine.KeysHeld.Add(key);
				Frames(1);
				Engine.KeysHeld.Remove(key);
				Frames(1);
				break;
			case "show":
				Show(rest);
				break;
			case "quit":
				Engine.Quit();
				Engine.QuitRequested = true;
				break;
			default:
				throw new Exception("unknown command " + words[0]);
			}
		}

		/// <summary>
		/// Tried in order: int, then float, then true or false, and anything else stays a string.
		/// Examples: "3" gives 3, "3.5" gives 3.5f, "1e3" gives 1000f and "yes" stays "yes".
		/// </summary>
		static object Argument(string text)
		{
			int i;
			float f;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				return i;
			}
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				return f;
			}
			if (text == "true" || text == "false")
			{
				return text == "true";
			}
			return text;
		}

		static GameObject Active(string name)
		{
			// GameObject.Find sees only active objects. The exception thrown on a miss is caught
			// by Run and marks the run failed.
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				throw new Exception("no active object " + name);
			}
			return go;
		}

		static void Wait(string text, float seconds)
		{
			// The timeout runs on the wall clock, not on game time.
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			int found;
			// Frames keep running during the wait, so text that the game prints on later frames
			// can still turn up.
			while ((found = _log.Find(text, _waitMark)) < 0)
			{
				if (DateTime.UtcNow > end || Engine.QuitRequested)
				{
					Console.WriteLine("wait failed: " + text);
					_failed = true;
					return;
				}
				Frames(1);
			}
			_waitMark = found + 1;
		}

		/// <summary>
		/// Unlike Active, Engine.FindAny also finds inactive objects. This prints the object's
		/// component types and then every UILabel under it, inactive labels included.
		/// </summary>
		static void Show(string name)
		{
			GameObject go = Engine.FindAny(name);
			if (go == null)
			{
				Console.WriteLine("show: no object " + name);
				return;
			}
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				parts.Add(c.GetType().Name);
			}
			Console.WriteLine(string.Format("{0} ({1}) [{2}]", go.name, go.activeInHierarchy ? "active" : "inactive", string.Join(", ", parts)));
			foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
			{
				Console.WriteLine("  " + label.name + ": " + label.text);
			}
		}
	}

	// Standard output that remembers its lines, so that `wait` can look for printed text.
	public class LineLog : TextWriter
	{
		/// <summary>
		/// The real output. Every character is passed on to it as well as kept.
		/// </summary>
		readonly TextWriter _out;
		/// <summary>
		/// Completed lines, without their line endings. Both Write and Find lock this list.
		/// </summary>
		readonly List<string> _lines = new List<string>();
		/// <summary>
		/// The line being written, which is not yet closed by '\n'.
		/// </summary>
		readonly System.Text.StringBuilder _current = new System.Text.StringBuilder();

		public LineLog(TextWriter output)
		{
			_out = output;
		}

		public override System.Text.Encoding Encoding
		{
			get { return _out.Encoding; }
		}

		// The index of the first line from `from` on that holds the text (echoed commands aside), or -1.
		public int Find(string text, int from)
		{
			// Game threads may print while a command is waiting, so the search holds the same lock
			// as Write.
			lock (_lines)
			{
				for (int i = from; i < _lines.Count; i++)
				{
					if (!_lines[i].StartsWith("> ") && _lines[i].Contains(text))
					{
						return i;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// '\n' closes a line and flushes the output. '\r' is passed out but left out of the stored
		/// line. Example: "a\r\nb" stores "a" and keeps "b" pending until the next newline.
		/// </summary>
		public override void Write(char value)
		{
			lock (_lines)
			{
				_out.Write(value);
				if (value == '\n')
				{
					_lines.Add(_current.ToString());
					_current.Clear();
					_out.Flush();
				}
				else if (value != '\r')
				{
					_current.Append(value);
				}
			}
		}

		/// <summary>
		/// Strings go through Write(char) one character at a time, so every path into the log
		/// stores lines the same way.
		/// </summary>
		public override void Write(string value)
		{
			if (value != null)
			{
				foreach (char c in value)
				{
					Write(c);
				}
			}
		}
	}
}
