// Stand-in for the game's server (api.php), CDN and log server: what the server keeps for one game id.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Sentrygun
	{
		public int Id, Index, Level;
	}

	// MainType 0 = from a friend, 1 = from the server; SubType as MessageSubType (0 disk ... 7 parts).
	public class Mail
	{
		public int Id, MainType, SubType;
		public string From = "", Message = "", Value = "", Time = "";
	}

	public class Infection
	{
		public int Id, CharacterIndex;
		public string From = "", Message = "";
	}

	// Type 1 = text, 2 = image URL.
	public class Notice
	{
		public int Type;
		public string Text = "";
	}

	public class State
	{
		public string GameId, Nick = "", Picture = "";
		public int Gold = 20000, Cash = 50, Parts = 30, Disks = 5;
		public DateTime DiskTimer = DateTime.Now;
		public Dictionary<int, int> Weapons = new Dictionary<int, int> { { 101001, 0 } };
		public Dictionary<int, int> Consumables = new Dictionary<int, int>();
		public int RandomConsumable;
		public Dictionary<int, int> Characters = new Dictionary<int, int> { { 101, 0 } };
		public int SelectedCharacter = 101, SelectedSentrygun;
		public List<Sentrygun> Sentryguns = new List<Sentrygun>();
		public int HighScore, Kill, MaxCombo, TotalGold, PlayCount, Score, LastWeekScore;
		public string Zone = "";
		public int Step, SurvivalPoint, SurvivalHighScore, SurvivalPlays;
		public DateTime SurvivalDay = DateTime.Today, MissionDay = DateTime.Today;
		public List<int> DailyMissions = new List<int>();
		public HashSet<int> MissionsDone = new HashSet<int>();
		public List<Mail> Mail = new List<Mail>();
		public List<Infection> Infections = new List<Infection>();
		public Dictionary<string, DateTime> DiskSends = new Dictionary<string, DateTime>();
		public Dictionary<string, DateTime> WakeupSends = new Dictionary<string, DateTime>();
		public Dictionary<string, DateTime> Invites = new Dictionary<string, DateTime>();
		public int InviteCount;
		public HashSet<string> Friends = new HashSet<string>();
		public DateTime LastLogin = DateTime.MinValue;
		public bool TutorialCompleted = true, IgnoreRecvDisk, Reviewed, HasPurchased;
		// One-shot values answered by the next gameOpen / getPlayerScores, then cleared (except SaleFlag and Withdraw).
		public int EventFlag, SaleFlag, DailyCash, ReturnUserReward, LastRankingReward, Withdraw;
		public Dictionary<string, int> GameTokens = new Dictionary<string, int>();
		public Dictionary<string, string> Transactions = new Dictionary<string, string>();
		public HashSet<string> Credited = new HashSet<string>();
		public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public int NextId = 1;

		public State(string gameId)
		{
			GameId = gameId;
		}

		public Mail AddMail(string from, int mainType, int subType, string value, string message)
		{
			Mail m = new Mail();
			m.Id = NextId++;
			m.From = from;
			m.MainType = mainType;
			m.SubType = subType;
			m.Value = value;
			m.Message = message;
			m.Time = Server.Time(DateTime.Now);
			Mail.Add(m);
			return m;
		}
	}
}
