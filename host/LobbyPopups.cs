// The lobby's pop-up prefabs (purchase, invite, mail, missions, notices, options, game mode), the event chain and
// the Tutorial and Credit scenes.
using System;
using System.Reflection;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class LobbyPopups
	{
		public static void Register()
		{
		}

		// Sets the Lobby's pop-up prefab fields, and builds the event chain and the sale badges under the Lobby.
		public static void Fill(Lobby lobby)
		{
			GameObject root = lobby.gameObject;
			lobby.purchase = Purchase();
			lobby.invite = Invite();
			lobby.message = Message();
			lobby.dailyMission = DailyMission();
			lobby.option = Option();
			lobby.gameMode = GameMode();
			Events(Child(root, "NotifyEvent"));
			GameObject king = Child(root, "EVent giant king sale");
			GameObject badges = Child(root, "SaleBadges");
			Badge(badges, SaleFlag.GiantKing, king);
			Badge(badges, SaleFlag.Cash, Child(root, "SaleCash"));
			Badge(badges, SaleFlag.SaleWeaponUpgrade, Child(root, "SaleWeaponUpgrade"));
			Badge(badges, SaleFlag.SaleCharacterLevelup, Child(root, "SaleCharacterLevelup"));
		}

		public static void Build(string name)
		{
			switch (name)
			{
			case "Tutorial":
				Tutorial();
				break;
			case "Credit":
				Credit();
				break;
			}
		}

		internal static UITweener Tween(GameObject go)
		{
			TweenScale tween = Add<TweenScale>(go);
			tween.duration = 0.2f;
			tween.ignoreTimeScale = false;
			tween.enabled = false;
			return tween;
		}

		// A pop-up prefab that closes (is destroyed) by the button named closeName.
		static GameObject Popup(string name, string closeName)
		{
			GameObject go = Prefab(name);
			Add<DestroyOnClick>(go);
			Button(go, closeName, go, "DestroySelf");
			return go;
		}

		static GameObject Clickable(GameObject parent, string name, bool active = true)
		{
			GameObject go = Child(parent, name, active);
			Add<BoxCollider>(go);
			return go;
		}

		// Tabs named <name>Tab that show the pages named <name>Page (or the given pages).
		static GameObject[] Tabs(GameObject parent, string[] names, GameObject[] pages)
		{
			UITabButtonRoot root = Add<UITabButtonRoot>(Child(parent, "tabRoot"));
			root.tabButtons = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				GameObject button = Clickable(root.gameObject, names[i] + "Tab");
				Add<UISprite>(Child(button, "icon")).spriteName = "tab_" + names[i].ToLowerInvariant();
				UITabButton tab = Add<UITabButton>(button);
				tab.tab = pages != null ? pages[i] : Child(parent, names[i] + "Page", false);
				root.tabButtons[i] = button;
			}
			return root.tabButtons;
		}

		// Disk, gold and crystal tabs (0, 1, 2) with one row per Product.xml item: BuyDisk1.., BuyGold1.., BuyCrystal1.. and the event packs BuyEvent5..
		static GameObject Purchase()
		{
			GameObject go = Popup("UIPurchase", "PurchaseClose");
			GameObject[] tabs = Tabs(go, new string[] { "Disk", "Gold", "Crystal" }, null);
			Add<UIPurchase>(go).tabRoot = tabs[0].transform.parent.gameObject;
			GameObject[] pages = { tabs[0].GetComponent<UITabButton>().tab, tabs[1].GetComponent<UITabButton>().tab, tabs[2].GetComponent<UITabButton>().tab };
			foreach (int i in GameData.itemDisks.Keys)
			{
				LobbyScene.Fill(Add<UIPurchaseDiskItem>(Clickable(pages[0], "BuyDisk" + i))).index = i;
			}
			foreach (int i in GameData.itemGolds.Keys)
			{
				LobbyScene.Fill(Add<UIPurchaseGoldItem>(Clickable(pages[1], "BuyGold" + i))).index = i;
			}
			foreach (int i in GameData.itemCristals.Keys)
			{
				if (GameData.itemCristals[i].storeId.Contains("event"))
				{
					LobbyScene.Fill(Add<UIPurchaseCrystalItemEvent>(Clickable(pages[2], "BuyEvent" + i))).index = i;
				}
				else
				{
					LobbyScene.Fill(Add<UIPurchaseCrystalItem>(Clickable(pages[2], "BuyCrystal" + i))).index = i;
				}
			}
			return go;
		}

		// Rows Invite1, Invite2... (pool InviteItem) each with a button Invite; the count label and the reward marks at 10, 20, 30 invites.
		static GameObject Invite()
		{
			GameObject go = Popup("UIInvite", "InviteClose");
			GameObject row = Prefab("InviteItem");
			UIInviteItem item = Add<UIInviteItem>(row);
			item.buttonInvite = Add<UIButton>(Button(row, "Invite", row, "OnButtonClick"));
			Add<RowName>(row).prefix = "Invite";
			LobbyScene.Fill(item);
			UIInviteList list = Add<UIInviteList>(Child(go, "InviteList"));
			Add<UIDraggablePanel>(list.gameObject);
			list.prefab = row;
			Add<UIInviteCount>(Label(go, "InviteCount").gameObject);
			for (int n = 10; n <= 30; n += 10)
			{
				UIRewardItem reward = Add<UIRewardItem>(Child(go, "Reward" + n));
				reward.clearCount = n;
				reward.clearMark = Child(reward.gameObject, "clearMark", false);
			}
			return go;
		}

		// Rows (pool MessageItem) each with a button Claim; ClaimAll takes every mail.
		static GameObject Message()
		{
			GameObject go = Popup("UIMessage", "MessageClose");
			GameObject row = Prefab("MessageItem");
			LobbyScene.Fill(Add<UIMessageItem>(row));
			Button(row, "Claim", row, "OnButtonClick");
			UIMessageList list = Add<UIMessageList>(Child(go, "MessageList"));
			Add<UIDraggablePanel>(list.gameObject);
			list.prefab = row;
			Button(go, "ClaimAll", list.gameObject, "RecieveAll");
			return go;
		}

		// Mission1.. (one row per daily mission) and the world mission panel WorldMission (a tap hides it).
		static GameObject DailyMission()
		{
			GameObject go = Popup("UIDailyMission", "DailyMissionClose");
			for (int i = 0; i < GameData.dailyMissions.Count; i++)
			{
				LobbyScene.Part<UIDailyMissionItem>(go, "Mission" + (i + 1)).index = i;
			}
			LobbyScene.Fill(Add<UIMission>(Clickable(go, "WorldMission")));
			return go;
		}

		// Buttons Logout, Unregister, TutorialButton, Manage, Contact; tabs Setting (checkboxes BGM, FX, Spec; Push),
		// Stats (with GameID and Version) and Developer (opens the Credit scene).
		static GameObject Option()
		{
			GameObject go = Popup("UIOption", "OptionClose");
			UIOption option = Add<UIOption>(go);
			option.gameManageUrl = "http://manage.example/";
			option.gamecContactUrl = "http://contact.example/";
			string[] buttons = { "Logout", "OnButtonLogout", "Unregister", "OnButtonUnregister", "TutorialButton", "OnButtonTutorial", "Manage", "OnButtonManage", "Contact", "OnButtonContact" };
			for (int i = 0; i < buttons.Length; i += 2)
			{
				Button(go, buttons[i], go, buttons[i + 1]);
			}
			GameObject setting = Child(go, "SettingPage", false);
			UIOptionSetting checks = Add<UIOptionSetting>(setting);
			checks.checkBGM = Check(setting, "BGM", go, "OnCheckboxBGM");
			checks.checkEffectSound = Check(setting, "FX", go, "OnCheckboxFX");
			checks.checkSpecification = Check(setting, "Spec", go, "OnCheckboxSpec");
			LobbyScene.Fill(Add<UIButtonPush>(Clickable(setting, "Push")));
			GameObject stats = Child(go, "StatsPage", false);
			LobbyScene.Fill(Add<UIOptionStats>(stats));
			Add<UIGameID>(Label(stats, "GameID").gameObject);
			Add<UIVersion>(Label(stats, "Version").gameObject);
			GameObject developer = Child(go, "DeveloperPage", false);
			Add<UIOptionDeveloper>(developer);
			Tabs(go, new string[] { "Setting", "Stats", "Developer" }, new GameObject[] { setting, stats, developer });
			return go;
		}

		static UICheckbox Check(GameObject parent, string name, GameObject receiver, string function)
		{
			UICheckbox box = Add<UICheckbox>(Clickable(parent, name));
			box.eventReceiver = receiver;
			box.functionName = function;
			return box;
		}

		// Buttons ModeNormal, ModeGold, ModeHard, ModeSurvival.
		static GameObject GameMode()
		{
			GameObject go = Popup("UIGameMode", "GameModeClose");
			UIGameMode mode = Add<UIGameMode>(go);
			foreach (string m in new string[] { "Normal", "Gold", "Hard", "Survival" })
			{
				Button(go, "Mode" + m, go, "GameStart" + m);
			}
			LobbyScene.Fill(mode);
			return go;
		}

		// The chain NotifyEvent plays after the ranking loads: one prefab per event bit, in this order.
		static void Events(GameObject go)
		{
			NotifyEvent notify = Add<NotifyEvent>(go);
			object[] list = { EventFlag.MainNotice, MainNotice(), EventFlag.DailyCash, Notice("DailyCash"), EventFlag.ReviewReward, Notice("ReviewNotice"),
				EventFlag.LastWeekRanking, LastRanking(), EventFlag.LastRankingReward, Notice("LastRankingReward"),
				EventFlag.ClearDailyMission, Add<ShowNoticeDailyMission>(Prefab("ShowNoticeDailyMission")).gameObject,
				EventFlag.PurchaseEvent, PurchaseEvent(), EventFlag.WakeupReward, Notice("WakeupReward") };
			notify.events = new NEventElement[list.Length / 2];
			for (int i = 0; i < list.Length; i += 2)
			{
				notify.events[i / 2] = new NEventElement();
				notify.events[i / 2].flag = (EventFlag)list[i];
				notify.events[i / 2].prefab = (GameObject)list[i + 1];
			}
		}

		static GameObject Notice(string textKey)
		{
			ShowNotice notice = Add<ShowNotice>(Prefab("ShowNotice" + textKey));
			notice.titleKey = "Announcement";
			notice.textKey = textKey;
			return notice.gameObject;
		}

		// The server notices one by one; NoticeClose shows the next.
		static GameObject MainNotice()
		{
			GameObject go = Prefab("UIMainNotice");
			LobbyScene.Fill(Add<UIMainNotice>(go));
			Button(go, "NoticeClose", go, "OnButtonClose");
			return go;
		}

		// Last week's ranking (pool LastRankItem); LastRankingClose goes on with the chain.
		static GameObject LastRanking()
		{
			GameObject go = Prefab("UILastRanking");
			GameObject row = Prefab("LastRankItem");
			LobbyScene.Fill(Add<UILastRankItem>(row));
			UILastRankingList list = Add<UILastRankingList>(Child(go, "LastRankingList"));
			Add<UIDraggablePanel>(list.gameObject);
			list.prefab = row;
			Add<DestroyOnClick>(go);
			Add<UIButtonBroadcastMessage>(go).message = "NextEvent";
			Button(go, "LastRankingClose", go, "OnClick");
			return go;
		}

		// The targeted sale pop-up: packs EventPack1..3 (crystal items 5..7); EventClose (or a bought pack) closes it and
		// goes on with the chain.
		static GameObject PurchaseEvent()
		{
			GameObject go = Prefab("UIPurchaseEvent");
			UIPurchaseEvent sale = Add<UIPurchaseEvent>(go);
			sale.events = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				UIPurchaseCrystalItemEvent pack = LobbyScene.Fill(Add<UIPurchaseCrystalItemEvent>(Clickable(go, "EventPack" + (i + 1), false)));
				pack.index = 5 + i;
				sale.events[i] = pack.gameObject;
			}
			Add<DestroyOnClick>(go);
			Add<UIButtonBroadcastMessage>(go).message = "NextEvent";
			Button(go, "EventClose", go, "OnClick");
			return go;
		}

		static void Badge(GameObject holder, SaleFlag flag, GameObject target)
		{
			DeactiveSaleFlag badge = Add<DeactiveSaleFlag>(holder);
			badge.flag = flag;
			badge.target = target;
		}

		// Steps Step1 (texts, a tap on SequenceRoot each), Step2 (a second), Step3 (a text), Step3aSpawn (BraveJoeT walks
		// in), Step3bPickup (a box falls at x 0: ButtonEquip), then Step4End: a tap leaves for the Lobby.
		static void Tutorial()
		{
			GameObject go = Root("Tutorial");
			Add<FadeInOut>(go).fadeTime = 0.5f;
			Tutorial tutorial = Add<Tutorial>(go);
			tutorial.stageUI = Child(go, "stageUI");
			tutorial.audioClear = Audio(go, 1f);
			GameObject ui = Root("UITutorial");
			UITutorialText text = LobbyScene.Fill(Add<UITutorialText>(Child(ui, "TutorialText", false)));
			Add<UITutorial>(ui).tutorialText = text.gameObject;
			GameObject touch = Child(ui, "TouchHere", false);
			GameObject steps = Root("SequenceRoot");
			Add<BoxCollider>(steps);
			Add<SequenceRoot>(steps);
			SequencePrintText first = Add<SequencePrintText>(Child(steps, "Step1"));
			first.touchObject = touch;
			first.keys = new string[] { "Tutorial01", "Tutorial02" };
			Add<SequenceTime>(Child(steps, "Step2")).time = 1f;
			SequencePrintText last = Add<SequencePrintText>(Child(steps, "Step3"));
			last.touchObject = touch;
			last.keys = new string[] { "Tutorial03" };
			StageScene.MainCamera();
			StageScene.Input();
			GameObject pools = Root("Pools");
			StageScene.Pool(pools, "ItemBox");
			StageScene.Pool(pools, "Audio");
			UnityEngine.Object.Instantiate(StageScene.Background());
			Add<SequenceSpawnPlayer>(Child(steps, "Step3aSpawn")).prefab = StageScene.PlayerPrefab(0, typeof(BraveJoeT));
			GameObject pickup = Child(steps, "Step3bPickup");
			Add<SequencePickupItemBox>(pickup);
			Add<TogglePlayerInput>(pickup).isEnable = true;
			SpawnTutorialItem item = Add<SpawnTutorialItem>(pickup);
			item.prefabs = StageScene.Box<ItemBoxHealth>("Health").gameObject;
			item.spawnTime = item.initTime = 10f;
			Broadcast(steps, "Step4End", "LoadLobby");
		}

		// The credits roll for three seconds, then the Lobby comes back.
		static void Credit()
		{
			GameObject steps = Root("Credit");
			Add<SequenceRoot>(steps);
			Add<SequenceTime>(Child(steps, "Roll")).time = 3f;
			Add<LoadLevel>(Child(steps, "Roll2Back")).levelName = "Lobby";
		}
	}
}
