using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	public class StageMoreTests
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		static object Get(object o, string name)
		{
			Type t = o as Type ?? o.GetType();
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null)
				{
					return f.GetValue(o is Type ? null : o);
				}
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null)
				{
					return p.GetValue(o is Type ? null : o);
				}
			}
			throw new MissingMemberException(name);
		}

		static void Set(object o, string name, object value)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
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
			Type t = o as Type ?? o.GetType();
			return t.GetMethod(name, All).Invoke(o is Type ? null : o, args);
		}

		static object Server(Play p)
		{
			return Get(p.GameType("ZombieServer"), "instance");
		}

		static object Find(Play p, string type)
		{
			return Call(p.GameType("UnityEngine.Object"), "FindObjectOfType", p.GameType(type));
		}

		static int Count(Play p, string secureVar)
		{
			return (int)Call(Get(Find(p, "Stage"), secureVar), "Get");
		}

		// What a login leaves in ZombieServer: the mode the lobby picked, the owned characters (the first one selected),
		// the selected sentry gun and the owned consumables (index, count pairs).
		static Action Owns(Play p, int mode, int sentrygun, int[] characters, params int[] consumables)
		{
			return () =>
			{
				object server = Server(p);
				Set(server, "gameMode", Enum.ToObject(p.GameType("GameMode"), mode));
				Set(server, "_selectedCharacter", characters[0]);
				IDictionary owned = (IDictionary)Get(server, "characterList");
				foreach (int c in characters)
				{
					owned[c] = Activator.CreateInstance(p.GameType("OwnedCharacter"), c, 1);
				}
				if (sentrygun != 0)
				{
					((IList)Get(server, "sentrygunList")).Add(Activator.CreateInstance(p.GameType("OwnedSentrygun"), 7, sentrygun, 1));
					Set(server, "_selectedSentrygun", 7);
				}
				IDictionary items = (IDictionary)Get(server, "consumableList");
				for (int i = 0; i + 1 < consumables.Length; i += 2)
				{
					items[consumables[i]] = Activator.CreateInstance(p.GameType("OwnedConsumable"), consumables[i], consumables[i + 1]);
				}
			};
		}

		// The guest path into the stage, with a login's state set before it starts.
		static object[] Enter(Action setup, params object[] then)
		{
			List<object> script = new List<object> { "wait scene Login 60", "frames 10", "tap checkLeft", "tap checkRight", "tap Confirm", "frames 10", setup, "broadcast KakaoGuestLogin", "wait scene Stage 30" };
			script.AddRange(then);
			return script.ToArray();
		}

		[Fact]
		public void SentrygunFiresOnItsOwn()
		{
			Play p = new Play();
			int kills = 0;
			p.Run(Enter(Owns(p, 0, 300001, new int[] { 101 }), "wait wave start", "frames 450", "show Sentrygun", "show Pools", (Action)(() => kills = Count(p, "_killCount"))));
			object gun = Find(p, "Sentrygun");
			string dbg = gun == null ? "no gun" : Get(gun, "state") + " target=" + Get(gun, "target") + " at=" + Get(gun, "isAttacking") + " timer=" + Get(gun, "actionTimer") + " cool=" + Get(gun, "coolTime");
			Assert.True(kills > 0, dbg + p.Output);
			p.Passed();
		}
	}
}
