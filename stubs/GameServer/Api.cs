// Stand-in for the game's server (api.php), CDN and log server: every apitype, answered from the players' state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		class Refusal : Exception
		{
			public string Sequence;

			public Refusal(string message, string sequence = null) : base(message)
			{
				Sequence = sequence;
			}
		}

		class Session
		{
			public State P;
			public int Seq;
			public bool Expired;
		}

		class Call
		{
			public Dictionary<string, string> Q;
			public State P;
			public string Json;
			public byte[] File;

			public string this[string key]
			{
				get
				{
					string v;
					return Q.TryGetValue(key, out v) ? v : "";
				}
			}

			public int I(string key)
			{
				int v;
				int.TryParse(this[key], out v);
				return v;
			}
		}

		delegate object[] Handler(Call c);

		readonly Dictionary<string, Handler> _api = new Dictionary<string, Handler>();
		readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
		readonly Dictionary<string, int> _drop = new Dictionary<string, int>();
		readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
		readonly Dictionary<string, XmlDocument> _docs = new Dictionary<string, XmlDocument>();
		readonly Random _random = new Random(1);
		long _transaction = 1000000000;
		const int MaxDisks = 5;
		static readonly string[] NoSession = { "gameConnectInfo", "gameOpen", "protocol" };
		static readonly object[] None = new object[0];

		// State and settings that tests read and set.
		public Dictionary<string, State> Players = new Dictionary<string, State>();
		public List<Notice> Notices = new List<Notice>();
		public int PatchType, BlockDays, Withdraw;
		public bool NewPlayerTutorialCompleted, ReinforceFails;
		public int DiskRefillSeconds = 480, DiskSendSeconds = 3600, WakeupSendSeconds = 86400, InviteSendSeconds = 2592000, SleepDays = 7;
		public int ReviewRewardCrystal = 5, WorldMissionGoal = 100000;

		public void ExpireSessions()
		{
			lock (_lock)
			{
				foreach (Session s in _sessions.Values)
				{
					s.Expired = true;
				}
			}
		}

		// The next count requests of this apitype get no answer, so the client's Requestor times out and resends.
		public void DropNext(string apitype, int count)
		{
			lock (_lock)
			{
				_drop[apitype] = count;
			}
		}

		public void NextError(string apitype, string errorMsg)
		{
			lock (_lock)
			{
				_errors[apitype] = errorMsg;
			}
		}

		public void GameOpenOutcome(int patchType, int blockDays, int withdraw)
		{
			PatchType = patchType;
			BlockDays = blockDays;
			Withdraw = withdraw;
		}

		// The state of a game id, made as a new player when unknown.
		public State Player(string gameId)
		{
			lock (_lock)
			{
				State p;
				if (!Players.TryGetValue(gameId, out p))
				{
					p = new State(gameId);
					p.TutorialCompleted = NewPlayerTutorialCompleted;
					foreach (XmlElement e in Data("GameData.xml", "DailyMission"))
					{
						p.DailyMissions.Add(N(e, "Index"));
					}
					foreach (XmlElement e in Data("GameData.xml", "SurvivalZone"))
					{
						p.Zone = e.GetAttribute("Zone");
						break;
					}
					Players[gameId] = p;
				}
				return p;
			}
		}

		byte[] Dispatch(Dictionary<string, string> q, string json, byte[] file)
		{
			Call c = new Call();
			c.Q = q;
			c.Json = json;
			c.File = file;
			string api = c["apitype"];
			string seq = q.ContainsKey("sequence") ? c["sequence"] : "0";
			Received.Add(api);
			int drop;
			if (_drop.TryGetValue(api, out drop) && drop > 0)
			{
				_drop[api] = drop - 1;
				return null;
			}
			JsonData a = new JsonData();
			try
			{
				string error;
				Handler h;
				if (_errors.TryGetValue(api, out error))
				{
					_errors.Remove(api);
					throw new Refusal(error);
				}
				if (!_api.TryGetValue(api, out h))
				{
					throw new Refusal("unknown apitype");
				}
				if (Array.IndexOf(NoSession, api) < 0)
				{
					Session s = FindSession(c);
					if (s == null)
					{
						throw new Refusal("invalid session");
					}
					if (s.Expired)
					{
						throw new Refusal("expired session");
					}
					if (!Players.ContainsKey(s.P.GameId))
					{
						throw new Refusal("not found GameUser");
					}
					if (seq != "0")
					{
						if (c.I("sequence") < s.Seq)
						{
							throw new Refusal("invalid sequence", (s.Seq + 1).ToString());
						}
						s.Seq = c.I("sequence");
					}
					c.P = s.P;
				}
				if (api == "fileLoad")
				{
					byte[] f;
					c.P.Files.TryGetValue(c["filekey"], out f);
					return Xor(f ?? new byte[0]);
				}
				object[] kv = h(c);
				a["api"] = api;
				a["error_code"] = "0";
				a["sequence"] = seq;
				for (int i = 0; i < kv.Length; i += 2)
				{
					a[(string)kv[i]] = kv[i + 1] as JsonData ?? new JsonData(Str(kv[i + 1]));
				}
			}
			catch (Exception e)
			{
				if (!(e is Refusal))
				{
					Console.WriteLine("GameServer: " + api + ": " + e);
				}
				a = new JsonData();
				a["api"] = api;
				a["error_code"] = "1";
				a["error_msg"] = e.Message;
				a["sequence"] = e is Refusal && ((Refusal)e).Sequence != null ? ((Refusal)e).Sequence : seq;
			}
			return Encoding.UTF8.GetBytes(a.ToJson());
		}

		Session FindSession(Call c)
		{
			Session s;
			if (c["sessionid"] == "" && c["gametoken"] != "")
			{
				foreach (Session x in _sessions.Values)
				{
					if (x.P.GameTokens.ContainsKey(c["gametoken"]))
					{
						return x;
					}
				}
			}
			_sessions.TryGetValue(c["sessionid"], out s);
			return s;
		}

		void InitApi()
		{
			_api["gameConnectInfo"] = c => new object[] { "connectHttps", "http://203.0.113.20:4443", "connectHttp", "http://203.0.113.20:480", "connectPatch", "http://cdn.example/game", "productXml", "/xml/Product.xml", "gameDataXml", "/xml/GameData.xml", "bossXml", "/xml/Boss.xml" };
			_api["gameOpen"] = GameOpen;
			_api["protocol"] = c => None;
			_api["gameClose"] = c =>
			{
				_sessions.Remove(c["sessionid"]);
				return None;
			};
			_api["recvNotice"] = c =>
			{
				JsonData rows = List();
				foreach (Notice n in Notices)
				{
					rows.Add(Row("type", n.Type, n.Type == 1 ? "content" : "url", n.Text));
				}
				return new object[] { "rows", rows };
			};
			_api["getRecord"] = c => new object[] { "highscore", c.P.HighScore, "kill", c.P.Kill, "maxcombo", c.P.MaxCombo, "gold", c.P.TotalGold, "playcount", c.P.PlayCount };
			_api["getDiskCount"] = c =>
			{
				int second = Refill(c.P);
				return new object[] { "disk", c.P.Disks, "second", second };
			};
			_api["getDiskSendInfos"] = c => new object[] { "rows", Sends(c.P.DiskSends) };
			_api["getWakeupSendInfos"] = c => new object[] { "rows", Sends(c.P.WakeupSends) };
			_api["getInviteInfos"] = c => new object[] { "rows", Sends(c.P.Invites) };
			_api["sendRefusal"] = c =>
			{
				c.P.IgnoreRecvDisk = c.I("is_ignore") != 0;
				return new object[] { "is_ignore", c.I("is_ignore") };
			};
			_api["recvRefusalList"] = c =>
			{
				JsonData rows = List();
				foreach (string id in c.P.Friends)
				{
					rows.Add(Row("gameid", id, "ignore_recvdisk", Player(id).IgnoreRecvDisk ? 1 : 0));
				}
				return new object[] { "rows", rows };
			};
			_api["recvDailyMission"] = c =>
			{
				NewDay(c.P);
				JsonData rows = List();
				foreach (int m in c.P.DailyMissions)
				{
					rows.Add(Row("index", m, "complete", c.P.MissionsDone.Contains(m) ? 1 : 0));
				}
				return new object[] { "rows", rows };
			};
			_api["getPlayerScore"] = c =>
			{
				State f = Known(c["gameid"]);
				return new object[] { "gameid", f.GameId, "score", f.Score, "lastweek_score", f.LastWeekScore, "ignore_recvdisk", f.IgnoreRecvDisk ? 1 : 0 };
			};
			_api["getPlayerScores"] = c =>
			{
				JsonData rows = List();
				foreach (State f in Friends(c, c["gameids"]))
				{
					rows.Add(Row("gameid", f.GameId, "score", f.Score, "lastweek_score", f.LastWeekScore, "ignore_recvdisk", f.IgnoreRecvDisk ? 1 : 0));
				}
				int reward = c.P.LastRankingReward;
				c.P.LastRankingReward = 0;
				return new object[] { "rows", rows, "is_recv_reward", reward };
			};
			_api["getPlayerLoginTimes"] = c =>
			{
				JsonData rows = List();
				foreach (State f in Friends(c, c["gameids"]))
				{
					if (f.LastLogin < DateTime.Now.AddDays(-SleepDays))
					{
						rows.Add(Row("gameid", f.GameId));
					}
				}
				return new object[] { "rows", rows };
			};
			_api["getAppUserInfo"] = c =>
			{
				State f = Known(c["gameid"]);
				Sentrygun g = Gun(f, f.SelectedSentrygun);
				return new object[] { "kill", f.Kill, "combo", f.MaxCombo, "point", f.SurvivalPoint, "rank", Rank(f, s => s.SurvivalHighScore), "sentrygunidx", g == null ? 0 : g.Index, "sentrygunlv", g == null ? 0 : g.Level, "characteridx", f.SelectedCharacter, "characterlv", Count(f.Characters, f.SelectedCharacter) };
			};
			_api["getSurviveInfos"] = c =>
			{
				NewDay(c.P);
				return new object[] { "group", c.P.Zone, "step", c.P.Step, "point", c.P.SurvivalPoint, "rank", Rank(c.P, s => s.SurvivalHighScore), "highscore", c.P.SurvivalHighScore, "today_play_count", c.P.SurvivalPlays };
			};
			_api["getSurviveFriends"] = c =>
			{
				JsonData rows = List();
				JsonData total = List();
				List<State> league = League(c.P);
				league.Sort((x, y) => y.SurvivalHighScore.CompareTo(x.SurvivalHighScore));
				for (int i = 0; i < league.Count; i++)
				{
					State f = league[i];
					rows.Add(Row("gameid", f.GameId, "kakao_nick", f.Nick, "kakao_picture_url", f.Picture, "highscore", f.SurvivalHighScore, "point", f.SurvivalPoint, "rank", i + 1));
					total.Add(Row("gameid", f.GameId, "kakao_nick", f.Nick, "kakao_picture_url", f.Picture, "highscore", f.SurvivalHighScore, "point", f.SurvivalPoint));
				}
				return new object[] { "rows", rows, "total", total };
			};
			_api["getPropertyGold"] = c => new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "sentrygun_part_count", c.P.Parts };
			_api["getPropertyWeapon"] = c => new object[] { "rows", Pairs(c.P.Weapons, "index", "upgrade") };
			_api["getPropertyConsumable"] = c => new object[] { "rows", Pairs(c.P.Consumables, "index", "count") };
			_api["getPropertyCharacter"] = c => new object[] { "rows", Pairs(c.P.Characters, "index", "level") };
			_api["getPropertySentrygun"] = c =>
			{
				JsonData rows = List();
				foreach (Sentrygun g in c.P.Sentryguns)
				{
					rows.Add(Row("id", g.Id, "index", g.Index, "level", g.Level));
				}
				return new object[] { "rows", rows };
			};
			_api["getPropertyRandomConsumable"] = c => new object[] { "index", c.P.RandomConsumable };
			_api["getCurrentEquipment"] = c => new object[] { "sentrygun_id", c.P.SelectedSentrygun, "character_index", c.P.SelectedCharacter };
			_api["gameToken"] = GameToken;
			_api["gameRecord"] = GameRecord;
			_api["buyWeapon"] = c =>
			{
				int idx = c.I("weaponidx");
				if (c.P.Weapons.ContainsKey(idx))
				{
					throw new Refusal("already owned");
				}
				Pay(c.P, Sale(N(Item("Weapon", "Index", idx), "Gold"), c.P.SaleFlag & 128), 0);
				c.P.Weapons[idx] = 0;
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "weaponidx", idx };
			};
			_api["upgradeWeapon"] = c =>
			{
				int idx = c.I("weaponidx");
				int level = Owned(c.P.Weapons, idx, 20);
				Pay(c.P, Sale(N(Item("Weapon", "Index", idx), "Lv" + (level + 1)), c.P.SaleFlag & 128), 0);
				c.P.Weapons[idx] = level + 1;
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "weaponidx", idx };
			};
			_api["buyConsumable"] = c =>
			{
				int idx = c.I("consumableidx");
				Pay(c.P, N(Item("Consumable", "Index", idx), "Gold"), 0);
				c.P.Consumables[idx] = Count(c.P.Consumables, idx) + 1;
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "consumableidx", idx, "count", c.P.Consumables[idx] };
			};
			_api["useConsumable"] = c =>
			{
				int idx = c.I("consumableidx");
				if (Count(c.P.Consumables, idx) <= 0)
				{
					throw new Refusal("not enough consumable");
				}
				c.P.Consumables[idx]--;
				return new object[] { "count", c.P.Consumables[idx] };
			};
			_api["buyRandomConsumable"] = c =>
			{
				int price = N(Item("RandomConsumableBuy", null, null), "Gold");
				Pay(c.P, c.P.RandomConsumable != 0 ? (int)(price * 0.75f) : price, 0);
				c.P.RandomConsumable = 400001 + _random.Next(7);
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "randomconsumableidx", c.P.RandomConsumable };
			};
			_api["useRandomConsumable"] = c =>
			{
				c.P.RandomConsumable = 0;
				return None;
			};
			_api["buySentrygun"] = BuySentrygun;
			_api["selectSentrygun"] = c =>
			{
				int id = c.I("sentrygunid");
				if (id != 0 && Gun(c.P, id) == null)
				{
					throw new Refusal("not owned");
				}
				c.P.SelectedSentrygun = id;
				return None;
			};
			_api["splitSentrygun"] = c =>
			{
				Sentrygun g = OwnedGun(c.P, c.I("sentrygunid"));
				c.P.Parts += Math.Max(1, N(Item("SentrygunAssembly", null, null), "Parts") / 2);
				c.P.Sentryguns.Remove(g);
				if (c.P.SelectedSentrygun == g.Id)
				{
					c.P.SelectedSentrygun = 0;
				}
				return new object[] { "sentrygunid", g.Id, "sentrygun_part_count", c.P.Parts };
			};
			_api["reinforceSentrygun"] = c =>
			{
				Sentrygun g = OwnedGun(c.P, c.I("sentrygunid"));
				if (g.Level + 1 >= 10)
				{
					throw new Refusal("max level");
				}
				int parts = N(Item("SentrygunReinforce", "Level", g.Level + 1), "Parts");
				if (c.P.Parts < parts)
				{
					throw new Refusal("not enough parts");
				}
				c.P.Parts -= parts;
				if (!ReinforceFails)
				{
					g.Level++;
				}
				return new object[] { "sentrygun_part_count", c.P.Parts, "sentrygunid", g.Id, "sentrygunlevel", ReinforceFails ? 0 : g.Level };
			};
			_api["buyCharacter"] = c =>
			{
				int idx = c.I("characteridx");
				if (c.P.Characters.ContainsKey(idx))
				{
					throw new Refusal("already owned");
				}
				XmlElement e = Item("Character", "Index", idx);
				Pay(c.P, c.I("is_gold") == 1 ? N(e, "Gold") : 0, c.I("is_gold") == 1 ? 0 : N(e, "Crystal"));
				c.P.Characters[idx] = 0;
				c.P.SaleFlag &= ~(idx == 104 ? 4 : idx == 105 ? 512 : idx == 106 ? 1024 : 0);
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "index", idx };
			};
			_api["levelupCharacter"] = c =>
			{
				int idx = c.I("characteridx");
				int level = Owned(c.P.Characters, idx, 20);
				Pay(c.P, Sale(N(Item("Character", "Index", idx), "Lv" + (level + 1)), c.P.SaleFlag & 256), 0);
				c.P.Characters[idx] = level + 1;
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "index", idx, "level", level + 1 };
			};
			_api["selectCharacter"] = c =>
			{
				int idx = c.I("characteridx");
				Owned(c.P.Characters, idx, int.MaxValue);
				c.P.SelectedCharacter = idx;
				return new object[] { "index", idx };
			};
			_api["relayCharacter"] = c =>
			{
				int idx = c.I("characteridx");
				int price = N(Item("RelayCharcter", "Index", idx), "Gold");
				if (c.P.Gold < price)
				{
					idx = 0;
				}
				else
				{
					c.P.Gold -= price;
				}
				return new object[] { "characteridx", idx, "gold", c.P.Gold, "cash", c.P.Cash };
			};
			_api["purchaseGold"] = c =>
			{
				XmlElement e = Item("Gold", "Index", c.I("index"));
				Pay(c.P, 0, N(e, "Crystal"));
				c.P.Gold += N(e, "Gain");
				return new object[] { "index", c.I("index"), "gold", c.P.Gold, "cash", c.P.Cash };
			};
			_api["buyDisk"] = c =>
			{
				XmlElement e = Item("Disk", "Index", c.I("diskidx"));
				Refill(c.P);
				Pay(c.P, 0, N(e, "Crystal"));
				c.P.Disks += N(e, "Gain");
				return new object[] { "gold", c.P.Gold, "cash", c.P.Cash, "diskCount", c.P.Disks };
			};
			_api["sendDisk"] = c => Send(c, c.P.DiskSends, DiskSendSeconds, true);
			_api["sendWakeup"] = c => Send(c, c.P.WakeupSends, WakeupSendSeconds, false);
			_api["sendInvite"] = SendInvite;
			_api["sendInfection"] = c =>
			{
				State f = Friends(c, c["gameid"])[0];
				Infection i = new Infection();
				i.Id = f.NextId++;
				i.From = c.P.GameId;
				i.Message = c["message"];
				i.CharacterIndex = c.I("character_index");
				f.Infections.Add(i);
				return new object[] { "recv_id", f.GameId };
			};
			_api["recvInfection"] = c =>
			{
				if (c.P.Infections.Count == 0)
				{
					return new object[] { "infection_id", 0 };
				}
				Infection i = c.P.Infections[0];
				c.P.Infections.RemoveAt(0);
				return new object[] { "infection_id", i.Id, "send_game_id", i.From, "message", i.Message, "character_index", i.CharacterIndex };
			};
			_api["newMail"] = c => new object[] { "count", c.P.Mail.Count };
			_api["recvMail"] = c =>
			{
				JsonData rows = List();
				foreach (Mail m in c.P.Mail)
				{
					rows.Add(Row("mail_id", m.Id, "send_game_id", m.From, "message", m.Message, "main_type", m.MainType, "sub_type", m.SubType, "value", m.Value, "send_datetime", m.Time));
				}
				return new object[] { "rows", rows };
			};
			_api["confirmMail"] = ConfirmMail;
			_api["recvWorldMission"] = c =>
			{
				int all = 0;
				foreach (State s in Players.Values)
				{
					all += s.Kill;
				}
				return new object[] { "clear", all >= WorldMissionGoal ? 1 : 0, "clear_count", WorldMissionGoal, "current_count", all, "my_count", c.P.Kill, "remain_sec", (int)(NextMonday() - DateTime.Now).TotalSeconds, "next_remain_sec", 60 };
			};
			_api["gameSignOut"] = c =>
			{
				c.P.Withdraw = 1;
				return None;
			};
			_api["gameSignOutCancel"] = c =>
			{
				c.P.Withdraw = 0;
				Withdraw = 0;
				return None;
			};
			_api["completedTutorial"] = c =>
			{
				c.P.TutorialCompleted = true;
				return None;
			};
			_api["purchaseRegist"] = c =>
			{
				string store = c["itemid"];
				Item("Crystal", "StoreId", store);
				string id = (++_transaction).ToString();
				c.P.Transactions[id] = store;
				return new object[] { "transactionId", id, "storeId", store };
			};
			_api["purchaseVerify"] = PurchaseVerify;
			_api["purchaseConsume"] = c =>
			{
				JsonData ids = JsonMapper.ToObject(c.Json ?? "[]");
				for (int i = 0; i < ids.Count; i++)
				{
					c.P.Transactions.Remove(ids[i].ToString());
				}
				return None;
			};
			_api["purchaseCancel"] = c =>
			{
				c.P.Transactions.Remove(c["transactionId"]);
				return None;
			};
			_api["gameReward"] = c =>
			{
				if (c.I("reward_type") == 1 && !c.P.Reviewed)
				{
					c.P.Reviewed = true;
					c.P.Cash += ReviewRewardCrystal;
				}
				return new object[] { "reward_type", c.I("reward_type"), "reward_value", c.P.Cash };
			};
			// ProtocolAsync's older apitypes.
			_api["fileList"] = c =>
			{
				JsonData rows = List();
				foreach (string key in c.P.Files.Keys)
				{
					rows.Add(Row("filekey", key));
				}
				return new object[] { "rows", rows };
			};
			_api["fileSave"] = c =>
			{
				c.P.Files[c["filekey"]] = c.File ?? new byte[0];
				return None;
			};
			_api["fileDelete"] = c =>
			{
				c.P.Files.Remove(c["filekey"]);
				return None;
			};
			_api["fileLoad"] = c => None;
			_api["getWorldKills"] = c =>
			{
				int all = 0;
				foreach (State s in Players.Values)
				{
					all += s.Kill;
				}
				return new object[] { "kill", all };
			};
			string[] names = { "Kill", "HighScore", "MaxCombo" };
			Func<State, int>[] keys = { s => s.Kill, s => s.HighScore, s => s.MaxCombo };
			for (int k = 0; k < 3; k++)
			{
				Func<State, int> key = keys[k];
				_api["getMyRankOf" + names[k]] = c => new object[] { "rank", Rank(c.P, key) };
				_api["getRankRangeOf" + (k == 1 ? "HightScore" : names[k])] = c =>
				{
					List<State> league = League(c.P);
					league.Sort((x, y) => key(y).CompareTo(key(x)));
					JsonData rows = List();
					for (int r = Math.Max(1, c.I("min")); r <= league.Count && r < Math.Max(1, c.I("min")) + c.I("num"); r++)
					{
						rows.Add(Row("rank", r, "gameid", league[r - 1].GameId, "value", key(league[r - 1])));
					}
					return new object[] { "rows", rows };
				};
			}
		}

		object[] GameOpen(Call c)
		{
			string id = c["gameid"];
			if (id == "")
			{
				throw new Refusal("not found GameUser");
			}
			State p = Player(id);
			p.Nick = c["kakao_nick"];
			p.Picture = c["kakao_picture_url"];
			Session s = new Session();
			s.P = p;
			s.Seq = c.I("sequence");
			string sid = Guid.NewGuid().ToString("N");
			_sessions[sid] = s;
			int cash = p.DailyCash;
			int reward = p.ReturnUserReward;
			int events = p.EventFlag;
			p.Cash += cash;
			p.DailyCash = p.ReturnUserReward = p.EventFlag = 0;
			p.LastLogin = DateTime.Now;
			return new object[] { "sessionid", sid, "server_time", Time(DateTime.Now), "ranking_uptime", Time(NextMonday()),
				"send_disk", DiskSendSeconds, "send_invite", InviteSendSeconds, "send_wakeup", WakeupSendSeconds,
				"review_reward_crystal", ReviewRewardCrystal, "review_url", "http://store.example/review", "app_url", "http://store.example/app",
				"event_flag", events, "dailycash", cash, "return_user_reward", reward, "completed_tutorial", p.TutorialCompleted ? 1 : 0,
				"invite_count", p.InviteCount, "invite_today_count", TodayInvites(p), "appstore_submission", 0,
				"patch_type", PatchType, "withdraw", Math.Max(Withdraw, p.Withdraw), "blockdays", BlockDays,
				"have_purchased_experience", p.HasPurchased ? 1 : 0, "saleinfo", p.SaleFlag };
		}

		// Normal and Survival take one disk, Gold and Hard two.
		object[] GameToken(Call c)
		{
			int mode = c.I("gamemode");
			int need = mode == 1 || mode == 2 ? 2 : 1;
			Refill(c.P);
			if (c.P.Disks < need)
			{
				throw new Refusal("not enough disk");
			}
			c.P.Disks -= need;
			if (mode == 3)
			{
				NewDay(c.P);
				c.P.SurvivalPlays++;
			}
			string token = Guid.NewGuid().ToString("N");
			c.P.GameTokens[token] = mode;
			return new object[] { "gametoken", token, "gamemode", mode };
		}

		// Character 102 earns double gold. The token stays good for the game's restarts; a cleared daily mission pays its
		// GameData.xml reward (RewardType as MessageSubType: 0 disks, 4 gold, 5 crystals) once a day.
		object[] GameRecord(Call c)
		{
			State p = c.P;
			int mode;
			if (!p.GameTokens.TryGetValue(c["gametoken"], out mode))
			{
				throw new Refusal("invalid gametoken");
			}
			int score = c.I("score");
			int gold = c.I("gold") * (p.SelectedCharacter == 102 ? 2 : 1);
			p.Kill += c.I("kill");
			p.MaxCombo = Math.Max(p.MaxCombo, c.I("maxcombo"));
			p.HighScore = Math.Max(p.HighScore, score);
			p.PlayCount++;
			p.TotalGold += gold;
			p.Gold += gold;
			if (mode == 3)
			{
				p.SurvivalHighScore = Math.Max(p.SurvivalHighScore, score);
				p.SurvivalPoint += score;
			}
			else
			{
				p.Score = Math.Max(p.Score, score);
			}
			NewDay(p);
			if (p.DailyMissions.Contains(c.I("cleared_dailymission")) && p.MissionsDone.Add(c.I("cleared_dailymission")))
			{
				foreach (XmlElement e in Data("GameData.xml", "DailyMission"))
				{
					if (N(e, "Index") == c.I("cleared_dailymission"))
					{
						Credit(p, N(e, "RewardType"), e.GetAttribute("RewardValue"));
					}
				}
			}
			return new object[] { "gold", gold };
		}

		// type 0 buys with gold (or crystal when the gold price is 0), type 1 assembles from parts; the gun is the first kind not owned.
		object[] BuySentrygun(Call c)
		{
			State p = c.P;
			int index = c.Q.ContainsKey("sentrygunidx") ? c.I("sentrygunidx") : -1;
			List<int> all = new List<int>();
			foreach (XmlElement e in Data("GameData.xml", "Sentrygun"))
			{
				all.Add(N(e, "Index"));
				if (index < 0 && p.Sentryguns.Find(g => g.Index == all[all.Count - 1]) == null)
				{
					index = all[all.Count - 1];
				}
			}
			if (index < 0)
			{
				if (all.Count == 0)
				{
					throw new Refusal("unknown Sentrygun");
				}
				index = all[_random.Next(all.Count)];
			}
			if (c.I("type") == 1)
			{
				int parts = N(Item("SentrygunAssembly", null, null), "Parts");
				if (p.Parts < parts)
				{
					throw new Refusal("not enough parts");
				}
				p.Parts -= parts;
			}
			else
			{
				XmlElement e = Item("SentrygunBuy", null, null);
				Pay(p, N(e, "Gold"), N(e, "Gold") > 0 ? 0 : N(e, "Crystal"));
			}
			Sentrygun gun = new Sentrygun();
			gun.Id = p.NextId++;
			gun.Index = index;
			p.Sentryguns.Add(gun);
			return new object[] { "gold", p.Gold, "cash", p.Cash, "sentrygun_part_count", p.Parts, "id", gun.Id, "index", gun.Index, "level", gun.Level };
		}

		// sendDisk / sendWakeup: result -1 when the friend refuses; a disk arrives in the friend's mail.
		object[] Send(Call c, Dictionary<string, DateTime> sends, int seconds, bool disk)
		{
			State f = Friends(c, c["gameid"])[0];
			CoolDown(sends, f.GameId, seconds);
			if (f.IgnoreRecvDisk)
			{
				return new object[] { "recv_id", f.GameId, "result", -1 };
			}
			sends[f.GameId] = DateTime.Now;
			if (disk)
			{
				f.AddMail(c.P.GameId, 0, 0, "1", "");
			}
			else
			{
				f.ReturnUserReward = 1;
			}
			return new object[] { "recv_id", f.GameId, "result", 0, "recv_time", Time(sends[f.GameId]) };
		}

		// Up to 20 a day; each invite gives a disk, every tenth a mail with 1000 gold.
		object[] SendInvite(Call c)
		{
			State p = c.P;
			string id = c["recv_gameid"];
			if (TodayInvites(p) >= 20)
			{
				throw new Refusal("invite limit");
			}
			CoolDown(p.Invites, id, InviteSendSeconds);
			p.Invites[id] = DateTime.Now;
			p.InviteCount++;
			Refill(p);
			p.Disks++;
			int mail = p.InviteCount % 10 == 0 ? 1 : 0;
			if (mail == 1)
			{
				p.AddMail("", 1, 4, "1000", "");
			}
			return new object[] { "recv_id", id, "recv_time", Time(p.Invites[id]), "disk_count", p.Disks, "gold", p.Gold, "invite_count", p.InviteCount, "is_recv_mail", mail };
		}

		// Gives the player what a value of this MessageSubType holds ("index" or "index,count").
		void Credit(State p, int subType, string value)
		{
			string[] v = value.Split(',');
			int n = int.Parse(v[0]);
			switch (subType)
			{
			case 0:
				Refill(p);
				p.Disks += n;
				break;
			case 1:
				p.Characters[n] = Count(p.Characters, n);
				break;
			case 2:
				p.Consumables[n] = Count(p.Consumables, n) + int.Parse(v[1]);
				break;
			case 3:
				Sentrygun g = new Sentrygun();
				g.Id = p.NextId++;
				g.Index = n;
				p.Sentryguns.Add(g);
				break;
			case 4:
				p.Gold += n;
				break;
			case 5:
				p.Cash += n;
				break;
			case 6:
				p.Weapons[n] = Count(p.Weapons, n);
				break;
			case 7:
				p.Parts += n;
				break;
			}
		}

		object[] ConfirmMail(Call c)
		{
			State p = c.P;
			JsonData rows = List();
			foreach (string id in c["mailids"].Split(','))
			{
				Mail m = p.Mail.Find(x => x.Id.ToString() == id);
				if (m == null)
				{
					continue;
				}
				Credit(p, m.SubType, m.Value);
				p.Mail.Remove(m);
				rows.Add(Row("mailid", m.Id, "main_type", m.MainType, "sub_type", m.SubType, "value", m.Value));
			}
			return new object[] { "rows", rows };
		}

		// The body is the store's Purchases array; each order is credited once (crystals = the Crystal item's Gain).
		object[] PurchaseVerify(Call c)
		{
			State p = c.P;
			JsonData list = JsonMapper.ToObject(c.Json ?? "[]");
			JsonData rows = List();
			for (int i = 0; i < list.Count; i++)
			{
				JsonData e = list[i].IsString ? JsonMapper.ToObject((string)list[i]) : list[i];
				string order = (string)e["OrderId"];
				int gain = N(Item("Crystal", "StoreId", (string)e["ItemId"]), "Gain");
				if (p.Credited.Add(order))
				{
					p.Cash += gain;
					p.HasPurchased = true;
					if (c.I("sale_type") == 0 && (p.SaleFlag & 2) != 0)
					{
						p.SaleFlag = (p.SaleFlag & ~2) | 128 | 256;
					}
				}
				rows.Add(Row("transactionId", order, "item_price", gain * 100));
			}
			return new object[] { "is_purchase", c.I("is_purchase"), "sale_type", c.I("sale_type"), "rows", rows };
		}

		// Disks refill one per DiskRefillSeconds up to 5; answers the seconds to the next one (0 when full).
		int Refill(State p)
		{
			DateTime now = DateTime.Now;
			if (p.Disks < MaxDisks)
			{
				int n = (int)((now - p.DiskTimer).TotalSeconds / DiskRefillSeconds);
				p.Disks = Math.Min(MaxDisks, p.Disks + n);
				p.DiskTimer = p.DiskTimer.AddSeconds(n * DiskRefillSeconds);
			}
			if (p.Disks >= MaxDisks)
			{
				p.DiskTimer = now;
				return 0;
			}
			return (int)Math.Ceiling(DiskRefillSeconds - (now - p.DiskTimer).TotalSeconds);
		}

		static void NewDay(State p)
		{
			if (p.MissionDay != DateTime.Today)
			{
				p.MissionDay = DateTime.Today;
				p.MissionsDone.Clear();
			}
			if (p.SurvivalDay != DateTime.Today)
			{
				p.SurvivalDay = DateTime.Today;
				p.SurvivalPlays = 0;
			}
		}

		static void Pay(State p, int gold, int cash)
		{
			if (p.Gold < gold)
			{
				throw new Refusal("not enough gold");
			}
			if (p.Cash < cash)
			{
				throw new Refusal("not enough cash");
			}
			p.Gold -= gold;
			p.Cash -= cash;
		}

		static int Sale(int price, int bit)
		{
			return bit != 0 ? (int)(price * 0.7f + 0.5f) : price;
		}

		static void CoolDown(Dictionary<string, DateTime> sends, string id, int seconds)
		{
			DateTime t;
			if (sends.TryGetValue(id, out t) && (DateTime.Now - t).TotalSeconds < seconds)
			{
				throw new Refusal("cool time");
			}
		}

		static int TodayInvites(State p)
		{
			int n = 0;
			foreach (DateTime t in p.Invites.Values)
			{
				n += t.Date == DateTime.Today ? 1 : 0;
			}
			return n;
		}

		static int Count(Dictionary<int, int> d, int key)
		{
			int v;
			d.TryGetValue(key, out v);
			return v;
		}

		static int Owned(Dictionary<int, int> d, int key, int max)
		{
			int v;
			if (!d.TryGetValue(key, out v))
			{
				throw new Refusal("not owned");
			}
			if (v >= max)
			{
				throw new Refusal("max level");
			}
			return v;
		}

		static Sentrygun Gun(State p, int id)
		{
			return p.Sentryguns.Find(g => g.Id == id);
		}

		static Sentrygun OwnedGun(State p, int id)
		{
			Sentrygun g = Gun(p, id);
			if (g == null)
			{
				throw new Refusal("not owned");
			}
			return g;
		}

		State Known(string id)
		{
			State p;
			if (!Players.TryGetValue(id, out p))
			{
				throw new Refusal("not found GameUser");
			}
			return p;
		}

		// The ids the client sends become the player's friends (and players of their own).
		List<State> Friends(Call c, string ids)
		{
			List<State> list = new List<State>();
			foreach (string id in ids.Split(','))
			{
				if (id.Length > 0)
				{
					if (id != c.P.GameId)
					{
						c.P.Friends.Add(id);
					}
					list.Add(Player(id));
				}
			}
			return list;
		}

		List<State> League(State p)
		{
			List<State> list = new List<State> { p };
			foreach (string id in p.Friends)
			{
				list.Add(Player(id));
			}
			return list;
		}

		int Rank(State p, Func<State, int> key)
		{
			int rank = 1;
			foreach (State f in League(p))
			{
				rank += key(f) > key(p) ? 1 : 0;
			}
			return rank;
		}

		XmlNodeList Data(string file, string tag)
		{
			XmlDocument d;
			if (!_docs.TryGetValue(file, out d))
			{
				d = new XmlDocument();
				string path = Path.Combine(_data, file);
				if (File.Exists(path))
				{
					d.Load(path);
					_docs[file] = d;
				}
			}
			return d.GetElementsByTagName(tag);
		}

		// The Product.xml element with this tag (and key attribute value, when given).
		XmlElement Item(string tag, string key, object value)
		{
			foreach (XmlElement e in Data("Product.xml", tag))
			{
				if (key == null || e.GetAttribute(key) == Str(value))
				{
					return e;
				}
			}
			throw new Refusal("unknown " + tag + " " + value);
		}

		static int N(XmlElement e, string attribute)
		{
			return int.Parse(e.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		static string Str(object v)
		{
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		static DateTime NextMonday()
		{
			DateTime d = DateTime.Today.AddDays(1);
			while (d.DayOfWeek != DayOfWeek.Monday)
			{
				d = d.AddDays(1);
			}
			return d;
		}

		static JsonData Sends(Dictionary<string, DateTime> sends)
		{
			JsonData rows = List();
			foreach (KeyValuePair<string, DateTime> kv in sends)
			{
				rows.Add(Row("recv_gameid", kv.Key, "send_datetime", Time(kv.Value)));
			}
			return rows;
		}

		static JsonData Pairs(Dictionary<int, int> d, string key, string value)
		{
			JsonData rows = List();
			foreach (KeyValuePair<int, int> kv in d)
			{
				rows.Add(Row(key, kv.Key, value, kv.Value));
			}
			return rows;
		}

		static JsonData Row(params object[] kv)
		{
			JsonData j = new JsonData();
			j.SetJsonType(JsonType.Object);
			for (int i = 0; i < kv.Length; i += 2)
			{
				j[(string)kv[i]] = new JsonData(Str(kv[i + 1]));
			}
			return j;
		}

		static JsonData List()
		{
			JsonData j = new JsonData();
			j.SetJsonType(JsonType.Array);
			return j;
		}
	}
}
