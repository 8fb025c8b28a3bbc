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

		// The run had no failed wait or command and no exception.
		static void Done(Play play)
		{
			play.Passed();
			play.Lacks("command failed");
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

		// A zombie's last blow: the player is left with one point of health and takes a hit.
		Action Kill()
		{
			return () =>
			{
				object player = Player();
				Set(player, "health", 1);
				((dynamic)Get(player, "stateBlink")).enabled = false;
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

		// Runs frames (as the host does) until act says it is done, at most the given number.
		Action Until(int frames, Func<bool> act)
		{
			return () =>
			{
				for (int i = 0; i < frames && !act(); i++)
				{
					Call(_play.GameType("UnityEngine.Engine"), "Frame");
				}
			};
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
			script.Add(Until(900, () => Count("_killCount") > 0));
			int byGun = 0;
			script.Add((Action)(() => byGun = Count("_killCount")));
			script.Add("send ButtonAttack OnPress true");
			int taps = 0, missiles = 0;
			// One kill short of each assist level (15, 30, 60 kills in one combo); the next kill shows the button.
			foreach (int count in new int[] { 14, 29, 59 })
			{
				script.Add((Action)(() =>
				{
					Call(Get(Find("Stage"), "_assistCount"), "Set", count);
					Call(Get(Find("Stage"), "_comboCount"), "Set", 0);
				}));
				script.Add(Until(1800, () => Tap("ButtonAssist") && ++taps > 0));
				script.Add("frames 30");
			}
			script.Add((Action)(() => missiles = Spawned("Particle", "PS_Missile")));
			Play play = Member(0, Gun(300001, 9), script.ToArray());
			Assert.True(byGun > 0, play.Output);
			Done(play);
			Assert.Equal(3, taps);
			Assert.True(missiles >= 4, missiles.ToString());
		}

		// A gun at the top level (10) stands with that level's HP; a zombie beside it (the player farther off) targets
		// it, and its target reports the gun's state: no weapon, and empty once the zombies' hits have destroyed it.
		[Fact]
		public void SentrygunAtTheTopLevelIsTheZombiesTarget()
		{
			float hp = 0f;
			string target = null;
			object weapon = 1;
			bool empty = false;
			object zombie = null;
			Play play = Member(0, Gun(300001, 10), "send StageWave(Clone) Stop", "broadcast KillZombieForGameEnd", "frames 40", (Action)(() =>
			{
				hp = (float)Get(Get(Find("SentrygunElement"), "hp"), "current");
				dynamic t = Get(Player(), "transform");
				t.position = (dynamic)Activator.CreateInstance(_play.GameType("UnityEngine.Vector3"), -8f, (float)t.position.y, (float)t.position.z);
				dynamic gun = Get(Find("SentrygunElement"), "transform");
				dynamic prefab = _play.GameType("UnityEngine.Resources").GetMethod("Load", new Type[] { typeof(string) }).Invoke(null, new object[] { "Character/ZombieBlue_00" });
				dynamic spawned = ((dynamic)Get(_play.GameType("PoolManager"), "Pools"))["Zombie"].Spawn(prefab.transform,
					(dynamic)Activator.CreateInstance(_play.GameType("UnityEngine.Vector3"), (float)gun.position.x + 1.5f, 0.5f, 0f), (dynamic)Get(_play.GameType("UnityEngine.Quaternion"), "identity"));
				zombie = spawned.gameObject.GetComponent(_play.GameType("Zombie"));
			}), "frames 2", (Action)(() =>
			{
				object t = Get(zombie, "target");
				target = (string)((dynamic)Get(t, "obj")).name;
				weapon = Get(t, "weapon");
				object element = Find("SentrygunElement");
				object hit = Call(_play.GameType("GameData"), "GetHitDecision", 500004);
				while (!(bool)Get(Get(element, "hp"), "isDead"))
				{
					Call(element, "OnDamaged", hit);
				}
				empty = (bool)Get(t, "isEmpty");
			}), "frames 5");
			Done(play);
			Assert.Equal(280f, hp);
			Assert.Equal("Sentrygun", target);
			Assert.Null(weapon);
			Assert.True(empty);
		}

		// The player's own sentry gun of that index and level, selected.
		Action<dynamic> Gun(int index, int level)
		{
			return s =>
			{
				dynamic gun = Activator.CreateInstance(_play.GameType("GameServer.Sentrygun"));
				gun.Id = 7;
				gun.Index = index;
				gun.Level = level;
				s.Sentryguns.Add(gun);
				s.SelectedSentrygun = 7;
			};
		}

		// The punch gun (300006) punches the zombies that come while the player stands still.
		[Fact]
		public void PunchSentrygunHitsZombies()
		{
			Play play = Member(0, Gun(300006, 0), (Action)(() => Set(Player(), "health", 100000)), Until(900, () => Count("_killCount") > 0));
			Done(play);
			Assert.True(Count("_killCount") > 0, play.Output);
		}

		// Through the survival sectors: the player fights each round's zombies and walks into the next sector's trigger.
		static readonly object[] ToBossRound = { "send ButtonAttack OnPress true", "send JoystickRight OnPress true", "wait index = 1 30", "wait index = 2 30", "send JoystickRight OnPress false", "send ButtonAttack OnPress false" };

		object Boss()
		{
			return Find("ZombieBoss");
		}

		string Weapon(string field)
		{
			return Get(Boss(), field).ToString();
		}

		[Fact]
		public void SurvivalSectorsRoundsTimerAndTimeBonus()
		{
			string timer = null;
			List<object> script = new List<object> { "frames 30", (Action)(() => timer = (string)((dynamic)Find("UIStageTimer")).label.text) };
			script.AddRange(ToBossRound);
			// Two seconds before the limit: the timer runs out.
			script.AddRange(new object[] { "show UIStageTimeBonus", (Action)(() => Set(Find("Stage"), "playTime", 178f)), "wait GameComplete 10", "wait response={\"api\":\"gameRecord\" 10", "frames 5", "show UIResultBoss(Clone)" });
			Play play = Member(3, s => { }, script.ToArray());
			Done(play);
			Assert.StartsWith("02:5", timer);
			int bonus = int.Parse(Lines(play, "labelBonus: (\\d+)")[0]);
			Assert.True(bonus > 0 && int.Parse(Lines(play, "gameRecord&.*&score=(\\d+)")[0]) >= bonus, play.Output);
			play.Has("GameComplete !!! = False");
			play.Has("gamemode=3");
			play.Has("UIResultBoss(Clone) (active)");
		}

		// A StartNextRound in the last round (there is no next one) lets that round play on: its boss comes.
		[Fact]
		public void StartNextRoundInTheLastRoundLetsItPlayOn()
		{
			List<object> script = new List<object>(ToBossRound) { "broadcast StartNextRound", "wait spawn boss 20" };
			Play play = Member(3, s => { }, script.ToArray());
			Done(play);
			object mode = Find("StageModeBoss");
			Assert.Equal(2, (int)Get(mode, "_roundIndex"));
			Assert.True((bool)((dynamic)((Array)Get(mode, "Rounds")).GetValue(2)).activeSelf);
		}

		float X(object component)
		{
			return (float)((dynamic)component).transform.position.x;
		}

		[Fact]
		public void BossRunsItsWeaponStatesIsStunnedTakesDamageAndDies()
		{
			float reach = -1f;
			int state = 0;
			string reserved = null;
			List<float> hp = new List<float>();
			List<object> script = new List<object>(ToBossRound) { (Action)(() => Set(Player(), "health", 100000)), "wait spawn boss 20" };
			// The camera state drives the boss up to the camera before it picks the next pattern.
			script.Add(Until(900, () =>
			{
				object weapon = Get(Boss(), "curzBossWeapon");
				if (weapon == null || weapon.GetType().Name != "WeaponZBossCamera" || Get(weapon, "state").ToString() != "release")
				{
					return false;
				}
				reach = Math.Abs(X(Boss()) - X(Get(_play.GameType("UnityEngine.Camera"), "main")));
				return true;
			}));
			// A stun while the boss hands over from one weapon to the next: it comes back to that next weapon.
			script.Add(Until(900, () =>
			{
				string now = Weapon("curZWeaponType"), next = Weapon("nextZWeaponType");
				if (now == next || now.EndsWith("Forward") || now.EndsWith("Backward") || Math.Abs(X(Boss()) - X(Player())) > 9f)
				{
					return false;
				}
				reserved = next;
				((dynamic)Player()).SendMessage("PlayStunSelf");
				return true;
			}));
			script.Add("wait boss stop stun 10");
			// EMP blasts take the boss down a quarter each; below 40 % it reaches its last state (flame and laser).
			foreach (int n in new int[] { 1, 2, 3, 4 })
			{
				script.Add("broadcast UseEMP");
				script.Add("frames 5");
				script.Add((Action)(() => hp.Add((float)((dynamic)Get(Find("UIStageBossHp"), "hp")).sliderValue)));
				script.Add("frames " + (n == 2 ? 600 : 30));
				if (n == 3)
				{
					script.Add(Until(1800, () => (state = (int)Get(Get(Boss(), "fsmManager"), "currentStateID")) == 2));
				}
			}
			script.AddRange(new object[] { "wait GameComplete 20", "wait response={\"api\":\"gameRecord\" 10", "frames 5", "show UIResultBoss(Clone)" });
			Play play = Member(3, s => s.Consumables[200005] = 4, script.ToArray());
			Done(play);
			Assert.InRange(reach, 0f, 6.5f);
			Assert.NotNull(reserved);
			play.Has("reserveZWeaponType = " + reserved);
			Assert.Equal(new float[] { 0.75f, 0.5f, 0.25f, 0f }, hp.ToArray());
			Assert.Equal(2, state);
			// In Boss.xml's order: state 0 picks none/forward/cannon; multiple and backward only from state 1 (below 70 %),
			// flame and laser only from state 2 (below 40 %).
			string before = play.Output.Substring(0, play.Output.IndexOf("broadcast UseEMP"));
			Assert.DoesNotMatch("next = WeaponZBoss(Multiple|Backward|Flame|Laser)", before);
			string beforeThird = play.Output.Substring(0, play.Output.IndexOf("frames 600"));
			Assert.DoesNotMatch("next = WeaponZBoss(Flame|Laser)", beforeThird);
			play.Has("GameComplete !!! = True");
			Assert.Matches("timeBonus: \\+[1-9]", play.Output);
		}

		// A forward charge can take the boss past the camera (held at the sector's view bound): in the camera state it
		// then turns back to face the camera.
		[Fact]
		public void TheBossLeftOfTheCameraTurnsToIt()
		{
			List<float> facing = new List<float>();
			List<object> script = new List<object>(ToBossRound) { (Action)(() => Set(Player(), "health", 100000)), "wait spawn boss 20" };
			script.Add(Until(3000, () =>
			{
				if (Weapon("curZWeaponType") == "WeaponZBossCamera" && X(Boss()) < X(Get(_play.GameType("UnityEngine.Camera"), "main")) - 1f)
				{
					facing.Add((float)((dynamic)Boss()).transform.forward.x);
				}
				return facing.Count >= 10;
			}));
			Play play = Member(3, s => { }, script.ToArray());
			Done(play);
			Assert.Equal(10, facing.Count);
			Assert.True(facing[9] > 0.9f, string.Join(" ", facing));
		}

		// The laser machines' loop sound stops when they are turned off and stays off while they go back up.
		[Fact]
		public void TheBossLaserMachinesFallSilentWhenTurnedOff()
		{
			int off = 0, playing = 0;
			List<object> script = new List<object>(ToBossRound) { (Action)(() => Set(Player(), "health", 100000)), "wait spawn boss 20", "frames 400" };
			// Three EMP blasts take the boss below 40 %, to its last state (flame and laser).
			script.AddRange(new object[] { "broadcast UseEMP", "frames 35", "broadcast UseEMP", "frames 605", "broadcast UseEMP", "frames 35" });
			script.Add(Until(3000, () =>
			{
				dynamic pool = Get(Call(_play.GameType("UnityEngine.GameObject"), "Find", "Projectile"), "transform");
				for (int i = 0; i < (int)pool.childCount; i++)
				{
					dynamic machine = pool.GetChild(i).gameObject;
					dynamic laser = machine.GetComponent((Type)_play.GameType("Laser"));
					if ((string)machine.name == "LaserMachine(Clone)" && (bool)machine.activeSelf && !(bool)Get(laser, "isActived"))
					{
						off++;
						playing += (bool)laser.audioLaserLoop.isPlaying ? 1 : 0;
					}
				}
				return off >= 30;
			}));
			Play play = Member(3, s => s.Consumables[200005] = 4, script.ToArray());
			Done(play);
			Assert.Equal(2, (int)Get(Get(Boss(), "fsmManager"), "currentStateID"));
			Assert.True(off >= 30, off.ToString());
			Assert.Equal(0, playing);
		}

		[Fact]
		public void InfectionFromAFriendSpawnsTheirZombieWithNameAndMessage()
		{
			object zombie = null;
			Play play = Member(0, s =>
			{
				dynamic infection = Activator.CreateInstance(_play.GameType("GameServer.Infection"));
				infection.Id = 1;
				infection.From = "1001";
				infection.Message = "Bite";
				infection.CharacterIndex = 103;
				s.Infections.Add(infection);
			}, "wait \"infection_id\":\"1\" 20", "frames 5", "show Infection Text(Clone)", (Action)(() => zombie = Find("ZombieBoo")),
				// The player's bat hits it until it dies.
				Until(300, () =>
				{
					Call(zombie, "PlayHitDamage", Get(Player(), "transform"), Call(_play.GameType("GameData"), "GetHitDecision", 101001));
					return (bool)Get(zombie, "isDead");
				}));
			Done(play);
			Assert.True(zombie != null, play.Output);
			Assert.True((bool)Get(zombie, "isDead"));
			play.Has("name: Alice");
			play.Has("message: Bite");
		}

		[Fact]
		public void ResultRecordsWithTheTokenAndShowsGoldMissionWorldMissionAndInfects()
		{
			int players = 0;
			Play play = Member(0, s =>
			{
				s.DailyMissions.Clear();
				s.DailyMissions.Add(2);
			}, (Action)(() =>
			{
				Call(Get(Find("Stage"), "_stageGold"), "Set", 120);
				Call(Get(Find("Stage"), "_missonValue"), "Set", 50);
			}), Kill(), "wait response={\"api\":\"gameRecord\" 10", "frames 5", "show UIResultNormal(Clone)",
				"tap WorldMission", "wait recvWorldMission 10", "frames 5", "show WorldMissionPanel",
				"tap Infection", "frames 5", (Action)(() => players = ((IList)Get(Server(), "appPlayers")).Count), "show InfectionList",
				"tap Send", "tap Yes", "wait \"api\":\"sendInfection\" 10", "frames 5", "show UIResultNormal(Clone)",
				(Action)(() =>
				{
					Assert.Equal(2, (int)Get(Server(), "cleardDailyMission"));
					Assert.True((bool)((dynamic)Get(Find("UIResultDailyMission"), "complete")).activeSelf);
					Assert.True(((IList)Get(Server(), "appPlayers")).Contains(Get(Server(), "localUser")));
					Assert.False((bool)((dynamic)Get(Find("UIResultNormal"), "buttonInfection")).isEnabled);
				}),
				"tap ResultReady", "wait scene Lobby 10", "wait \"api\":\"getPropertyGold\" 10", "frames 2", "show Gold");
			Done(play);
			string token = Lines(play, "\"gametoken\":\"(\\w+)\"")[0];
			play.Has("apitype=gameRecord&sessionid=");
			play.Has("&gametoken=" + token + "&");
			play.Has("cleared_dailymission=2&gold=120");
			play.Has("gold: 120");
			play.Has("myCount: ");
			play.Has("apitype=sendInfection");
			Assert.Equal(4, players);
			play.Has("Gold: 20420");
		}

		// Restart replays on the same game token; the restarted game is recorded too.
		[Fact]
		public void RestartedGameIsRecorded()
		{
			Play play = Member(0, s => { }, Kill(), "wait response={\"api\":\"gameRecord\" 10", "frames 5", "tap ResultRestart", "wait scene Stage 10", "wait wave start 20",
				Kill(), "wait response={\"api\":\"gameRecord\" 10", "frames 5", "show UIResultNormal(Clone)");
			Done(play);
			play.Lacks("invalid gametoken");
			Assert.Equal(2, (int)play.Server.Player("1000").PlayCount);
		}

		[Fact]
		public void DeathRevivesWithTheItemThenRelaysToAnotherCharacterThenShowsTheResult()
		{
			bool revived = false;
			string relayed = null;
			float scale = 0f;
			Play play = Member(0, s =>
			{
				s.Characters[102] = 0;
				s.Consumables[200002] = 1;
			}, Kill(), "frames 60", "show UI Revival(Clone)", "tap Revival", "wait \"api\":\"useConsumable\" 10", "frames 60",
				(Action)(() => revived = !(bool)Get(Player(), "isDead")), "frames 150",
				Kill(), "frames 60", "show UI Revival(Clone)", "tap Relay", "frames 5", "show UI Relay(Clone)", "tap Relay102", "wait \"api\":\"relayCharacter\" 10", "frames 200",
				(Action)(() =>
				{
					relayed = (string)((dynamic)Player()).name;
					scale = (float)Get(_play.GameType("UnityEngine.Time"), "timeScale");
				}), "frames 150",
				Kill(), "frames 60", "wait \"api\":\"gameRecord\" 10");
			Done(play);
			Assert.True(revived);
			Assert.Equal("LovlySue(Clone)", relayed);
			Assert.Equal(1f, scale);
			Assert.Equal(0, (int)play.Server.Player("1000").Consumables[200002]);
			Assert.Equal(20000 - 300, (int)play.Server.Player("1000").Gold);
		}

		// With the slow combo item used, a relay from BalleriNa (4.5 s window) to LovlySue gives her own window plus the item's second.
		[Fact]
		public void RelayGivesTheNewCharacterItsOwnComboWindow()
		{
			float before = 0f, after = 0f;
			string relayed = null;
			Play play = Member(0, s =>
			{
				s.Characters[105] = 0;
				s.Characters[102] = 0;
				s.SelectedCharacter = 105;
				s.Consumables[200003] = 1;
			}, (Action)(() => before = (float)Get(Find("Stage"), "_initComboTime")), Kill(), "frames 60", "tap Relay", "frames 5", "tap Relay102", "wait \"api\":\"relayCharacter\" 10", "frames 200",
				(Action)(() => { relayed = (string)((dynamic)Player()).name; after = (float)Get(Find("Stage"), "_initComboTime"); }));
			Done(play);
			Assert.Equal("LovlySue(Clone)", relayed);
			Assert.Equal(5.5f, before);
			Assert.Equal(4f, after);
		}

		[Fact]
		public void PauseStopsTimeAndItsButtonsResumeRestartOrLeave()
		{
			float paused = 0f, t0 = 0f, t1 = 0f, resumed = 0f;
			string lobby = null;
			Play play = Member(0, s => { }, "tap ButtonPause", "frames 5", (Action)(() =>
			{
				paused = (float)Get(_play.GameType("UnityEngine.Time"), "timeScale");
				t0 = (float)Get(Find("Stage"), "playTime");
			}), "frames 30", (Action)(() => t1 = (float)Get(Find("Stage"), "playTime")), "tap Resume", "frames 5",
				(Action)(() => resumed = (float)Get(_play.GameType("UnityEngine.Time"), "timeScale")),
				"broadcast ShowPauseUI", "tap Restart", "wait scene Loading 10", "wait scene Stage 10", "wait wave start 20",
				"broadcast ShowPauseUI", "tap Ready", "wait scene Lobby 10", (Action)(() => lobby = Get(Server(), "lobbyState").ToString()));
			Done(play);
			Assert.Equal(0f, paused);
			Assert.Equal(t0, t1);
			Assert.Equal(1f, resumed);
			Assert.Equal("Ready", lobby);
			// A guest who asks for the ranking is told to log in and goes back to Patch.
			play = _play = new Play();
			List<object> guest = new List<object>(Login) { "broadcast KakaoGuestLogin", "wait scene Stage 30", "wait wave start 20", "broadcast ShowPauseUI", "tap Ranking", "frames 5", "tap OK", "wait scene Patch 10" };
			play.Run(guest.ToArray());
			Done(play);
		}

		[Fact]
		public void AGuestPlaysWithoutSessionRequestsDiesAndRestartsFromTheResult()
		{
			Play play = _play = new Play();
			List<object> guest = new List<object>(Login) { "broadcast KakaoGuestLogin", "wait scene Stage 30", "wait wave start 20", "frames 960", Kill(), "frames 60",
				(Action)(() => System.Threading.Thread.Sleep(4500)), "frames 5", "show UIResultNormal(Clone)", "tap ResultRestart", "wait scene Stage 10" };
			play.Run(guest.ToArray());
			Done(play);
			play.Lacks("recvInfection");
			play.Has("UIResultNormal(Clone) (active)");
		}

		// Waits for the character's special box to land, walks the player onto it (as the item guide leads him) and
		// picks it up.
		object[] PickUp(string box)
		{
			return new object[]
			{
				(Action)(() => Set(Player(), "health", 100000)),
				Until(1500, () =>
				{
					dynamic go = Call(_play.GameType("UnityEngine.GameObject"), "Find", box + "(Clone)");
					if (go == null || go.tag != "Item")
					{
						return false;
					}
					dynamic player = ((dynamic)Player()).transform;
					player.position = go.transform.position;
					landed.Add(box);
					return true;
				}),
				"tap ButtonEquip", "frames 5"
			};
		}

		readonly List<string> landed = new List<string>();

		// A death, then a relay to another owned character from the relay list.
		object[] RelayTo(int character)
		{
			return new object[] { Kill(), "frames 60", "tap Relay", "frames 5", "tap Relay" + character, "wait \"api\":\"relayCharacter\" 10", "frames 200" };
		}

		[Fact]
		public void SpecialBoxesOfInfectedSueAndInfectedKing()
		{
			int gold = 0, parts = 0;
			string king = null;
			List<object> script = new List<object>(PickUp("SpecialGold")) { (Action)(() => gold = Count("_stageGold")) };
			script.AddRange(RelayTo(108));
			script.AddRange(PickUp("SpecialParts"));
			script.Add((Action)(() => parts = Player().GetType().Name == "InspectedKing" ? (int)Get(Player(), "collectedCount") : -1));
			script.AddRange(new object[] { "send InfectedKing(Clone) CollectParts", "send InfectedKing(Clone) CollectParts", "send InfectedKing(Clone) CollectParts", "send InfectedKing(Clone) CollectParts", "frames 20" });
			script.Add((Action)(() => king = Get(Player(), "state").ToString()));
			Play play = Member(0, s =>
			{
				s.Characters[107] = 0;
				s.Characters[108] = 0;
				s.SelectedCharacter = 107;
			}, script.ToArray());
			Assert.True(1 == parts, play.Output);
			Done(play);
			Assert.Equal(new string[] { "SpecialGold", "SpecialParts" }, landed.ToArray());
			Assert.Equal(100, gold);
			Assert.Equal("levitation", king);
		}

		// Drops a weapon box above the player, as the item spawners do.
		Action Drop(string box)
		{
			return () =>
			{
				dynamic prefab = _play.GameType("UnityEngine.Resources").GetMethod("Load", new Type[] { typeof(string) }).Invoke(null, new object[] { "ItemBox/" + box });
				dynamic at = ((dynamic)Player()).transform.position;
				at.y = 6f;
				dynamic pools = _play.GameType("PoolManager").GetField("Pools").GetValue(null);
				pools["ItemBox"].Spawn(prefab.transform, at, (dynamic)Get(_play.GameType("UnityEngine.Quaternion"), "identity"));
			};
		}

		object Shield()
		{
			return Find("ConsumableShield");
		}

		// BalleriNa's shield guards while it swings; after a relay AlviriaIn fights with In weapons, five shield parts
		// make a shield (doubled for her) and a part while it stands refills a fifth of it.
		[Fact]
		public void BalleriNaShieldThenAlviriaInWeaponsAndShield()
		{
			List<string> seen = new List<string>();
			Action look = () => seen.Add(Get(Player(), "weapon").GetType().Name + " " + (bool)Get(Player(), "isUnbeatable"));
			List<object> script = new List<object> { Drop("Shield") };
			script.AddRange(PickUp("ItemBoxShield"));
			script.AddRange(new object[] { "send ButtonAttack OnPress true", "frames 3", look, "send ButtonAttack OnPress false", "frames 30" });
			script.AddRange(RelayTo(109));
			script.AddRange(new object[] { "send ButtonAttack OnPress true", "frames 3", (Action)(() => seen.Add(((dynamic)Get(Get(Player(), "weapon"), "model")).animation.IsPlaying("knife_attack").ToString())), Drop("Shotgun") });
			script.AddRange(PickUp("ItemBoxShotgun"));
			script.AddRange(new object[] { "frames 30", look, "send ButtonAttack OnPress false" });
			script.AddRange(PickUp("SpecialShield"));
			script.AddRange(new object[] { "send AlviriaIn(Clone) CollectShield", "send AlviriaIn(Clone) CollectShield", "send AlviriaIn(Clone) CollectShield", "send AlviriaIn(Clone) CollectShield", "frames 2" });
			script.Add((Action)(() =>
			{
				seen.Add(Get(Shield(), "shield").ToString());
				for (int i = 0; i < 4; i++)
				{
					((dynamic)Get(Player(), "stateBlink")).enabled = false;
					Call(Player(), "PlayHitDamage", Get(Player(), "transform"), Call(_play.GameType("GameData"), "GetHitDecision", 500002));
				}
				seen.Add(Get(Shield(), "shield").ToString());
			}));
			script.AddRange(new object[] { "send AlviriaIn(Clone) CollectShield", (Action)(() => seen.Add(Get(Shield(), "shield").ToString())) });
			Play play = Member(0, s =>
			{
				s.Characters[105] = 0;
				s.Characters[109] = 0;
				s.SelectedCharacter = 105;
			}, script.ToArray());
			Done(play);
			Assert.Equal(new string[] { "ItemBoxShield", "ItemBoxShotgun", "SpecialShield" }, landed.ToArray());
			Assert.Equal("WeaponShieldNa True|True|WeaponShotgunIn False|60|40|52", string.Join("|", seen));
		}

		[Fact]
		public void DiejoBooRevivesOnceForFreeAndGiantKingFightsWithKingWeapons()
		{
			bool revived = false;
			string weapon = null;
			List<object> script = new List<object> { Kill(), "frames 120", "show UI Revival(Clone)", (Action)(() => revived = !(bool)Get(Player(), "isDead")), "frames 150" };
			script.AddRange(RelayTo(104));
			script.Add((Action)(() => weapon = Get(Player(), "weapon").GetType().Name));
			Play play = Member(0, s =>
			{
				s.Characters[103] = 0;
				s.Characters[104] = 0;
				s.SelectedCharacter = 103;
			}, script.ToArray());
			Done(play);
			Assert.True(revived);
			play.Has("show: no object UI Revival(Clone)");
			Assert.Equal("WeaponBatKing", weapon);
		}
	}
}
