// What the later stage jobs add: sentry guns and assist units, character specials, revival, relay and pause
// popups, the boss, survival sectors, the result screens and infected friends.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	// What NGUI's UIButtonActivate does in a scene: a click turns target on.
	public class ButtonActivate : MonoBehaviour
	{
		/// <summary>
		/// Must be set before a click, because OnClick uses it without a check.
		/// </summary>
		public GameObject target;

		/// <summary>
		/// The host's tap command sends OnClick, so tapping this object shows its target.
		/// </summary>
		void OnClick()
		{
			target.SetActive(true);
		}
	}

	/// <summary>
	/// Registers the later stage prefabs and, through Fill, adds the stage parts that the Stage
	/// script reads.
	/// </summary>
	public static class StageMore
	{
		/// <summary>
		/// Paired by position: Sentryguns[i] is built with SentrygunIndexes[i]. Both arrays must
		/// keep the same length, which is twelve.
		/// </summary>
		static readonly string[] Sentryguns = { "Sentrygun", "SentrygunDual", "Sentrygun360", "SentrygunInstant", "SentrygunProjectile", "SentrygunPunch", "SentrygunRC", "ATM", "Onaona", "PowerStatue", "Refrigerator", "DefenceJoe" };
		static readonly int[] SentrygunIndexes = { 300001, 300002, 300003, 300004, 300005, 300006, 300007, 300008, 300009, 300010, 300011, 300017 };
		/// <summary>
		/// The tags that the boss's explosion, flame and laser can hit.
		/// </summary>
		static readonly string[] Players = { "Player", "SentryGun" };

		public static void Register()
		{
			for (int i = 0; i < Sentryguns.Length; i++)
			{
				// name and index are copied inside the loop, so each lambda keeps its own pair.
				// Capturing i would leave every builder with i's final value.
				string name = Sentryguns[i];
				int index = SentrygunIndexes[i];
				Assets.Builders["Sentrygun/" + name] = () => Sentrygun(name, index);
			}
			Assets.Builders["Sentrygun/cart"] = Cart;
			Assets.Builders["Projectile/MiniCar"] = MiniCar;
			Assets.Builders["Particle/PS_MiniCar"] = () => Blast("PS_MiniCar", 600004);
			Assets.Builders["Particle/PS_Missile"] = () => Blast("PS_Missile", 600003);
			foreach (string name in new string[] { "PS_ZombieHit", "PS_Critical", "PS_Dead", "PS_Gold", "PS_BossMissile" })
			{
				// The foreach variable is new on every pass, so each builder keeps its own name.
				// Each particle lasts 0.5 s.
				Assets.Builders["Particle/" + name] = () => PooledParticle(name, 0.5f);
			}
			Assets.Builders["ItemBox/SpecialGold"] = () => Special<ItemBoxSpecialGold>("SpecialGold");
			Assets.Builders["ItemBox/SpecialParts"] = () => Special<ItemBoxSpecialParts>("SpecialParts");
			Assets.Builders["ItemBox/SpecialShield"] = () => Special<ItemBoxSpecialShield>("SpecialShield");
			Assets.Builders["Character/ZombieJoe"] = () => ZombieFriend<ZombieJoe>("ZombieJoe");
			Assets.Builders["Character/ZombieSue"] = () => ZombieFriend<ZombieSue>("ZombieSue");
			Assets.Builders["Character/ZombieBoo"] = () => ZombieFriend<ZombieBoo>("ZombieBoo");
			Assets.Builders["Character/Boss"] = Boss;
			Assets.Builders["GUI/UI BossMessage"] = BossMessage;
			Assets.Builders["GUI/UI Rank Up"] = RankUp;
			Assets.Builders["GUI/Infection Text"] = InfectionText;
			// The boss stage bundle's key. Loading the bundle builds the rounds below.
			Assets.Builders["bundle:StageWaveBoss.unity3d"] = Rounds;
		}

		// Sets the Stage's fields for these parts (after StageScene's own setup: the result of every mode and the
		// Survival background are set here) and adds their scene objects.
		public static void Fill(Stage stage)
		{
			stage.pauseUI = Pause();
			stage.revivalUI = Revival();
			stage.relayUI = Relay();
			// One normal result screen and one boss result screen are built and shared between the
			// modes.
			GameObject normal = Result(false), boss = Result(true);
			for (int i = 0; i < 4; i++)
			{
				// gmodePrefab entries 0 to 2 get the normal screen and entry 3 the boss one, so
				// the array must hold at least four entries.
				stage.gmodePrefab[i].uiResult = i == 3 ? boss : normal;
			}
			stage.gmodePrefab[3].spawnbackground = BossBackground();
			// The survival timer's label flashes for its last ten seconds; banners warn at one minute and at ten seconds.
			UIStageTimer timer = stage.stageUI.GetComponentsInChildren<UIStageTimer>(true)[0];
			Add<TweenColor>(timer.label.gameObject).enabled = false;
			timer.array = new TimerMessage[] { Warning(60f, "60"), Warning(10f, "10") };
			Add<SpawnSentrygun>(Root("SpawnSentrygun"));
			SpawnAssist assist = Add<SpawnAssist>(Root("SpawnAssist"));
			// For each level the normal field and the _jap field share one spawner. Levels 1, 2
			// and 3 drop 1, 2 and 4 bombs.
			assist.level1 = assist.level1_jap = Assist(assist.gameObject, "level1", 1);
			assist.level2 = assist.level2_jap = Assist(assist.gameObject, "level2", 2);
			assist.level3 = assist.level3_jap = Assist(assist.gameObject, "level3", 4);
			Add<StageCharacterItem>(Root("StageCharacterItem"));
			// Infected friends' name plates go on a GUI panel under a camera of their own.
			GameObject infectionUI = Root("UI Infection");
			// The name plates' camera starts disabled.
			Add<Camera>(infectionUI).enabled = false;
			Add<SpawnInfection>(Root("SpawnInfection")).uiPanel = Child(infectionUI, "Panel").transform;
		}

		// An assist level: bombs dropped one after another in front of the player.
		static GameObject Assist(GameObject parent, string name, int count)
		{
			// The spawner's object starts inactive, and every bomb is a PS_Missile blast.
			AssistSpawner spawner = Add<AssistSpawner>(Child(parent, name, false));
			spawner.prefab = "Particle/PS_Missile";
			spawner.elements = new AssistElement[count];
			for (int i = 0; i < count; i++)
			{
				spawner.elements[i] = new AssistElement();
				// Bomb i comes 0.2·i s later and 2·i units further along z. With a count of 4 that
				// is 0, 0.2, 0.4 and 0.6 s at z = 0, 2, 4 and 6.
				spawner.elements[i].spawnTime = 0.2f * i;
				spawner.elements[i].offset = new Vector3(0f, 0f, 2f * i);
			}
			return spawner.gameObject;
		}

		static TimerMessage Warning(float time, string seconds)
		{
			TimerMessage message = new TimerMessage();
			// Every warning is a fall_back_time message, shown for a delay of 2 s. Its text is the
			// seconds as given.
			message.type = TimerMessage.kind_of.fall_back_time;
			message.time = time;
			message.delay = 2f;
			message.message = seconds;
			return message;
		}

		// An animation clip with events given as time, function name pairs.
		static void Clip(Animation animation, string name, float length, WrapMode wrap, params object[] events)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = wrap;
			// Events are read two values at a time, and an odd last value is ignored. A time that
			// is not boxed as a float, such as 1 instead of 1f, throws on the cast.
			for (int i = 0; i + 1 < events.Length; i += 2)
			{
				AnimationEvent e = new AnimationEvent();
				e.time = (float)events[i];
				e.functionName = (string)events[i + 1];
				clip.AddEvent(e);
			}
			animation.AddClip(clip, name);
		}

		static ParticleSystem Particle(GameObject go, float duration)
		{
			ParticleSystem ps = Add<ParticleSystem>(go);
			Add<MeshRenderer>(go);
			ps.duration = duration;
			// Plain particles do not play on their own. Callers play them, or PooledParticle turns
			// this back on.
			ps.playOnAwake = false;
			return ps;
		}

		// A pooled particle that despawns when it stops.
		static GameObject PooledParticle(string name, float duration)
		{
			GameObject go = Prefab(name);
			// Pooled particles start playing as soon as they are spawned.
			Particle(go, duration).playOnAwake = true;
			Add<AutoDespawnParticle>(go);
			return go;
		}

		// A pooled blast that hits with a HitDecision index after a moment (assist bombs, the mini car).
		static GameObject Blast(string name, int index)
		{
			GameObject go = PooledParticle(name, 1f);
			// Hits 0.2 s into the blast's 1 s life.
			HitTimer timer = Add<HitTimer>(go);
			timer.index = index;
			timer.time = 0.2f;
			return go;
		}

		static GameObject Bullet(string name, float speed)
		{
			GameObject go = Prefab(name);
			global::Bullet bullet = Add<global::Bullet>(go);
			bullet.speed = speed;
			// Every bullet is 0.5 long. Only the speed varies.
			bullet.length = 0.5f;
			return go;
		}

		// A sentry gun or helper unit: HP and cool-time sliders, its turret children and clips whose events fire it.
		static GameObject Sentrygun(string name, int index)
		{
			GameObject go = Prefab(name);
			// The SentryGun tag is one of the two tags the boss's weapons aim at.
			go.tag = "SentryGun";
			Add<CharacterController>(go);
			Animation animation = Add<Animation>(go);
			// The plain turret fires bullets: its class is the projectile one.
			Type type = Type.GetType((name == "Sentrygun" ? "SentrygunProjectile" : name) + ", Game");
			// The cast requires every unit class to derive from SentrygunElement.
			SentrygunElement unit = (SentrygunElement)go.AddComponent(type);
			unit.index = index;
			SentryGunUI ui = Add<SentryGunUI>(Child(go, "UI"));
			ui.CoolTime = Add<UISlider>(Child(ui.gameObject, "CoolTime"));
			ui.Hp = Add<UISlider>(Child(ui.gameObject, "Hp"));
			Clip(animation, "idle", 1f, WrapMode.Loop);
			Clip(animation, "aim", 1f, WrapMode.Loop);
			// Only units that derive from global::Sentrygun get a turret. The helpers take the
			// else branch, with attack and heal clips.
			global::Sentrygun gun = unit as global::Sentrygun;
			if (gun != null)
			{
				// The turret turns along z; its direction children and its muzzle point along x, where HitDecision looks
				// and the zombies walk.
				GameObject move = Child(Child(go, "Point01"), "move");
				Child(move, "direction").transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
				Child(move, "directionR").transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
				gun.spawnPoint = Child(move, "spawnPoint").transform;
				// The muzzle sits 1 up and 0.5 ahead, turned 90° about y like the direction child.
				gun.spawnPoint.localPosition = new Vector3(0f, 1f, 0.5f);
				gun.spawnPoint.localRotation = Quaternion.Euler(0f, 90f, 0f);
				gun.effectFire = Particle(Child(move, "effectFire"), 0.2f);
				gun.audioShot = Audio(go, 0.2f);
				// The punch unit fires a trigger-collider Punch with the unit's own index at speed
				// 8. The others fire bullets at speed 30.
				if (unit is SentrygunPunch)
				{
					gun.bullet = Prefab("Punch");
					Punch punch = Add<Punch>(gun.bullet);
					punch.index = index;
					punch.speed = 8f;
					Add<SphereCollider>(gun.bullet).isTrigger = true;
				}
				else
				{
					gun.bullet = Bullet("Bullet", 30f);
				}
				SentrygunDual dual = unit as SentrygunDual;
				Sentrygun360 round = unit as Sentrygun360;
				// The dual and 360 guns both get a right-hand muzzle.
				if (dual != null)
				{
					dual.spawnPointR = Child(move, "spawnPointR").transform;
				}
				if (round != null)
				{
					round.spawnPointR = Child(move, "spawnPointR").transform;
				}
				if (dual != null || round != null)
				{
					// Two-muzzle guns hit left at 0.2 s and right at 0.4 s. Single guns play the
					// head sound at 0.1 s and hit at 0.3 s. Both end at 0.6 s.
					Clip(animation, "attack", 0.6f, WrapMode.Once, 0.2f, "OnCreateHitDecisionL", 0.4f, "OnCreateHitDecisionR", 0.6f, "OnAttackAnimEnd");
				}
				else
				{
					Clip(animation, "attack", 0.6f, WrapMode.Once, 0.1f, "OnPlayHeadSound", 0.3f, "OnCreateHitDecision", 0.6f, "OnAttackAnimEnd");
				}
			}
			else
			{
				// Helpers end their attack at 1 s and their heal at 1 s.
				Clip(animation, "attack", 1f, WrapMode.Once, 1f, "OnAttackAnimEnd");
				Clip(animation, "heal", 1f, WrapMode.Once, 1f, "OnHealingEnd");
			}
			ATM atm = unit as ATM;
			Onaona onaona = unit as Onaona;
			Refrigerator fridge = unit as Refrigerator;
			PowerStatue statue = unit as PowerStatue;
			DefenceJoe joe = unit as DefenceJoe;
			if (atm != null)
			{
				// The ATM's particle object also carries its sound.
				atm.particle = Child(go, "particle");
				Particle(atm.particle, 1f);
				atm.sound = Audio(atm.particle, 0.5f);
			}
			if (onaona != null)
			{
				// Onaona's particle object starts inactive and has no ParticleSystem. The
				// Refrigerator's also starts inactive but has one.
				onaona.particle = Child(go, "particle", false);
			}
			if (fridge != null)
			{
				fridge.particle = Child(go, "particle", false);
				Particle(fridge.particle, 1f);
			}
			if (statue != null)
			{
				statue.ps = Particle(Child(go, "particle"), 1f);
				// The statue's model renderers are a one-element array.
				statue.mrs = new MeshRenderer[] { Add<MeshRenderer>(Child(go, "model")) };
			}
			if (joe != null)
			{
				joe.ps = Particle(Child(go, "particle"), 1f);
			}
			return go;
		}

		static GameObject Cart()
		{
			GameObject go = Prefab("cart");
			// The cart holds a seat transform.
			Add<SentrygunCart>(go).seat = Child(go, "seat").transform;
			return go;
		}

		// The RC unit's toy car: it drives along x and explodes on the first zombie it touches.
		static GameObject MiniCar()
		{
			GameObject go = Prefab("MiniCar");
			// The small controller radius of 0.3 sits beside a trigger sphere.
			Add<CharacterController>(go).radius = 0.3f;
			Add<SphereCollider>(go).isTrigger = true;
			Add<global::MiniCar>(go).speed = 6f;
			return go;
		}

		// A character's special item box (InspectedSueItem, InspectedKingItem, AlviriaInItem prefabs).
		static GameObject Special<T>(string name) where T : ItemBox
		{
			GameObject go = Prefab(name);
			T box = Add<T>(go);
			box.box = Child(go, "box");
			// The label starts hidden. The box lasts 10 s and falls under gravity.
			box.label = Child(go, "label", false);
			box.audioPickup = Audio(go, 0.3f);
			box.lifeTime = 10f;
			Add<BoxCollider>(go);
			Rigidbody body = Add<Rigidbody>(go);
			body.useGravity = true;
			return go;
		}

		static GameObject Pause()
		{
			GameObject go = Prefab("UI Pause");
			Add<UIPause>(go);
			// Each button sends OnButton plus its name to the popup, for example OnButtonResume or
			// OnButtonShop.
			foreach (string name in new string[] { "Resume", "Restart", "Ready", "Ranking", "Shop" })
			{
				Button(go, name, go, "OnButton" + name);
			}
			return go;
		}

		static GameObject Revival()
		{
			GameObject go = Prefab("UI Revival");
			UIRevival revival = Add<UIRevival>(go);
			revival.labelText = Label(go, "text");
			revival.ui = new GameObject[3];
			string[] groups = { "ItemOnly", "RelayOnly", "ItemAndRelay" };
			// ui[0] (ItemOnly) has only Revival, ui[1] (RelayOnly) only Relay, and ui[2] both. All
			// three start hidden.
			for (int i = 0; i < 3; i++)
			{
				revival.ui[i] = Child(go, groups[i], false);
				if (i != 1)
				{
					Button(revival.ui[i], "Revival", go, "OnClickRevival");
				}
				if (i != 0)
				{
					Button(revival.ui[i], "Relay", go, "OnClickRelay");
				}
			}
			return go;
		}

		static GameObject Relay()
		{
			GameObject go = Prefab("UI Relay");
			UIRelayCharacter relay = Add<UIRelayCharacter>(go);
			relay.labelText = Label(go, "text");
			TweenScale tween = Add<TweenScale>(go);
			// The relay popup scales in over 0.3 s.
			tween.duration = 0.3f;
			relay.tween = tween;
			// Nine characters, 101 to 109. Each row stores its ribbon, its price and its own
			// UIButton.
			for (int index = 101; index <= 109; index++)
			{
				GameObject button = Button(go, "Relay" + index, go, "OnClickRelayItem");
				UIRelayCharacterItem item = Add<UIRelayCharacterItem>(button);
				item.index = index;
				item.ribbon = Add<UISprite>(Child(button, "ribbon"));
				item.price = Label(button, "price");
				item.button = Add<UIButton>(button);
			}
			// Close is built after the nine rows and sends OnClickClose to the popup.
			Button(go, "Close", go, "OnClickClose");
			return go;
		}

		// A result screen: labels, the daily mission, the world mission and the friend list to infect, and the
		// buttons back to the lobby or to a restart.
		static GameObject Result(bool boss)
		{
			GameObject go = Prefab(boss ? "UIResultBoss" : "UIResultNormal");
			UIResult result;
			// The boss screen shows time and time bonus. The normal screen shows a record frame
			// and a new-record frame, both hidden at first.
			if (boss)
			{
				UIResultBoss r = Add<UIResultBoss>(go);
				r.labelScore = Label(go, "score");
				r.labelTime = Label(go, "time");
				r.labelTimeBonus = Label(go, "timeBonus");
				r.labelLevleBonus = Label(go, "levelBonus");
				r.labelGold = Label(go, "gold");
				result = r;
			}
			else
			{
				UIResultNormal r = Add<UIResultNormal>(go);
				r.frameRecord = Child(go, "frameRecord", false);
				r.labelScore = Label(r.frameRecord, "score");
				r.frameNewRecord = Child(go, "frameNewRecord", false);
				r.labelNewScore = Label(r.frameNewRecord, "newScore");
				r.audioHighScore = Child(go, "audioHighScore", false);
				r.labelLevleBonus = Label(go, "levelBonus");
				r.labelGold = Label(go, "gold");
				result = r;
			}
			// The default sound object starts inactive on both screens.
			result.audioDefault = Child(go, "audioDefault", false);
			GameObject daily = Child(go, "DailyMission");
			UIResultDailyMission mission = Add<UIResultDailyMission>(daily);
			mission.labelMission = Label(daily, "mission");
			// The daily mission's in-progress and complete marks start hidden.
			mission.ing = Child(daily, "ing", false);
			mission.complete = Child(daily, "complete", false);
			result.dailyMission = daily;
			// The world mission panel starts hidden, and the WorldMission child turns it on when
			// tapped.
			GameObject world = Child(go, "WorldMissionPanel", false);
			UIMission uiMission = Add<UIMission>(world);
			Add<BoxCollider>(world);
			uiMission.clearCount = Label(world, "clearCount");
			uiMission.otherCount = Label(world, "otherCount");
			uiMission.myCount = Label(world, "myCount");
			uiMission.remainTime = Label(world, "remainTime");
			uiMission.influence = Label(world, "influence");
			uiMission.progress = Add<UISlider>(Child(world, "progress"));
			Open(go, "WorldMission", world);
			// The infection panel works the same way. Its opener's UIButton is stored as
			// buttonInfection.
			GameObject infection = Child(go, "InfectionPanel", false);
			Add<UIInfection>(infection);
			Add<BoxCollider>(infection);
			GameObject list = Child(infection, "InfectionList");
			Add<UIDraggablePanel>(list);
			Add<UIPanel>(list);
			Add<UIInfectionList>(list).prefab = InfectionItem();
			// Rows come from a pool that is a child of the list itself.
			Add<SpawnPool>(Child(list, "InfectionItem"));
			result.buttonInfection = Add<UIButton>(Open(go, "Infection", infection));
			// Each result button broadcasts where to go next.
			Broadcast(go, "ResultRestart", "LoadStage");
			Broadcast(go, "ResultReady", "LoadReady");
			Broadcast(go, "ResultRanking", "LoadRanking");
			Broadcast(go, "ResultShop", "LoadShop");
			return go;
		}

		/// <summary>
		/// A tappable child that shows panel on click. The child is returned so callers can add to
		/// it.
		/// </summary>
		static GameObject Open(GameObject parent, string name, GameObject panel)
		{
			GameObject go = Child(parent, name);
			Add<BoxCollider>(go);
			Add<ButtonActivate>(go).target = panel;
			return go;
		}

		// A friend's row in the infection list; its Send button asks to infect that friend.
		static GameObject InfectionItem()
		{
			GameObject go = Prefab("InfectionItem");
			UIInfectionItem item = Add<UIInfectionItem>(go);
			item.labelNickname = Label(go, "nickname");
			item.photo = Add<UITexture>(Child(go, "photo"));
			item.photo.material = new Material();
			// The Send button is stored as a UIButton and sends OnButtonClick.
			item.buttonSend = Add<UIButton>(Button(go, "Send", go, "OnButtonClick"));
			return go;
		}

		static GameObject RankUp()
		{
			GameObject go = Prefab("UI Rank Up");
			UIRankUp rankUp = Add<UIRankUp>(go);
			// Two rank rows, top and bottom, built the same way.
			rankUp.top = RankUpItem(go, "top");
			rankUp.bottom = RankUpItem(go, "bottom");
			rankUp.buttonBoast = Add<UIButton>(Button(go, "Boast", go, "OnButtonBoast"));
			Button(go, "CloseRankUp", go, "OnButtonClose");
			return go;
		}

		static UIRankUpItem RankUpItem(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			UIRankUpItem item = Add<UIRankUpItem>(go);
			// The background sprite shares the item's object.
			item.spriteBackground = Add<UISprite>(go);
			item.labelRank = Label(go, "rank");
			item.labelNickname = Label(go, "nickname");
			item.labelPoint = Label(go, "point");
			item.photo = Add<UITexture>(Child(go, "photo"));
			item.photo.material = new Material();
			return item;
		}

		static GameObject BossMessage()
		{
			GameObject go = Prefab("UI BossMessage");
			UIStageBossMessage message = Add<UIStageBossMessage>(go);
			// completeContents and TextBox start hidden, and success, fail and msg start hidden
			// inside completeContents.
			message.completeContents = Child(go, "completeContents", false);
			message.success = Child(message.completeContents, "success", false);
			message.fail = Child(message.completeContents, "fail", false);
			message.msg = Label(message.completeContents, "msg", false);
			message.TextBox = Child(go, "TextBox", false);
			message.labelTextBox = Label(message.TextBox, "text");
			return go;
		}

		static GameObject InfectionText()
		{
			GameObject go = Prefab("Infection Text");
			InfectionText text = Add<global::InfectionText>(go);
			text.labelName = Label(go, "name");
			text.labelMessage = Label(go, "message");
			text.photo = Add<UITexture>(Child(go, "photo"));
			// The photo gets a Material of its own to draw on.
			text.photo.material = new Material();
			return go;
		}

		// An infected friend's zombie: walks, attacks with its clip's hit event and dies with its death clip's end.
		static GameObject ZombieFriend<T>(string name) where T : ZombiePlayer
		{
			GameObject go = Prefab(name);
			// The same tag and layer as the boss below.
			go.tag = "Enemy";
			go.layer = 9;
			Add<CharacterController>(go);
			Add<SkinnedMeshRenderer>(Child(go, "mesh")).sharedMaterial = new Material();
			Animation animation = Add<Animation>(go);
			T zombie = Add<T>(go);
			zombie.initHealth = 100;
			zombie.initSpeed = 1.5f;
			Add<WeaponZombie>(go).code = "500001";
			// Walk and stun clips loop and damage clips play once, each 0.5 s long.
			foreach (string clip in new string[] { "walk", "walk_0", "walk_1", "damage", "damage_0", "damage_1", "stun", "stun_0", "stun_1" })
			{
				Clip(animation, clip, 0.5f, clip.StartsWith("walk") || clip.StartsWith("stun") ? WrapMode.Loop : WrapMode.Once);
			}
			foreach (string clip in new string[] { "attack_0", "attack_1" })
			{
				// Attacks hit halfway through their 1 s.
				Clip(animation, clip, 1f, WrapMode.Once, 0.5f, "OnCreateHitDecision");
			}
			foreach (string clip in new string[] { "dead", "dead_0", "dead_1", "dead_2", "dead_3", "dead_L", "dead_R", "dead_fall", "dead_bomb_L", "dead_bomb_R" })
			{
				// Every death clip sends OnDeadAnimationEnd at its end.
				Clip(animation, clip, 1f, WrapMode.Once, 1f, "OnDeadAnimationEnd");
			}
			return go;
		}

		// A boss part driven by ZBossAnimControl: its clip (under anim_name) with the given events.
		static ZBossAnimControl Part(GameObject parent, string name, WrapMode wrap, params object[] events)
		{
			GameObject go = Child(parent, name);
			Add<MeshRenderer>(go);
			// The clip is always named idle and lasts 0.6 s. The wrap mode and events come from
			// the caller.
			Clip(Add<Animation>(go), "idle", 0.6f, wrap, events);
			ZBossAnimControl control = Add<ZBossAnimControl>(go);
			control.anim_name = "idle";
			control.new_name = "play";
			return control;
		}

		static T BossWeapon<T>(GameObject boss, string code) where T : WeaponZBoss
		{
			// The child is named after the weapon type, for example WeaponZBossCannon. Every
			// weapon starts disabled with a 1 s cool time.
			GameObject go = Child(boss, typeof(T).Name);
			T weapon = Add<T>(go);
			weapon.code = code;
			weapon.coolTime = 1f;
			weapon.enabled = false;
			return weapon;
		}

		// The survival boss: a tank whose weapon states are components on its children; the head and fire parts
		// send OnHeadAttakAngle / OnHeadFire / OnAnimEnd from their clips.
		static GameObject Boss()
		{
			GameObject go = Prefab("Boss");
			go.tag = "Enemy";
			go.layer = 9;
			Add<CharacterController>(go).radius = 1.5f;
			Add<Animation>(go);
			ZombieBoss boss = Add<ZombieBoss>(go);
			// The hit shape is a capsule 4 high on the body child.
			Add<CapsuleCollider>(Child(go, "body")).height = 4f;
			boss.soundFire = Audio(go, 1f);
			boss.spawnPosition = Child(go, "spawnPosition").transform;
			boss.spawnPosition.localPosition = new Vector3(0f, 2f, 0f);
			// The body is made through Activator with nonPublic set to true, so its constructor
			// need not be public.
			boss.anim = (global::boss.vehicle.body)Activator.CreateInstance(typeof(global::boss.vehicle.body), true);
			boss.anim._upper = new global::boss.vehicle.upper();
			boss.anim._lower = new global::boss.vehicle.lower();
			// Tank, front and back loop their idle clips.
			boss.anim._upper.tank = Part(go, "tank", WrapMode.Loop);
			boss.anim._lower.front = Part(go, "front", WrapMode.Loop);
			boss.anim._lower.back = Part(go, "back", WrapMode.Loop);
			// One shell and one explosion are shared. The cannon and the multiple weapon fire the
			// same shell, and its explosion, radius 2 against players and guns, is also the death
			// blast.
			GameObject shell = Prefab("CannonBullet");
			GameObject blast = PooledParticle("PS_Explosion", 1f);
			Explosion explosion = Add<Explosion>(blast);
			explosion.radius = 2f;
			explosion.targetTags = Players;
			Add<SphereCollider>(blast);
			Add<CannonBullet>(shell).psExplosion = blast.transform;

			WeaponZBossCannon cannon = BossWeapon<WeaponZBossCannon>(go, "700004");
			// The head sends OnHeadAttakAngle at 0.3 s. Fire, a child of the head, sends
			// OnHeadFire at 0.2 s and OnAnimEnd at 0.6 s.
			cannon.head = Part(cannon.gameObject, "head", WrapMode.Loop, 0.3f, "OnHeadAttakAngle").gameObject;
			cannon.fire = Part(cannon.head, "fire", WrapMode.Once, 0.2f, "OnHeadFire", 0.6f, "OnAnimEnd").gameObject;
			cannon.bulletPoint = Child(cannon.fire, "bulletPoint").transform;
			cannon.bulletPoint.localPosition = new Vector3(0f, 2f, 1f);
			cannon.bulletModel = shell;
			cannon.soundFire = Audio(cannon.gameObject, 0.5f);
			// The body's head and fire are the cannon's, so the multiple weapon's head is not part
			// of boss.anim.
			boss.anim._upper.head = cannon.head.GetComponent<ZBossAnimControl>();
			boss.anim._upper.fire = cannon.fire.GetComponent<ZBossAnimControl>();

			WeaponZBossMultiple multiple = BossWeapon<WeaponZBossMultiple>(go, "700005");
			multiple.head = Part(multiple.gameObject, "head", WrapMode.Loop, 0.3f, "OnHeadAttakAngle").gameObject;
			multiple.bulletPoints = new Transform[8];
			// All eight bullet points sit at the same local spot under the head.
			for (int i = 0; i < 8; i++)
			{
				multiple.bulletPoints[i] = Child(multiple.head, "bulletPoint" + i).transform;
				multiple.bulletPoints[i].localPosition = new Vector3(0f, 2f, 1f);
			}
			multiple.bulletModel = shell;
			multiple.soundFire = Audio(multiple.gameObject, 0.5f);

			WeaponZBossFlame flame = BossWeapon<WeaponZBossFlame>(go, "700006");
			flame.head = Child(flame.gameObject, "head");
			flame.flameEffect = PooledParticle("PS_Flame", 1f);
			Flame fire = Add<Flame>(flame.flameEffect);
			fire.radius = 1.5f;
			fire.targetTags = Players;
			flame.flamePoints = new Transform[] { Child(flame.head, "flamePoint").transform };
			// Flame comes out 3 ahead of the head and reaches players and guns within radius 1.5.
			flame.flamePoints[0].localPosition = new Vector3(0f, 0f, 3f);
			flame.soundFlame = Audio(flame.gameObject, 0.5f);

			WeaponZBossLaser laser = BossWeapon<WeaponZBossLaser>(go, "700007");
			laser.laserMachine = Prefab("LaserMachine");
			Laser machine = Add<Laser>(laser.laserMachine);
			machine.radius = 1f;
			machine.targetTags = Players;
			machine.audioLaser = Audio(laser.laserMachine, 1f);
			machine.audioLaserLoop = Audio(laser.laserMachine, 1f);
			Particle(laser.laserMachine, 5f);
			// The laser machine drops 3 units over 0.5 s through iTween's MoveAdd.
			iTweenEvent drop = Add<iTweenEvent>(laser.laserMachine);
			drop.type = iTweenEvent.TweenType.MoveAdd;
			drop.vector = new Vector3(0f, -3f, 0f);
			drop.time = 0.5f;
			laser.laserPoint = Child(laser.gameObject, "laserPoint").transform;
			laser.laserPoint.localPosition = new Vector3(0f, 3f, 0f);
			laser.laserSound = Audio(laser.gameObject, 1f);

			// The remaining weapon states need only a code. The death state reuses the shared
			// explosion.
			BossWeapon<WeaponZBossCamera>(go, "700001");
			BossWeapon<WeaponZBossForward>(go, "700002");
			BossWeapon<WeaponZBossBackward>(go, "700003");
			BossWeapon<WeaponZBossScenario>(go, "700008").effect = Particle(Child(go, "scenarioEffect"), 1f);
			BossWeapon<WeaponZBossDeath>(go, "700009").psDeathExplosion = blast.transform;
			return go;
		}

		// The Survival background: a row of sectors, each with its model and its centre trigger.
		static GameObject BossBackground()
		{
			GameObject map = Prefab("SurvivalMap");
			StageMapSectorControl control = Add<StageMapSectorControl>(map);
			control.sectors = new Sector[3];
			for (int i = 0; i < control.sectors.Length; i++)
			{
				Sector sector = new Sector();
				sector.model = Child(map, "Sector" + i);
				// Sectors sit 20 apart along x: Sector0 at 0, Sector1 at 20, Sector2 at 40. Each
				// bounds is 20 long, so they meet edge to edge at 10 and 30.
				sector.model.transform.position = new Vector3(i * 20f, 0f, 0f);
				Add<MeshRenderer>(sector.model).localBounds = new Bounds(Vector3.zero, new Vector3(20f, 4f, 4f));
				// The trigger stays visible while its sector's model is hidden.
				GameObject trigger = Child(map, "Trigger" + i);
				trigger.transform.position = sector.model.transform.position;
				StageTrigger stageTrigger = Add<StageTrigger>(trigger);
				stageTrigger.message = "OnStageTriggerEnter";
				BoxCollider box = Add<BoxCollider>(trigger);
				box.isTrigger = true;
				// Each trigger is a slab 2 thick along x and 10 by 10 across, centred on its
				// sector.
				box.size = new Vector3(2f, 10f, 10f);
				sector.centerTrigger = stageTrigger;
				control.sectors[i] = sector;
			}
			GameObject spawner = Prefab("SpawnBackgroundBoss");
			SpawnBackgroundBoss background = Add<SpawnBackgroundBoss>(spawner);
			background.backgroundPrefabs = new GameObject[] { map };
			// The lit list and the unlit list are the same array.
			background.backgroundPrefabs_unlit = background.backgroundPrefabs;
			return spawner;
		}

		// StageWaveBoss.unity3d's main asset: a round per sector, each a wave root with one wave of zombies that ends
		// after two kills (or its time); the last round's wave brings the boss.
		static UnityEngine.Object Rounds()
		{
			GameObject go = Prefab("StageModeBoss");
			StageModeBoss mode = Add<StageModeBoss>(go);
			mode.Rounds = new GameObject[3];
			for (int i = 0; i < mode.Rounds.Length; i++)
			{
				GameObject round = Child(go, "Round" + i);
				StageWaveRoot root = Add<StageWaveRoot>(round);
				WaveZombie zombie = new WaveZombie();
				// The zombie's key Blue matches the spawn entry's key below.
				zombie.key = "Blue";
				zombie.prefabs = new string[] { "Character/ZombieBlue_00" };
				zombie.spawnEffectPath = "Particle/PS_Spawn";
				zombie.health = 10;
				zombie.speed = 3f;
				zombie.damage = 5;
				zombie.point = 10;
				root.zombies = new WaveZombie[] { zombie };
				root.itemboxes = new WaveItemBox[0];
				GameObject wave = Child(round, "Wave00");
				StageWave stageWave = Add<StageWave>(wave);
				stageWave.viewSize = 10f;
				stageWave.waveCount = 2;
				stageWave.waveTime = 30f;
				stageWave.waveTimeBonus = 10;
				stageWave.turboLimit = 2;
				stage.zombie.spawn.info spawn = new stage.zombie.spawn.info();
				spawn.key = "Blue";
				spawn.spawnTime = 1f;
				stageWave.waveZombies = new stage.zombie.spawn.info[] { spawn };
				stageWave.boss = new global::Boss[0];
				// Only the last round, i = 2, brings the boss. It has no zombies and a wave time
				// of 600 s.
				if (i == mode.Rounds.Length - 1)
				{
					global::Boss boss = new global::Boss();
					boss.spawnTime = 1f;
					boss.modelPath = "Character/Boss";
					boss.speed = 3f;
					boss.health = 200;
					boss.point = 1000;
					boss.maxDamaged = 500;
					stageWave.boss = new global::Boss[] { boss };
					stageWave.waveZombies = new stage.zombie.spawn.info[0];
					stageWave.waveTime = 600f;
				}
				root.levels = new GameObject[] { wave };
				// Every round has an empty sub-wave root whose arrays are empty rather than null.
				GameObject sub = Child(round, "SubWave");
				StageWaveRoot subRoot = Add<StageWaveRoot>(sub);
				subRoot.levels = new GameObject[0];
				subRoot.zombies = new WaveZombie[0];
				subRoot.itemboxes = new WaveItemBox[0];
				root.subWave = sub;
				mode.Rounds[i] = round;
			}
			return go;
		}
	}
}
