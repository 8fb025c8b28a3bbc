// Runs the host on a script of typed commands, each run in a fresh world: its own load context (so the engine's and
// the game's statics start anew), a temporary data folder and the stand-in server on an ephemeral port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class Play
	{
		static readonly string Bin = AppContext.BaseDirectory;
		readonly AssemblyLoadContext _context;
		readonly Type _program;
		public readonly string DataFolder;
		public string Output;
		public int ExitCode;
		// New accounts here have done the tutorial (the Lobby at once), unless a test wants the stand-in's own new account.
		public bool Tutorial;

		public Play(string dataFolder = null)
		{
			DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "zombie-test-" + Guid.NewGuid().ToString("N"));
			_context = new Context();
			_program = _context.LoadFromAssemblyPath(Path.Combine(Bin, "Host.dll")).GetType("Host.Program");
		}

		// The stand-in server and activity of this run (dynamic: they live in the run's load context).
		public dynamic Server
		{
			get { return _program.GetField("Server").GetValue(null); }
		}

		public dynamic Activity
		{
			get { return _program.GetField("Activity").GetValue(null); }
		}

		public Type GameType(string name)
		{
			foreach (Assembly assembly in _context.Assemblies)
			{
				Type type = assembly.GetType(name);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		// Runs the script: strings are typed commands; an Action runs test code between two commands.
		public Play Run(params object[] script)
		{
			StringWriter output = new StringWriter();
			MethodInfo run = _program.GetMethod("Run");
			List<object> all = new List<object> { (Action)(() => { if (!Tutorial) Server.NewPlayerTutorialCompleted = true; }) };
			all.AddRange(script);
			ExitCode = (int)run.Invoke(null, new object[] { new string[] { "--data", DataFolder }, new Script(all.ToArray()), output });
			Output = output.ToString();
			return this;
		}

		public void Has(string text)
		{
			Assert.True(Output.Contains(text), "missing \"" + text + "\" in:\n" + Output);
		}

		public void Lacks(string text)
		{
			Assert.False(Output.Contains(text), "unexpected \"" + text + "\" in:\n" + Output);
		}

		public void Passed()
		{
			Assert.True(ExitCode == 0, "exit " + ExitCode + ":\n" + Output);
		}

		// Loads the game's own assemblies anew for each run; the framework's stay shared.
		class Context : AssemblyLoadContext
		{
			static readonly string[] Own = { "Host", "Game", "UnityEngine", "Plugins", "Android", "GameServer", "LitJson" };

			protected override Assembly Load(AssemblyName name)
			{
				return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(Bin, name.Name + ".dll")) : null;
			}
		}

		class Script : TextReader
		{
			readonly Queue<object> _items;

			public Script(object[] items)
			{
				_items = new Queue<object>(items);
			}

			public override string ReadLine()
			{
				while (_items.Count > 0)
				{
					object item = _items.Dequeue();
					Action action = item as Action;
					if (action == null)
					{
						return (string)item;
					}
					action();
				}
				return null;
			}
		}
	}
}
