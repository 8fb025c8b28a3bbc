/*
 * Runs the lobby's popups end to end through scripted taps, waits and shows. Lobby puts a before
 * hook and the shared sign-in script ahead of each test's commands and waits until the Lobby is
 * ready. Tests set up the server player, the server or the activity in that hook, then check the
 * printed output, the player's server state, the client's ZombieServer instance and PlayerPrefs.
 * Several tests start a second Play to cover another starting state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	public class LobbyPopupTests
	{
		/// <summary>
		/// Shared sign-in: waits for the Login scene, ticks both checks and confirms, logs in, then
		/// taps the title; the fixed frame counts give each screen time to appear.
		/// </summary>
		static readonly string[] Login = { "wait scene Login 60", "wait WebViewObject.SetVisibility", "tap checkLeft", "tap checkRight", "tap Confirm", "frames 600", "tap KakaoLogin", "wait Android: showBanner", "frames 700", "tap UITitle" };

		// Runs before (hooks on the fresh run's server and activity), signs in, reaches the Lobby once the ranking has
		// loaded, then runs the script.
		static Play Lobby(Play play, Action<Play> before, params object[] script)
		{
			List<object> all = new List<object>();
			// The hook runs first inside the run, so its changes are in place before sign-in reads
			// them.
			all.Add((Action)(() => before?.Invoke(play)));
			all.AddRange(Login);
			all.Add("wait scene Lobby 30");
			all.Add("wait \"api\":\"getPlayerLoginTimes\" 20");
			all.Add("frames 3");
			all.AddRange(script);
			return play.Run(all.ToArray());
		}

		static dynamic Me(Play play)
		{
			// "1000" is the signed-in player, as the Options test's "GameID: 1000" confirms.
			return play.Server.Player("1000");
		}

		static dynamic Game(Play play)
		{
			return play.GameType("ZombieServer").GetProperty("instance").GetValue(null);
		}

		static object Prefs(Play play, string method, string key)
		{
			// Picks the overload that takes only the key, so no default value is passed.
			return play.GameType("UnityEngine.PlayerPrefs").GetMethod(method, new Type[] { typeof(string) }).Invoke(null, new object[] { key });
		}

		[Fact]
		public void L10_GoldAndDisksForCrystals_CrystalsThroughTheStore()
		{
			Play play = new Play();
			// The first crystal purchase runs while Activity.Paid is still false and ends in
			// purchaseCancel; setting Paid in the middle of the script makes the repeat reach
			// purchaseConsume.
			Lobby(play, null,
				"broadcast ShowPurchaseDiskUI", "frames 2", "tap BuyDisk1", "tap Yes", "wait \"api\":\"buyDisk\"", "frames 2", "tap OK",
				"tap GoldTab", "tap BuyGold1", "tap Yes", "wait \"api\":\"purchaseGold\"", "frames 2", "tap OK",
				"tap BuyGold3", "show UI Notice(Clone)", "tap Yes", "frames 2",
				"tap BuyCrystal1", "tap Yes", "wait \"api\":\"purchaseCancel\"", "frames 2", "show UI Notice(Clone)", "tap OK",
				(Action)(() => play.Activity.Paid = true),
				"tap BuyCrystal1", "tap Yes", "wait \"api\":\"purchaseConsume\"", "frames 2", "show UI Notice(Clone)", "tap OK", "show BuyEvent5");
			play.Passed();
			play.Has("labelPrice: KRW 3,300");
			play.Has("text: Not enough crystals");
			play.Has("text: Purchase canceled.");
			play.Has("Android: consumeItems");
			play.Has("text: Purchase complete.");
			Assert.Equal(10, (int)Me(play).Disks);
			Assert.Equal(21000, (int)Me(play).Gold);
			// The test's own arithmetic: 50 to start, less 5 and 10 spent, plus the 10 crystals
			// bought.
			Assert.Equal(50 - 5 - 10 + 10, (int)Me(play).Cash);
		}

		[Fact]
		public void L10_EventPackAndAPendingPurchaseRecoveredAtLogin()
		{
			Play play = new Play();
			Lobby(play, p =>
			{
				Me(p).EventFlag = 64;
				Me(p).SaleFlag = 8;
				dynamic pending = Activator.CreateInstance(((object)p.Activity).GetType().Assembly.GetType("Android.Purchase"));
				pending.ItemId = "crystal_30";
				pending.OrderId = "777";
				pending.PurchaseToken = "t";
				pending.PurchaseDate = "2026-01-01 00:00:00";
				// A purchase left pending before sign-in must be recovered at login, which leaves
				// Pending empty.
				p.Activity.Pending.Add(pending);
			},
				"tap EventPack1", "show UI Notice(Clone)",
				(Action)(() => play.Activity.Paid = true),
				"tap Yes", "wait \"api\":\"purchaseConsume\"", "frames 5", "show UIPurchaseEvent(Clone)");
			play.Passed();
			play.Has("text: Special offer: buy 40 crystals?");
			play.Has("is_purchase=1&sale_type=0");
			play.Has("sale_type=1");
			// 50 to start, plus 30 from the recovered pending purchase, plus 40 from the event
			// pack.
			Assert.Equal(50 + 30 + 40, (int)Me(play).Cash);
			Assert.Equal(0, (int)play.Activity.Pending.Count);
			play.Has("show: no object UIPurchaseEvent(Clone)");
		}

		[Fact]
		public void L11_InviteSendsKakaoThenServer_DailyCapStopsIt()
		{
			Play play = Lobby(new Play(), null, "broadcast ShowInviteUI", "wait \"api\":\"getInviteInfos\"", "frames 2", "tap Invite2/Invite", "tap Yes",
				"wait \"api\":\"sendInvite\"", "frames 2", "show InviteCount");
			play.Passed();
			play.Has("InviteCount: Friends invited: 1");
			// The Android message must be sent before the server's sendInvite request.
			Assert.True(play.Output.IndexOf("Android: sendMessage 2002") < play.Output.IndexOf("apitype=sendInvite"));
			Assert.Equal(1, (int)Me(play).InviteCount);
			Assert.Equal(6, (int)Me(play).Disks);
			// A second run records twenty invites made today before sign-in, so the tap is refused
			// with a notice and no message is sent.
			Play capped = Lobby(new Play(), p =>
			{
				for (int i = 0; i < 20; i++)
				{
					Me(p).Invites["x" + i] = DateTime.Now;
				}
			}, "broadcast ShowInviteUI", "wait \"api\":\"getInviteInfos\"", "frames 2", "tap Invite", "show UI Notice(Clone)");
			capped.Passed();
			capped.Lacks("Android: sendMessage");
			capped.Has("text: You cannot invite Dave any more today.");
		}

		[Fact]
		public void L12_MailBadgeListClaimOneAndAll()
		{
			Play play = new Play();
			bool empty = true, badge = false;
			List<string> rows = null, claimed = null;
			Lobby(play, null, (Action)(() =>
			{
				// Read before any mail exists, so the badge must start hidden.
				empty = Badge(play);
				Me(play).AddMail("1001", 0, 0, "1", "");
				Me(play).AddMail("", 1, 2, "200001,2", "");
				Me(play).AddMail("", 1, 4, "500", "");
				Me(play).AddMail("", 1, 5, "7", "");
				Me(play).AddMail("", 1, 7, "3", "");
				Me(play).AddMail("", 1, 3, "1", "");
				Me(play).AddMail("", 1, 1, "102", "");
				Me(play).AddMail("", 1, 6, "101002", "");
			}), "send ZombieServer RequestNewMail", "wait \"api\":\"newMail\"", "frames 2",
				(Action)(() => badge = Badge(play)),
				"broadcast ShowMessageUI", "wait \"api\":\"recvMail\"", "frames 2", "show MessageItem", (Action)(() => rows = MessageRows(play)),
				"tap Claim", "wait \"api\":\"confirmMail\"", "frames 2", (Action)(() => claimed = MessageRows(play)), "tap ClaimAll", "wait \"api\":\"confirmMail\"", "frames 2");
			play.Passed();
			Assert.False(empty);
			Assert.True(badge);
			foreach (string label in new string[] { "labelTop: From...", "labelBottom: A disk", "x2", "labelBottom: 500 gold", "labelBottom: 7 crystals", "labelBottom: 3 sentry gun parts" })
			{
				play.Has(label);
			}
			// A friend's disk shows the default photo, the server's presents the present; a reused row shows no
			// earlier mail's item.
			Assert.Contains("From...|A disk|default", rows);
			Assert.Contains("From the game|500 gold|present", rows);
			// Eight mails less the one claimed leave seven rows.
			Assert.Equal(7, claimed.Count);
			Assert.Single(claimed.FindAll(r => r.Contains("|3 sentry gun parts|")));
			dynamic me = Me(play);
			// ClaimAll empties the mailbox on the server.
			Assert.Equal(0, (int)me.Mail.Count);
			Assert.Equal(6, (int)me.Disks);
			Assert.Equal(2, (int)me.Consumables[200001]);
			Assert.Equal(20500, (int)me.Gold);
			Assert.Equal(57, (int)me.Cash);
			Assert.Equal(33, (int)me.Parts);
			Assert.Equal(1, (int)me.Sentryguns.Count);
			Assert.True((bool)me.Characters.ContainsKey(102) && (bool)me.Weapons.ContainsKey(101002));
			dynamic game = Game(play);
			// The client's ZombieServer fields must match the server's totals after the claims.
			Assert.Equal(new int[] { 20500, 57, 33, 6 }, new int[] { game.gold, game.crystal, game.sentrygunParts, game.diskCount });
		}

		// Each active mail row as "top|bottom|picture".
		static List<string> MessageRows(Play play)
		{
			List<string> rows = new List<string>();
			// Callers compare rows with Contains and FindAll, never by position.
			foreach (dynamic row in (Array)play.GameType("UnityEngine.Object").GetMethod("FindObjectsOfType", new Type[] { typeof(Type) }).Invoke(null, new object[] { play.GameType("UIMessageItem") }))
			{
				rows.Add(row.labelTop.text + "|" + row.labelBottom.text + "|" + row.photo.material.mainTexture.name);
			}
			return rows;
		}

		static bool Badge(Play play)
		{
			Type t = play.GameType("UINewMessage");
			dynamic badge = play.GameType("UnityEngine.Object").GetMethod("FindObjectOfType", new Type[] { typeof(Type) }).Invoke(null, new object[] { t });
			// The badge counts as shown when its sprite object is active.
			return badge.sprite.activeSelf;
		}

		[Fact]
		public void L13_DailyMissionsRewardNoticeAndWorldMission()
		{
			Play play = new Play();
			float progress = -1f;
			Lobby(play, null, "broadcast ShowDailyMissionUI", "wait \"api\":\"recvWorldMission\"", "frames 40", "show Mission1", "show WorldMission",
				(Action)(() => progress = ((dynamic)play.GameType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { play.GameType("UIMission") })).progress.sliderValue),
				"tap WorldMission");
			play.Passed();
			// A fresh player's world mission progress is 0.
			Assert.Equal(0f, progress);
			play.Has("labelMission: Score");
			play.Has("remainTime: ");
			// A second run marks the daily mission cleared before sign-in, so the reward notice
			// appears on entering the Lobby.
			Play reward = Lobby(new Play(), p =>
			{
				Me(p).EventFlag = 32;
				Game(p).cleardDailyMission = 1;
			}, "frames 5", "show UI Notice(Clone)", "tap OK");
			reward.Passed();
			reward.Has("text: Daily mission cleared! You got 500 gold.");
		}

		[Fact]
		public void L14_EventChainAfterTheRanking_SaleBadgesAndTargetedSale()
		{
			Play play = new Play();
			object targeting = null;
			Lobby(play, p =>
			{
				// One text notice and one image notice, added before sign-in so the main notice
				// popup shows both.
				dynamic text = Activator.CreateInstance(((object)p.Server).GetType().Assembly.GetType("GameServer.Notice"));
				text.Type = 1;
				text.Text = "Maintenance on Monday";
				dynamic image = Activator.CreateInstance(((object)p.Server).GetType().Assembly.GetType("GameServer.Notice"));
				image.Type = 2;
				image.Text = "http://cdn.example/notice.png";
				p.Server.Notices.Add(text);
				p.Server.Notices.Add(image);
				dynamic me = Me(p);
				me.DailyCash = 10;
				me.EventFlag = 1 | 4 | 64;
				me.ReturnUserReward = 1;
				me.LastRankingReward = 1;
				me.SaleFlag = 4 | 8;
			},
				"frames 10", "show UIMainNotice(Clone)", "tap NoticeClose", "frames 100", (Action)(() => System.Threading.Thread.Sleep(1500)), "frames 5", "tap NoticeClose", "frames 30",
				"show UI Notice(Clone)", "tap OK", "show UI Notice(Clone)", "tap OK", "frames 2", "show LastRankingList", "tap LastRankingClose", "frames 2",
				"show UI Notice(Clone)", "tap OK", "frames 2", "show EventPack1", "tap EventClose", "frames 2", "show UI Notice(Clone)", "tap OK", "frames 2",
				"show NotifyEvent", "show EVent giant king sale", "show SaleCash",
				(Action)(() => targeting = Prefs(play, "GetInt", "TargetingPopup0011000")));
			play.Passed();
			play.Has("labelText: Maintenance on Monday");
			foreach (string text in new string[] { "Here are today's free crystals!", "Write a review in the store and get free crystals!", "Your reward for last week's", "A friend woke you up!" })
			{
				play.Has("text: " + text);
			}
			play.Has("EventPack1 (active)");
			play.Has("show: no object NotifyEvent");
			play.Has("EVent giant king sale (active)");
			play.Has("SaleCash (inactive)");
			Assert.Equal(8, targeting);
			// 50 to start plus the 10 DailyCash.
			Assert.Equal(60, (int)Me(play).Cash);
		}

		[Fact]
		public void L15_Options()
		{
			Play play = new Play();
			object[] prefs = null;
			Lobby(play, null, "broadcast ShowOptionUI", "frames 2", "tap BGM", "tap FX", "tap Spec", "tap Push", "tap StatsTab", "show StatsPage",
				"tap Manage", "tap Contact",
				(Action)(() => prefs = new object[] { Prefs(play, "GetFloat", "volume_bgm"), Prefs(play, "GetFloat", "volume_effect"), Prefs(play, "GetInt", "specification"), Prefs(play, "GetInt", "isEnablePush"),
					Volume(play, "Music", "UnityEngine.AudioSource"), Volume(play, "OptionClose", "UIButtonSound") }),
				"tap DeveloperTab", "wait scene Credit", "wait scene Lobby");
			play.Passed();
			// Each tap turns its option off: both volumes 0, specification 1, push 0, and the live
			// Music source and button sound are muted too.
			Assert.Equal(new object[] { 0f, 0f, 1, 0, 0f, 0f }, prefs);
			Assert.Contains("changeAlarmPush False", (List<string>)play.Activity.Calls);
			play.Has("GameID: 1000");
			play.Has("OpenURL http://manage.example/");
			play.Has("OpenURL http://contact.example/");
		}

		// The volume of the AudioSource or UIButtonSound on the active object named name.
		static object Volume(Play play, string name, string type)
		{
			// A name with no matching object gives null here, and GetComponent then fails.
			dynamic go = play.GameType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });
			return go.GetComponent(play.GameType(type)).volume;
		}

		[Fact]
		public void L16_EachModeStartsAGame_TooFewDisksOpensTheDiskShop()
		{
			foreach (string mode in new string[] { "Normal", "Gold", "Hard", "Survival" })
			{
				// Each mode must reach the Stage scene, and its gamemode value is its position in
				// the mode list.
				Play play = Lobby(new Play(), null, "broadcast ShowSelectModeUI", "tap Mode" + mode, "wait \"api\":\"gameToken\"", "wait scene Loading", "wait scene Stage");
				play.Has("scene Stage");
				// Only output printed before the Stage scene is checked for exceptions.
				Assert.DoesNotContain("Exception:", play.Output.Substring(0, play.Output.IndexOf("scene Stage")));
				play.Has("gamemode=" + Array.IndexOf(new string[] { "Normal", "Gold", "Hard", "Survival" }, mode));
			}
			// With a single disk, Gold mode offers the disk shop instead of asking for a game
			// token.
			Play poor = Lobby(new Play(), p => Me(p).Disks = 1, "broadcast ShowSelectModeUI", "tap ModeGold", "show UI Notice(Clone)", "tap Yes", "frames 2", "show BuyDisk1");
			poor.Passed();
			poor.Has("Not enough disks");
			poor.Has("BuyDisk1 (active)");
			poor.Lacks("apitype=gameToken");
		}

		// The tutorial's texts, then BraveJoeT walks in and its equip tap picks the box up (the step ends), then the Lobby.
		[Fact]
		public void L17_TutorialRunsItsStepsAndReturnsToTheLobby_OptionsStartItAgain()
		{
			List<object> script = new List<object>();
			Play play = new Play();
			// Marking the tutorial as not yet completed sends sign-in to the Tutorial scene
			// instead of the Lobby.
			script.Add((Action)(() => play.Server.NewPlayerTutorialCompleted = false));
			script.AddRange(Login);
			script.AddRange(new object[] { "wait scene Tutorial 30", "wait \"api\":\"completedTutorial\"", "show TutorialText", "tap SequenceRoot", "show TutorialText", "tap SequenceRoot",
				"frames 40", "tap SequenceRoot", "frames 150", "show Player", "show Step3bPickup", "tap ButtonEquip", "tap Step4End", "wait scene Lobby",
				"wait \"api\":\"getPlayerLoginTimes\"", "broadcast ShowOptionUI", "frames 2", "tap TutorialButton", "tap Yes", "wait scene Tutorial" });
			play.Run(script.ToArray());
			play.Passed();
			play.Has("label: Zombies are coming!");
			play.Has("label: Slide the joystick");
			play.Has("Player (active) [Transform, CharacterController");
			play.Has("BraveJoeT");
			play.Has("Step3bPickup (active)");
			// Finishing the tutorial is recorded on the server player.
			Assert.True((bool)play.Server.Player("1000").TutorialCompleted);
		}

		// A member's stage ends with a new record passing Alice: the result asks for a review (Yes: store page and
		// reward) and shows the rank-up, whose boast goes to Alice once.
		[Fact]
		public void L18_RankUpBoastAndReviewReward()
		{
			Play play = new Play();
			Lobby(play, p =>
			{
				// The signed-in player starts at 50, below player 1001's 300, so a stage score of
				// 500 passes it.
				Me(p).Score = 50;
				p.Server.Player("1001").Score = 300;
			}, (Action)(() => Game(play).RequestGameToken((dynamic)Enum.ToObject(play.GameType("GameMode"), 0))), "wait scene Stage 30", "wait wave start 20",
				(Action)(() =>
				{
					// The stage ends as the player dies with 500 points.
					Type obj = play.GameType("UnityEngine.Object");
					object stage = obj.GetMethod("FindObjectOfType").Invoke(null, new object[] { play.GameType("Stage") });
					((dynamic)stage.GetType().GetField("_score", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stage)).Set(500);
					dynamic player = obj.GetMethod("FindObjectOfType").Invoke(null, new object[] { play.GameType("Player") });
					// With health at 1 and the blink state off, the next hit kills the player and
					// ends the stage.
					player.health = 1;
					player.stateBlink.enabled = false;
					player.PlayHitDamage(player.transform, (dynamic)play.GameType("GameData").GetMethod("GetHitDecision").Invoke(null, new object[] { 500001 }));
				}), "wait response={\"api\":\"gameRecord\" 10", "frames 5", "show UIResultNormal(Clone)", "show UI Rank Up(Clone)",
				"show UI Notice(Clone)", "tap Yes", "wait \"api\":\"gameReward\" 10", "frames 2", "show UI Notice(Clone)", "tap OK",
				"tap Boast", "tap Yes", "frames 2", "tap Boast");
			play.Passed();
			play.Has("text: Write a review and get 5!");
			play.Has("nickname: Alice");
			play.Has("OpenURL ");
			play.Has("text: You got 5 crystals for your review.");
			// 50 to start plus the 5 crystal review reward.
			Assert.Equal(55, (int)Me(play).Cash);
			// Only one message goes to player 1001; the second Boast tap is refused.
			Assert.Single(((List<string>)play.Activity.Calls).FindAll(c => c.StartsWith("sendMessage 1001 ")));
			play.Has("tap: Boast takes no touch");
		}
	}
}
