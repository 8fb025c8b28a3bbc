/*
 * Runs the game's static helpers and components by reflection, each inside the load context of one
 * Play. Find looks a type name up in the Game, Plugins and UnityEngine assemblies of the context
 * that loaded Host.Program. Call, Generic and Listener then invoke static members or build
 * delegates of the game's own delegate types. Tests that need the engine running pass Actions to
 * Play.Run between script commands such as "frames 3" and "quit", store results in captured
 * locals, and assert on them only after Passed. A new Play gets a new context, so types are looked
 * up again after each one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	// Calls other code may make (U1-U5) and the rules they rest on, each in a fresh load context.
	public class CallTests
	{
		/// <summary>
		/// DoNotWrapExceptions lets an exception thrown by the invoked member surface as itself
		/// rather than inside a TargetInvocationException, which is what
		/// Assert.Throws&lt;Exception&gt; in MessengerRules matches exactly.
		/// </summary>
		const BindingFlags Statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.DoNotWrapExceptions;

		static Type Find(Play play, string name)
		{
			// The context comes from Host.Program's assembly so the lookups resolve this Play's
			// copies; a type of the same name in another context is a different type.
			AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(play.GameType("Host.Program").Assembly);
			// The assemblies are searched in this order and the first hit wins, so a name defined
			// in several resolves to the Game one.
			foreach (string assembly in new string[] { "Game", "Plugins", "UnityEngine" })
			{
				Type type = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
				if (type != null)
				{
					return type;
				}
			}
			// An unknown name fails at once with the name as the message, instead of passing null
			// into a later reflection call.
			throw new ArgumentException(name);
		}

		static object Call(Type type, string name, params object[] args)
		{
			// InvokeMember picks the overload from the runtime types of args, so Broadcast("Wave")
			// and Broadcast("Wave", dontRequire) bind differently; values written to by-ref
			// parameters are copied back into args, which FromStream relies on.
			return type.InvokeMember(name, Statics | BindingFlags.InvokeMethod, null, null, args);
		}

		static object Generic(Type type, string name, Type typeArgument, params object[] args)
		{
			// GetMethod(name) with no parameter types throws when name is overloaded, so this only
			// suits generic methods with a single overload.
			return type.GetMethod(name).MakeGenericMethod(typeArgument).Invoke(null, Statics, null, args, null);
		}

		static Delegate Listener(Type type, Action action)
		{
			// Re-creates the lambda as the game's delegate type, since an Action cannot be cast to
			// an unrelated delegate type even when the signatures match.
			return Delegate.CreateDelegate(type, action.Target, action.Method);
		}

		[Fact]
		public void DataStorageKeepsXmlInPrefsAndDesFileAcrossRestart()
		{
			Play play = new Play();
			Type storage = null;
			List<string> names = new List<string> { "Joe", "Sue" };
			const string key = "zombie12";
			// The first run stores the list as committed prefs data and as a keyed binary file,
			// then quits so both are written before the restart.
			play.Run((Action)(() =>
			{
				storage = Find(play, "DataStorage");
				Generic(storage, "SaveData", names.GetType(), "friends", names);
				Call(storage, "CommitData");
				Generic(storage, "SaveBinData", names.GetType(), "record.bin", names, key);
			}), "quit");
			play.Passed();
			// Latin1 maps every byte to one char, so this passes only if the plain text of a name
			// never appears in the stored bytes.
			Assert.DoesNotContain("Sue", Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(play.DataFolder, "record.bin"))));
			object saved = null, bin = null, missing = null, cleared = null;
			// Reusing DataFolder gives the second run the first run's files, so whatever loads
			// here proves it persisted.
			play = new Play(play.DataFolder);
			play.Run((Action)(() =>
			{
				storage = Find(play, "DataStorage");
				saved = Generic(storage, "LoadData", names.GetType(), "friends");
				bin = Generic(storage, "LoadBinData", names.GetType(), "record.bin", key);
				// A missing binary file yields null and logs the message asserted after this run.
				missing = Generic(storage, "LoadBinData", names.GetType(), "none.bin", key);
				Call(storage, "ClearData", "friends");
				// After ClearData, LoadData gives an empty list rather than null, as asserted
				// below.
				cleared = Generic(storage, "LoadData", names.GetType(), "friends");
			}), "quit");
			play.Passed();
			Assert.Equal(names, saved);
			Assert.Equal(names, bin);
			Assert.Null(missing);
			play.Has("File(none.bin) does not exists");
			Assert.Empty((List<string>)cleared);
		}

		[Fact]
		public void XmlSerializerHandlerAndSerializeRoundTrip()
		{
			Play play = new Play();
			Type xml = Find(play, "XmlSerializerHandler`1").MakeGenericType(typeof(List<string>));
			// The Hangul entry checks that non-ASCII text survives the XML round trip.
			List<string> names = new List<string> { "Joe", "좀비" };
			string text = (string)Call(xml, "SaveToString", names);
			Assert.Equal(names, Call(xml, "LoadFromString", text));
			// Malformed XML yields null instead of throwing.
			Assert.Null(Call(xml, "LoadFromString", "<not xml"));
			string file = Path.Combine(Path.GetTempPath(), "calls-" + Guid.NewGuid().ToString("N") + ".xml");
			Assert.True((bool)Call(xml, "SaveToXML", file, names, Encoding.UTF8));
			Assert.Equal(names, Call(xml, "LoadFromXML", file, Encoding.UTF8));
			File.Delete(file);
			// Once the file is gone, LoadFromXML yields null.
			Assert.Null(Call(xml, "LoadFromXML", file, Encoding.UTF8));

			Type serialize = Find(play, "Serialize");
			MemoryStream stream = new MemoryStream();
			// Three values are written back to back into one stream and must be read in the same
			// order after rewinding.
			Call(serialize, "ToStream", stream, 1234567);
			Call(serialize, "ToStream", stream, "좀비 zombie");
			Call(serialize, "ToStream", stream, -5);
			stream.Position = 0;
			// Each array holds the stream and a seed of the wanted type; the seed selects the
			// FromStream overload, and the value read replaces it in slot 1.
			object[] number = { stream, 0 }, word = { stream, "" }, last = { stream, 0 };
			Call(serialize, "FromStream", number);
			Call(serialize, "FromStream", word);
			Call(serialize, "FromStream", last);
			Assert.Equal(new object[] { 1234567, "좀비 zombie", -5 }, new object[] { number[1], word[1], last[1] });
		}

		[Fact]
		public void SecureVarsKeepValuesAndWellRngSpreads()
		{
			Play play = new Play();
			Type secure = Find(play, "RaltaRio.CSecureVar`1");
			// dynamic binds Get and Set at run time on a type from another context; both counters
			// start at 0.
			dynamic kills = Activator.CreateInstance(secure.MakeGenericType(typeof(int)), 0);
			dynamic score = Activator.CreateInstance(secure.MakeGenericType(typeof(int)), 0);
			for (int i = 0; i < 7; i++)
			{
				// Seven read-add-write rounds: kills ends at 7, score at 7 × 150 = 1050.
				kills.Set(kills.Get() + 1);
				score.Set(score.Get() + 150);
			}
			Assert.Equal(7, (int)kills.Get());
			Assert.Equal(1050, (int)score.Get());
			// A value near int.MaxValue, then a negative one, check that the stored form keeps the
			// whole int range.
			score.Set(2000000123);
			kills.Set(0);
			Assert.Equal(2000000123, (int)score.Get());
			Assert.Equal(0, (int)kills.Get());
			score.Set(-250);
			Assert.Equal(-250, (int)score.Get());
			dynamic speed = Activator.CreateInstance(secure.MakeGenericType(typeof(float)), 1.5f);
			Assert.Equal(1.5f, (float)speed.Get());
			speed.Set(-0.1f);
			Assert.Equal(-0.1f, (float)speed.Get());

			Type well = Find(play, "RaltaRio.WellRng");
			// WELLINIT runs before the first WELLRNG512 draw.
			Call(well, "WELLINIT");
			HashSet<uint> seen = new HashSet<uint>();
			int[] buckets = new int[10];
			for (int i = 0; i < 1000; i++)
			{
				uint n = (uint)Call(well, "WELLRNG512");
				seen.Add(n);
				buckets[n % 10]++;
			}
			// A thousand draws from 2^32 values should almost never collide; more than ten repeats
			// fails.
			Assert.True(seen.Count > 990, "repeats: " + (1000 - seen.Count));
			// An even spread puts about 100 draws in each last digit; every one of the ten buckets
			// must hold 50 to 150.
			Assert.All(buckets, b => Assert.InRange(b, 50, 150));
		}

		// A scene's Kakao or Fenreto that another script reads through instance before its own Awake has run is the one kept.
		[Fact]
		public void BridgesFoundBeforeTheirAwakeStay()
		{
			Play play = new Play();
			List<object> found = new List<object>(), kept = new List<object>();
			string[] names = { "Kakao", "Fenreto" };
			play.Run((Action)(() =>
			{
				foreach (string name in names)
				{
					// A scene object before its Awake: built as a prefab (no Awake), then placed in the scene.
					dynamic go = Call(Find(play, "UnityEngine.Engine"), "NewPrefab", name);
					go.AddComponent(Find(play, name));
					((object)go).GetType().GetField("prefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go, false);
					// The object instance reports at this point is the one the test expects to
					// survive.
					found.Add(Find(play, name).GetProperty("instance").GetValue(null));
					// Deactivating and reactivating happens only after instance was read, so
					// whatever Awake does comes afterwards.
					go.SetActive(false);
					go.SetActive(true);
				}
			}), "frames 3", (Action)(() =>
			{
				foreach (string name in names)
				{
					// Three frames later instance is read again; equal lists mean Awake kept the
					// objects found earlier instead of replacing them.
					kept.Add(Find(play, name).GetProperty("instance").GetValue(null));
				}
			}), "quit");
			play.Passed();
			Assert.Equal(found, kept);
			Assert.Equal(names, kept.ConvertAll(k => (string)((dynamic)k).name));
		}

		[Fact]
		public void MessengerRules()
		{
			Play play = new Play();
			Type messenger = Find(play, "Messenger");
			Type messengerInt = Find(play, "Messenger`1").MakeGenericType(typeof(int));
			Type callback = Find(play, "Callback");
			Type callbackInt = Find(play, "Callback`1").MakeGenericType(typeof(int));
			object dontRequire = Enum.Parse(Find(play, "MessengerMode"), "DONT_REQUIRE_LISTENER");
			int first = 0, second = 0, number = 0;
			Delegate one = Listener(callback, () => first++);
			Delegate two = Listener(callback, () => second++);
			// Builds a Callback`1 of int from the Invoke method of an Action<int>, closed over
			// that Action.
			Delegate withInt = Delegate.CreateDelegate(callbackInt, (Action<int>)(n => number = n), "Invoke");

			// In the default mode a broadcast with no listener throws; DONT_REQUIRE_LISTENER lets
			// the same broadcast pass silently.
			Assert.Throws<Exception>(() => Call(messenger, "Broadcast", "Wave"));
			Call(messenger, "Broadcast", "Wave", dontRequire);
			Call(messenger, "AddListener", "Wave", one);
			Call(messenger, "AddListener", "Wave", two);
			Call(messenger, "Broadcast", "Wave");
			Assert.Equal(new int[] { 1, 1 }, new int[] { first, second });
			// While "Wave" has parameterless listeners, adding or broadcasting with an int
			// signature under that name throws.
			Assert.Throws<Exception>(() => Call(messengerInt, "AddListener", "Wave", withInt));
			Assert.Throws<Exception>(() => Call(messengerInt, "Broadcast", "Wave", 3));
			// Removing one listener leaves the other, so the next broadcast turns the counts into
			// 1 and 2.
			Call(messenger, "RemoveListener", "Wave", one);
			Call(messenger, "Broadcast", "Wave");
			Assert.Equal(new int[] { 1, 2 }, new int[] { first, second });
			Call(messenger, "RemoveListener", "Wave", two);
			// With the last listener gone the name is back to its empty state: a default broadcast
			// throws again, and the int signature is now accepted.
			Assert.Throws<Exception>(() => Call(messenger, "Broadcast", "Wave"));
			Call(messenger, "Broadcast", "Wave", dontRequire);
			Call(messengerInt, "AddListener", "Wave", withInt);
			Call(messengerInt, "Broadcast", "Wave", 3);
			Assert.Equal(new int[] { 1, 2, 3 }, new int[] { first, second, number });
		}

		// Each extension's request reaches the stand-in server; its answer (fileLoad's: the data) comes back through Update.
		[Fact]
		public void EveryProtocolAsyncCallIsAnswered()
		{
			Play play = new Play();
			List<string> got = new List<string>(), want = new List<string>();
			byte[] file = Encoding.UTF8.GetBytes("save data"), loaded = null;
			play.Run((Action)(() =>
			{
				Type protocol = Find(play, "ProtocolAsync");
				Type remote = Find(play, "SynchronizedRemoteAPI");
				// The certificate path names a file this test never creates.
				dynamic api = Activator.CreateInstance(remote, "http://203.0.113.20:480/api.php", Path.Combine(play.DataFolder, "none.p12"));
				List<string> answers = new List<string>();
				List<byte[]> data = new List<byte[]>();
				// Each JSON response is appended to answers, and onData appends each byte payload
				// to data; a call has been answered once either list grows.
				api.OnSynchronizedResponse = (dynamic)Delegate.CreateDelegate(remote.GetNestedType("SynchronizedResponse"), answers, "Add");
				Delegate onData = Delegate.CreateDelegate(remote.GetNestedType("SynchronizedResponseData"), data, "Add");
				Func<object[], JsonElement> ask = call =>
				{
					int count = answers.Count, bytes = data.Count;
					// The clone keeps call intact for the want and got labels, while slot 0 (the
					// method name) becomes the api instance, the first argument of every extension
					// method.
					object[] args = (object[])call.Clone();
					args[0] = api;
					Call(protocol, (string)call[0], args);
					// Responses arrive only through Update, so it is polled every 2 ms until an
					// answer or data shows up, for at most 5 seconds.
					for (Stopwatch clock = Stopwatch.StartNew(); answers.Count == count && data.Count == bytes && clock.ElapsedMilliseconds < 5000; Thread.Sleep(2))
					{
						api.Update();
					}
					// On timeout a placeholder with "-" fields is parsed, so the missing answer
					// appears as a mismatch in got instead of an exception.
					JsonElement answer = JsonDocument.Parse(answers.Count > count ? answers[count] : "{\"api\":\"-\",\"error_code\":\"-\"}").RootElement;
					// Every call expects error_code 0 except fileLoad, which must deliver data.
					want.Add(call[0] + (call[0].Equals("fileLoad") ? " data" : " 0"));
					got.Add(data.Count > bytes ? call[0] + " data" : answer.GetProperty("api").GetString() + " " + answer.GetProperty("error_code").GetString());
					return answer;
				};
				// Order matters: gameOpen gives the session id most calls take, and gameToken
				// turns it into the token gameRecord needs.
				string sid = ask(new object[] { "gameOpen", "calls-user" }).GetProperty("sessionid").GetString();
				string token = ask(new object[] { "gameToken", sid }).GetProperty("gametoken").GetString();
				object[][] calls =
				{
					new object[] { "protocol" }, new object[] { "gameRecord", token, 12, 5, 700 }, new object[] { "getDiskCount", sid },
					new object[] { "getPlayerScore", sid, "calls-user" }, new object[] { "getMyRankOfKill", sid }, new object[] { "getMyRankOfHighScore", sid },
					new object[] { "getMyRankOfMaxCombo", sid }, new object[] { "getRankRangeOfKill", sid, 1, 10 }, new object[] { "getRankRangeOfHightScore", sid, 1, 10 },
					new object[] { "getRankRangeOfMaxCombo", sid, 1, 10 }, new object[] { "getWorldKills", sid }, new object[] { "buyWeapon", sid, 101002 },
					new object[] { "upgradeWeapon", sid, 101002 }, new object[] { "buyConsumable", sid, 200001 }, new object[] { "buySentrygun", sid, 300001 },
					new object[] { "getPropertyGold", sid }, new object[] { "getPropertyWeapon", sid }, new object[] { "getPropertyConsumable", sid },
					new object[] { "getPropertySentrygun", sid }, new object[] { "fileSave", sid, "slot1", file }, new object[] { "fileList", sid },
					new object[] { "fileLoad", sid, "slot1", onData }, new object[] { "fileDelete", sid, "slot1" }, new object[] { "gameClose", sid },
				};
				foreach (object[] call in calls)
				{
					ask(call);
				}
				loaded = data.Count > 0 ? data[0] : null;
			}), "quit");
			play.Passed();
			Assert.Equal(want, got);
			Assert.Equal(file, loaded);
			dynamic player = play.Server.Players["calls-user"];
			// Server-side effects: the 12 kills sent by gameRecord, the weapon and consumable
			// entries after the purchases, and no files left after fileDelete.
			Assert.Equal(new int[] { 12, 1, 1, 0 }, new int[] { player.Kill, player.Weapons[101002], player.Consumables[200001], player.Files.Count });
		}

		[Fact]
		public void InventoryExampleScriptsEquipItems()
		{
			Play play = new Play();
			dynamic hero = null, random = null, equipmentSlot = null;
			// kind(k) returns an action that sets the slot's Slot enum to the raw value k.
			Func<int, Action> kind = k => () => equipmentSlot.slot = (dynamic)Enum.ToObject(Find(play, "InvBaseItem").GetNestedType("Slot"), k);
			play.Run((Action)(() =>
			{
				Type go = Find(play, "UnityEngine.GameObject");
				Type item = Find(play, "InvBaseItem");
				dynamic db = ((dynamic)Activator.CreateInstance(go, "Items")).AddComponent(Find(play, "InvDatabase"));
				db.databaseID = 1;
				foreach (string name in new string[] { "Sword", "Shield" })
				{
					dynamic baseItem = Activator.CreateInstance(item);
					baseItem.name = name;
					// ids follow insertion order: Sword is 1 and Shield is 2.
					baseItem.id16 = db.items.Count + 1;
					baseItem.slot = (dynamic)Enum.Parse(item.GetNestedType("Slot"), name == "Sword" ? "Weapon" : "Shield");
					db.items.Add(baseItem);
				}
				hero = Activator.CreateInstance(go, "Hero");
				// An item ID packs databaseID into the upper 16 bits and id16 into the lower ones:
				// (1 << 16) | 2 = 65538 is the Shield, while (1 << 16) | 9 = 65545 matches no item
				// and logs the "Can't resolve" message.
				hero.AddComponent(Find(play, "EquipItems")).itemIDs = new int[] { (1 << 16) | 2, (1 << 16) | 9 };
				random = ((dynamic)Activator.CreateInstance(go, "Random")).AddComponent(Find(play, "EquipRandomItem"));
				dynamic slotObject = Activator.CreateInstance(go, "Slot");
				equipmentSlot = slotObject.AddComponent(Find(play, "UIEquipmentSlot"));
				equipmentSlot.label = slotObject.AddComponent(Find(play, "UILabel"));
				equipmentSlot.slot = (dynamic)Enum.Parse(item.GetNestedType("Slot"), "Shield");
			}), "frames 2", (Action)(() =>
			{
				// Both scripts are pointed at the InvEquipment that EquipItems has added to Hero
				// by now.
				random.equipment = equipmentSlot.equipment = hero.GetComponent(Find(play, "InvEquipment"));
			}), "tap Random", "show Slot", "tap Slot", "show Slot", kind(1), "tap Slot", kind(2), "tap Slot", "show Slot", "quit");
			play.Passed();
			play.Has("Can't resolve the item ID of 65545");
			// Each chunk after the first holds one text command's output: 1 the frames, 2 tap
			// Random, 3 show Slot, 4 tap Slot, 5 show Slot, 6 and 7 the taps after kind(1) and
			// kind(2), 8 the final show Slot.
			string[] steps = play.Output.Split("> ");
			Assert.Matches(@"Hero equips \w+ Shield \(level \d+\) in Shield", steps[1]);
			Assert.Matches(@"Hero equips \w+ (Sword|Shield) \(level \d+\) in (Weapon|Shield)", steps[2]);
			Assert.Matches(@"  Slot: \w+ Shield\n", steps[3]);
			// Tapping the slot takes its Shield off, so its label is empty.
			Assert.EndsWith("  Slot: \n", steps[5]);
			// The Shield in hand is refused by the Weapon slot and stays in hand.
			Assert.DoesNotContain(" in Weapon", steps[6]);
			// After the last tap the slot shows the same item it showed after tap Random.
			Assert.Equal(steps[3], steps[8]);
		}
	}
}
