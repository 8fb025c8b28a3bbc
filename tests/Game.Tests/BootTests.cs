/*
 * Drives the game from a cold start through Logo, Patch, Login, the title and the Lobby, using
 * scripted Play runs, and checks the run's printed output, the requests and log posts the test
 * server received, and game fields read by reflection. A script is a flat list of strings and
 * Action callbacks. S flattens nested step groups such as Title, Enter and Logout, so they compose
 * in order. The Actions run between steps and change server state or game fields at exactly that
 * point. Several tests start a second Play on the first one's DataFolder, so it begins with the
 * files and tokens the first run stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		/// <summary>
		/// Lets Get, Expire and Until reach private and static members of game objects, which the
		/// tests read and write directly.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		// From a start without tokens to the title screen: agreement, Kakao login, banner.
		static object[] Title(Play play)
		{
			// Returns a flat array so it can be nested inside other S calls. It takes play because
			// Settle reads that run's own clock, just before the login tap.
			return S("wait scene Login 30", "wait OnCompleteSetTokens()", "tap checkLeft", "tap checkRight", "tap Confirm", Settle(play), "tap KakaoLogin", "wait Android: showBanner");
		}

		// UIButtonBroadcastMessage takes no click within 0.5 s of wall time from the clock's start; frames here run
		// faster than the game time they count, so a scripted run can get there sooner than a player could.
		static Action Settle(Play play)
		{
			return () =>
			{
				// Reads the game's own Time type by reflection. The loop waits until the clock
				// reaches 0.6 s, which clears the 0.5 s click cut-off with some margin.
				PropertyInfo now = play.GameType("UnityEngine.Time").GetProperty("realtimeSinceStartup");
				while ((float)now.GetValue(null) < 0.6f)
				{
					Thread.Sleep(10);
				}
			};
		}

		/// <summary>
		/// The frames before the tap are needed. In TitleTapEntersTheLobby a tap on UITitle
		/// straight after Title prints "takes no touch", and the tap that follows these 20 frames
		/// then enters the Lobby.
		/// </summary>
		static readonly object[] Enter = { "frames 20", "tap UITitle", "wait scene Lobby" };
		/// <summary>
		/// One frame gives the notice time to appear before the show step checks it.
		/// </summary>
		static readonly object[] Notice = { "frames 1", "show UI Notice(Clone)" };
		// From the lobby: options, Logout, Yes, then OK on "logged out".
		static readonly object[] Logout = { "frames 100", "tap ShowOptionUI", "frames 2", "tap Logout", "frames 1", "show UI Notice(Clone)", "tap Yes", "wait OnCompleteLogout()", "frames 1", "show UI Notice(Clone)", "tap OK", "wait scene Patch" };

		/// <summary>
		/// Recurses, so arrays nested to any depth are flattened in order. For example, S("a", new
		/// object[] { "b", new object[] { "c" } }) gives a, b, c. Strings, Actions and nulls are
		/// kept as they are.
		/// </summary>
		static object[] S(params object[] parts)
		{
			List<object> all = new List<object>();
			foreach (object part in parts)
			{
				if (part is object[])
				{
					all.AddRange(S((object[])part));
				}
				else
				{
					all.Add(part);
				}
			}
			return all.ToArray();
		}

		static object Zs(Play play)
		{
			return play.GameType("ZombieServer").GetProperty("instance").GetValue(null);
		}

		static object Get(object o, string name)
		{
			FieldInfo f = o.GetType().GetField(name, Any);
			// Looks for a field first, then a property, on the object's runtime type. A name that
			// matches neither makes GetProperty return null, and the call on it throws.
			return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, Any).GetValue(o);
		}

		// Makes the request in flight time out at the next frame (Requestor timeouts use wall time).
		static Action Expire(Play play)
		{
			return () =>
			{
				object requestor = Get(Zs(play), "_requestor");
				// Sets the start time far below any clock value, so on the next frame the elapsed
				// time already exceeds the timeout.
				requestor.GetType().GetField("_currentRequestTime", Any).SetValue(requestor, -1000f);
			};
		}

		// Runs frames until the object named name is active, for up to ten seconds of wall time (downloads run in wall time).
		static Action Until(Play play, string name)
		{
			return () =>
			{
				// GameObject.Find returns null until the object exists and is active. Each pass
				// runs one frame through the host and sleeps 10 ms, giving 1000 passes, about ten
				// seconds. This step never fails on its own; the show step after it does the
				// checking.
				MethodInfo find = play.GameType("UnityEngine.GameObject").GetMethod("Find"), frames = play.GameType("Host.Program").GetMethod("Frames", Any);
				for (int i = 0; i < 1000 && find.Invoke(null, new object[] { name }) == null; i++)
				{
					frames.Invoke(null, new object[] { 1 });
					Thread.Sleep(10);
				}
			};
		}

		static int Count(Play play, string api)
		{
			// Counts exact matches only, so a name like gameOpen never counts gameOpenX.
			return ((List<string>)play.Server.Received).FindAll(a => a == api).Count;
		}

		// Whether the log server got the entry (its posts are fire-and-forget, so this waits up to two seconds).
		static bool Logged(Play play, int id, int detail)
		{
			// The trailing comma pins the detail id. With detail 1, the entry
			// "\"I_LogDetailId\":1," does not match a log carrying detail 12. The 200 polls of 10
			// ms give the two seconds.
			string entry = "\"I_LogId\":" + id + ",\"I_LogDetailId\":" + detail + ",";
			for (int i = 0; i < 200; i++)
			{
				// Logs is locked while searching because the server adds entries from its own
				// thread.
				lock (play.Server.Logs)
				{
					if (((List<string>)play.Server.Logs).Exists(l => l.Contains(entry)))
					{
						return true;
					}
				}
				Thread.Sleep(10);
			}
			return false;
		}

		[Fact]
		public void LogoAnimatesThenLoadsPatch()
		{
			Play play = new Play().Run("wait scene Patch 10", "show SpriteAnimation");
			play.Passed();
			play.Has("scene Logo");
			play.Has("scene Patch");
		}

		[Fact]
		public void ServerStatusConnectsOrShowsMaintenanceThatQuits()
		{
			Play open = new Play().Run("wait apitype=gameConnectInfo 10");
			open.Passed();
			Play closed = new Play();
			closed.Run((Action)(() => closed.Server.MaintenanceNotice = "Down for maintenance\\nBack at noon"), "wait scene Patch 10", "frames 20", Until(closed, "UI Notice(Clone)"), "show UI Notice(Clone)", "tap OK", "frames 10");
			closed.Passed();
			closed.Has("title: Urgent notice");
			closed.Has("text: Down for maintenance\nBack at noon");
			closed.Has("Application.Quit");
			// Maintenance quits before the game ever asks for gameConnectInfo.
			closed.Lacks("gameConnectInfo");
			// Without config.xml on the CDN (404) the game learns no server address and stays in Patch; it asks, and Yes tries again.
			Play missing = new Play();
			FieldInfo data = null;
			object cdn = null;
			missing.Run((Action)(() =>
			{
				data = ((object)missing.Server).GetType().GetField("_data", Any);
				cdn = data.GetValue(missing.Server);
				// Points the server's _data at this run's own data folder. The closure keeps the
				// old value so it can be put back just before Yes, letting the retry succeed.
				data.SetValue(missing.Server, missing.DataFolder);
			}), "wait scene Patch 10", "frames 300", Until(missing, "UI Notice(Clone)"), "show UI Notice(Clone)", (Action)(() => data.SetValue(missing.Server, cdn)), "tap Yes", "wait apitype=gameConnectInfo 10");
			missing.Passed();
			missing.Has("text: Connection lost. Retry?");
			// Steps are echoed as "> tap Yes", so this checks only the output before that tap.
			Assert.DoesNotContain("gameConnectInfo", missing.Output.Substring(0, missing.Output.IndexOf("> tap Yes")));
		}

		[Fact]
		public void PatchDownloadsMissingOrChangedBundlesAndTheXmls()
		{
			// On a device whose locale writes decimals with a comma, the data's decimals still read as written.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Play first = new Play();
			// The culture is changed inside the script and restored as soon as Run returns. This
			// way only this run reads the data under a culture whose decimal separator is a comma.
			first.Run((Action)(() => Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE")), "wait scene Login 30");
			Thread.CurrentThread.CurrentCulture = culture;
			first.Passed();
			Type gameData = first.GameType("GameData");
			dynamic player = gameData.GetMethod("GetPlayerData").Invoke(null, new object[] { 101 });
			Assert.Equal(new float[] { 1.5f, 1.02f }, new float[] { player.turbo1, player.attackSpeed[1] });
			// A fully upgraded weapon's level index comes back.
			foreach (dynamic weapon in (IEnumerable)gameData.GetField("playerWeaponDatas").GetValue(null))
			{
				dynamic data = weapon.Value;
				// Runs on a task with a 2000 ms limit, so a CalculateLevelIndex that never returns
				// at maxLevel fails this assertion instead of hanging the test.
				Assert.True(System.Threading.Tasks.Task.Run(() => (int)data.CalculateLevelIndex(data.maxLevel)).Wait(2000), "weapon " + weapon.Key);
			}
			first.Has("not found file=StageWaveBoss.unity3d");
			// Seven matches the four bundles and three XML files checked below.
			first.Has("downloadList.count=7");
			first.Has("GameData.Load()");
			foreach (string file in new string[] { "StageWave.unity3d", "StageWaveGold.unity3d", "StageWaveHard.unity3d", "StageWaveBoss.unity3d", "Product.xml", "GameData.xml", "Boss.xml" })
			{
				Assert.True(File.Exists(Path.Combine(first.DataFolder, file)), file);
			}
			Play second = new Play(first.DataFolder);
			// The server advertises a different checksum for one bundle, so it is fetched again.
			// The count of 4 is that one bundle plus the three XMLs, which are downloaded on every
			// start.
			second.Run((Action)(() => second.Server.CrcOverride["StageWaveBoss.unity3d"] = "0123456789abcdef0123456789abcdef"), "wait scene Login 30");
			second.Passed();
			second.Has("match MD5=StageWave.unity3d");
			second.Has("unmatch MD5=StageWaveBoss.unity3d");
			second.Has("downloadList.count=4");
		}

		[Fact]
		public void StoredTokensGoStraightToTheTitle()
		{
			Play first = new Play();
			first.Run(Title(first));
			first.Passed();
			// With stored tokens no taps are needed: the banner comes up, and the agreement stays
			// hidden.
			Play second = new Play(first.DataFolder).Run("wait scene Login 30", "wait Android: showBanner", "show TitleImage", "show agreementUI");
			second.Passed();
			second.Has("StartKakao() hasToken");
			second.Has("TitleImage (active)");
			second.Has("agreementUI (inactive)");
			second.Lacks("Android: login");
		}

		[Fact]
		public void FirstKakaoLoginNeedsBothBoxesAndStoresTheTokens()
		{
			Play play = new Play();
			play.Run("wait scene Login 30", "wait OnCompleteSetTokens()", "tap Confirm", "tap checkLeft", "tap Confirm", "tap checkRight", "tap Confirm", "show agreementUI", "show TitleImage", Settle(play), "tap KakaoLogin", "show TitleImage", "show loginUI");
			play.Passed();
			play.Has("tap: Confirm takes no touch\n> tap checkLeft\n> tap Confirm\ntap: Confirm takes no touch\n> tap checkRight\n> tap Confirm\nLogin Show Banner()");
			play.Has("agreementUI (inactive)");
			play.Has("TitleImage (inactive)");
			play.Has("Android: login");
			play.Has("Android: showBanner\n> show TitleImage\nTitleImage (active)");
			play.Has("loginUI (inactive)");
			Assert.True((bool)Get(Zs(play), "hasTokens"));
		}

		[Fact]
		public void TitleTapEntersTheLobbyWithTheServersValuesOrTheTutorial()
		{
			Play play = new Play();
			play.Run(S(Title(play), (Action)(() =>
			{
				play.Server.Player("1000").Gold = 1234;
				play.Server.Player("1000").Cash = 56;
			}), "tap UITitle", Enter));
			play.Passed();
			play.Has("tap: UITitle takes no touch");
			play.Has("Android: localUser");
			play.Has("Android: friends");
			foreach (string api in new string[] { "gameOpen", "recvNotice", "getPropertyWeapon", "getPropertyConsumable", "getPropertyCharacter", "getPropertySentrygun", "getPropertyRandomConsumable", "getCurrentEquipment", "getPropertyGold", "getSurviveInfos", "getSurviveFriends" })
			{
				// Exactly once each: no request on the way into the Lobby is repeated.
				Assert.Equal(1, Count(play, api));
			}
			object zs = Zs(play);
			Assert.Equal(1234, (int)Get(zs, "gold"));
			Assert.Equal(56, (int)Get(zs, "crystal"));
			Assert.Equal(7, ((ICollection)Get(zs, "allPlayers")).Count);
			Assert.Equal(1, ((ICollection)Get(zs, "weaponList")).Count);
			Play tutorial = new Play { Tutorial = true };
			// With Tutorial set, the same title tap leads to the Tutorial scene instead of the
			// Lobby.
			tutorial.Run(S(Title(tutorial), "frames 20", "tap UITitle", "wait scene Tutorial"));
			tutorial.Passed();
			tutorial.Lacks("scene Lobby");
		}

		static Play Outcome(int patchType, int blockDays, int withdraw, params object[] script)
		{
			Play play = new Play();
			// The outcome is set before the title, so it is carried by the gameOpen answer. The
			// script runs one frame after that answer, and Passed is asserted here, so callers
			// only check the texts.
			play.Run(S((Action)(() => play.Server.GameOpenOutcome(patchType, blockDays, withdraw)), Title(play), "frames 20", "tap UITitle", "wait response={\"api\":\"gameOpen\"", "frames 1", script));
			play.Passed();
			return play;
		}

		[Fact]
		public void GameOpenUpdateOutcomes()
		{
			// patchType 1 asks about the update. Yes opens the store and quits, and No carries on
			// to the Lobby, where getSurviveFriends is the last request. patchType 2 hides Yes,
			// leaves only OK, and never reaches recvNotice.
			Play yes = Outcome(1, 0, 0, Notice, "tap Yes", "frames 2");
			yes.Has("text: An update is available. Update now?");
			yes.Has("OpenURL http://store.example/app\nApplication.Quit");
			Play no = Outcome(1, 0, 0, "tap No", "wait scene Lobby");
			no.Has("apitype=getSurviveFriends");
			Play force = Outcome(2, 0, 0, Notice, "show Yes", "tap OK", "frames 2");
			force.Has("text: A required update is available. Please update the game.");
			force.Has("Yes (inactive)");
			force.Has("OpenURL http://store.example/app\nApplication.Quit");
			force.Lacks("apitype=recvNotice");
		}

		[Fact]
		public void GameOpenAccountBlockShowsTheAlert()
		{
			// Five days of blocking shows the day count, and the second button opens the support
			// page. Forty days shows no count, and the first button only quits.
			Play limited = Outcome(0, 5, 0, "show UI AlertNotice(Clone)", "tap TwoButton2", "frames 2");
			limited.Has("text: Your account is blocked for 5 days.");
			limited.Has("caption: OK");
			limited.Has("caption: Contact");
			limited.Has("OpenURL http://support.example/m/faq/faq.asp?gameCode=zomnight\nApplication.Quit");
			Play unlimited = Outcome(0, 40, 0, "show UI AlertNotice(Clone)", "tap TwoButton1", "frames 2");
			unlimited.Has("text: Your account is blocked.");
			unlimited.Has("Application.Quit");
			unlimited.Lacks("OpenURL");
			unlimited.Lacks("apitype=recvNotice");
		}

		[Fact]
		public void GameOpenPendingWithdrawalCancelsOrUnregisters()
		{
			// withdraw 1: Yes sends gameSignOutCancel and resets the server's Withdraw to 0. No
			// unregisters, clears the tokens and goes back through Patch.
			Play cancel = Outcome(0, 0, 1, Notice, "tap Yes", "wait scene Lobby");
			cancel.Has("text: Your account is set to be deleted. Cancel the deletion?");
			cancel.Has("apitype=gameSignOutCancel");
			Assert.Equal(0, (int)cancel.Server.Player("1000").Withdraw);
			Play unregister = Outcome(0, 0, 1, "tap No", "wait scene Patch", "wait scene Login 30");
			unregister.Has("Android: unregister");
			unregister.Lacks("apitype=gameSignOutCancel");
			Assert.False((bool)Get(Zs(unregister), "hasTokens"));
			// patchType 1 together with withdraw: the update question comes first, and declining
			// it brings up the deletion question next.
			Play later = Outcome(1, 0, 1, "tap No", "frames 1", "show UI Notice(Clone)");
			later.Has("text: Your account is set to be deleted. Cancel the deletion?");
		}

		[Fact]
		public void GuestLoginGoesToTheStageWithoutASession()
		{
			Play play = new Play();
			bool guest = false;
			string session = null;
			play.Run(S("wait scene Login 30", "wait OnCompleteSetTokens()", Settle(play), "tap KakaoGuestLogin", "wait scene Loading", "wait scene Stage", "frames 30", (Action)(() =>
			{
				guest = (bool)Get(Zs(play), "isGuestLogin");
				session = (string)Get(Zs(play), "_sessionId");
			}), "broadcast LoadRanking", Notice, "tap OK", "wait scene Patch"));
			play.Passed();
			Assert.Equal(0, Count(play, "gameOpen"));
			Assert.True(guest);
			Assert.Equal("", session);
			play.Has("text: Return to the login screen?");
			play.Lacks("scene Lobby");
		}

		[Fact]
		public void LogoutReturnsToPatchWithTheTokensCleared()
		{
			Play play = new Play();
			// After logging out, the agreement is shown again, because the tokens were cleared.
			play.Run(S(Title(play), Enter, Logout, "wait scene Login 30", "wait OnCompleteSetTokens()", "show agreementUI"));
			play.Passed();
			play.Has("text: Log out?");
			play.Has("text: You are logged out.");
			play.Has("agreementUI (active)");
			Assert.False((bool)Get(Zs(play), "hasTokens"));
			play.Has("Android: logout");
		}

		[Fact]
		public void UnregisterSignsOutAndReturnsToPatch()
		{
			Play play = new Play();
			play.Run(S(Title(play), Enter, "frames 100", "tap ShowOptionUI", "frames 2", "tap Unregister", Notice, "tap Yes", "wait response={\"api\":\"gameSignOut\"", Notice, "tap OK", "wait scene Patch", "wait scene Login 30"));
			play.Passed();
			play.Has("text: Delete your account?");
			play.Has("Android: unregister");
			play.Has("text: Your account will be deleted.");
			Assert.False((bool)Get(Zs(play), "hasTokens"));
			Assert.Equal(1, (int)play.Server.Player("1000").Withdraw);
		}

		[Fact]
		public void UnansweredRequestsAreResentThenAskedAbout()
		{
			Play play = new Play();
			// The server drops the next two gameOpen answers, and Expire forces each timeout. The
			// first timeout resends, and the second asks. OK then sends a third that is answered,
			// giving a count of 3. A purchase gets only one resend, giving 2. Its notice is
			// removed on OK, and nothing is bought.
			play.Run(S(Title(play), "frames 20", (Action)(() => play.Server.DropNext("gameOpen", 2)), "tap UITitle", "wait apitype=gameOpen", Expire(play), "frames 1", "wait apitype=gameOpen", Expire(play), "frames 1", Notice, "tap OK", "wait scene Lobby",
				"frames 30", (Action)(() => play.Server.DropNext("buyRandomConsumable", 2)), "send ZombieServer RequestBuyRandomConsumable", "wait apitype=buyRandomConsumable", Expire(play), "frames 1", "wait apitype=buyRandomConsumable", Expire(play), "frames 1", Notice, "tap OK", "wait Remove()", "frames 10"));
			play.Passed();
			Assert.Equal(3, Count(play, "gameOpen"));
			play.Has("text: Connection lost. Retrying...");
			play.Has("NOTICE REMOVE = apitype=buyRandomConsumable");
			play.Has("text: Connection lost. Try again later.");
			Assert.Equal(2, Count(play, "buyRandomConsumable"));
			Assert.Equal(0, (int)play.Server.Player("1000").RandomConsumable);
		}

		[Fact]
		public void AnswerArrivingWhileAskedIsNotDroppedTwice()
		{
			Play play = new Play();
			object server = null;
			// Holding the server's lock keeps the buy answer back until the notice is up.
			// Monitor.Exit must run on the thread that called Enter, so both Actions rely on
			// running on the same thread. The final wait checks that the later RequestGold is
			// still answered.
			play.Run(S(Title(play), Enter, "frames 30", (Action)(() => Monitor.Enter(server = Get(play.Server, "_lock"))), "send ZombieServer RequestBuyRandomConsumable", "wait apitype=buyRandomConsumable",
				Expire(play), "frames 1", "wait apitype=buyRandomConsumable", Expire(play), "frames 1", Notice, (Action)(() => Monitor.Exit(server)), "wait response={\"api\":\"buyRandomConsumable\"", "frames 2", "tap OK",
				"frames 2", "send ZombieServer RequestGold", "wait response={\"api\":\"getPropertyGold\""));
			play.Passed();
			play.Has("text: Connection lost. Try again later.");
		}

		// An error answer to the next request; toPatch: OK goes to Patch, and the player logs in again (stored tokens).
		static object[] Error(Action trigger, bool toPatch)
		{
			object[] again = { "wait scene Patch", "wait Android: showBanner 30", "frames 20", "tap UITitle", "wait scene Lobby" };
			// Every error waits for the notice and taps OK. Only with toPatch does the player go
			// back through Patch and re-enter the Lobby with the stored tokens.
			return S("frames 100", trigger, "send ZombieServer RequestGetRecord", "wait error_msg=", Notice, "tap OK", "frames 2", toPatch ? again : new object[0]);
		}

		[Fact]
		public void ServerErrorsShowTheirNoticeAndReturnToPatch()
		{
			Play play = new Play();
			play.Run(S(Title(play), Enter,
				Error(() => play.Server.NextError("getRecord", "invalid session"), true),
				Error(() => play.Server.ExpireSessions(), true),
				Error(() => play.Server.NextError("getRecord", "database down"), true),
				Error(() => play.GameType("SynchronizedRemoteAPI").GetField("sequence").SetValue(null, 1), true),
				Error(() => play.Server.NextError("getRecord", "GetDDRInfos Error"), false),
				Error(() => play.Server.Players.Remove("1000"), false)));
			play.Passed();
			foreach (string text in new string[] { "Invalid session. Please log in again.", "Your session expired. Please log in again.", "An error occurred. Please try again." })
			{
				play.Has("text: " + text);
			}
			play.Has("error_msg=invalid sequence");
			// Split gives one piece more than there are matches, and Patch is also entered once at
			// boot. So Length minus 2 counts only the four returns caused by errors.
			Assert.Equal(4, play.Output.Split("\nscene Patch").Length - 2);
			// Both the GetDDRInfos error and the removed player show this text without leaving the
			// Lobby.
			Assert.Equal(2, play.Output.Split("text: User info not found.").Length - 1);
		}

		[Fact]
		public void StaleSequenceEchoIsDroppedSilently()
		{
			Play play = new Play();
			play.Run(S(Title(play), Enter, (Action)(() => play.Server.NextError("getRecord", "invalid sequence")), "send ZombieServer RequestGetRecord", "wait error_msg=", "frames 2", "show UI Notice(Clone)", "send ZombieServer RequestGold", "wait apitype=getPropertyGold"));
			play.Passed();
			// The echoed invalid sequence shows no notice, and the next request is still answered.
			play.Lacks("UI Notice(Clone) (active)");
			play.Has("response={\"api\":\"getPropertyGold\"");
		}

		[Fact]
		public void EscapeAsksToQuitAndQuitDeletesTheCertificate()
		{
			Play play = new Play();
			string cert = Path.Combine(play.DataFolder, "alviria.crt");
			bool before = false;
			// The certificate file exists while the game runs and is gone once the run is quit.
			play.Run("wait scene Login 30", "key Escape", "show UI Notice(Clone)", "tap No", (Action)(() => before = File.Exists(cert)), "quit");
			play.Passed();
			play.Has("text: Quit the game?");
			Assert.True(before);
			Assert.False(File.Exists(cert));
			Play yes = new Play();
			yes.Run(S(Title(yes), Enter, "frames 10", "key Escape", "show UI Notice(Clone)", "tap Yes", "frames 2"));
			yes.Passed();
			yes.Has("text: Quit the game?");
			yes.Has("Application.Quit");
			// Quitting from the Lobby posts log entry 1/2, the same ids that
			// LogServerReceivesLoginAndLogout expects for logout.
			yes.Has("parameters=destination=fenreto.mobile.gameLog&gamecode=zomnight&body={\"I_GameCode\":\"zomnight\",\"I_LogId\":1,\"I_LogDetailId\":2,");
		}

		[Fact]
		public void LogServerReceivesLoginAndLogout()
		{
			Play play = new Play();
			bool login = false;
			// The login entry is checked mid-run, before Logout, and the first log carries the
			// server's player id.
			play.Run(S(Title(play), Enter, (Action)(() => login = Logged(play, 1, 1)), Logout));
			play.Passed();
			Assert.True(login);
			Assert.True(Logged(play, 1, 2));
			Assert.Contains("\"I_ChannelUserId\":\"1000\"", ((List<string>)play.Server.Logs)[0]);
		}

		[Fact]
		public void KakaoErrorsShowTheirNoticeAndOkReturnsToPatch()
		{
			Play play = new Play();
			// A notice shown before (here the quit question) is reused, and its OnEnable clears callbacks set before Show.
			play.Run(S("wait scene Login 30", "wait OnCompleteSetTokens()", "key Escape", "tap No", "tap checkLeft", "tap checkRight", "tap Confirm", (Action)(() => play.Activity.NextStatus = -1), Settle(play), "tap KakaoLogin", Notice, "tap OK", "wait scene Patch",
				(Action)(() => Thread.Sleep(600)), Title(play), "frames 20", (Action)(() => play.Activity.NextStatus = -2), "tap UITitle", Notice, "tap OK", "wait scene Patch", "wait scene Login 30"));
			play.Passed();
			play.Has("text: This Kakao account is not registered.");
			play.Has("text: This Kakao account is deactivated.");
			// Both login failures stop the game before gameOpen is ever sent.
			Assert.Equal(0, Count(play, "gameOpen"));
		}
	}
}
