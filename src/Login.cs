/*
 * Runs the login scene. Start asks ZombieServer to begin its login service and fades in, then
 * Messenger events trigger a login request, a local-user request or a guest entry, and show or
 * hide the login panels. Handlers are registered in OnEnable and removed in OnDisable. After login
 * completes, the panels are hidden and the title UI is requested. LoadLobby fades out and loads
 * the Lobby scene with the ranking panel preselected.
 */
using UnityEngine;
using System.Collections;

public class Login : MonoBehaviour
{
	public GameObject agreementUI;
	public GameObject loginUI;

	FadeInOut _fadeInOut = null;

	void Awake()
		{	

		_fadeInOut = GetComponent<FadeInOut> ();
		}

	void OnEnable()
		{
		Messenger.AddListener ("KakaoLogin", KakaoLogin);
		Messenger.AddListener ("KakaoLocalUser", KakaoLocalUser);
		Messenger.AddListener ("KakaoGuestLogin", KakaoGuestLogin);
		Messenger.AddListener ("LoadLobby", LoadLobby);
		Messenger.AddListener ("OnCompleteLogin", OnCompleteLogin);
		Messenger.AddListener ("ShowLoginUI", ShowLoginUI);
		}
	
	void OnDisable()
		{
		Messenger.RemoveListener ("KakaoLogin", KakaoLogin);
		Messenger.RemoveListener ("KakaoLocalUser", KakaoLocalUser);
		Messenger.RemoveListener ("KakaoGuestLogin", KakaoGuestLogin);
		Messenger.RemoveListener ("LoadLobby", LoadLobby);		
		Messenger.RemoveListener ("OnCompleteLogin", OnCompleteLogin);
		Messenger.RemoveListener ("ShowLoginUI", ShowLoginUI);
		}
	
	/// <summary>
	/// _fadeInOut is used here without a null check, so this object needs a FadeInOut component.
	/// </summary>
	IEnumerator Start()
		{
		ZombieServer.instance.StartKakao ();
		
		yield return _fadeInOut.StartFadeIn();
		_fadeInOut.enabled = false;
		}
		
	void ApplicationQuit ()
		{
		Debug.Log ("ApplicationExit()");
		Application.Quit();
		}

	void Update ()
		{
		if (Application.platform == RuntimePlatform.Android)
			{
			if (Input.GetKeyDown (KeyCode.Escape)) 
				{	
				UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("ApplicationExit"), UINotice.Mode.YesNo);
				UINotice.instance.onClickYes = ApplicationQuit;
				}
			}	
		}

	void LoadLobby ()
		{
		StartCoroutine ("LoadLobbySene");
		}

	/// <summary>
	/// lobbyState is set before the load so the Lobby's Start opens the ranking panel.
	/// </summary>
	IEnumerator LoadLobbySene ()
		{
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut ();
		
		ZombieServer.instance.lobbyState = LobbyState.Ranking;
		Application.LoadLevel ("Lobby");
		}
	
	void KakaoLogin ()
		{
		Debug.Log ("call KakaoLogin()");
		ZombieServer.instance.RequestLogin ();
		}

	/// <summary>
	/// Guest entry sets isGuestLogin before loading Loading directly, with no fade-out.
	/// </summary>
	void KakaoGuestLogin ()
		{
		Messenger<string>.Broadcast ("SetTextState", "Login08", MessengerMode.DONT_REQUIRE_LISTENER);

		ZombieServer.instance.isGuestLogin = true;
		Application.LoadLevel ("Loading");
		}

	void KakaoLocalUser ()
		{
		ZombieServer.instance.RequestLocalUser ();
		}
	
	
	void HideLoginUI ()
		{
		agreementUI.SetActive (false);
		loginUI.SetActive (false);
		}
	
	/// <summary>
	/// Each panel is activated only if its reference is set.
	/// </summary>
	void ShowLoginUI ()
		{
		if (agreementUI)
			agreementUI.SetActive (true);
		
		if (loginUI)
			loginUI.SetActive (true);

		}

	void OnCompleteLogin ()
		{
		HideLoginUI ();
		Messenger.Broadcast ("ShowTitleUI", MessengerMode.DONT_REQUIRE_LISTENER);

		Fenreto.instance.ShowBanner ();
		}
	}
