// The stage scene, the wave bundles' main assets and the stage's prefabs (characters, zombies, items, HUD).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using stage.zombie.spawn;
using static Host.Build;

namespace Host
{
	// A finger on one side of the slide joystick: puts the touch there and presses or releases the joystick.
	public class JoystickTouch : MonoBehaviour
	{
		/// <summary>
		/// The joystick object that the press is forwarded to; Touch sets it to the SlideJoystick
		/// child.
		/// </summary>
		public GameObject stick;

		/// <summary>
		/// Converts this object's world position to a screen point and writes it into NGUI's
		/// current touch before forwarding the press. The joystick therefore reads the press as
		/// landing one unit left or right of its centre, whichever side this finger sits on.
		/// </summary>
		void OnPress(bool pressed)
		{
			Vector3 p = UICamera.currentCamera.WorldToScreenPoint(transform.position);
			UICamera.currentTouch.pos = new Vector2(p.x, p.y);
			stick.SendMessage("OnPress", pressed);
		}
	}

	// What NGUI's UIButtonMessage with the OnPress trigger does: press and release call two functions on target.
	public class PressMessage : MonoBehaviour
	{
		public GameObject target;
		public string onPress, onRelease;

		/// <summary>
		/// When pressed is true, the method named by onPress is called on target; when false, the
		/// one named by onRelease. For the attack button that is OnButtonPressAttack, then
		/// OnButtonReleaseAttack.
		/// </summary>
		void OnPress(bool pressed)
		{
			target.SendMessage(pressed ? onPress : onRelease);
		}
	}

	/// <summary>
	/// Builds the stage in code. Register maps asset keys to builder functions that make prefabs on
	/// demand, and Build creates the scene's root objects. Auto then fills every reference field
	/// that was left null with a blank child, so components find something behind each field.
	/// </summary>
	public static class StageScene
	{
		// The stage scene's name: the code never names it; the Loading scene's LoadLevel.levelName does.
		public const string Name = "Stage";

		/// <summary>
		/// Indexed by the character number k used in PlayerPrefab and Register. Entry k is paired
		/// with CharacterTypes[k] and gives that player the index 101 + k.
		/// </summary>
		static readonly string[] Characters = { "BraveJoe", "LovlySue", "DiejoBoo", "GiantKing", "BalleriNa", "KillerZap", "InfectedSue", "InfectedKing", "AlviriaIn" };
		static readonly Type[] CharacterTypes = { typeof(BraveJoe), typeof(LovlySue), typeof(DiejoBoo), typeof(GiantKing), typeof(BalleriNa), typeof(BraveJoe), typeof(InspectedSue), typeof(InspectedKing), typeof(AlviriaIn) };
		/// <summary>
		/// Weapons, WeaponsIn and WeaponCodes are parallel by position. A player's i-th weapon gets
		/// code WeaponCodes[i], so pistol and dual pistol both get "002".
		/// </summary>
		static readonly Type[] Weapons = { typeof(WeaponBat), typeof(WeaponPistol), typeof(WeaponDualPistol), typeof(WeaponShield), typeof(WeaponShotgun), typeof(WeaponRifle), typeof(WeaponSnipergun), typeof(WeaponFlamegun), typeof(WeaponMinigun), typeof(WeaponLasergun) };
		static readonly Type[] WeaponsIn = { typeof(WeaponBatIn), typeof(WeaponPistolIn), typeof(WeaponDualPistolIn), typeof(WeaponShieldIn), typeof(WeaponShotgunIn), typeof(WeaponRifleIn), typeof(WeaponSnipergunIn), typeof(WeaponFlamegunIn), typeof(WeaponMinigunIn), typeof(WeaponLasergunIn) };
		static readonly string[] WeaponCodes = { "001", "002", "002", "003", "004", "005", "006", "007", "008", "009" };
		/// <summary>
		/// Each name becomes a "&lt;name&gt;_attack" clip on every player, with fire, hit, ammo and
		/// weapon-change events.
		/// </summary>
		static readonly string[] GunClips = { "pistol", "dualpistol", "shotgun", "rifle", "snipergun", "minigun", "flamegun", "lasergun", "shield" };
		// Wave zombie kinds: key, Resources path, class, weapon code.
		static readonly string[] ZombieKeys = { "Blue", "Green", "Kids", "BigGreen", "Red" };
		/// <summary>
		/// Parallel to ZombieKeys. EventBomb also receives this array.
		/// </summary>
		static readonly string[] ZombiePaths = { "Character/ZombieBlue_00", "Character/ZombieGreen_00", "Character/ZombieKids", "Character/ZombieBigGreen", "Character/ZombieRed" };
		/// <summary>
		/// The first four keys are plain boxes (Gold, Health, Power, Stun). Keys from index 4 on
		/// line up with BoxWeapons, so BoxKeys[k + 4] names the box for BoxWeapons[k].
		/// </summary>
		static readonly string[] BoxKeys = { "Gold", "Health", "Power", "Stun", "Pistol", "Shield", "Shotgun", "Rifle", "Snipergun", "Flamegun", "Minigun", "Lasergun" };
		static readonly WeaponType[] BoxWeapons = { WeaponType.WeaponPistol, WeaponType.WeaponShield, WeaponType.WeaponShotgun, WeaponType.WeaponRifle, WeaponType.WeaponSnipergun, WeaponType.WeaponFlamegun, WeaponType.WeaponMinigun, WeaponType.WeaponLasergun };
		/// <summary>
		/// One Bullet prefab, built the first time it is asked for and handed to every gun with a
		/// bullet field.
		/// </summary>
		static GameObject _bullet;

		// Adds the stage's prefab and bundle builders to Assets.Builders.
		public static void Register()
		{
			Dictionary<string, Func<UnityEngine.Object>> b = Assets.Builders;
			// The arguments are zombie health and points per kill: the normal bundle gives 20/10,
			// the gold bundle 20/20 and the hard bundle 40/15.
			b["bundle:StageWave.unity3d"] = () => WaveRoot(20, 10);
			b["bundle:StageWaveGold.unity3d"] = () => WaveRoot(20, 20);
			b["bundle:StageWaveHard.unity3d"] = () => WaveRoot(40, 15);
			for (int i = 0; i < Characters.Length; i++)
			{
				// Copy of the loop index. The lambdas run later, and each must keep its own k
				// rather than the shared i, which has reached the array length by the time they
				// are called.
				int k = i;
				b["Character/" + Characters[k]] = () => PlayerPrefab(k);
			}
			b["Character/ZombieBlue_00"] = () => ZombiePrefab("ZombieBlue_00", typeof(ZombieBlue), typeof(WeaponZombie), "500004");
			b["Character/ZombieGreen_00"] = () => ZombiePrefab("ZombieGreen_00", typeof(ZombieGreen), typeof(WeaponZombie), "500005");
			b["Character/ZombieKids"] = () => ZombiePrefab("ZombieKids", typeof(ZombieKids), typeof(WeaponZombieKids), "500006");
			// BigGreen reuses the ZombieGreen class and differs only in prefab name and weapon
			// code.
			b["Character/ZombieBigGreen"] = () => ZombiePrefab("ZombieBigGreen", typeof(ZombieGreen), typeof(WeaponZombie), "500007");
			b["Character/ZombieRed"] = () => ZombiePrefab("ZombieRed", typeof(ZombieRed), typeof(WeaponZombieRed), "500008");
			b["Character/ZombieJoe"] = () => ZombiePrefab("ZombieJoe", typeof(ZombieJoe), typeof(WeaponZombie), "500001");
			b["Character/ZombieSue"] = () => ZombiePrefab("ZombieSue", typeof(ZombieSue), typeof(WeaponZombie), "500002");
			b["Character/ZombieBoo"] = () => ZombiePrefab("ZombieBoo", typeof(ZombieBoo), typeof(WeaponZombie), "500003");
			b["Particle/PS_Spawn"] = SpawnEffect;
			b["ItemBox/Gold"] = () => Box<ItemBoxGold>("Gold").gameObject;
			b["ItemBox/Health"] = () => Box<ItemBoxHealth>("Health").gameObject;
			b["ItemBox/Power"] = () => Box<ItemBoxPower>("Power").gameObject;
			b["ItemBox/Stun"] = () => Box<ItemBoxStun>("Stun").gameObject;
			b["ItemBox/SpecialGold"] = () => Box<ItemBoxSpecialGold>("SpecialGold").gameObject;
			b["ItemBox/SpecialParts"] = () => Box<ItemBoxSpecialParts>("SpecialParts").gameObject;
			b["ItemBox/SpecialShield"] = () => Box<ItemBoxSpecialShield>("SpecialShield").gameObject;
			for (int i = 0; i < BoxWeapons.Length; i++)
			{
				int k = i;
				// k = 0 gives "ItemBox/Pistol", k = 2 gives "ItemBox/Shotgun", matching
				// BoxWeapons[k].
				b["ItemBox/" + BoxKeys[k + 4]] = () => WeaponBox(k);
			}
			b["GUI/FloatingText"] = FloatingText;
			b["GUI/ItemGuide"] = ItemGuide;
			b["Particle/PS_EMP"] = Emp;
			b["Particle/PS_Shield"] = Shield;
			b["Particle/PS_Revival"] = () => Add<FollowTarget>(Prefab("PS_Revival")).gameObject;
			b["Particle/PS_Missile"] = Missile;
			// Registered last, so a key that StageMore assigns again replaces the one set above.
			StageMore.Register();
		}

		public static void Build()
		{
			// The order matters: Input must exist before Hud, because HUD buttons send their
			// messages to the PlayerInput object.
			GameObject stage = Root("Stage");
			Add<FadeInOut>(stage).fadeTime = 0.5f;
			Stage script = Add<Stage>(stage);
			Audio(Child(stage, "Music"), 60f, true);
			MainCamera();
			GameObject ui = Root("UI Camera");
			Add<Camera>(ui).orthographic = true;
			Add<UICamera>(ui);
			Pool(ui, "GUI");
			GameObject pools = Root("Pools");
			// Each name becomes a child carrying a SpawnPool of the same name. The pool names used
			// by AutoDespawnTime ("GUI", "Particle") must match these.
			foreach (string name in new string[] { "Zombie", "Particle", "Projectile", "Audio", "ItemBox" })
			{
				Pool(pools, name);
			}
			GameObject input = Input();
			script.stageUI = Hud(ui, input);
			// The daily mission line listens for UpdateMission all play long (a skip wave before the HUD shows sends it too).
			UIStageDailyMission mission = Add<UIStageDailyMission>(Child(ui, "UIStageDailyMission"));
			mission.succeed = Child(mission.gameObject, "succeed", false);
			Auto(mission);
			script.useItemUI = UseItem();
			// One entry per GameMode value 0 to 3, named by the enum's ToString. All four entries
			// share the single background made on the next line.
			script.gmodePrefab = new GameModePrefab[4];
			GameObject background = Background();
			for (int i = 0; i < 4; i++)
			{
				GameModePrefab mode = script.gmodePrefab[i] = new GameModePrefab();
				mode.mode = ((GameMode)i).ToString();
				SpawnBackground spawn = Add<SpawnBackground>(Prefab("spawnbackground"));
				spawn.backgroundPrefabs = new GameObject[] { background };
				// The unlit list is the same array instance, not a copy.
				spawn.backgroundPrefabs_unlit = spawn.backgroundPrefabs;
				mode.spawnbackground = spawn.gameObject;
				mode.spawnplayer = Add<SpawnPlayer>(Prefab("spawnplayer")).gameObject;
				// Every mode starts the player ten units left of the origin.
				mode.spawnplayer.transform.position = new Vector3(-10f, 0f, 0f);
			}
			Listeners();
			StageMore.Fill(script);
		}

		// The Main Camera, its PlayerCamera off until the player stands.
		internal static void MainCamera()
		{
			GameObject cam = Root("Main Camera");
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			PlayerCamera follow = Add<PlayerCamera>(cam);
			// The camera sits 3 up and 12 back, tilted 10 degrees down. It stays disabled until
			// something turns it on.
			follow.offset = new Vector3(0f, 3f, -12f);
			follow.rotation = new Vector3(10f, 0f, 0f);
			follow.viewWidth = 10f;
			follow.enabled = false;
		}

		// PlayerInput with the joystick and the attack and equip buttons.
		internal static GameObject Input()
		{
			GameObject input = Root("PlayerInput");
			Add<PlayerInput>(input);
			GameObject stick = Child(input, "SlideJoystick");
			Add<BoxCollider>(stick);
			SlideJoystick joystick = Auto(Add<SlideJoystick>(stick));
			// The joystick sends its output to the PlayerInput object. The two Touch fingers sit
			// one unit either side of the stick's position.
			joystick.target = input;
			Touch(input, "JoystickLeft", stick, -1f);
			Touch(input, "JoystickRight", stick, 1f);
			// The attack button needs both press and release, so a PressMessage goes on the object
			// Button returns and reports both to PlayerInput. The equip button only uses the click
			// message that Button sets up.
			PressMessage attack = Add<PressMessage>(Button(input, "ButtonAttack", input, "OnButtonPressAttack"));
			attack.target = input;
			attack.onPress = "OnButtonPressAttack";
			attack.onRelease = "OnButtonReleaseAttack";
			Button(input, "ButtonEquip", input, "OnButtonClickEquip");
			return input;
		}

		// Scene singletons that listen on the Messenger (StageMore adds the sentry gun, assist, character item and infection ones).
		static void Listeners()
		{
			// EventBomb gets the Resources paths of all five wave zombie kinds.
			Add<EventBomb>(Root("EventBomb")).zombies = ZombiePaths;
			Auto(Add<StageGuide>(Root("StageGuide")));
			ComboEffect combo = Auto(Add<ComboEffect>(Root("ComboEffect")));
			// The mirror ball drops one unit to show the combo and rises one unit to hide it. When
			// each move ends, OnShow or OnHide is called on the ComboEffect object.
			Tween(combo.mirrorball, "Down", -1f, combo.gameObject, "OnShow");
			Tween(combo.mirrorball, "Up", 1f, combo.gameObject, "OnHide");
			Auto(Add<PostEffectHit>(Root("PostEffectHit")));
		}

		static void Tween(GameObject go, string name, float dy, GameObject receiver, string onComplete)
		{
			// Both tweens go on the same GameObject. They are told apart only by tweenName ("Down"
			// or "Up").
			iTweenEvent e = Add<iTweenEvent>(go);
			e.tweenName = name;
			e.type = iTweenEvent.TweenType.MoveAdd;
			e.vector = new Vector3(0f, dy, 0f);
			e.time = 0.5f;
			e.onComplete = onComplete;
			e.onCompleteTarget = receiver;
		}

		// A kill's floating points, back to the GUI pool after a second.
		static GameObject FloatingText()
		{
			// Auto fills FloatingText's null fields first; the despawner is then added to the same
			// object.
			AutoDespawnTime despawn = Add<AutoDespawnTime>(Auto(Add<FloatingText>(Prefab("FloatingText"))).gameObject);
			despawn.poolName = "GUI";
			despawn.time = 1f;
			return despawn.gameObject;
		}

		static GameObject Missile()
		{
			GameObject go = Prefab("PS_Missile");
			// The HitTimer goes off 0.3 s in, and the pool takes the effect back at 1 s.
			Add<HitTimer>(go).index = 600003;
			go.GetComponent<HitTimer>().time = 0.3f;
			AutoDespawnTime despawn = Add<AutoDespawnTime>(go);
			despawn.poolName = "Particle";
			despawn.time = 1f;
			return go;
		}

		internal static void Pool(GameObject parent, string name)
		{
			Add<SpawnPool>(Child(parent, name)).poolName = name;
		}

		static void Touch(GameObject parent, string name, GameObject stick, float x)
		{
			GameObject go = Child(parent, name);
			// The offset is in world space from the stick's current position, so the stick must
			// already be placed when this runs.
			go.transform.position = stick.transform.position + new Vector3(x, 0f, 0f);
			Add<JoystickTouch>(go).stick = stick;
		}

		// The HUD: UIStage and its children, inactive until the camera move ends.
		static GameObject Hud(GameObject parent, GameObject input)
		{
			// Fields that are set by hand here (tweens, the buttons, the panels) are filled before
			// each Auto call. Auto only fills null fields, so it leaves them as they are.
			GameObject hud = Child(parent, "stageUI", false);
			UIStage stage = Add<UIStage>(hud);
			stage.buttonPause = Add<UIButton>(Broadcast(hud, "ButtonPause", "ShowPauseUI"));
			UIStageCombo combo = Add<UIStageCombo>(Child(hud, "UIStageCombo"));
			TweenAlpha fade = Add<TweenAlpha>(Child(combo.gameObject, "panel"));
			fade.ignoreTimeScale = false;
			fade.duration = 0.2f;
			// The combo panel fades over 0.2 s. Because ignoreTimeScale is false, the fade follows
			// scaled time and slows with it.
			combo.tweens = new UITweener[] { fade };
			stage.comboPanel = Auto(combo).gameObject;
			Auto(Add<UIStageScore>(Child(hud, "UIStageScore")));
			Auto(Add<UIStageGold>(Child(hud, "UIStageGold")));
			Auto(Add<UIStagePlayerInfo>(Child(hud, "UIStagePlayerInfo")));
			Auto(Add<UIStageWeapon>(Child(hud, "UIStageWeapon")));
			UIStageAssist assist = Add<UIStageAssist>(Child(hud, "UIStageAssist"));
			// The assist button sends OnButtonClickAssist to PlayerInput rather than to the HUD.
			assist.button = Button(assist.gameObject, "ButtonAssist", input, "OnButtonClickAssist");
			Auto(assist);
			GameObject emp = Child(hud, "ButtonEMP");
			Add<BoxCollider>(emp);
			stage.buttonEMP = Auto(Add<UIStageButtonEMP>(emp)).gameObject;
			stage.timeBonus = Auto(Add<UIStageTimeBonus>(Child(hud, "UIStageTimeBonus", false))).gameObject;
			stage.bossHp = Add<UIStageBossHp>(Child(hud, "UIStageBossHp", false)).gameObject;
			// The boss HP bar gets a UISlider on the same object, added after UIStageBossHp.
			// UIStageBossHp itself is not passed through Auto.
			Add<UISlider>(stage.bossHp);
			stage.timer = Auto(Add<UIStageTimer>(Child(hud, "UIStageTimer", false))).gameObject;
			stage.map = Auto(Add<UIStageMap>(Child(hud, "UIStageMap", false))).gameObject;
			stage.slowCombo = Child(hud, "slowCombo", false);
			Auto(stage);
			return hud;
		}

		static GameObject UseItem()
		{
			GameObject go = Prefab("UI UseItem");
			Auto(Add<UIUseItem>(go));
			Button(go, "ButtonBomb", go, "OnClickBomb");
			return go;
		}

		// The background with the ground the item boxes land on.
		internal static GameObject Background()
		{
			GameObject go = Prefab("Background");
			MeshRenderer mr = Add<MeshRenderer>(go);
			mr.sharedMaterial = new Material();
			Add<Background>(go);
			GameObject ground = Child(go, "Ground");
			// Layer 10 is the ground. Players use layer 8 and zombies layer 9.
			ground.layer = 10;
			BoxCollider box = Add<BoxCollider>(ground);
			box.size = new Vector3(400f, 1f, 20f);
			// With a height of 1 and a centre at y = -0.5, the collider spans y -1 to 0, so its
			// top face is at ground level, 0. It reaches 200 units either side in x and 10 in z.
			box.center = new Vector3(0f, -0.5f, 0f);
			return go;
		}

		// The main asset of a StageWave bundle: wave root, zombie kinds, item boxes, waves Wave01..Wave05 (the last one
		// infinite: it goes on until the player dies), item spawners.
		static GameObject WaveRoot(int health, int point)
		{
			GameObject go = Prefab("StageWave");
			StageWaveRoot root = Add<StageWaveRoot>(go);
			root.zombies = new WaveZombie[ZombieKeys.Length];
			for (int i = 0; i < ZombieKeys.Length; i++)
			{
				// Every kind gets the same stats in a bundle: the given health and points, speed 3
				// and damage 5.
				WaveZombie z = root.zombies[i] = new WaveZombie();
				z.key = ZombieKeys[i];
				z.prefabs = new string[] { ZombiePaths[i] };
				z.spawnEffectPath = "Particle/PS_Spawn";
				z.health = health;
				z.speed = 3f;
				z.damage = 5;
				z.point = point;
			}
			root.itemboxes = new WaveItemBox[BoxKeys.Length];
			for (int i = 0; i < BoxKeys.Length; i++)
			{
				WaveItemBox box = root.itemboxes[i] = new WaveItemBox();
				box.key = BoxKeys[i];
				box.prefab = "ItemBox/" + BoxKeys[i];
				// Plain boxes get an empty code. A weapon box finds its class by name in the Game
				// assembly and takes the code at that class's position in Weapons. For example,
				// WeaponShield is at index 3, giving "003". Each name in BoxWeapons must resolve
				// to a class that is in Weapons.
				box.typeCode = i < 4 ? "" : WeaponCodes[Array.IndexOf(Weapons, WeaponClass(BoxWeapons[i - 4]))];
			}
			root.levels = new GameObject[]
			{
				Wave(go, "Wave01", 3, 20f, "Blue"),
				Wave(go, "Wave02", 4, 40f, "Green", "Kids"),
				Wave(go, "Wave03", 4, 40f, "BigGreen", "Red"),
				Wave(go, "Wave04", 6, 60f, "Blue", "Green", "Kids"),
				Wave(go, "Wave05", 10, 90f, "Blue", "Green", "Kids", "BigGreen", "Red")
			};
			// levels[4] is Wave05.
			root.levels[4].GetComponent<StageWave>().isInfinity = true;
			SpawnDefaultItem items = Add<SpawnDefaultItem>(Child(go, "SpawnDefaultItem"));
			// Each plain box gets ratio 25 and each of the eight weapon boxes ratio 10. Items
			// copies BoxKeys from index from up to, but not including, index to.
			items.items = Items(0, 4, 25);
			items.itemGuide = "GUI/ItemGuide";
			items.respawnTimeMin = 6f;
			items.respawnTimeMax = 10f;
			SpawnWeaponItem weapons = Add<SpawnWeaponItem>(Child(go, "SpawnWeaponItem"));
			weapons.items = Items(4, BoxKeys.Length, 10);
			weapons.itemGuide = "GUI/ItemGuide";
			weapons.respawnTimeMin = 8f;
			weapons.respawnTimeMax = 14f;
			return go;
		}

		static Type WeaponClass(WeaponType type)
		{
			return Type.GetType(type.ToString() + ", Game");
		}

		static SpawnItem[] Items(int from, int to, int ratio)
		{
			// The result has to - from entries. Equal bounds give an empty array.
			SpawnItem[] items = new SpawnItem[to - from];
			for (int i = from; i < to; i++)
			{
				items[i - from] = new SpawnItem();
				items[i - from].key = BoxKeys[i];
				items[i - from].ratio = ratio;
			}
			return items;
		}

		static GameObject Wave(GameObject root, string name, int kills, float time, params string[] keys)
		{
			StageWave wave = Add<StageWave>(Child(root, name));
			wave.viewSize = 8f;
			// kills is the wave count, time the wave time in seconds, and keys the zombie kinds
			// taken from root.zombies.
			wave.waveCount = kills;
			wave.waveTime = time;
			wave.waveTimeBonus = 10;
			wave.turboLimit = 2;
			// An empty array rather than null, so no wave has a boss.
			wave.boss = new Boss[0];
			wave.waveZombies = new info[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				info entry = wave.waveZombies[i] = new info();
				entry.key = keys[i];
				// Kinds enter in turn. In Wave05 the five keys get spawn times 3, 4, 5, 6 and 7 s.
				entry.spawnTime = 3f + i;
				// The first wave sends one line from each side; the others come from either side.
				entry.spawnType = type.viewMinMax;
			}
			return wave.gameObject;
		}

		// The spawn effect: a particle that brings its wave zombie out of the ground half a second in.
		static GameObject SpawnEffect()
		{
			GameObject go = Prefab("PS_Spawn");
			Add<ParticleSystem>(go);
			// The zombie appears 0.5 s after the effect starts.
			Add<ZombieSpawner>(go).spawnDelay = 0.5f;
			return go;
		}

		static AnimationClip Clip(Animation animation, string name, float length, params object[] events)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.length = length;
			// events alternates time and function name. A trailing time with no name is ignored,
			// and an empty list makes a clip with no events.
			for (int i = 0; i + 1 < events.Length; i += 2)
			{
				// Convert.ToSingle accepts the float literals passed in. A non-string name throws
				// an InvalidCastException here.
				c.AddEvent(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
			}
			animation.AddClip(c, name);
			return c;
		}

		// A player character: its Player class, every weapon it can equip (disabled), the waist bone and the clips the code names.
		internal static GameObject PlayerPrefab(int k, Type type = null)
		{
			// type, when given, replaces CharacterTypes[k] as the Player class. The prefab name
			// and index still come from k.
			GameObject go = Prefab(Characters[k]);
			go.layer = 8;
			CharacterController cc = Add<CharacterController>(go);
			cc.radius = 0.4f;
			cc.center = new Vector3(0f, 1f, 0f);
			Animation animation = Add<Animation>(go);
			// In knife_attack_0, OnPlayWeaponSound fires at 0.1 s, OnCreateHitDecision at 0.2 s
			// and OnNextAttack at 0.3 s. The second knife clip has no OnNextAttack.
			Clip(animation, "knife_attack_0", 0.5f, 0.1f, "OnPlayWeaponSound", 0.2f, "OnCreateHitDecision", 0.3f, "OnNextAttack");
			Clip(animation, "knife_attack_1", 0.5f, 0.1f, "OnPlayWeaponSound", 0.2f, "OnCreateHitDecision");
			foreach (string gun in GunClips)
			{
				Clip(animation, gun + "_attack", 0.4f, 0.05f, "OnPlayWeaponSound", 0.1f, "OnCreateHitDecision", 0.15f, "OnDecreaseBulletCount", 0.35f, "OnChangeWeapon");
			}
			Clip(animation, "dead", 1.2f, 1.2f, "OnDeadAnimationEnd");
			Clip(animation, "revive", 1f, 0.1f, "SpawnRevivalEffect", 1f, "RevivePlayer");
			Clip(animation, "levitation_start", 0.5f, 0.5f, "OnEndAnimLevitationStart");
			Clip(animation, "levitation_end", 0.5f, 0.5f, "OnEndAnimLevitationEnd");
			// Creates the Bip01/Bip01 Pelvis/Bip01 Spine chain, which the character code looks up
			// by name.
			Child(Child(Child(go, "Bip01"), "Bip01 Pelvis"), "Bip01 Spine");
			Add<SkinnedMeshRenderer>(Child(go, "mesh")).sharedMaterial = new Material();
			Auto(Add<StateBlink>(go)).enabled = false;
			StatePowerful powerful = Add<StatePowerful>(go);
			// powerful.effect is filled here. Auto skips every field named "effect" except
			// StatePowerful's, so without this line it would be left null.
			powerful.effect = Add<ParticleSystem>(Child(go, "effect"));
			Add<MeshRenderer>(powerful.effect.gameObject);
			Auto(powerful).enabled = false;
			// AddComponent with the chosen Type, cast to Player. The class must derive from Player
			// or the cast throws.
			Player player = (Player)go.AddComponent(type ?? CharacterTypes[k]);
			player.index = 101 + k;
			// Only characters 7 (InfectedKing) and 8 (AlviriaIn) get a CharacterUI child.
			if (k == 7 || k == 8)
			{
				Auto(Add<CharacterUI>(Child(go, "CharacterUI")));
			}
			Auto(player);
			// Character 8 uses the WeaponsIn classes. WeaponsIn is parallel to Weapons, so the
			// codes still line up by position.
			Type[] weapons = k == 8 ? WeaponsIn : Weapons;
			for (int i = 0; i < weapons.Length; i++)
			{
				WeaponGun(go, weapons[i], WeaponCodes[i]);
			}
			// Characters 3 (GiantKing) and 7 also get the King bat and shield. Character 4
			// (BalleriNa) gets its own shield. These sit alongside the standard set.
			if (k == 3 || k == 7)
			{
				WeaponGun(go, typeof(WeaponBatKing), "001");
				WeaponGun(go, typeof(WeaponShieldKing), "003");
			}
			if (k == 4)
			{
				WeaponGun(go, typeof(WeaponShieldNa), "003");
			}
			return go;
		}

		static void WeaponGun(GameObject go, Type type, string code)
		{
			WeaponPlayer w = (WeaponPlayer)go.AddComponent(type);
			w.code = code;
			// The model is a child named after the weapon class. The spawn point under it sits 1.2
			// up and 0.5 forward.
			w.model = Child(go, type.Name, false);
			w.spawnPoint = Child(w.model, "spawnPoint").transform;
			w.spawnPoint.localPosition = new Vector3(0f, 1.2f, 0.5f);
			// Reflection finds a public field named bullet if the weapon class has one. Only those
			// weapons get the shared Bullet prefab.
			FieldInfo bullet = type.GetField("bullet");
			if (bullet != null)
			{
				bullet.SetValue(w, Bullet());
			}
			if (type == typeof(WeaponBatIn) || type == typeof(WeaponShotgunIn))
			{
				Clip(Add<Animation>(w.model), type == typeof(WeaponBatIn) ? "knife_attack" : "weapon_shotgun_attack", 0.4f);
			}
			// Also true for any subclass of WeaponMinigun, whose model gets a rotating
			// minigun_head.
			if (typeof(WeaponMinigun).IsAssignableFrom(type))
			{
				Add<iTweenEvent>(Child(w.model, "minigun_head")).type = iTweenEvent.TweenType.RotateAdd;
			}
			// Auto runs after model and spawnPoint are set, so those two are kept. The weapon is
			// then disabled, and the Player decides which one to enable.
			Auto(w);
			w.enabled = false;
		}

		static GameObject Bullet()
		{
			if (_bullet == null)
			{
				_bullet = Prefab("Bullet");
				Bullet b = Add<Bullet>(_bullet);
				b.speed = 40f;
				b.length = 0.5f;
			}
			return _bullet;
		}

		// A zombie of one kind: its class and weapon (enabled), with attack, damage, stun and death clips.
		static GameObject ZombiePrefab(string name, Type type, Type weapon, string code)
		{
			GameObject go = Prefab(name);
			// Zombies use layer 9. The CharacterController matches the player's: radius 0.4,
			// centre 1 unit up.
			go.layer = 9;
			CharacterController cc = Add<CharacterController>(go);
			cc.radius = 0.4f;
			cc.center = new Vector3(0f, 1f, 0f);
			Animation animation = Add<Animation>(go);
			foreach (string clip in new string[] { "attack_0", "attack_1", "attack" })
			{
				// All three attack clips are identical: PlayRollingSound at 0.1 s and the hit at
				// 0.4 s of 0.8 s.
				Clip(animation, clip, 0.8f, 0.1f, "PlayRollingSound", 0.4f, "OnCreateHitDecision");
			}
			foreach (string clip in new string[] { "damage", "damage_0", "damage_1" })
			{
				Clip(animation, clip, 0.3f);
			}
			foreach (string clip in new string[] { "dead", "dead_0", "dead_1", "dead_2", "dead_3", "dead_L", "dead_R", "dead_fall", "dead_bomb_L", "dead_bomb_R" })
			{
				// Every death clip lasts 1 s and ends in OnDeadAnimationEnd.
				Clip(animation, clip, 1f, 1f, "OnDeadAnimationEnd");
			}
			Child(Child(Child(go, "Bip01"), "Bip01 Pelvis"), "Bip01 Spine");
			Add<SkinnedMeshRenderer>(Child(go, "mesh")).sharedMaterial = new Material();
			Zombie zombie = (Zombie)go.AddComponent(type);
			zombie.spawnHit = 1f;
			zombie.spawnStun = 2f;
			// Only ZombiePlayer classes get initHealth 30 and initSpeed 2.
			ZombiePlayer infected = zombie as ZombiePlayer;
			if (infected != null)
			{
				infected.initHealth = 30;
				infected.initSpeed = 2f;
			}
			// The weapon is added after the zombie class. Unlike a player's weapons it stays
			// enabled.
			Weapon w = (Weapon)go.AddComponent(weapon);
			w.code = code;
			WeaponZombieKids kids = w as WeaponZombieKids;
			if (kids != null)
			{
				// A new ball prefab is built for each Kids zombie prefab; it is not cached like
				// the bullet.
				kids.ball = Ball();
				kids.spawnPoint = Child(go, "spawnPoint").transform;
				kids.spawnPoint.localPosition = new Vector3(0f, 1f, 0.5f);
			}
			Auto(w);
			return go;
		}

		// The Kids' ball: a Rigidbody projectile thrown at the player, bursting on the player or the ground.
		static GameObject Ball()
		{
			GameObject go = Prefab("Ball");
			Rigidbody body = Add<Rigidbody>(go);
			// Gravity is off on the body, and the collider is a trigger.
			body.useGravity = false;
			SphereCollider sphere = Add<SphereCollider>(go);
			sphere.isTrigger = true;
			sphere.radius = 0.2f;
			Projectile p = Add<Projectile>(go);
			p.index = 600001;
			// Two power samples at 45 degrees: 94 at distance 1 and 230 at distance 6.
			p.min = new PowerSample { distance = 1f, angle = 45f, power = 94f };
			p.max = new PowerSample { distance = 6f, angle = 45f, power = 230f };
			Auto(p);
			return go;
		}

		internal static T Box<T>(string name) where T : ItemBox
		{
			// The prefab name is "ItemBox" plus the key, e.g. "ItemBoxHealth".
			GameObject go = Prefab("ItemBox" + name);
			Add<Rigidbody>(go);
			BoxCollider box = Add<BoxCollider>(go);
			box.center = new Vector3(0f, 0.5f, 0f);
			T item = Add<T>(go);
			// Every box lasts 15 s. Gold boxes give 50 gold and health boxes heal 30.
			item.lifeTime = 15f;
			item.box = Child(go, "box");
			Add<UISprite>(Child(item.box, "sprite"));
			// The label child is passed false, like the HUD's hidden children.
			item.label = Child(go, "label", false);
			item.audioPickup = Audio(go, 0.2f);
			ItemBoxGold gold = item as ItemBoxGold;
			if (gold != null)
			{
				gold.gold = 50;
			}
			ItemBoxHealth health = item as ItemBoxHealth;
			if (health != null)
			{
				health.healValue = 30;
			}
			return item;
		}

		static GameObject WeaponBox(int k)
		{
			// Only the pistol box (k = 0) uses ItemBoxWeaponPistol. The others share ItemBoxWeapon
			// and differ only by type.
			ItemBoxWeapon box = k == 0 ? (ItemBoxWeapon)Box<ItemBoxWeaponPistol>(BoxKeys[k + 4]) : Box<ItemBoxWeapon>(BoxKeys[k + 4]);
			box.type = BoxWeapons[k];
			return box.gameObject;
		}

		static GameObject ItemGuide()
		{
			GameObject go = Prefab("ItemGuide");
			Add<UIItemGuide>(go);
			Child(go, "left");
			Child(go, "right");
			return go;
		}

		static GameObject Shield()
		{
			GameObject go = Prefab("PS_Shield");
			// The shield effect gives a default shield of 30.
			Add<ConsumableShield>(go).defaultShield = 30;
			return go;
		}

		static GameObject Emp()
		{
			GameObject go = Prefab("PS_EMP");
			Add<FollowTarget>(go);
			EventEMP emp = Add<EventEMP>(go);
			// The EMP follows its target and has a 1 s lifetime.
			emp.index = 600005;
			emp.lifeTime = 1f;
			return go;
		}

		// Fills the null reference fields a scene would set (objects, components, arrays) with blank children.
		public static T Auto<T>(T c) where T : Component
		{
			// Walks from the component's own class up through its bases, stopping before
			// MonoBehaviour. DeclaredOnly makes each class level list only its own fields, so none
			// is visited twice.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Skips fields Unity would not serialize, those with HideInInspector, those
					// already set, every "effect" except StatePowerful's, and every "sound".
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null || f.Name == "effect" && t != typeof(StatePowerful) || f.Name == "sound")
					{
						continue;
					}
					Type ft = f.FieldType;
					if (ft.IsArray)
					{
						// Array fields get an empty array of their element type, never filled
						// ones.
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
						continue;
					}
					// Blank may return null; the field is then left unset.
					object v = Blank(c.gameObject, f.Name, ft);
					if (v != null)
					{
						f.SetValue(c, v);
					}
				}
			}
			return c;
		}

		static object Blank(GameObject parent, string name, Type type)
		{
			// A GameObject field gets a child named after the field.
			if (type == typeof(GameObject))
			{
				return Child(parent, name);
			}
			// Strings and other non-components, Character and Weapon references are left null.
			if (!typeof(Component).IsAssignableFrom(type) || typeof(Character).IsAssignableFrom(type) || typeof(Weapon).IsAssignableFrom(type))
			{
				return null;
			}
			// This child is created before the abstract check, so a field whose type stays
			// abstract still leaves an empty child behind.
			GameObject go = Child(parent, name);
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			if (type == typeof(AudioSource))
			{
				// AudioSource fields go through Audio with 0.3. Box and Missile pass their own
				// values.
				return Audio(go, 0.3f);
			}
			// Abstract base types are swapped for a concrete one: UITweener becomes TweenAlpha,
			// Collider becomes BoxCollider and Renderer becomes MeshRenderer.
			Type concrete = type == typeof(UITweener) ? typeof(TweenAlpha) : type == typeof(Collider) ? typeof(BoxCollider) : type == typeof(Renderer) ? typeof(MeshRenderer) : type;
			if (concrete == typeof(ParticleSystem))
			{
				// A ParticleSystem child also gets a MeshRenderer, as in PlayerPrefab's effect.
				Add<MeshRenderer>(go);
			}
			return concrete.IsAbstract ? null : go.AddComponent(concrete);
		}
	}
}
