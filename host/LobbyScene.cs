// The Lobby, Tutorial and Credit scenes and the lobby's prefabs, built as the plainest objects the scripts need.
using System;
using System.Reflection;
using UnityEngine;
using static Host.Build;

namespace Host
{
	// Names a pooled list row by its place (rows sit ITEM_HEIGHT apart): Rank1, Rank2..., so that a user can tap one.
	public class RowName : MonoBehaviour
	{
		/// <summary>
		/// Put before the row's number. The builders below set it to Rank, League, Total or
		/// Infection, so rows read Rank1, League2, Infection3 and so on.
		/// </summary>
		public string prefix;
		/// <summary>
		/// Spacing of the rows in local units. The row number divides the row's downward offset by
		/// this value, so it must not be zero.
		/// </summary>
		public float height = 70f;

		/// <summary>
		/// LateUpdate runs after every Update of the frame, so a row that its list moved this frame
		/// is named by its new place.
		/// </summary>
		void LateUpdate()
		{
			// Example: a localPosition.y of -140 with height 70 gives -(-140)/70 = 2, plus 1, so
			// the name is Rank3. A y of 0 gives Rank1, and -100 rounds 1.43 to 1 and gives Rank2.
			// A row above the origin gets a number of 0 or less.
			name = prefix + (1 + Mathf.RoundToInt(-transform.localPosition.y / height));
		}
	}

	/// <summary>
	/// Builds the Lobby scene's object tree and registers the lobby's prefab builders. Every other
	/// name sent to Build, and the remaining prefabs, are handled by LobbyPopups.
	/// </summary>
	public static class LobbyScene
	{
		/// <summary>
		/// Lobby() passes each name to Broadcast twice, once as the child's name and once as the
		/// message it sends. The object to tap and the message it raises therefore share one name.
		/// </summary>
		static readonly string[] Events = { "OpenRankingUI", "OpenWeaponShop", "OpenSentrygunShop", "OpenReadyUI", "OpenSurvivalMissionUI",
			"ShowSelectModeUI", "GameStartNormal", "GameStartSurvival", "ShowDailyMissionUI", "ShowInviteUI", "ShowMessageUI", "ShowOptionUI",
			"ShowPurchaseDiskUI", "ShowPurchaseGoldUI", "ShowPurchaseCrystalUI", "ShowCharacterUI", "BuySentrygun", "AssembleSentrygun",
			"ShowSentrygunBookUI", "ShowRankBonusInfo", "ShowSurvivalPointInfo", "ShowSurvivalRewardInfo", "ApplicationQuit" };

		// Adds the lobby's prefab builders to Assets.Builders.
		public static void Register()
		{
			// Each builder is a lambda that runs whenever it is called. Both gun popups go through
			// GunPopup, which needs the script type to declare a public level field.
			Assets.Builders["GUI/UI BuySentrygun"] = () => GunPopup<UIBuySentrygun>("UIBuySentrygun");
			Assets.Builders["GUI/UI Assemble Sentrygun"] = () => GunPopup<UIAssembleSentrygun>("UIAssembleSentrygun");
			// The rows' pictures: a friend's default photo and the present of a mail from the server.
			Assets.Builders["Texture/default"] = () => new Texture2D { name = "default" };
			Assets.Builders["Texture/present"] = () => new Texture2D { name = "present" };
			// LobbyPopups adds its own builders after the lobby's.
			LobbyPopups.Register();
		}

		public static void Build(string name)
		{
			// Only Lobby is built here. Tutorial and Credit, which Scenes.Load also routes to this
			// method, fall to LobbyPopups.Build together with any other name.
			switch (name)
			{
			case "Lobby":
				Lobby();
				break;
			default:
				LobbyPopups.Build(name);
				break;
			}
		}

		// Gives each unset widget, tween or object field of c a blank child named after it (game scripts filled in turn).
		internal static T Fill<T>(T c) where T : Component
		{
			// Only public instance fields are seen, so private fields are never given a child.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				// Fields whose type is not a Unity object are skipped. This includes arrays such
				// as GameObject[], which is why callers set arrays by hand. Fields that already
				// hold an object are also skipped, so a part set before Fill is kept.
				if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || (f.GetValue(c) as UnityEngine.Object) != null)
				{
					continue;
				}
				// The child takes the field's name, so a field called tab gives a child named tab
				// under c's object.
				GameObject go = Child(c.gameObject, f.Name);
				if (t == typeof(GameObject))
				{
					f.SetValue(c, go);
				}
				else if (t == typeof(Transform))
				{
					f.SetValue(c, go.transform);
				}
				else if (typeof(Component).IsAssignableFrom(t))
				{
					// A field typed as UITweener itself gets its component from LobbyPopups.Tween.
					// Every other component type is added exactly as declared.
					Component made = t == typeof(UITweener) ? LobbyPopups.Tween(go) : go.AddComponent(t);
					// A UITexture is given a Material of its own, so code that sets its texture
					// has a material to set it on.
					if (made is UITexture)
					{
						((UITexture)made).material = new Material();
					}
					// Only components whose type comes from the same assembly as Lobby are filled
					// in turn. Other components are left as AddComponent made them.
					if (t.Assembly == typeof(Lobby).Assembly)
					{
						Fill(made);
					}
					f.SetValue(c, made);
				}
			}
			// Returns c, so calls can chain, as Part, Ranks and GunPopup do.
			return c;
		}

		/// <summary>
		/// Makes the named child, active unless active is false, adds T to it and fills T's empty
		/// fields.
		/// </summary>
		internal static T Part<T>(GameObject parent, string name, bool active = true) where T : Component
		{
			return Fill(Add<T>(Child(parent, name, active)));
		}

		/// <summary>
		/// Children are numbered from 1. Kids(p, "Disk", 5) gives Disk1 to Disk5, stored at indexes
		/// 0 to 4 in that order.
		/// </summary>
		static GameObject[] Kids(GameObject parent, string name, int count)
		{
			GameObject[] kids = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				kids[i] = Child(parent, name + (i + 1));
			}
			return kids;
		}

		// A panel that the Lobby switches: inactive, with a tween group of one short tween.
		static GameObject Panel(GameObject lobby, string name)
		{
			GameObject panel = Child(lobby, name, false);
			TweenScale tween = Add<TweenScale>(panel);
			// The tween starts disabled, so the panel does not scale until its group plays it.
			// With ignoreTimeScale false it follows Time.timeScale.
			tween.duration = 0.2f;
			tween.ignoreTimeScale = false;
			tween.enabled = false;
			// The group holds exactly this one tween.
			Add<UITweenGroup>(panel).tweenGroups = new UITweener[] { tween };
			return panel;
		}

		/// <summary>
		/// A prefab that removes itself: DestroyOnClick sits on the root, and the Close child sends
		/// DestroySelf to that root.
		/// </summary>
		static GameObject Popup(string name)
		{
			GameObject go = Prefab(name);
			Add<DestroyOnClick>(go);
			Button(go, "Close", go, "DestroySelf");
			return go;
		}

		/// <summary>
		/// The Lobby script is added first, so each panel and popup built later can be stored in
		/// one of its fields. LobbyPopups.Fill runs last, after every field set here.
		/// </summary>
		static GameObject Lobby()
		{
			GameObject lobby = Root("Lobby");
			// The lobby fades over half a second.
			Add<FadeInOut>(lobby).fadeTime = 0.5f;
			Lobby script = Add<Lobby>(lobby);
			foreach (string e in Events)
			{
				Broadcast(lobby, e, e);
			}
			Audio(Child(lobby, "Music"), 60f, true);
			// Each currency label gets its own text script on the label's object.
			Add<UITextGold>(Label(lobby, "Gold").gameObject);
			Add<UITextCrystal>(Label(lobby, "Crystal").gameObject);
			Add<UITextParts>(Label(lobby, "Parts").gameObject);
			UIRecord record = Add<UIRecord>(Child(lobby, "UIRecord"));
			// Fill never builds arrays, so the five disk images are set before Fill is called.
			record.images = Kids(record.gameObject, "Disk", 5);
			Fill(record);
			// Broadcast returns the ButtonMail object, which is set to send ShowMessageUI. The
			// sprite that Fill creates for UINewMessage starts hidden.
			Fill(Add<UINewMessage>(Broadcast(lobby, "ButtonMail", "ShowMessageUI"))).sprite.SetActive(false);
			// The same ButtonMail object is found again by name to add UIButtonMail.
			// Transform.Find with a plain name looks only at direct children.
			Add<UIButtonMail>(lobby.transform.Find("ButtonMail").gameObject);
			// One empty pool per kind of row, named after the prefab it hands out. The result
			// screen's InfectionList relies on the InfectionItem pool being here.
			foreach (string pool in new string[] { "InviteItem", "MessageItem", "LastRankItem", "InfectionItem", "LeagueItem", "TotalItem" })
			{
				Add<SpawnPool>(Child(lobby, pool));
			}
			// Each panel builder returns the object that the Lobby keeps in the matching field.
			script.ranking = Ranking(lobby);
			script.shop = Shop(lobby);
			script.ready = Ready(lobby);
			script.survivalMission = Survival(lobby);
			// The character, sentry-gun and book popups are prefabs, not children of the lobby.
			script.character = Character();
			script.sentrygun = Prefab("UISentrygun");
			// The sentry-gun popup is wired by hand, the way Popup does it, because its Submit and
			// Split buttons must be in UIInfoSentrygun's fields before Fill runs. Otherwise Fill
			// would give them blank children.
			UIInfoSentrygun sentrygun = Add<UIInfoSentrygun>(script.sentrygun);
			Add<DestroyOnClick>(script.sentrygun);
			Button(script.sentrygun, "Close", script.sentrygun, "DestroySelf");
			sentrygun.buttonSubmit = Button(script.sentrygun, "SentrygunSubmit", script.sentrygun, "OnSubmit");
			sentrygun.buttonSplit = Button(script.sentrygun, "SentrygunSplit", script.sentrygun, "OnSplit");
			Fill(sentrygun);
			script.sentrygunBook = Popup("UISentrygunBook");
			// There is one book item for each key in GameData.sentrygunDatas, named Book plus the
			// key. The same key goes into the item's index.
			foreach (int index in GameData.sentrygunDatas.Keys)
			{
				Part<UISentrygunBookItem>(script.sentrygunBook, "Book" + index).index = index;
			}
			script.sentrygunBookInfo = Popup("UISentrygunBookInfo");
			// Like the other popups here, the book info popup is closed by its Close child.
			Fill(Add<UISentrygunBookInfo>(script.sentrygunBookInfo));
			script.survivalPointInfo = Popup("UISurvivalPointInfo");
			script.survivalRewardInfo = Popup("UISurvivalRewardInfo");
			script.rankBonusInfo = Popup("UIRankBonusInfo");
			LobbyPopups.Fill(script);
			return lobby;
		}

		static GameObject Ranking(GameObject lobby)
		{
			GameObject panel = Panel(lobby, "ranking");
			// This row prefab is what the list is given. It carries its own buttons and its own
			// user-info popup, and RowName renames each row by its place.
			GameObject row = Prefab("RankRow");
			UIRankItem item = Add<UIRankItem>(row);
			Add<RowName>(row).prefix = "Rank";
			// Send and WakeUp are stored as UIButton components, while UserInfo is stored as the
			// bare object, to match the field types.
			item.buttonSubmit = Add<UIButton>(Button(row, "Send", row, "OnButtonSend"));
			item.buttonWakeUp = Add<UIButton>(Button(row, "WakeUp", row, "OnWakeUpButton"));
			item.buttonUserInfo = Button(row, "UserInfo", row, "ShowUserInfo");
			item.uiUserInfo = UserInfo();
			Fill(item);
			// The list can be dragged, and its row pool is a child of the list.
			UIRankingList list = Add<UIRankingList>(Child(panel, "RankingList"));
			Add<UIDraggablePanel>(list.gameObject);
			list.prefab = row;
			// The rows live in the list's panel, so they are disabled while the ranking panel is hidden.
			Add<SpawnPool>(Child(list.gameObject, "RankItem"));
			// The update-time script and its UILabel share one object.
			Add<UILabel>(Add<UIRankingUpdateTime>(Child(panel, "UIRankingUpdateTime")).gameObject);
			return panel;
		}

		/// <summary>
		/// The SentryGunLv stars are built before Fill, so Fill leaves them as they are. The
		/// popup's root transform is returned, which is the type of uiUserInfo.
		/// </summary>
		static Transform UserInfo()
		{
			GameObject info = Popup("UIRankItemUserInfo");
			UIRankItemUserInfo script = Add<UIRankItemUserInfo>(info);
			script.SentryGunLv = Level(info, "SentryGunLv");
			Fill(script);
			return info.transform;
		}

		static GameObject Level(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			// Each level row has 10 small stars (Star1 to Star10) and 5 big stars (BigStar1 to
			// BigStar5).
			UISentrygunLevel level = Add<UISentrygunLevel>(go);
			level.stars = Kids(go, "Star", 10);
			level.bigStars = Kids(go, "BigStar", 5);
			// Every star gets a disabled TweenScale, so nothing scales until a script enables it.
			foreach (GameObject star in level.stars)
			{
				Add<TweenScale>(star).enabled = false;
			}
			foreach (GameObject star in level.bigStars)
			{
				Add<TweenScale>(star).enabled = false;
			}
			return go;
		}

		static GameObject Shop(GameObject lobby)
		{
			GameObject panel = Panel(lobby, "shop");
			Add<UIShop>(panel);
			UITabButtonRoot tabs = Add<UITabButtonRoot>(Child(panel, "ShopTabs"));
			// Tab 0 is the weapons tab and tab 1 the sentry-gun tab. The code below reads them by
			// these indexes.
			tabs.tabButtons = new GameObject[] { Child(tabs.gameObject, "WeaponTab"), Child(tabs.gameObject, "SentrygunTab") };
			foreach (GameObject b in tabs.tabButtons)
			{
				Add<BoxCollider>(b);
				// Fill gives each UIShopTabButton its tab and info children. The weapon and gun
				// objects read below exist only because of this call.
				Fill(Add<UIShopTabButton>(b));
			}
			// Weapons: the rows, then the info panel and the selector (the rows get their data first).
			GameObject weapons = tabs.tabButtons[0].GetComponent<UIShopTabButton>().tab;
			UIItemWeapon[] rows = new UIItemWeapon[9];
			for (int i = 0; i < rows.Length; i++)
			{
				// Rows are named Weapon001 to Weapon009 and coded 001 to 009, because the number
				// is appended after a fixed "00".
				GameObject row = Child(weapons, "Weapon00" + (i + 1));
				Add<BoxCollider>(row);
				rows[i] = Add<UIItemWeapon>(row);
				rows[i].code = "00" + (i + 1);
				rows[i].state = Add<UISprite>(Child(row, "state"));
				// The state sprite's tween starts disabled.
				Add<TweenScale>(rows[i].state.gameObject).enabled = false;
				Fill(rows[i]);
			}
			GameObject info = tabs.tabButtons[0].GetComponent<UIShopTabButton>().info;
			UIInfoWeapon infoWeapon = Add<UIInfoWeapon>(info);
			infoWeapon.buttonSubmit = Add<UIButton>(Button(info, "WeaponSubmit", info, "OnSubmit"));
			infoWeapon.upgradeInfo = Child(info, "upgradeInfo");
			UIShopUpgrade upgrade = Add<UIShopUpgrade>(infoWeapon.upgradeInfo);
			// Each pip name is also the name of a field of UIShopUpgrade, which is set by
			// reflection. A name with no such field makes GetField return null, and SetValue then
			// throws.
			foreach (string pip in new string[] { "critical", "damage", "bullet", "bonus" })
			{
				UIShopUpgradeItem pips = Add<UIShopUpgradeItem>(Child(upgrade.gameObject, pip));
				// Every upgrade has five empty and five full pips, named empty1 to empty5 and
				// full1 to full5.
				pips.empty = Kids(pips.gameObject, "empty", 5);
				pips.full = Kids(pips.gameObject, "full", 5);
				typeof(UIShopUpgrade).GetField(pip).SetValue(upgrade, pips);
			}
			// Fill runs after buttonSubmit and upgradeInfo are set, so only the remaining fields
			// get blank children.
			Fill(infoWeapon);
			Add<TweenScale>(Add<UIShopSelectBox>(Child(weapons, "SelectBox")).gameObject).enabled = false;
			// The selector is given the same nine rows, in the same order.
			Add<UISelectWeaponItem>(Child(weapons, "UISelectWeaponItem")).weapons = rows;
			// Sentry guns: nine slots and paging, the prices and parts, the reinforcement of the equipped gun.
			GameObject guns = tabs.tabButtons[1].GetComponent<UIShopTabButton>().tab;
			UITabSentrygun tab = Add<UITabSentrygun>(guns);
			tab.items = new UIItemSentrygun[9];
			// There are nine slots, Slot1 to Slot9. Each gets a collider so it can be tapped, and
			// its own star row.
			for (int i = 0; i < 9; i++)
			{
				GameObject slot = Child(guns, "Slot" + (i + 1));
				Add<BoxCollider>(slot);
				tab.items[i] = Add<UIItemSentrygun>(slot);
				tab.items[i].level = Level(slot, "level");
				Fill(tab.items[i]);
			}
			// tab.items is an array, so it must be set before Fill, which skips arrays.
			Fill(tab);
			Button(guns, "PageLeft", guns, "OnLeftPage");
			Button(guns, "PageRight", guns, "OnRightPage");
			Fill(Add<UISentrygunPrice>(Child(guns, "UISentrygunPrice")));
			Add<UITextAssembleParts>(Label(guns, "AssembleParts").gameObject);
			// The icon's object carries a UISprite and UISentrygunIcon. Its star row is a separate
			// IconLv child of the gun tab.
			Add<UISentrygunIcon>(Add<UISprite>(Child(guns, "UISentrygunIcon")).gameObject).sentryGunLv = Level(guns, "IconLv");
			UIReinforceSentrygun reinforce = Add<UIReinforceSentrygun>(Child(guns, "UIReinforceSentrygun"));
			// The reinforce button, its star row and its two sounds are set before Fill, so Fill
			// leaves them as they are.
			reinforce.buttonReinforce = Add<UIButton>(Button(reinforce.gameObject, "Reinforce", reinforce.gameObject, "ReinforceSentrygun"));
			reinforce.sentryGunLv = Level(reinforce.gameObject, "ReinforceLv");
			reinforce.audioSucceed = Audio(Child(reinforce.gameObject, "audioSucceed"), 1f);
			reinforce.audioFail = Audio(Child(reinforce.gameObject, "audioFail"), 1f);
			Fill(reinforce);
			return panel;
		}

		static GameObject Ready(GameObject lobby)
		{
			GameObject panel = Panel(lobby, "ready");
			UIItemConsumableNormal first = null;
			// Six consumables, indexes 200001 to 200006 inclusive, each named Consumable plus its
			// index.
			for (int index = 200001; index <= 200006; index++)
			{
				GameObject row = Child(panel, "Consumable" + index);
				Add<BoxCollider>(row);
				UIItemConsumableNormal item = Add<UIItemConsumableNormal>(row);
				item.index = index;
				Fill(item);
				// Keeps the first row built, which is 200001, as UISelectItem's starting selection
				// below.
				first = first ?? item;
			}
			Add<BoxCollider>(Add<UIItemConsumableRandom>(Child(panel, "RandomItem")).gameObject);
			UIInfoConsumable info = Add<UIInfoConsumable>(Child(panel, "UIInfoConsumable"));
			Button(info.gameObject, "ConsumablePurchase", info.gameObject, "OnPurchase");
			Fill(info);
			Add<TweenScale>(Add<UISelectBox>(Child(panel, "SelectBox")).gameObject).enabled = false;
			UIRandomItemInfo random = Add<UIRandomItemInfo>(Child(panel, "UIRandomItemInfo"));
			// The random-item info has one background sprite going in and one tween going out.
			// Both are arrays, so they are set by hand.
			random.bagroundIn = new UISprite[] { Add<UISprite>(Child(random.gameObject, "in")) };
			random.bagroundOut = new UITweener[] { Add<TweenScale>(Child(random.gameObject, "out")) };
			Fill(random);
			// The loop always runs at least once, so first is never null here.
			Add<UISelectItem>(Child(panel, "UISelectItem")).selectItem = first.transform;
			return panel;
		}

		static GameObject Survival(GameObject lobby)
		{
			GameObject panel = Panel(lobby, "survivalMission");
			UISurviveMission mission = Add<UISurviveMission>(panel);
			// The League and Total tabs share one builder but use different frame and row types.
			// Each is tied to its SurvivalRank value.
			mission.league = Ranks<UISurvivalRankFrame, UISurvivalItemLeague>(panel, "League", SurvivalRank.league);
			mission.total = Ranks<UISurvivalRankFrameTotal, UISurvivalItemTotal>(panel, "Total", SurvivalRank.total);
			Fill(mission);
			Button(panel, "LeagueRank", panel, "ShowLeagueRank");
			Button(panel, "TotalRank", panel, "ShowTotalRank");
			UISurvivalDays days = Add<UISurvivalDays>(Child(panel, "UISurvivalDays"));
			// Two arrows and two success marks are set by hand, since Fill does not build arrays.
			days.arrows = new UISprite[] { Add<UISprite>(Child(days.gameObject, "arrow1")), Add<UISprite>(Child(days.gameObject, "arrow2")) };
			days.successes = new UISprite[] { Add<UISprite>(Child(days.gameObject, "success1")), Add<UISprite>(Child(days.gameObject, "success2")) };
			Fill(days);
			return panel;
		}

		// A rank tab: its button, its frame and the list of rows spawned from the pool "<name>Item".
		static UISurvivalRankButton Ranks<F, I>(GameObject panel, string name, SurvivalRank type) where F : UISurvivalRankFrame where I : UISurvivalItem
		{
			// Each tab has its own row prefab, named <name>Row, and RowName numbers its rows as
			// League1, Total2 and so on.
			GameObject row = Prefab(name + "Row");
			Add<RowName>(row).prefix = name;
			Button(row, "UserInfo", row, "ShowUserInfo");
			I item = Add<I>(row);
			item.uiUserInfo = UserInfo();
			Fill(item);
			UISurvivalRankButton button = Add<UISurvivalRankButton>(Child(panel, name + "Button"));
			F frame = Add<F>(Child(panel, name + "Frame"));
			// The list is a child of the frame and draws its rows from the pool named <name>Item.
			UISurvivalList list = Add<UISurvivalList>(Child(frame.gameObject, "list"));
			Add<UIDraggablePanel>(list.gameObject);
			list.prefab = row;
			list.poolName = name + "Item";
			list.type = type;
			frame.list = list;
			// The frame is filled after frame.list is set, and before the button, so the button
			// gets this frame and not a blank child.
			button.frame = Fill(frame);
			return Fill(button);
		}

		static GameObject Character()
		{
			GameObject go = Popup("UICharacter");
			// Nine characters, indexes 101 to 109. Each row is a button that sends OnButtonSubmit.
			for (int index = 101; index <= 109; index++)
			{
				GameObject row = Button(go, "Character" + index, null, "OnButtonSubmit");
				UICharacterItem item = Add<UICharacterItem>(row);
				item.index = index;
				// itemPrice and outline are made first and then found by name to set the fields,
				// so Fill(item) does not replace them.
				Fill(Add<UICharacterPrice>(Child(row, "itemPrice")));
				item.itemPrice = row.transform.Find("itemPrice").gameObject;
				Add<TweenScale>(Child(row, "outline")).enabled = false;
				item.outline = row.transform.Find("outline").gameObject;
				Fill(item);
				// The same row also carries UIItemCharacter, with its own index and the children
				// Locked<index> and Equipped<index>. Equipped starts inactive.
				UIItemCharacter legacy = Add<UIItemCharacter>(row);
				legacy.index = index;
				legacy.locked = Child(row, "Locked" + index);
				legacy.equipped = Child(row, "Equipped" + index, false);
				Fill(legacy);
			}
			UIInfoCharacter info = Add<UIInfoCharacter>(Child(go, "UIInfoCharacter"));
			info.buttonLevelUp = Add<UIButton>(Button(info.gameObject, "LevelUp", info.gameObject, "OnLevelUp"));
			info.stats = new GameObject[4];
			// The four stats have zero-based indexes but one-based names: stat1 has index 0 and
			// stat4 has index 3. Each has five marks.
			for (int i = 0; i < 4; i++)
			{
				UICharacterStat stat = Add<UICharacterStat>(Child(info.gameObject, "stat" + (i + 1)));
				stat.index = i;
				stat.marks = Kids(stat.gameObject, "mark", 5);
				Fill(stat);
				info.stats[i] = stat.gameObject;
			}
			Fill(info);
			return go;
		}

		// The result screen's list of friends to infect (rows from the scene's pool "InfectionItem"), under parent.
		public static GameObject InfectionList(GameObject parent)
		{
			// The row prefab is named Infection1, Infection2 and so on by its place, and its Send
			// button stores into buttonSend.
			GameObject row = Prefab("InfectionRow");
			Add<RowName>(row).prefix = "Infection";
			UIInfectionItem item = Add<UIInfectionItem>(row);
			item.buttonSend = Add<UIButton>(Button(row, "Send", row, "OnButtonClick"));
			Fill(item);
			// The list is made inactive, given both of its components, and only then turned on.
			// Both components are therefore in place when it becomes active.
			GameObject go = Child(parent, "InfectionList", false);
			Add<UIDraggablePanel>(go);
			Add<UIInfectionList>(go).prefab = row;
			go.SetActive(true);
			return go;
		}

		// The popup that shows a bought or assembled gun: tapped to open its box.
		static GameObject GunPopup<T>(string name) where T : Component
		{
			GameObject go = Prefab(name);
			// The collider lets the whole popup be tapped.
			Add<BoxCollider>(go);
			T script = Add<T>(go);
			// Reflection sets the public field named level. Both popup types must declare one, or
			// GetField returns null and SetValue throws.
			typeof(T).GetField("level").SetValue(script, Level(go, "level"));
			return Fill(script).gameObject;
		}
	}
}
