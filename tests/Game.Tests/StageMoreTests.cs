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

		// The instances a pool made of a prefab, active or despawned.
		int Spawned(string pool, string name)
		{
			dynamic t = Get(Call(_play.GameType("UnityEngine.GameObject"), "Find", pool), "transform");
			int n = 0;
			for (int i = 0; i < (int)t.childCount; i++)
			{
				n += (string)t.GetChild(i).name == name + "(Clone)" ? 1 : 0;
			}
			return n;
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

		// Runs frames until act says it is done (at most times × 10 frames); act then runs no more.
		static object[] Until(int times, Func<bool> act)
		{
			bool done = false;
			List<object> script = new List<object>();
			for (int i = 0; i < times; i++)
			{
				script.Add("frames 10");
				script.Add((Action)(() => done = done || act()));
			}
			return script.ToArray();
		}

		// What a tap does, once the object is there to be tapped.
		bool Tap(string name)
		{
			object go = Call(_play.GameType("UnityEngine.GameObject"), "Find", name);
			if (go != null)
			{
				((dynamic)go).SendMessage("OnClick");
			}
			return go != null;
		}

		[Fact]
		public void SentrygunAndEachAssistLevelFireOnTheirOwn()
		{
			// A player who outlasts the zombies, so only the gun kills while he stands still.
			List<object> script = new List<object> { (Action)(() => Set(Player(), "health", 100000)) };
			script.AddRange(Until(90, () => Count("_killCount") > 0));
			script.Add((Action)(() => Assert.True(Count("_killCount") > 0)));
			script.Add("send ButtonAttack OnPress true");
			int taps = 0;
			// One kill short of each assist level (15, 30, 60 kills); the next kill shows the button.
			foreach (int count in new int[] { 14, 29, 59 })
			{
				script.Add((Action)(() => Call(Get(Find("Stage"), "_assistCount"), "Set", count)));
				script.AddRange(Until(60, () => Tap("ButtonAssist") && ++taps > 0));
				script.Add("frames 30");
			}
			Play play = Member(0, s =>
			{
				dynamic gun = Activator.CreateInstance(_play.GameType("GameServer.Sentrygun"));
				gun.Id = 7;
				gun.Index = 300001;
				gun.Level = 1;
				s.Sentryguns.Add(gun);
				s.SelectedSentrygun = 7;
			}, script.ToArray());
			play.Passed();
			Assert.Equal(3, taps);
			Assert.Equal(4, Spawned("Particle", "PS_Missile"));
		}
	}
}
