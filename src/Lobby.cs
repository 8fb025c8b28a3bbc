/*
 * Drives the lobby scene by subscribing its handlers to named Messenger events while enabled,
 * switching among four panels (ranking, shop, ready, survival mission), spawning popup prefabs,
 * counting down the disk refill timer and fading out before other scenes load. A panel change
 * takes two steps. An Open... handler plays the visible panel's tween group backwards, with this
 * object as event receiver and the matching Show... method as function name. That Show... method
 * deactivates the other panels and plays the target forward. Server values such as disk count,
 * gold, crystal and the disk timer are read from ZombieServer.instance, and Start requests them
 * and restores the panel recorded in lobbyState.
 */
using UnityEngine;
using System.Collections;

public class Lobby : MonoBehaviour
{
	/// <summary>
	/// Inspector references: ranking, shop, ready and survivalMission are panels in the scene
	/// toggled with SetActive, while the remaining objects are prefabs passed to Instantiate.
	/// </summary>
	public GameObject ranking;
	public GameObject shop;
	public GameObject ready;
	public GameObject survivalMission;
	public GameObject survivalPointInfo;
	public GameObject survivalRewardInfo;
	public GameObject purchase;
	public GameObject gameMode;
	public GameObject dailyMission;
	public GameObject invite;
	public GameObject message;
	public GameObject option;
	public GameObject character;
	public GameObject sentrygun;
	public GameObject sentrygunBook;
	public GameObject sentrygunBookInfo;	
	public GameObject rankBonusInfo;
	
	/// <summary>
	/// Cached popup instances, so repeated requests reuse one object. A destroyed instance compares
	/// equal to null under Unity, so a fresh one is instantiated after the old one is gone.
	/// </summary>
	GameObject _purcahse;
	GameObject _sentrygun;
	GameObject _sentrygunBookInfo;
	
	FadeInOut _fadeInOut;
	/// <summary>
	/// Shop tab sent with SelectShopTab when the shop panel is shown: OpenWeaponShop stores 0 and
	/// OpenSentrygunShop stores 1.
	/// </summary>
	int _shopTabIndex = 0;
	/// <summary>
	/// Seconds left on the disk refill timer, decremented by UpdateDiskTime and read by
	/// ForceUpdateRecordUI.
	/// </summary>
	float _remainTime = 0f;
	/// <summary>
	/// Set by OnCompleteGameToken; while true, both GameStart... handlers return at once.
	/// </summary>
	bool _isStarted = false;

	void Awake()
		{	

		// Can be null if the object has no FadeInOut; Start checks for that before fading in.
		_fadeInOut = GetComponent<FadeInOut> ();
		}

	void OnEnable()
		{
		// Each subscription here has a matching removal in OnDisable with the same event name and
		// delegate type (Messenger<T> for typed events). A new event needs both lines so the
		// handler does not stay registered after the lobby is disabled.
		Messenger.AddListener ("RefreshDiskInfo", RefreshDiskInfo);
		Messenger.AddListener ("ForceUpdateRecordUI", ForceUpdateRecordUI);
		Messenger.AddListener ("GameStart", GameStart);
		Messenger.AddListener ("LoadLoadingScene", LoadLoadingScene);		
		Messenger.AddListener ("LoadTutorialScene", LoadTutorialScene);
		Messenger.AddListener ("LoadCreditScene", LoadCreditScene);
		Messenger.AddListener ("ShowRankingUI", ShowRankingUI);
		Messenger.AddListener ("ShowShopUI", ShowShopUI);		
		Messenger.AddListener ("ShowSelectModeUI", ShowSelectModeUI);
		Messenger.AddListener ("GameStartSurvival", GameStartSurvival);
		Messenger.AddListener ("GameStartNormal", GameStartNormal);
		Messenger.AddListener ("ShowDailyMissionUI", ShowDailyMissionUI);
		Messenger.AddListener ("ShowInviteUI", ShowInviteUI);
		Messenger.AddListener ("ShowMessageUI", ShowMessageUI);
		Messenger.AddListener ("ShowOptionUI", ShowOptionUI);
		Messenger.AddListener ("ShowPurchaseDiskUI", ShowPurchaseDiskUI);
		Messenger.AddListener ("ShowPurchaseGoldUI", ShowPurchaseGoldUI);
		Messenger.AddListener ("ShowPurchaseCrystalUI", ShowPurchaseCrystalUI);
		Messenger.AddListener ("ShowCharacterUI", ShowCharacterUI);
		Messenger<OwnedSentrygun>.AddListener ("ShowSentrygunUI", ShowSentrygunUI);
		Messenger.AddListener ("BuySentrygun", BuySentrygun);
		Messenger.AddListener ("AssembleSentrygun", AssembleSentrygun);
		Messenger.AddListener ("ShowSentrygunBookUI", ShowSentrygunBookUI);
		Messenger<int>.AddListener ("ShowSentrygunBookInfoUI", ShowSentrygunBookInfoUI);
		Messenger.AddListener ("ShowRankBonusInfo", ShowRankBonusInfo);
		Messenger.AddListener ("OpenRankingUI", OpenRankingUI);
		Messenger.AddListener ("OpenWeaponShop", OpenWeaponShop);
		Messenger.AddListener ("OpenSentrygunShop", OpenSentrygunShop);
		Messenger.AddListener ("OpenReadyUI", OpenReadyUI);
		Messenger.AddListener ("OpenSurvivalMissionUI", OpenSurvivalMissionUI);
		Messenger.AddListener ("ShowSurvivalPointInfo", ShowSurvivalPointInfo);
		Messenger.AddListener ("ShowSurvivalRewardInfo", ShowSurvivalRewardInfo);
		Messenger.AddListener ("ApplicationQuit", ApplicationQuit);
		Messenger.AddListener ("HideCharacterSaleTag", HideCharacterSaleTag);
		
		}
	
	void OnDisable()
		{
		Messenger.RemoveListener ("RefreshDiskInfo", RefreshDiskInfo);		
		Messenger.RemoveListener ("ForceUpdateRecordUI", ForceUpdateRecordUI);		
		Messenger.RemoveListener ("GameStart", GameStart);
		Messenger.RemoveListener ("LoadLoadingScene", LoadLoadingScene);
		Messenger.RemoveListener ("LoadTutorialScene", LoadTutorialScene);
		Messenger.RemoveListener ("LoadCreditScene", LoadCreditScene);
		Messenger.RemoveListener ("ShowRankingUI", ShowRankingUI);
		Messenger.RemoveListener ("ShowShopUI", ShowShopUI);
		Messenger.RemoveListener ("ShowSelectModeUI", ShowSelectModeUI);
		Messenger.RemoveListener ("GameStartSurvival", GameStartSurvival);
		Messenger.RemoveListener ("GameStartNormal", GameStartNormal);
		Messenger.RemoveListener ("ShowDailyMissionUI", ShowDailyMissionUI);		
		Messenger.RemoveListener ("ShowMessageUI", ShowMessageUI);
		Messenger.RemoveListener ("ShowInviteUI", ShowInviteUI);
		Messenger.RemoveListener ("ShowOptionUI", ShowOptionUI);
		Messenger.RemoveListener ("ShowPurchaseDiskUI", ShowPurchaseDiskUI);
		Messenger.RemoveListener ("ShowPurchaseGoldUI", ShowPurchaseGoldUI);
		Messenger.RemoveListener ("ShowPurchaseCrystalUI", ShowPurchaseCrystalUI);
		Messenger.RemoveListener ("ShowCharacterUI", ShowCharacterUI);
		Messenger<OwnedSentrygun>.RemoveListener ("ShowSentrygunUI", ShowSentrygunUI);
		Messenger.RemoveListener ("BuySentrygun", BuySentrygun);
		Messenger.RemoveListener ("AssembleSentrygun", AssembleSentrygun);
		Messenger.RemoveListener ("ShowSentrygunBookUI", ShowSentrygunBookUI);
		Messenger<int>.RemoveListener ("ShowSentrygunBookInfoUI", ShowSentrygunBookInfoUI);
		Messenger.RemoveListener ("ShowRankBonusInfo", ShowRankBonusInfo);
		Messenger.RemoveListener ("OpenRankingUI", OpenRankingUI);
		Messenger.RemoveListener ("OpenWeaponShop", OpenWeaponShop);
		Messenger.RemoveListener ("OpenSentrygunShop", OpenSentrygunShop);
		Messenger.RemoveListener ("OpenReadyUI", OpenReadyUI);
		Messenger.RemoveListener ("OpenSurvivalMissionUI", OpenSurvivalMissionUI);
		Messenger.RemoveListener ("ShowSurvivalPointInfo", ShowSurvivalPointInfo);
		Messenger.RemoveListener ("ShowSurvivalRewardInfo", ShowSurvivalRewardInfo);
		Messenger.RemoveListener ("ApplicationQuit", ApplicationQuit);
		Messenger.RemoveListener ("HideCharacterSaleTag", HideCharacterSaleTag);		
		}
	
	/// <summary>
	/// Runs as a coroutine after OnEnable. It fires the four server requests without waiting for
	/// replies, restores the panel named by lobbyState, then fades in and disables the fade
	/// component. Any other lobbyState value leaves the panels as they are in the scene.
	/// </summary>
	IEnumerator Start()
		{	
		ZombieServer.instance.RequestGetRecord ();
		ZombieServer.instance.RequestGold ();
		ZombieServer.instance.RequestDiskCount();
		ZombieServer.instance.RequestRecvDailyMission ();
		
		// The Show... methods are called directly instead of the Open... ones, so no outgoing
		// tween is played first.
		switch (ZombieServer.instance.lobbyState)
			{
			case LobbyState.Ranking:
				ShowRankingUI ();
				break;
				
			case LobbyState.Shop:
				ShowShopUI ();
				break;
				
			case LobbyState.Ready:
				ShowReadyUI ();
				break;
			}
		
		if (_fadeInOut != null)
			{
			yield return _fadeInOut.StartFadeIn ();
			_fadeInOut.enabled = false;
			}
		}

	void Update ()
		{
		if (Application.platform == RuntimePlatform.Android)
			{
			// GetKeyDown is true only on the frame the key goes down, so the notice is shown
			// and onClickYes assigned once per press.
			if (Input.GetKeyDown (KeyCode.Escape)) 
				{	
				UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("ApplicationExit"), UINotice.Mode.YesNo);
				UINotice.instance.onClickYes = ApplicationQuit;
				}
			}	
		}		

	/// <summary>
	/// StopCoroutine with a name only stops coroutines started with that same name string, which is
	/// why both calls use the string form. Stopping first keeps at most one countdown running.
	/// Example: diskCount 3 with diskTime 125 restarts the countdown from 125 s, while diskCount 5
	/// or more zeroes the timer and broadcasts 0.
	/// </summary>
	void RefreshDiskInfo ()
		{
		StopCoroutine ("UpdateDiskTime");

		int diskCount = ZombieServer.instance.diskCount;
		if (diskCount < 5) 
			{
			_remainTime = ZombieServer.instance.diskTime;
			StartCoroutine ("UpdateDiskTime");
			}
		else
			{
			_remainTime = 0f;
			Messenger<int>.Broadcast ("UpdateDiskTimeUI", 0, MessengerMode.DONT_REQUIRE_LISTENER);
			}

		Messenger<int>.Broadcast ("UpdateDiskCountUI", diskCount, MessengerMode.DONT_REQUIRE_LISTENER);
		}

	/// <summary>
	/// Counts _remainTime down each frame using realtimeSinceStartup differences, so Time.timeScale
	/// does not affect it, and Mathf.Max stops a negative difference from adding time. It
	/// broadcasts only when the whole-second value changes: from 125.0, a 0.3 s frame gives 124.7,
	/// which truncates to 124 and is sent, and later frames send nothing until 123.x. When the time
	/// runs out it shows 0 and asks the server for the disk count again.
	/// </summary>
	IEnumerator UpdateDiskTime ()
		{
		// Starts at 0, so a timer under one second truncates to 0 and sends nothing until the
		// final 0 after the loop.
		int prevTime = 0;
		float startTime = Time.realtimeSinceStartup;

		while (_remainTime > 0f)
			{
			float rs = Time.realtimeSinceStartup;
			float deltaTime = rs - startTime;
			startTime = rs;

			_remainTime -= Mathf.Max (0f, deltaTime);

			int time = (int)_remainTime;
			if (prevTime != time)
				{
				Messenger<int>.Broadcast ("UpdateDiskTimeUI", time, MessengerMode.DONT_REQUIRE_LISTENER);
				prevTime = time;
				}

			yield return null;
			}

		Messenger<int>.Broadcast ("UpdateDiskTimeUI", 0, MessengerMode.DONT_REQUIRE_LISTENER);
		ZombieServer.instance.RequestDiskCount ();
		}

	/// <summary>
	/// Re-broadcasts the cached disk count and the truncated remaining seconds without restarting
	/// the countdown or contacting the server.
	/// </summary>
	void ForceUpdateRecordUI ()
		{
		Messenger<int>.Broadcast ("UpdateDiskCountUI", ZombieServer.instance.diskCount, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<int>.Broadcast ("UpdateDiskTimeUI", (int)_remainTime, MessengerMode.DONT_REQUIRE_LISTENER);
		}

	void ApplicationQuit ()
		{
		Debug.Log ("ApplicationExit()");
		Application.Quit();
		}

	/// <summary>
	/// Checks shop, ready and survivalMission in that order and tweens out only the first active
	/// one. If none is active, or ranking itself is showing, nothing plays and ShowRankingUI is not
	/// reached this way.
	/// </summary>
	void OpenRankingUI ()
		{
		if (shop.activeSelf)
			{
			PlayTweenGroup (shop, "ShowRankingUI", false);
			}
		else if (ready.activeSelf)
			{
			PlayTweenGroup (ready, "ShowRankingUI", false);
			}
		else if (survivalMission.activeSelf)
			{
			PlayTweenGroup (survivalMission, "ShowRankingUI", false);
			}
		}
	
	/// <summary>
	/// Hides the other three panels before activating ranking so only one panel is active. The
	/// empty function name means the forward tween has no method to call on this object.
	/// </summary>
	void ShowRankingUI ()
		{
		shop.SetActive (false);
		ready.SetActive (false);		
		survivalMission.SetActive (false);

		ranking.SetActive (true);
		PlayTweenGroup (ranking, string.Empty, true);	

		// The tag is hidden only when the server's characterList has both keys 102 and 103.
		if(ZombieServer.instance.characterList.ContainsKey(102) && ZombieServer.instance.characterList.ContainsKey(103))
			{
			HideCharacterSaleTag();
			}
		}
	
	/// <summary>
	/// GameObject.Find searches by exact name and returns only active objects, so once the tag is
	/// hidden later calls find nothing and do nothing.
	/// </summary>
	void HideCharacterSaleTag()
		{
		GameObject saleTag = GameObject.Find ("EVent giant king sale");		
		if( saleTag )	saleTag.SetActive(false);
		}
	
	/// <summary>
	/// Uses the same outgoing-panel order as the other Open... handlers. The tab index is stored
	/// for ShowShopUI to broadcast. If the shop is already the active panel, no branch matches, so
	/// only the stored index changes and no SelectShopTab is sent.
	/// </summary>
	void OpenWeaponShop ()
		{	
		if (ranking.activeSelf)
			{
			PlayTweenGroup (ranking, "ShowShopUI", false);
			}
		else if (ready.activeSelf)
			{
			PlayTweenGroup (ready, "ShowShopUI", false);
			}
		else if (survivalMission.activeSelf)
			{
			PlayTweenGroup (survivalMission, "ShowShopUI", false);
			}
		
		_shopTabIndex = 0;
		}
	
	/// <summary>
	/// Identical to OpenWeaponShop except that it stores tab 1.
	/// </summary>
	void OpenSentrygunShop ()
		{
		if (ranking.activeSelf)
			{
			PlayTweenGroup (ranking, "ShowShopUI", false);
			}
		else if (ready.activeSelf)
			{
			PlayTweenGroup (ready, "ShowShopUI", false);
			}
		else if (survivalMission.activeSelf)
			{
			PlayTweenGroup (survivalMission, "ShowShopUI", false);
			}
		
		_shopTabIndex = 1;
		}

	/// <summary>
	/// Broadcasts whatever tab index was stored last, so a shop restored from lobbyState in Start
	/// opens tab 0 unless an Open... handler changed it earlier.
	/// </summary>
	void ShowShopUI ()
		{
		ranking.SetActive (false);
		ready.SetActive (false);
		survivalMission.SetActive (false);
		
		shop.SetActive (true);
		PlayTweenGroup (shop, string.Empty, true);
		
		Messenger<int>.Broadcast ("SelectShopTab", _shopTabIndex, MessengerMode.DONT_REQUIRE_LISTENER);
		}

	/// <summary>
	/// Checks shop, ranking and survivalMission in that order and tweens out the first active one,
	/// naming ShowReadyUI as the callback.
	/// </summary>
	void OpenReadyUI ()
		{	
		if (shop.activeSelf)
			{
			PlayTweenGroup (shop, "ShowReadyUI", false);
			}
		else if (ranking.activeSelf)
			{
			PlayTweenGroup (ranking, "ShowReadyUI", false);
			}
		else if (survivalMission.activeSelf)
			{
			PlayTweenGroup (survivalMission, "ShowReadyUI", false);
			}
		}

	/// <summary>
	/// Same single-panel rule as ShowRankingUI, with ready as the target.
	/// </summary>
	void ShowReadyUI ()
		{
		ranking.SetActive (false);
		shop.SetActive (false);
		survivalMission.SetActive (false);

		ready.SetActive (true);		
		PlayTweenGroup (ready, string.Empty, true);
		}
	
	/// <summary>
	/// Checks shop, ranking and ready in that order, naming ShowSurvivalMissionUI as the callback.
	/// </summary>
	void OpenSurvivalMissionUI ()
		{
		if (shop.activeSelf)
			{
			PlayTweenGroup (shop, "ShowSurvivalMissionUI", false);
			}
		else if (ranking.activeSelf)
			{
			PlayTweenGroup (ranking, "ShowSurvivalMissionUI", false);
			}
		else if (ready.activeSelf)
			{
			PlayTweenGroup (ready, "ShowSurvivalMissionUI", false);
			}		
		}
	
	/// <summary>
	/// Same single-panel rule, with survivalMission as the target.
	/// </summary>
	void ShowSurvivalMissionUI ()
		{
		ranking.SetActive (false);
		shop.SetActive (false);
		ready.SetActive (false);
		
		survivalMission.SetActive (true);		
		PlayTweenGroup (survivalMission, string.Empty, true);
		}	
	
	/// <summary>
	/// Popups made with a plain Instantiate are not cached, so each call creates another copy.
	/// </summary>
	void ShowSurvivalPointInfo ()
		{
		Instantiate (survivalPointInfo);
		}
	
	void ShowSurvivalRewardInfo ()
		{
		Instantiate (survivalRewardInfo);
		}

	void ShowSelectModeUI ()
		{
		Instantiate (gameMode);
		}	
	
	/// <summary>
	/// Assigned as ZombieServer's onCompleteGameToken callback before a token request. Once it
	/// runs, _isStarted stays true for the life of this lobby.
	/// </summary>
	void OnCompleteGameToken ()
		{
		_isStarted = true;
		}

	/// <summary>
	/// Needs at least one disk. With 0 disks, a Yes/No notice offers the purchase popup on the disk
	/// tab and no request is sent. Otherwise the completion callback is assigned before the request
	/// is made.
	/// </summary>
	void GameStartSurvival ()
		{
		if (_isStarted)
			{
			return;
			}

		int diskCount = ZombieServer.instance.diskCount;

		if (diskCount < 1)
			{
			UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("NotEnoughDisk"), UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = ShowPurchaseDiskUI;
			return;
			}

		ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
		ZombieServer.instance.RequestGameToken (GameMode.Survival);
		}

	/// <summary>
	/// Same rule as GameStartSurvival with the branches in the opposite order: 1 or more disks
	/// requests a Normal token, and 0 shows the notice.
	/// </summary>
	void GameStartNormal ()
		{
		if (_isStarted)
			{
			return;
			}

		int diskCount = ZombieServer.instance.diskCount;

		if (diskCount >= 1)
			{
			ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
			ZombieServer.instance.RequestGameToken (GameMode.Normal);			
			}
		else
			{
			UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("NotEnoughDisk"), UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = ShowPurchaseDiskUI;
			}
		}
	
	void ShowDailyMissionUI ()
		{
		Instantiate (dailyMission);
		}	
	
	void ShowInviteUI ()
		{
		Instantiate (invite);
		}	

	void ShowMessageUI ()
		{
		Instantiate (message);
		}
	
	void ShowOptionUI ()
		{
		Instantiate (option);
		}	

	/// <summary>
	/// The disk, gold and crystal requests share one cached purchase popup and send SelectTab 0, 1
	/// and 2. With DontRequireReceiver, a missing SelectTab method raises no error.
	/// </summary>
	void ShowPurchaseDiskUI ()
		{
		if (_purcahse == null)
			{
			_purcahse = Instantiate (purchase) as GameObject;
			}

		_purcahse.SendMessage ("SelectTab", 0, SendMessageOptions.DontRequireReceiver);
		}
	
	void ShowPurchaseGoldUI ()
		{
		if (_purcahse == null)
			{
			_purcahse = Instantiate (purchase) as GameObject;
			}
		
		_purcahse.SendMessage ("SelectTab", 1, SendMessageOptions.DontRequireReceiver);
		}
	
	void ShowPurchaseCrystalUI ()
		{
		if (_purcahse == null)
			{
			_purcahse = Instantiate (purchase) as GameObject;
			}
		
		_purcahse.SendMessage ("SelectTab", 2, SendMessageOptions.DontRequireReceiver);
		}	
	
	void ShowCharacterUI ()
		{
		Instantiate (character);
		}

	/// <summary>
	/// Reuses the cached popup and sends Setup with the given OwnedSentrygun on every call, so
	/// reopening refreshes the existing instance.
	/// </summary>
	void ShowSentrygunUI (OwnedSentrygun owned)
		{
		if (_sentrygun == null)
			{
			_sentrygun = Instantiate (sentrygun) as GameObject;
			}
		
		_sentrygun.SendMessage ("Setup", owned, SendMessageOptions.DontRequireReceiver);
		}	
	
	void ShowSentrygunBookUI ()
		{
		Instantiate (sentrygunBook);
		}		
	
	/// <summary>
	/// Same caching as ShowSentrygunUI, passing the index to Setup.
	/// </summary>
	void ShowSentrygunBookInfoUI (int index)
		{
		if (_sentrygunBookInfo == null)
			{
			_sentrygunBookInfo = Instantiate (sentrygunBookInfo) as GameObject;
			}
		
		_sentrygunBookInfo.SendMessage ("Setup", index, SendMessageOptions.DontRequireReceiver);
		}

	void ShowRankBonusInfo ()
		{
		Instantiate (rankBonusInfo);
		}
	
	/// <summary>
	/// Points the group's event receiver at this lobby, sets the function name, then plays forward
	/// when the flag is true and backward when it is false. An object without UITweenGroup is
	/// skipped, so neither the animation nor the named callback is set up.
	/// </summary>
	void PlayTweenGroup (GameObject go, string functionName, bool foward)
		{
		UITweenGroup twGroup = go.GetComponent<UITweenGroup> ();
		if (twGroup != null)
			{
			twGroup.eventReceiver = gameObject;
			twGroup.functionName = functionName;
			twGroup.Play (foward);
			}
		}
	
	void GameStart ()
		{
		}

	/// <summary>
	/// Tells listeners to disable the start button before the fade coroutine starts.
	/// </summary>
	void LoadLoadingScene ()
		{
		Messenger.Broadcast ("DisableStartButton", MessengerMode.DONT_REQUIRE_LISTENER);
		StartCoroutine ("LoadLoading");
		}

	/// <summary>
	/// ranking and survival data are marked dirty on the server object only after the fade-out
	/// finishes, right before Loading is loaded.
	/// </summary>
	IEnumerator LoadLoading ()
		{
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut ();

		ZombieServer.instance.isDirtyRanking = true;
		ZombieServer.instance.isDirtySurvival = true;

		Application.LoadLevel ("Loading");
		}

	/// <summary>
	/// Same fade-then-load pattern as LoadLoadingScene, without the button broadcast or dirty
	/// flags.
	/// </summary>
	void LoadTutorialScene ()
		{
		StartCoroutine ("LoadTutorial");
		}

	IEnumerator LoadTutorial ()
		{
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut ();
		
		Application.LoadLevel ("Tutorial");
		}

	/// <summary>
	/// Same fade-then-load pattern, loading the Credit scene.
	/// </summary>
	void LoadCreditScene ()
		{
		StartCoroutine ("LoadCredit");
		}

	IEnumerator LoadCredit ()
		{
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut ();
		
		Application.LoadLevel ("Credit");
		}

	/// <summary>
	/// The gold price takes precedence, and the crystal price is checked only when the gold price
	/// is 0 or less. If both are 0 or less, nothing happens. Example: a 500 gold price with 300
	/// gold shows a notice offering the gold tab, while exactly 500 gold opens the buy popup, since
	/// only a price above the balance fails.
	/// </summary>
	void BuySentrygun ()
		{
		int buyGold = GameData.sentrygunBuyGold;
		int buyCrystal = GameData.sentrygunBuyCrystal;
		
		if (buyGold > 0)
			{
			if (buyGold > ZombieServer.instance.gold)
				{
				UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("NotEnoughGold"), UINotice.Mode.YesNo);
				UINotice.instance.onClickYes = ShowPurchaseGoldUI;
				}
			else
				{
				// Loads the buy popup prefab from a Resources folder by path each time rather than
				// through an inspector field.
				GameObject ob = Resources.Load ("GUI/UI BuySentrygun") as GameObject;
				Instantiate (ob);
				}
			}
		else if (buyCrystal > 0)
			{
			if (buyCrystal > ZombieServer.instance.crystal)
				{
				UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("NotEnoughCrystal"), UINotice.Mode.YesNo);
				UINotice.instance.onClickYes = ShowPurchaseCrystalUI;
				}
			else
				{
				GameObject ob = Resources.Load ("GUI/UI BuySentrygun") as GameObject;
				Instantiate (ob);
				}
			}
		}

	/// <summary>
	/// An equal number of parts is enough. A shortfall shows an OK-only notice with no purchase
	/// shortcut.
	/// </summary>
	void AssembleSentrygun ()
		{
		int parts = GameData.sentrygunAssemblyParts;
		
		if (parts > ZombieServer.instance.sentrygunParts)
			{
			UINotice.instance.Show (Localization.instance.Get ("Announcement"), Localization.instance.Get ("NotEnoughParts"), UINotice.Mode.OK);
			}
		else
			{
			GameObject ob = Resources.Load ("GUI/UI Assemble Sentrygun") as GameObject;
			Instantiate (ob);
			}
		}
	
	}
