/*
 * Tests that drive the game end to end through a scripted Play. Each test sets the fake server's
 * state, replays the login steps in Enter, runs its own taps, waits, frames and shows, then checks
 * the collected output text with Has and Lacks and the server's state through dynamic properties.
 * A script mixes command strings with Action items, which run in their place in the sequence.
 * Lobby builds the list in a fixed order: setup first, then Enter, then the test's commands. Tests
 * whose actions need the Play itself create it first and pass it to the second overload.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class LobbyTests
	{
		// Login as a user does it (agreement, Kakao login, the title tap), then the lobby's first requests.
		static readonly object[] Enter = { "wait scene Login 30", "wait OnCompleteSetTokens()", "tap checkLeft", "tap checkRight", "tap Confirm",
			"frames 500", "tap KakaoLogin", "wait Android: showBanner", "frames 600", "tap UITitle", "wait scene Lobby", "wait recvDailyMission", "frames 30" };

		// A run that reaches the Lobby: setup (the server's state before the start), then the commands.
		static Play Lobby(Action<dynamic> setup, params object[] script)
		{
			// This starts a fresh Play, so it only suits tests whose actions never touch the Play
			// they run in.
			return Lobby(new Play(), setup, script);
		}

		static Play Lobby(Play play, Action<dynamic> setup, params object[] script)
		{
			List<object> all = new List<object>();
			// The setup runs as the first command, before the login steps, so the server already
			// holds the test's state when the game first calls it; play.Server is read only when
			// the action runs.
			all.Add((Action)(() => setup(play.Server)));
			all.AddRange(Enter);
			all.AddRange(script);
			play.Run(all.ToArray());
			// Passed is called before the Play is returned, so every caller's checks come after
			// it.
			play.Passed();
			return play;
		}

		// Waits for the server's answer to an api call.
		static string Answer(string api)
		{
			// Answer("sendDisk"), for example, gives wait "api":"sendDisk" with the quotes
			// included, so it matches the JSON of that reply.
			return "wait \"api\":\"" + api + "\"";
		}

		static dynamic Me(dynamic server)
		{
			// Player "1000" is the local user in every test; its ranking row shows the nickname
			// Me, and other players use ids from 1001 up.
			return server.Player("1000");
		}

		[Fact]
		public void EntryShowsTheServersMoneyDisksAndRecordAndOpensTheRanking()
		{
			// Only the money, disks and record are set here; the expected labelTime 00:00 and
			// labelCount +2 come from the server's defaults.
			Play play = Lobby(s => { dynamic p = Me(s); p.Gold = 1234; p.Cash = 56; p.Parts = 7; p.Disks = 7; p.HighScore = 4321; }, "show Lobby", "show ranking", "show shop");
			play.Has("\"highscore\":\"4321\"");
			play.Has("Gold: 1234\n  Crystal: 56\n  Parts: 7\n  labelTime: 00:00\n  labelCount: +2");
			play.Has("ranking (active)");
			play.Has("shop (inactive)");
		}

		[Fact]
		public void EachOpenEventSwitchesPanelThroughTheTweens()
		{
			// Ten frames follow each switch so the tweens finish before show inspects a panel. The
			// last switch is a broadcast of OpenRankingUI instead of a tap, and after it the shop
			// must be inactive.
			Play play = Lobby(s => { }, "tap OpenWeaponShop", "frames 10", "show shop", "show Weapon001", "tap OpenReadyUI", "frames 10", "show ready",
				"tap OpenSurvivalMissionUI", "frames 10", "show survivalMission", "show ready", "tap OpenRankingUI", "frames 10", "show ranking", "show survivalMission",
				"tap OpenSentrygunShop", "frames 10", "show Slot1", "broadcast OpenRankingUI", "frames 10", "show shop");
			play.Has("shop (active)");
			play.Has("Weapon001 (active)");
			play.Has("ready (active)");
			play.Has("survivalMission (active)");
			play.Has("ready (inactive)");
			play.Has("ranking (active)");
			// The "> show ..." prefix ties the state to that exact show command, so an earlier
			// line for the same panel cannot satisfy the check.
			play.Has("> show survivalMission\nsurvivalMission (inactive)");
			play.Has("Slot1 (active)");
			play.Has("> show shop\nshop (inactive)");
		}

		[Fact]
		public void FewerThanFiveDisksCountDownAndAskAgain()
		{
			Play play = new Play();
			// Enter is copied instead of calling Lobby because the server change has to land just
			// before the title tap, after login, not as the first step.
			List<object> script = new List<object>(Enter);
			// With a 4-second refill, 3 disks and a timer started now, the lobby shows a countdown
			// and an empty count label, and the script then waits for the server to report 4
			// disks.
			script.Insert(script.IndexOf("tap UITitle"), (Action)(() => { play.Server.DiskRefillSeconds = 4; Me(play.Server).Disks = 3; Me(play.Server).DiskTimer = DateTime.Now; }));
			script.AddRange(new object[] { "show UIRecord", "wait \"disk\":\"4\" 10" });
			play.Run(script.ToArray());
			play.Passed();
			play.Has("\"disk\":\"3\"");
			// Only the prefix 00:0 is checked, because the exact seconds depend on how long the
			// run took to reach the lobby.
			play.Has("  labelTime: 00:0");
			play.Has("  labelCount: \n");
		}

		[Fact]
		public void RankingSendsDisksRefusesWakesAndShowsDetail()
		{
			// Scores of 300, 200 and 100 order the rows as 1001, the local user and 1002, so those
			// are Rank1, Rank2 and Rank3. 1002, the row the wake-up is tapped on, gets no last
			// login time, unlike 1001 and 1003.
			Play play = Lobby(s =>
			{
				Me(s).Score = 200;
				dynamic alice = s.Player("1001");
				alice.Score = 300;
				alice.Kill = 42;
				alice.LastLogin = DateTime.Now;
				s.Player("1002").Score = 100;
				s.Player("1003").LastLogin = DateTime.Now;
			}, "show Rank2", "show Rank3", "tap Rank1/Send", "tap Yes", Answer("sendDisk"), "frames 40", "show Rank1", "tap Rank1/Send",
				"tap Rank2/Send", Answer("sendRefusal"), "tap Rank3/WakeUp", "frames 1", "show UI Notice(Clone)", "tap Yes", Answer("sendWakeup"), "frames 40", "show Rank3",
				"tap Rank1/UserInfo", Answer("getAppUserInfo"), "frames 2", "show UIRankItemUserInfo(Clone)");
			play.Has("Rank2 (active) [Transform, UIRankItem, RowName]\n  labelRank: \n  labelNickname: Me\n  labelPoint: 200");
			play.Has("  labelNickname: Bob\n  labelPoint: 100");
			play.Has("\"recv_id\":\"1001\",\"result\":\"0\"");
			// After the send, the row shows a cool-down starting at 0:59:5, and the second Send
			// tap on that row is refused.
			play.Has("  labelTime: 0:59:5");
			play.Has("tap: Rank1/Send takes no touch");
			play.Has("sendRefusal&sessionid");
			play.Has("is_ignore=1");
			play.Has("text: Wake up Bob? You get 2 disks.");
			play.Has("  labelWakeupTime: 23:59:5");
			play.Has("gameid=1001");
			play.Has("Kill: 42");
			// The refusal sent from the row after the local user's leaves IgnoreRecvDisk set on
			// the server, and the wake-up gives 1002 one ReturnUserReward.
			Assert.True(Me(play.Server).IgnoreRecvDisk);
			Assert.Equal(1, (int)play.Server.Player("1002").ReturnUserReward);
		}

		// The ranking panel is hidden during the send countdown and shown again after it ran out (the game's clock and
		// the send time are in whole seconds, so the wait is a second longer than the cool-down and its rounding).
		[Fact]
		public void ARowHiddenDuringTheSendCountdownTakesASendAfterIt()
		{
			// With a 2-second send cool-down plus rounding to whole seconds, 3.5 s of sleep
			// outlasts the countdown. Going to the weapon shop and back rebuilds the ranking
			// panel.
			Play play = Lobby(s => { s.DiskSendSeconds = 2; s.Player("1001").Score = 300; }, "tap Rank1/Send", "tap Yes", Answer("sendDisk"), "frames 2",
				"tap OpenWeaponShop", "frames 10", (Action)(() => System.Threading.Thread.Sleep(3500)), "tap OpenRankingUI", "frames 10", "tap Rank1/Send", "frames 1",
				"show UI Notice(Clone)");
			// Lacks searches the whole output, so no tap in this run may have been refused.
			play.Lacks("takes no touch");
			play.Has("> show UI Notice(Clone)\nUI Notice(Clone) (active)");
		}

		[Fact]
		public void RankingKeepsTheLocalUserAfterTheInfectionListOpens()
		{
			Play play = new Play();
			Lobby(play, s => { }, (Action)(() =>
			{
				// The Lobby object is found and passed to the static InfectionList by reflection,
				// which opens the infection list without a tap.
				object lobby = play.GameType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "Lobby" });
				play.GameType("Host.LobbyScene").GetMethod("InfectionList").Invoke(null, new object[] { lobby });
			}), "frames 2", "show Infection1", "show Infection3", "show Infection4", "broadcast RefreshRankingList", "show Rank4");
			// After the list opens and the ranking is refreshed, the local user must still have a
			// row, now at Rank4.
			play.Has("Rank4 (active) [Transform, UIRankItem, RowName]\n  labelRank: 4\n  labelNickname: Me");
			play.Has("> show Infection3\nInfection3 (active) [Transform, RowName, UIInfectionItem]\n  labelNickname: Infected by Carol");
			// Only three infection rows exist, so showing a fourth prints "show: no object".
			play.Has("> show Infection4\nshow: no object");
		}

		[Fact]
		public void SurvivalPanelListsLeagueAndTotalAndOpensTheInfo()
		{
			Play play = Lobby(s =>
			{
				Me(s).Friends.Add("1001");
				Me(s).SurvivalHighScore = 500;
				dynamic alice = s.Player("1001");
				alice.Nick = "Alice";
				alice.SurvivalHighScore = 900;
			}, "tap OpenSurvivalMissionUI", "frames 10", "show League1", "show League2", "tap TotalRank", "frames 2", "show Total1",
				"tap ShowSurvivalPointInfo", "tap ShowSurvivalRewardInfo", "frames 2", "show UISurvivalPointInfo(Clone)", "show UISurvivalRewardInfo(Clone)");
			// The 64.3% matches 900 / (900 + 500), rounded to one decimal.
			play.Has("League1 (active) [Transform, RowName, UISurvivalItemLeague]\n  labelRank: \n  labelContribution: 64.3%\n  labelScore: 900\n  labelNickname: Alice");
			play.Has("  labelScore: 500\n  labelNickname: Me");
			play.Has("Total1 (active)");
			play.Has("UISurvivalPointInfo(Clone) (active)");
			play.Has("UISurvivalRewardInfo(Clone) (active)");
		}

		[Fact]
		public void WeaponsBuyUpgradeCheckGoldAndSale()
		{
			Play play = Lobby(s => { Me(s).SaleFlag = 128; }, "tap OpenWeaponShop", "frames 10", "tap Weapon002", "show info", "tap WeaponSubmit", Answer("buyWeapon"),
				"frames 2", "tap WeaponSubmit", Answer("upgradeWeapon"), "frames 2", "show info");
			// SaleFlag 128 prices Weapon002 at 210, so the 20000 starting gold becomes 19790 after
			// the purchase.
			play.Has("labelPrice: 210");
			play.Has("\"gold\":\"19790\"");
			play.Has("Next: damage up");
			Assert.Equal(1, (int)Me(play.Server).Weapons[101002]);
			// A second run starts with only 100 gold; the game shows a notice and never sends a
			// buyWeapon request.
			Play poor = Lobby(s => { Me(s).Gold = 100; }, "tap OpenWeaponShop", "frames 10", "tap Weapon002", "tap WeaponSubmit", "frames 1", "show UI Notice(Clone)");
			poor.Has("Not enough gold");
			poor.Lacks("buyWeapon&");
		}

		[Fact]
		public void ConsumablesBuyNormalAndRandomWithConfirmation()
		{
			Play play = Lobby(s => { }, "tap OpenReadyUI", "frames 10", "tap Consumable200002", "tap ConsumablePurchase", Answer("buyConsumable"), "frames 2",
				"show Consumable200002", "tap RandomItem", "tap ConsumablePurchase", Answer("buyRandomConsumable"), "frames 2", "tap ConsumablePurchase", "frames 1",
				"show UI Notice(Clone)", "tap Yes", Answer("buyRandomConsumable"), "frames 2");
			play.Has("Consumable200002 (active) [Transform, BoxCollider, UIItemConsumableNormal]\n  count: 1");
			play.Has("text: You already hold a random item. Buy another for 150 gold?");
			Assert.Equal(1, (int)Me(play.Server).Consumables[200002]);
			// Starting gold 20000, less 120 for the normal item, 200 for the first random item and
			// 150 for the second, which the notice confirmed.
			Assert.Equal(20000 - 120 - 200 - 150, (int)Me(play.Server).Gold);
		}

		[Fact]
		public void CharactersBuyWithGoldAndCrystalLevelUpAndSelect()
		{
			Play play = Lobby(s => { }, "tap ShowCharacterUI", "frames 2", "show Locked102", "tap Character102", "show UI Notice(Clone)", "tap Yes", Answer("buyCharacter"),
				"frames 2", "show Locked102", "tap Character106", "tap Yes", Answer("buyCharacter"), "frames 2", "tap Character102", Answer("selectCharacter"), "frames 2",
				"show Equipped102", "tap LevelUp", Answer("levelupCharacter"), "frames 2", "show UIInfoCharacter", "show Crystal");
			play.Has("text: Buy Lovely Sue?");
			play.Has("Locked102 (active)");
			play.Has("Locked102 (inactive)");
			// Character 106 is bought with crystal (is_gold=0), so only the 1000 and 50 come out
			// of the gold.
			play.Has("characteridx=106&is_gold=0");
			play.Has("Equipped102 (active)");
			play.Has("labelName: Lovely Sue\n  labelDesc: Level 1. Stats grow with level 1.\n  labelLevel: Lv. 1");
			play.Has("Crystal: 30");
			Assert.Equal(102, (int)Me(play.Server).SelectedCharacter);
			Assert.Equal(20000 - 1000 - 50, (int)Me(play.Server).Gold);
		}

		[Fact]
		public void ASelectedCharacterNotOwnedTakesNoLevelUp()
		{
			// The selected character 102 is not owned, so its level shows 0, LevelUp is refused
			// and no levelupCharacter request is sent.
			Play play = Lobby(s => { Me(s).SelectedCharacter = 102; }, "tap ShowCharacterUI", "frames 2", "show UIInfoCharacter", "tap LevelUp");
			play.Has("labelLevel: Lv. 0");
			play.Has("tap: LevelUp takes no touch");
			play.Lacks("levelupCharacter&");
		}

		[Fact]
		public void SentryGunsBuyAssembleSelectSplitReinforceAndBook()
		{
			Play play = new Play();
			// Set from inside the run, after the second select; the test expects 0 there, meaning
			// no gun is selected at that point.
			int unequipped = -1;
			// The first reinforce runs with the server's default outcome. ReinforceFails is then
			// set so the second reinforce goes through the failure path, and the split and
			// reselect follow with both outcomes on record.
			Lobby(play, s => { }, "tap OpenSentrygunShop", "frames 10", "tap BuySentrygun", Answer("buySentrygun"), "frames 2", "tap UIBuySentrygun(Clone)",
				"frames 60", "tap AssembleSentrygun", Answer("buySentrygun"), "frames 90", "tap UIAssembleSentrygun(Clone)", "frames 60",
				"tap Slot1", "tap SentrygunSubmit", Answer("selectSentrygun"), "frames 2", "tap Reinforce", Answer("reinforceSentrygun"), "frames 2", "show UIReinforceSentrygun",
				(Action)(() => play.Server.ReinforceFails = true), "tap Reinforce", Answer("reinforceSentrygun"), "frames 2", "show UIReinforceSentrygun",
				"tap SentrygunSubmit", Answer("selectSentrygun"), "frames 2", (Action)(() => unequipped = (int)Me(play.Server).SelectedSentrygun),
				"tap Slot2", "tap SentrygunSplit", "tap Yes", Answer("splitSentrygun"), "frames 2", "show UISentrygun(Clone)",
				"tap Slot1", "tap SentrygunSubmit", Answer("selectSentrygun"), "frames 2", "tap Close",
				"tap ShowSentrygunBookUI", "tap Book300002", "show UISentrygunBookInfo(Clone)");
			play.Has("type=0");
			play.Has("type=1");
			play.Has("sentrygunid=1");
			play.Has("labelParts: 4\n> tap Reinforce");
			play.Has("\"sentrygun_part_count\":\"14\"");
			play.Has("labelParts: 4\n> tap SentrygunSubmit");
			play.Has("labelName: Sentry gun parts");
			play.Has("labelName: Dual sentry gun");
			Assert.Equal(0, unequipped);
			Assert.Equal(1, (int)Me(play.Server).Sentryguns.Count);
			Assert.Equal((int)Me(play.Server).Sentryguns[0].Id, (int)Me(play.Server).SelectedSentrygun);
			Assert.Equal(1, (int)Me(play.Server).Sentryguns[0].Level);
			Assert.Equal(30 - 10 - 2 - 4 + 5, (int)Me(play.Server).Parts);
		}

		[Fact]
		public void NineSentryGunsFillOnePage()
		{
			Play play = new Play();
			Lobby(play, s =>
			{
				// Nine guns of index 300001 are created from the game's own GameServer.Sentrygun
				// type. Because nine fit on one page, PageRight must leave the label at 1 / 1.
				for (int i = 1; i <= 9; i++)
				{
					dynamic gun = Activator.CreateInstance(play.GameType("GameServer.Sentrygun"));
					gun.Id = i;
					gun.Index = 300001;
					Me(s).Sentryguns.Add(gun);
				}
			}, "tap OpenSentrygunShop", "frames 10", "tap PageRight", "show labelPage");
			play.Has("labelPage: 1 / 1");
		}
	}
}
