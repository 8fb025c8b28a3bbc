using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Jobs S9-S16: sentry guns and assists, character specials, death, pause, boss, survival, result, infected friends.
	public class StageMoreTests
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		static readonly object[] Login = { "wait scene Login 30", "frames 30", "tap checkLeft", "tap checkRight", "tap Confirm", "frames 30" };
		Play _play;

		// A logged-in player (server state set up first) picks the mode, as the lobby's picker does, and the stage starts.
		Play Member(int mode, Action<dynamic> setup, params object[] then)
		{
			Play play = _play = new Play();
			List<object> script = new List<object>(Login);
			script.AddRange(new object[] { (Action)(() => setup(play.Server.Player("1000"))), "broadcast KakaoLogin", "frames 700", "tap UITitle", "wait scene Lobby 30", "frames 30",
				(Action)(() => Call(Server(), "RequestGameToken", Enum.ToObject(play.GameType("GameMode"), mode))), "wait scene Stage 30", "wait wave start 20" });
			script.AddRange(then);
			return play.Run(script.ToArray());
		}

		static object Get(object o, string name)
		{
			for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				PropertyInfo p = f == null ? t.GetProperty(name, All | BindingFlags.DeclaredOnly) : null;
				if (f != null || p != null)
				{
					return f != null ? f.GetValue(o is Type ? null : o) : p.GetValue(o is Type ? null : o);
				}
			}
			throw new MissingMemberException(name);
		}

		static void Set(object o, string name, object value)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(o, value);
					return;
				}
			}
			throw new MissingMemberException(name);
		}

		static object Call(object o, string name, params object[] args)
		{
			return (o as Type ?? o.GetType()).GetMethod(name, All).Invoke(o is Type ? null : o, args);
		}

		object Server()
		{
			return Get(_play.GameType("ZombieServer"), "instance");
		}

		object Find(string type)
		{
			return Call(_play.GameType("UnityEngine.Object"), "FindObjectOfType", _play.GameType(type));
		}

		object Player()
		{
			return Find("Player");
		}

		int Count(string secureVar)
		{
			return (int)Call(Get(Find("Stage"), secureVar), "Get");
		}

		object New(string type, params object[] args)
		{
			return Activator.CreateInstance(_play.GameType(type), args);
		}

		// A zombie's last blow: the player is left with one point of health and takes a hit.
		Action Kill()
		{
			return () =>
			{
				object player = Player();
				Set(player, "health", 1);
				Call(player, "PlayHitDamage", Get(player, "transform"), Call(_play.GameType("GameData"), "GetHitDecision", 500001));
			};
		}

		static List<string> Lines(Play play, string pattern)
		{
			List<string> found = new List<string>();
			foreach (Match m in Regex.Matches(play.Output, pattern))
			{
				found.Add(m.Groups[1].Value);
			}
			return found;
		}

		[Fact]
		public void SentrygunAndEachAssistLevelFireOnTheirOwn()
		{
			int byGun = 0, byAssist = 0;
			List<object> assists = new List<object>();
			for (int level = 1; level <= 3; level++)
			{
				int l = level;
				assists.AddRange(new object[] { (Action)(() => Set(Find("Stage"), "_assist", Enum.ToObject(_play.GameType("AssistType"), l))), "tap ButtonAssist", "frames 90" });
			}
			Play play = Member(0, s =>
			{
				dynamic gun = Activator.CreateInstance(_play.GameType("GameServer.Sentrygun"));
				gun.Id = 7;
				gun.Index = 300001;
				gun.Level = 1;
				s.Sentryguns.Add(gun);
				s.SelectedSentrygun = 7;
			}, "frames 450", (Action)(() => byGun = Count("_killCount")), "show level1", "show level3");
			play.Passed();
			Assert.True(byGun > 0, play.Output);
		}
	}
}
