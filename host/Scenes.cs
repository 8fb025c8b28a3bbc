// The scenes the code loads, built as the plainest objects its scripts need (scene files are not written).
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// Builds a scene by its name. Engine.SceneLoader points at Load.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// The static constructor runs before Scenes is first used, at the latest when Start loads
		/// Logo, so the alert builder is registered before any scene needs it.
		/// </summary>
		static Scenes()
		{
			Assets.Builders["GUI/UI AlertNotice"] = AlertNotice;
		}

		public static void Load(string name)
		{
			// The printed scene name is what a wait command such as "wait scene Lobby" matches.
			Console.WriteLine("scene " + name);
			switch (name)
			{
			case "Logo":
				Logo();
				break;
			case "Patch":
				Patch();
				break;
			case "Login":
				Login();
				break;
			case "Loading":
				// The Loading scene only holds a LoadLevel aimed at the stage scene's name.
				Add<LoadLevel>(Root("LoadLevel")).levelName = StageScene.Name;
				break;
			case "Lobby":
			case "Tutorial":
			case "Credit":
				LobbyScene.Build(name);
				break;
			// A case label must be a constant, so StageScene.Name is a const.
			case StageScene.Name:
				StageScene.Build();
				break;
			default:
				// An unknown name is printed and still reaches End.
				Console.WriteLine("scene " + name + " is not built by the host");
				break;
			}
			// End runs after every branch, known or not.
			End();
		}

		static void Logo()
		{
			// First, so that the music's ControlBGM finds it.
			Add<ZombieServer>(Root("ZombieServer"));
			GameObject logo = Root("Logo");
			Add<FadeInOut>(logo).fadeTime = 0.5f;
			Add<Logo>(logo);
			GameObject sprite = Child(logo, "SpriteAnimation");
			Add<UISprite>(sprite).spriteName = "logo0";
			SpriteAnimation animation = Add<SpriteAnimation>(sprite);
			// Three frames, logo0 to logo2, each shown for 0.5 s. The sprite starts on logo0.
			animation.sprites = new SpriteAnimation.Element[3];
			for (int i = 0; i < animation.sprites.Length; i++)
			{
				animation.sprites[i] = new SpriteAnimation.Element();
				animation.sprites[i].spriteName = "logo" + i;
				animation.sprites[i].time = 0.5f;
			}
			animation.bgm = Audio(sprite, 2f, true);
		}
	
		static void Patch()
		{
			GameObject patch = Root("Patch");
			Add<FadeInOut>(patch).fadeTime = 0.5f;
			// The patch is given four bundle names by hand.
			Add<Patch>(patch).fileNames = new string[] { "StageWave.unity3d", "StageWaveGold.unity3d", "StageWaveHard.unity3d", "StageWaveBoss.unity3d" };
			GameObject ui = Root("UIPatch");
			UIPatch uiPatch = Add<UIPatch>(ui);
			uiPatch.labelState = Label(ui, "labelState");
			uiPatch.labelProgress = Label(ui, "labelProgress");
			uiPatch.sliderProgress = Add<UISlider>(Child(ui, "sliderProgress"));
			// The same text-state root is built for Login.
			TextState();
		}

		static void TextState()
		{
			GameObject state = Root("UITextState");
			Add<UILabel>(state);
			Add<UITextState>(state);
		}

		static void Login()
		{
			GameObject login = Root("Login");
			Add<FadeInOut>(login).fadeTime = 0.5f;
			Login script = Add<Login>(login);
			// The agreement panel and the login panel both start inactive.
			GameObject agreement = Child(login, "agreementUI", false);
			UIAgreement uiAgreement = Add<UIAgreement>(agreement);
			uiAgreement.checkLeft = Checkbox(agreement, "checkLeft");
			uiAgreement.checkRight = Checkbox(agreement, "checkRight");
			uiAgreement.btnConfirm = Add<UIButton>(Button(agreement, "Confirm", agreement, "OnClickConfirm"));
			// Confirm starts disabled. Both checkboxes send OnClickAgreemnet to the agreement
			// panel.
			uiAgreement.btnConfirm.isEnabled = false;
			script.agreementUI = agreement;
			script.loginUI = Child(login, "loginUI", false);
			// Two login buttons, each named after the message it broadcasts.
			Broadcast(script.loginUI, "KakaoLogin", "KakaoLogin");
			Broadcast(script.loginUI, "KakaoGuestLogin", "KakaoGuestLogin");
			GameObject title = Root("UITitle");
			UITitle uiTitle = Add<UITitle>(title);
			uiTitle.touchCollider = Add<BoxCollider>(title);
			uiTitle.touchCollider.enabled = false;
			// The title image fades in; its tween's end enables the tap, as the scene's tween does.
			GameObject image = Child(title, "TitleImage", false);
			TweenAlpha fade = Add<TweenAlpha>(image);
			fade.duration = 0.5f;
			fade.ignoreTimeScale = false;
			fade.eventReceiver = title;
			fade.callWhenFinished = "ActiveCollider";
			// The title image is the only object that UITitle turns on.
			uiTitle.activeObjects = new GameObject[] { image };
			TextState();
			GameObject version = Root("UIVersion");
			Add<UILabel>(version);
			Add<UIVersion>(version);
			// The terms' web view sits in the agreement panel, between two markers seen by the UI camera.
			UIWebViewer viewer = Add<UIWebViewer>(Child(agreement, "UIWebViewer"));
			viewer.url = "http://support.example/";
			// The camera is a root of its own, named UI Camera.
			viewer.sourceCamera = Add<Camera>(Root("UI Camera"));
			viewer.leftTop = Child(viewer.gameObject, "leftTop").transform;
			viewer.rightBottom = Child(viewer.gameObject, "rightBottom").transform;
		}

		/// <summary>
		/// Alerts use one button or two. Each button has a caption label, and every click message
		/// goes to the alert's root.
		/// </summary>
		static GameObject AlertNotice()
		{
			GameObject go = Prefab("UI AlertNotice");
			UIAlertNotice alert = Add<UIAlertNotice>(go);
			alert.labelTitle = Label(go, "title");
			alert.labelText = Label(go, "text");
			alert.buttonOne = Button(go, "OneButton", go, "OnClickOneButton");
			alert.buttonTwo1 = Button(go, "TwoButton1", go, "OnClickTwoButton1");
			alert.buttonTwo2 = Button(go, "TwoButton2", go, "OnClickTwoButton2");
			Label(alert.buttonOne, "caption");
			Label(alert.buttonTwo1, "caption");
			Label(alert.buttonTwo2, "caption");
			return go;
		}

		static UICheckbox Checkbox(GameObject parent, string name)
		{
			UICheckbox box = Add<UICheckbox>(Child(parent, name));
			// The collider lets the checkbox be tapped. Its parent panel receives the click.
			Add<BoxCollider>(box.gameObject);
			box.eventReceiver = parent;
			box.functionName = "OnClickAgreemnet";
			return box;
		}
	}
}
