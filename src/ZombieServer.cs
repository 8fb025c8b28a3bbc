/*
 * Keeps the client's whole online state in one persistent singleton: session, currencies, owned
 * weapons, consumables, characters and sentry guns, friends, rankings, mail and missions. Each
 * server call is built as a query string and handed to a Requestor. Login runs through
 * Kakao.instance callbacks that store tokens in PlayerPrefs and load the local user and friends.
 * The gameConnectInfo reply sets the server URLs, and gameOpen, sent once the local user is known,
 * sets the session id. Every reply comes back through OnSynchronizedResponse, which checks error
 * codes and the request sequence, then switches on the "api" field to update shared fields,
 * broadcast Messenger events and send PelviMex.Log snapshots. After gameOpen, RequestDefault sends
 * ten loads, and the tenth reply opens the start scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using LitJson;
using System.IO;

#pragma warning disable 0649
public class ZombieServer : MonoBehaviour 
{
	#region SINGLETONE
	/// <summary>
	/// Backing field for the singleton; Awake claims it for the first component that wakes, and the
	/// instance getter fills it lazily otherwise.
	/// </summary>
	private static ZombieServer _instance;
	/// <summary>
	/// Lazy accessor: reuses a ZombieServer already in the scene and only creates a new GameObject,
	/// kept across scene loads, when none is found, so callers never get null.
	/// </summary>
	public static ZombieServer instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(ZombieServer)) as ZombieServer;
				if (_instance == null) {
					GameObject go = new GameObject("[Singleton] ZombieServer");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<ZombieServer>();
				}
			}
			return _instance;
		}
	}	
	#endregion
	
	#region VAR_STATIC
	/// <summary>
	/// Session id from the gameOpen reply; almost every later request sends it, so requests made
	/// before gameOpen carry an empty session. ResetData empties it again.
	/// </summary>
	private string _sessionId = string.Empty;
	/// <summary>
	/// Set by the gameToken reply and sent only by RequestGameRecord, so a gameToken round trip
	/// must finish before a game record is posted.
	/// </summary>
	private string _gameToken = string.Empty;
	/// <summary>
	/// Equipped character index as last reported by getCurrentEquipment or selectCharacter;
	/// ResetData restores this same starting value. The selectedCharacter property reads it unless
	/// a relay character is set.
	/// </summary>
	private int _selectedCharacter = 101;
	/// <summary>
	/// Scene name that OpenStartScene loads; the gameOpen reply sets it to "Lobby" or "Tutorial"
	/// depending on completed_tutorial.
	/// </summary>
	private string _startLevel = string.Empty;

	/// <summary>
	/// Base URL for the first gameConnectInfo call; ConnectServer uses its argument only when this
	/// is empty, and drawClientVersion chooses its prefix by testing this string.
	/// </summary>
	private string _firstConnectHttpAddress = "http://203.0.113.10";
	/// <summary>
	/// Replaced by the gameConnectInfo reply; the remote API points at this address between
	/// gameConnectInfo and gameOpen.
	/// </summary>
	private string _connectHttpsAddress = "http://203.0.113.20:4443";
	/// <summary>
	/// Replaced by the gameConnectInfo reply; used for the product, game data and boss data URLs
	/// and, after gameOpen, for every later API call.
	/// </summary>
	private string _connectHttpAddress	= "http://203.0.113.20:480";

	/// <summary>
	/// Store type sent with connect, open and purchase requests; Awake overrides it by platform,
	/// and other platforms keep this initial value.
	/// </summary>
	private string _storeType = "googleplay";
	
	/// <summary>
	/// Transaction id from the last purchaseRegist reply, kept as a string so RequestPurchaseCancel
	/// can send it back.
	/// </summary>
	private string _currentPurchaseTransactionId = string.Empty;
	#endregion

	#region PUBLIC_VARS_HIDE
	/// <summary>
	/// Read outside this class; the gameOpen reply sets it to Ranking only when the tutorial is
	/// already completed.
	/// </summary>
	public LobbyState lobbyState;

	/// <summary>
	/// Replaced in OnCompleteLocalUser by a new object that is also stored in allPlayers and
	/// appPlayers, so score and refusal updates through those collections change this same object.
	/// </summary>
	[HideInInspector]public PlayerInfo localUser = new PlayerInfo();
	[HideInInspector]public PlayerRecord record = new PlayerRecord();
	[HideInInspector]public Dictionary<int, OwnedWeapon> weaponList = new Dictionary<int, OwnedWeapon>();
	[HideInInspector]public Dictionary<int, OwnedConsumable> consumableList = new Dictionary<int, OwnedConsumable>();
	[HideInInspector]public Dictionary<int, OwnedCharacter> characterList = new Dictionary<int, OwnedCharacter>();
	/// <summary>
	/// The capacity of 9 is only an initial size; buySentrygun keeps adding to the list without a
	/// limit.
	/// </summary>
	[HideInInspector]public List<OwnedSentrygun> sentrygunList = new List<OwnedSentrygun>(9);
	/// <summary>
	/// Keyed by user_id and holding the local user plus both friend groups; score, login-time, disk
	/// and invite replies update only ids already present here and ignore the rest.
	/// </summary>
	[HideInInspector]public Dictionary<string, PlayerInfo> allPlayers = new Dictionary<string, PlayerInfo>();
	/// <summary>
	/// Friends who also use the app, plus the local user; sorted by point, highest first, after
	/// each getPlayerScores reply.
	/// </summary>
	[HideInInspector]public List<PlayerInfo> appPlayers = new List<PlayerInfo>();
	[HideInInspector]public List<PlayerInfo> otherPlayers = new List<PlayerInfo>();
	/// <summary>
	/// Filled by recvMail and trimmed by confirmMail, which removes each confirmed mail by its id.
	/// </summary>
	[HideInInspector]public List<MessageInfo> messageList = new List<MessageInfo>();
	[HideInInspector]public List<DailyMissionInfo> dailyMissionList = new List<DailyMissionInfo>();
	[HideInInspector]public List<NoticeInfo> noticeList = new List<NoticeInfo>();
	[HideInInspector]public int comboLevel;
	[HideInInspector]public int serverDiskTime;
	[HideInInspector]public int serverInviteTime;
	[HideInInspector]public int serverWakeupTime;
	/// <summary>
	/// Return-user reward from gameOpen; any value above zero also sets the WakeupReward bit in
	/// eventFlag.
	/// </summary>
	[HideInInspector]public int serverReturnWakeupReward;

	[HideInInspector]public GameMode gameMode;
	/// <summary>
	/// Usually overwritten with the server's total in purchase replies, but confirmMail adds mailed
	/// gold to the local value instead.
	/// </summary>
	[HideInInspector]public int gold;
	/// <summary>
	/// Overwritten by purchase replies, increased by confirmMail, and replaced outright by a type 1
	/// gameReward.
	/// </summary>
	[HideInInspector]public int crystal;
	[HideInInspector]public int sentrygunParts;
	[HideInInspector]public int diskCount;
	[HideInInspector]public int diskTime;
	[HideInInspector]public int survivalPlayCount;
	[HideInInspector]public string survivalZone;
	[HideInInspector]public int survivalPoint;
	[HideInInspector]public int survivalRank;
	[HideInInspector]public int survivalStep;
	[HideInInspector]public int survivalScore;
	[HideInInspector]public int survivalTotalScore;

	[HideInInspector]public int lastUsedConsumable;
	[HideInInspector]public int ownedRandomConsumable;
	[HideInInspector]public int usedRandomConsumable;
	/// <summary>
	/// Bit flags from the gameOpen saleinfo field, minus the bits stored in targetingPopup; owning
	/// or buying characters 104, 105 or 106 clears their matching SaleFlag bit.
	/// </summary>
	[HideInInspector]public int saleFlag;
	/// <summary>
	/// Bit flags: gameOpen replaces the whole value only when the server sends a positive
	/// event_flag, then ORs in DailyCash and WakeupReward; later replies only OR in further bits.
	/// </summary>
	[HideInInspector]public int eventFlag;

	[HideInInspector]public List<SurvivalPlayer> survivalLeagueList = new List<SurvivalPlayer>();
	[HideInInspector]public List<SurvivalPlayer> survivalTotalList = new List<SurvivalPlayer>();
	/// <summary>
	/// Indexed by SurvivalRank; Awake stores the league and total list objects in it. Their
	/// handlers always clear those lists in place and never reassign them, which keeps this array
	/// pointing at the current data.
	/// </summary>
	[HideInInspector]public List<SurvivalPlayer>[] survivalList = new List<SurvivalPlayer>[(int)SurvivalRank.max];

	[HideInInspector]public int totalInviteCount;
	[HideInInspector]public int todayInviteCount;
	[HideInInspector]public int appstoreSubmission;
	[HideInInspector]public int cleardDailyMission;
	[HideInInspector]public int purchaseEventInex;

	[HideInInspector]public bool isGuestLogin;
	[HideInInspector]public bool isTutorial;
	[HideInInspector]public bool havePurchasedExperience;

	[HideInInspector]public bool isEnablePush = true;
	/// <summary>
	/// ResetData sets this to true; the getPlayerLoginTimes reply sets it to false once the ranking
	/// list is refreshed.
	/// </summary>
	[HideInInspector]public bool isDirtyRanking = true;
	/// <summary>
	/// ResetData sets this to true; the getSurviveFriends reply sets it to false after rebuilding
	/// both survival lists.
	/// </summary>
	[HideInInspector]public bool isDirtySurvival = true;
	/// <summary>
	/// Starts at the zero DateTime until the gameOpen reply parses ranking_uptime into it.
	/// </summary>
	[HideInInspector]public DateTime rankingUpdateTime = new DateTime(0);

	/// <summary>
	/// Consumable indexes used in the current stage, appended by UseConsumable and
	/// RequestUseRandomConsumable; nothing in this class clears it.
	/// </summary>
	[HideInInspector]public List<int> stageUsedItemList = new List<int>();
	
	/// <summary>
	/// Sent as phone_num with every purchase request; this class never assigns it.
	/// </summary>
	[HideInInspector]public string phoneNumber;
	
	/// <summary>
	/// Sale type remembered by RequestPurchaseCash so that RequestPurchaseVerify can send it once
	/// the store purchase comes back.
	/// </summary>
	private int _purchaseSaleType;

	/// <summary>
	/// Filled by the gameOpen reply with Dictionary.Add, which throws on a key already present, so
	/// ResetData must clear it before another gameOpen reply is handled.
	/// </summary>
	[HideInInspector]public Dictionary<string, int> priceTable = new Dictionary<string, int>();
	/// <summary>
	/// Holds the review and app store URLs from gameOpen; QuitAndOpenStore reads "app_url", so it
	/// must not run before gameOpen has filled this table.
	/// </summary>
	[HideInInspector]public Dictionary<string, string> urlTable = new Dictionary<string, string>();

	/// <summary>
	/// One-shot UI callbacks. A caller assigns one before sending the matching request, and the
	/// reply handler calls it only when it is not null.
	/// </summary>
	[HideInInspector]public OnVoidDelegate onCompleteRefusal;
	[HideInInspector]public OnVoidDelegate onCompleteSendDisk;
	[HideInInspector]public OnVoidDelegate onCompleteSendInvite;
	[HideInInspector]public OnVoidDelegate onCompleteSendWakeup;
	[HideInInspector]public OnVoidDelegate onCompleteBuyWeapon;
	/// <summary>
	/// Chosen by RequestUnregisterKakao or RequestUnregisterAll and run by OnCompleteUnregister, so
	/// the same unregister reply either goes back to the patch scene or goes on to a server
	/// sign-out.
	/// </summary>
	[HideInInspector]public OnVoidDelegate onCompleteKakaoUnregister;
	[HideInInspector]public OnVoidDelegate onCompleteGameToken;
	[HideInInspector]public OnVoidDelegate onCompleteReinforceSentrygun;
	/// <summary>
	/// Called by the reinforceSentrygun handler when the server returns level 0; otherwise
	/// onCompleteReinforceSentrygun runs.
	/// </summary>
	[HideInInspector]public OnVoidDelegate onFailReinforce;
	#endregion

	#region PRIVATE_VARS
	/// <summary>
	/// Created by ConnectServer; until then every Request method would dereference null, so
	/// ConnectServer must run before any of them.
	/// </summary>
	private Requestor _requestor;
	/// <summary>
	/// Created by ConnectServer; the reply handlers change its RemoteUrl to move later calls to
	/// another host.
	/// </summary>
	private SynchronizedRemoteAPI _remoteAPI;
	/// <summary>
	/// Server clock from the gameOpen reply; together with _startupTime it forms the base for
	/// currentTime.
	/// </summary>
	private DateTime _startServerTime;
	private float _startupTime;
	private int _selectedSentrygun;
	private int _relayedCharacter;
	/// <summary>
	/// Counts replies to the RequestDefault batch; compared with _targetRequestCount in
	/// IncreaseRequestCount.
	/// </summary>
	private int _currentRequestCount;
	/// <summary>
	/// Number of batch replies to wait for; set to 10 by RequestDefault and to 0 after the start
	/// scene opens, which turns IncreaseRequestCount off.
	/// </summary>
	private int _targetRequestCount;
	private float _volumeBGM;
	private float _volumeEffect;
	private int _specification;
	/// <summary>
	/// Set by the gameOpen reply; OnCompleteFriends checks it so a friends reply that arrives after
	/// the game has opened does not send gameOpen again.
	/// </summary>
	private bool _isGameOpened;
	/// <summary>
	/// Connecting indicator created in Start and handed to each new Requestor, so Start must run
	/// before ConnectServer; isShowConnecting toggles it directly.
	/// </summary>
	private GameObject _connecting;
	#endregion
	
	#region DELEGATE
	public delegate void OnVoidDelegate();
	#endregion
	
	#region PROPERTIES
	/// <summary>
	/// Stored in PlayerPrefs so the login survives restarts; the Kakao callbacks write it and
	/// LoadPatchSceneLogout empties it.
	/// </summary>
	private string accessToken {
		get { return PlayerPrefs.GetString("accessToken"); }
		set { PlayerPrefs.SetString("accessToken", value); }
	}
	
	private string refreshToken {
		get { return PlayerPrefs.GetString("refreshToken"); }
		set { PlayerPrefs.SetString("refreshToken", value); }
	}
	
	/// <summary>
	/// True only when both stored tokens are non-empty; StartKakao uses it to skip the login UI.
	/// </summary>
	public bool hasTokens {
		get {
			if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(refreshToken)) {
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// Bit mask stored per user under "TargetingPopup001" plus the user id, default 0; gameOpen
	/// removes these bits from saleFlag, e.g. saleinfo 6 with a stored mask of 2 leaves saleFlag at
	/// 4.
	/// </summary>
	public int targetingPopup {
		get { return PlayerPrefs.GetInt("TargetingPopup001" + localUser.user_id, 0); }
		set { PlayerPrefs.SetInt("TargetingPopup001" + ZombieServer.instance.localUser.user_id, value); }
	}
	#endregion

	private void Awake() {
		// A second ZombieServer destroys its own GameObject, so only the first one survives; the
		// lines after this branch still run on the duplicate.
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		
		// Audio volumes and the specification setting default to 1, 1 and 0 when nothing is
		// stored, and their setters write them back.
		_volumeBGM = PlayerPrefs.GetFloat("volume_bgm", 1.0f);
		_volumeEffect = PlayerPrefs.GetFloat("volume_effect", 1.0f);
		_specification = PlayerPrefs.GetInt("specification", 0);
		
		if (Application.platform == RuntimePlatform.Android) {
			_storeType = "googleplay";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_storeType = "appstore";
		}
		// Points both survivalList slots at the list objects so code indexing by SurvivalRank sees
		// the same data the reply handlers fill.
		survivalList[(int)SurvivalRank.league] = survivalLeagueList;
		survivalList[(int)SurvivalRank.total] = survivalTotalList;
	}
	
	private void Start() {
		Application.targetFrameRate = 60;
		// Wires every Kakao.instance completion callback to this object, so Start must run before
		// any Kakao login, logout, friends or payment request.
		Kakao.instance.onCompleteSetTokens = OnCompleteSetTokens;
		Kakao.instance.onCompleteLogin = OnCompleteLogin;
		Kakao.instance.onCompleteLogout = OnCompleteLogout;
		Kakao.instance.onCompleteUnregister = OnCompleteUnregister;
		Kakao.instance.onCompleteLocalUser = OnCompleteLocalUser;
		Kakao.instance.onCompleteFriends = OnCompleteFriends;
		Kakao.instance.onCompleteSendPaymentInfo = OnCompleteSendPaymentInfo;

		// The value -1 means no preference has been saved, which is treated as enabled; any stored
		// value above 0 also means enabled.
		int val = PlayerPrefs.GetInt("isEnablePush", -1);
		if (val == -1) {
			isEnablePush = true;
		} else {
			isEnablePush = val > 0;
		}
		
		// Loaded from Resources, hidden and kept across scene loads so the Requestor can show it
		// during any scene.
		_connecting = Instantiate(Resources.Load("GUI/UI Connecting")) as GameObject;
		_connecting.SetActive(false);
		DontDestroyOnLoad(_connecting);
	}

	/// <summary>
	/// Pumps the remote API and requestor every frame; both stay null until ConnectServer, so
	/// nothing is pumped before the first connection.
	/// </summary>
	private void Update() {
		if (_remoteAPI != null) {
			_remoteAPI.Update();
		}
		if (_requestor != null) {
			_requestor.Update();
		}
	}

	void OnApplicationQuit () {
		WriteLogLogout();
		// Removes the certificate file that ConnectServer writes, in case the gameOpen reply never
		// deleted it.
		File.Delete(certificationPath);
	}

	private void WriteLogLogout () {
		// Skips the log when no user has logged in, since the log is keyed by user id.
		if( localUser.user_id==null || localUser.user_id.Equals("") ) return;

		StringBuilder sb = new StringBuilder();
		LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
		json.WriteObjectStart();
		json.WritePropertyName("Now");
		// currentTime is server-based, so before gameOpen it counts from the zero DateTime.
		json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
		json.WritePropertyName("myPoint");
		json.Write( localUser.point );	
		json.WritePropertyName("myRecord");
		// The "myRecord" field carries diskCount, the same as in the other snapshots this class
		// writes.
		json.Write( diskCount );	
		json.WritePropertyName("myGold");
		json.Write( gold );
		json.WritePropertyName("myCrystal");
		json.Write( crystal );
		json.WriteObjectEnd();
		PelviMex.Log( 1, 2, localUser.user_id, sb.ToString() );		
	}
	
	/// <summary>
	/// Builds the remote API and requestor, writes the bundled certificate to disk, then sends
	/// gameConnectInfo; the reply switches to the addresses the server returns.
	/// </summary>
	public void ConnectServer(string adress) {
		if (string.IsNullOrEmpty(_firstConnectHttpAddress)) {
			_firstConnectHttpAddress = adress;
		}
		// The certificate path is given to the remote API before the file is written below, and
		// the request is only sent once the file exists.
		_remoteAPI = new SynchronizedRemoteAPI(_firstConnectHttpAddress + "/api.php", certificationPath);
		if (_remoteAPI == null) {
			Debug.Log("remoteAPI is null.");
			return;
		}
		_remoteAPI.OnSynchronizedResponse = OnSynchronizedResponse;
		// A new Requestor replaces any earlier one, so calling ConnectServer again drops the old
		// requestor and remote API objects.
		_requestor = new Requestor(_remoteAPI, _connecting);

		TextAsset textAsset = Resources.Load("Certification/alviria") as TextAsset;
		// With a missing or empty certificate asset the method stops here, so no request is sent
		// even though the API objects already exist.
		if (textAsset == null || textAsset.bytes.Length == 0) {
			Debug.Log("Certification size is zero.");
			return;
		}
		
		File.WriteAllBytes(certificationPath, textAsset.bytes);
		if (!File.Exists(certificationPath)) {
			Debug.Log("not found Certification.");
			return;
		}

		// The gameid is localUser.user_id, which is still empty if the Kakao local user has not
		// been loaded yet.
		string path = string.Format("apitype=gameConnectInfo&gameid={0}&version={1}&store_type={2}", localUser.user_id, clientVersion, _storeType);

		// Sent with a 5 second timeout and ShowInfinity retries; its reply is handled in the
		// gameConnectInfo case.
		_requestor.PostAsync(path, false, 5f, RetryType.ShowInfinity);
	}
	
	public void StartKakao() {
		Debug.Log("StartKakao()");
		// Hands the stored tokens to Kakao.instance first, so a later login can use them even when
		// they are empty.
		Kakao.instance.SetTokens(accessToken, refreshToken);

		// With both tokens stored the UI proceeds as if login had just completed; otherwise it
		// asks for the login screen.
		if (hasTokens) {
			Debug.Log("StartKakao() hasToken");
			Messenger.Broadcast("OnCompleteLogin", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else {
			Messenger.Broadcast("ShowLoginUI", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	public void RequestLogin() {
		Debug.Log ("RequestLogin()");
		Messenger<string>.Broadcast("SetTextState", "Login02", MessengerMode.DONT_REQUIRE_LISTENER);
		Kakao.instance.RequestLogin();
	}
	
	public void RequestLogout() {
		Kakao.instance.RequestLogout();
	}
	
	public void RequestUnregisterKakao() {
		// After the unregister reply succeeds, this path only clears local data and tokens; it
		// does not sign out on the game server.
		onCompleteKakaoUnregister = LoadPatchSceneLogout;
		Kakao.instance.RequestUnregister();
	}
	
	public void RequestUnregisterAll() {
		// This path chains a game-server sign-out after the unregister; the gameSignOut reply then
		// logs out locally.
		onCompleteKakaoUnregister = RequestSignOut;
		Kakao.instance.RequestUnregister();
	}
	
	public void RequestLocalUser() {
		Messenger<string>.Broadcast("SetTextState", "Login04", MessengerMode.DONT_REQUIRE_LISTENER);
		Kakao.instance.RequestLocalUser();
	}
	
	public void RequestFriends() {
		Kakao.instance.RequestFriends();
	}
	
	public void RefreshRankInfo() {
		// Joins app player ids with commas, e.g. ids a, b and c give "a,b,c"; the loop adds a
		// comma only between ids and relies on the count check above, since an empty list would
		// index past the end.
		if (appPlayers.Count > 0) {
			StringBuilder builder = new StringBuilder();
			int idx = 0;
			while(true) {
				builder.Append(appPlayers[idx++].user_id);
				if (idx >= appPlayers.Count) break;
				builder.Append(",");
			}
			// Four requests go out without waiting for each other; their replies fill recv_time,
			// wakeup_time, points and sleeping flags in allPlayers.
			RequestDiskSendInfos();
			RequestWakeupSendInfos();
			RequestPlayerScores(builder.ToString());
			RequestPlayerLoginTime(builder.ToString());
		}
	}
	
	private void OnCompleteSetTokens(string arg) {
		Debug.Log("OnCompleteSetTokens()");
		JsonData jsonData = JsonMapper.ToObject(arg);

		// A reply with fewer than two fields is treated as having no tokens, and both stored
		// tokens are cleared.
		if (jsonData.Count < 2) {
			accessToken = string.Empty;
			refreshToken = string.Empty;
		}
		else {
			accessToken = (string)jsonData["access_token"];
			refreshToken = (string)jsonData["refresh_token"];
		}
	}

	private void OnCompleteLogin(string arg) {
		Debug.Log("OnCompleteLogin()");

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			// A negative status is a Kakao error shown by NoticeKakaoError; a missing or mistyped
			// field throws and is only logged by the catch.
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;
			}

			accessToken = (string)jsonData["access_token"];
			refreshToken = (string)jsonData["refresh_token"];

			// Broadcasts the login result only when both tokens came back non-empty.
			if (hasTokens) {
				Messenger.Broadcast("OnCompleteLogin", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	private void OnCompleteLogout(string arg) {
		Debug.Log("OnCompleteLogout() arg=" + arg);

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;
			}

			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Logout02"), UINotice.Mode.OK);
			// Once the user closes the notice, data and tokens are cleared and the patch scene
			// loads.
			UINotice.instance.onClickOK = LoadPatchSceneLogout;
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	private void OnCompleteUnregister(string arg) {
		Debug.Log("OnCompleteUnregister() arg=" + arg);

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;
			}

			// Runs whichever follow-up the unregister request chose; nothing happens if none was
			// set.
			if (onCompleteKakaoUnregister != null) {
				onCompleteKakaoUnregister();
			}
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	private void OnCompleteLocalUser(string arg) {
		Debug.Log("OnCompleteLocalUser() arg=" + arg);

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;
			}

			// The local user is stored in allPlayers and appPlayers before the friend lists are
			// added. Dictionary.Add throws on a user id already present, and the catch then stops
			// the rest of this handler.
			localUser = MakePlayerInfo(jsonData);

			allPlayers.Add(localUser.user_id, localUser);
			appPlayers.Add(localUser);

			Messenger<string>.Broadcast("SetTextState", "Login05", MessengerMode.DONT_REQUIRE_LISTENER);

			// Users without a hashed talk id skip the friends request and open the game right
			// away; otherwise OnCompleteFriends opens it after the friends are loaded.
			if (string.IsNullOrEmpty(localUser.hashed_talk_user_id)) {
				RequestGameOpen();
			}
			else {
				RequestFriends();
			}
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	private void OnCompleteFriends(string arg) {
		Debug.Log("OnCompleteKakaoFriends() arg=" + arg);

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;	
			}

			// appPlayers
			JsonData appFriends = jsonData["app_friends_info"];
			// Each friend goes into allPlayers and into either appPlayers or otherPlayers; a
			// duplicate id makes Dictionary.Add throw, and the catch skips the remaining friends
			// and the gameOpen request.
			if (appFriends.Count > 0) {
				appPlayers.Capacity = appFriends.Count;
				
				for (int i = 0; i < appFriends.Count; i++) {
					JsonData friend = appFriends[i];
					PlayerInfo friendInfo = MakePlayerInfo(friend);
					allPlayers.Add(friendInfo.user_id, friendInfo);
					appPlayers.Add(friendInfo);
				}
			}

			// otherPlayers
			JsonData otherFriends = jsonData["friends_info"];
			if (otherFriends.Count > 0) {
				otherPlayers.Capacity = otherFriends.Count;
				
				for (int i = 0; i < otherFriends.Count; i++) {
					JsonData friend = otherFriends[i];
					PlayerInfo friendInfo = MakePlayerInfo(friend);
					allPlayers.Add(friendInfo.user_id, friendInfo);
					otherPlayers.Add(friendInfo);
				}
			}
			
			// Sends gameOpen only once per login, because the gameOpen reply sets _isGameOpened.
			if (!_isGameOpened) {
				RequestGameOpen();
			}
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	/// <summary>
	/// Builds a PlayerInfo from the five Kakao profile fields; a missing key or mismatched type
	/// throws and is handled by the caller's catch.
	/// </summary>
	private PlayerInfo MakePlayerInfo(JsonData data) {
		PlayerInfo info = new PlayerInfo();
		info.user_id = (string)data["user_id"];
		info.nickname = (string)data["nickname"];
		info.profile_image_url = (string)data["profile_image_url"];
		info.hashed_talk_user_id = (string)data["hashed_talk_user_id"];
		info.message_blocked = (bool)data["message_blocked"];
		return info;
	}

	/// <summary>
	/// Success is not acted on; only a negative status produces a notice.
	/// </summary>
	private void OnCompleteSendPaymentInfo(string arg) {
		Debug.Log("OnCompleteSendPaymentInfo() arg=" + arg);

		try {
			JsonData jsonData = JsonMapper.ToObject(arg);
			
			int status = (int)jsonData["status"];
			if (status < 0) {
				NoticeKakaoError(status);
				return;
			}
			
		}catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}

	private void NoticeKakaoError(int status) {
		// Only three statuses show a notice, and each returns to the patch scene; any other
		// negative status is ignored without a message.
		KakaoStatus kakaoStatus = (KakaoStatus)status;
		switch (kakaoStatus) {
		case KakaoStatus.UNREGISTERD_USER:
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("UNREGISTERD_USER"), UINotice.Mode.OK);
			UINotice.instance.onClickOK = LoadPatchScene;
			break;
		case KakaoStatus.DEACTIVATED_USER:
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("DEACTIVATED_USER"), UINotice.Mode.OK);
			UINotice.instance.onClickOK = LoadPatchScene;
			break;
		case KakaoStatus.NOT_FOUND:
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NOT_FOUND"), UINotice.Mode.OK);
			UINotice.instance.onClickOK = LoadPatchScene;
			break;
		}
	}
	
	/// <summary>
	/// Returns all account state to its logged-out values before the patch scene reloads; the
	/// stored tokens are kept and only LoadPatchSceneLogout clears them.
	/// </summary>
	public void ResetData() {
		Debug.Log("ResetData()");
		comboLevel = 0;
		gold = 0;
		crystal = 0;
		sentrygunParts = 0;
		diskCount = 0;
		diskTime = 0;
		saleFlag = 0;
		eventFlag = 0;
		totalInviteCount = 0;
		todayInviteCount = 0;
		appstoreSubmission = 0;
		cleardDailyMission = 0;
		purchaseEventInex = 0;
		isDirtyRanking = true;
		isDirtySurvival = true;
		
		// Collections are cleared in place, which keeps the survivalList aliases and any outside
		// references to these lists valid.
		weaponList.Clear();
		consumableList.Clear();
		characterList.Clear();
		sentrygunList.Clear();
		noticeList.Clear();
		dailyMissionList.Clear();
		
		record = new PlayerRecord();
		localUser = new PlayerInfo();
		allPlayers.Clear();
		appPlayers.Clear();
		otherPlayers.Clear();
		
		priceTable.Clear();
		urlTable.Clear();

		_sessionId = string.Empty;
		_gameToken = string.Empty;
		_selectedCharacter = 101;
		_selectedSentrygun = 0;
		// Clearing this lets the next login's friends reply send gameOpen again.
		_isGameOpened = false;
	}
	
	public void RequestGameOpen() {
		// Nickname and picture URL are URL-escaped because they are free text placed inside the
		// query string.
		string args = string.Format("apitype=gameOpen&gameid={0}&kakao_nick={1}&kakao_picture_url={2}&version={3}&store_type={4}",
									localUser.user_id,
									WWW.EscapeURL(localUser.nickname),
									WWW.EscapeURL(localUser.profile_image_url),
									clientVersion,
									_storeType);

		// Uses a 10 second timeout, twice that of most other calls; the reply is handled in the
		// gameOpen case.
		_requestor.PostAsync(args, true, 10f, RetryType.ShowInfinity);
	}
	
	public void RequestNotice() {
		// The Request methods from here on only format a query and pass it to the requestor; the
		// reply comes back through OnSynchronizedResponse under the same api name. Read requests
		// use ShowInfinity retries, purchases and single actions use ShowOnce, in-battle calls use
		// HideInfinity, and store purchases use ExternalInfinity.
		_requestor.PostAsync(string.Format("apitype=recvNotice&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestGetRecord() {
		_requestor.GetAsync(string.Format("apitype=getRecord&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestDiskCount() {
		_requestor.GetAsync(string.Format("apitype=getDiskCount&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestDiskSendInfos() {
		_requestor.GetAsync(string.Format("apitype=getDiskSendInfos&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestSetupRefusal() {
		// Sends the opposite of the current refusal state: when is_refusal is true it sends
		// is_ignore=0, and the reply stores the new state in localUser.is_refusal.
		_requestor.GetAsync(string.Format("apitype=sendRefusal&sessionid={0}&is_ignore={1}", _sessionId, !localUser.is_refusal ? 1 : 0), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestRecvDailyMission() {
		_requestor.PostAsync(string.Format("apitype=recvDailyMission&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestPlayerScore(string id) {
		// Unlike most calls, score lookups pass false as the second argument.
		_requestor.GetAsync(string.Format("apitype=getPlayerScore&sessionid={0}&gameid={1}", _sessionId, id), false, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestPlayerScores(string ids) {
		_requestor.PostAsync(string.Format("apitype=getPlayerScores&sessionid={0}&gameids={1}", _sessionId, ids), false, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestAppUserInfo(string id) {
		// Only one retry display is used for this profile lookup; the reply is broadcast as
		// RefreshUserInfo.
		_requestor.GetAsync(string.Format("apitype=getAppUserInfo&sessionid={0}&gameid={1}", _sessionId, id), false, 5f, RetryType.ShowOnce);
	}

	public void RequestSurviveInfos() {
		_requestor.PostAsync(string.Format("apitype=getSurviveInfos&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}

	public void RequestSurviveFriends() {
		_requestor.PostAsync(string.Format("apitype=getSurviveFriends&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	private void RequestPlayerLoginTime(string ids) {
		_requestor.PostAsync(string.Format("apitype=getPlayerLoginTimes&sessionid={0}&gameids={1}", _sessionId, ids), true, 5f, RetryType.ShowInfinity);
	}
	
	private void RequestWakeupSendInfos() {
		_requestor.GetAsync(string.Format("apitype=getWakeupSendInfos&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}

	public void RequestInviteInfos() {
		_requestor.GetAsync(string.Format("apitype=getInviteInfos&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestGold() {
		_requestor.GetAsync(string.Format("apitype=getPropertyGold&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
		
	private void RequestWeaponList() {
		_requestor.GetAsync(string.Format("apitype=getPropertyWeapon&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	private void RequestConsumableList() {
		_requestor.GetAsync(string.Format("apitype=getPropertyConsumable&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	private void RequestCharacterList() {
		_requestor.GetAsync(string.Format("apitype=getPropertyCharacter&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}

	private void RequestSentrygunList() {
		_requestor.GetAsync(string.Format("apitype=getPropertySentrygun&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}

	private void RequestRandomConsumableInfo() {
		_requestor.GetAsync(string.Format("apitype=getPropertyRandomConsumable&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestCurrentEquipment() {
		_requestor.GetAsync(string.Format("apitype=getCurrentEquipment&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestGameToken(GameMode mode) {
		// The mode is sent as its integer value; the reply maps 0 to 3 back to GameMode and then
		// triggers the loading scene.
		_requestor.PostAsync(string.Format("apitype=gameToken&sessionid={0}&gamemode={1}", _sessionId, (int)mode), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestGameRecord(int kill, int maxCombo, int score, int clearMission, int gold, int gamemode) {	
		// The game token from the last gameToken reply is sent with the stats, so a record posted
		// without a fresh token sends whatever token is stored.
		_requestor.PostAsync(string.Format("apitype=gameRecord&sessionid={0}&gametoken={1}&kill={2}&maxcombo={3}&score={4}&cleared_dailymission={5}&gold={6}&gamemode={7}", _sessionId, _gameToken, kill, maxCombo, score, clearMission, gold, gamemode), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestBuyWeapon(int index) {
		_requestor.PostAsync(string.Format("apitype=buyWeapon&sessionid={0}&weaponidx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}

	public void RequestUpgradeWeapon(int index) {
		_requestor.PostAsync(string.Format("apitype=upgradeWeapon&sessionid={0}&weaponidx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestBuyConsumable(int index) {
		_requestor.PostAsync(string.Format("apitype=buyConsumable&sessionid={0}&consumableidx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestBuyRandomConsumable() {
		_requestor.PostAsync(string.Format("apitype=buyRandomConsumable&sessionid={0}", _sessionId), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestBuyCharacter(int index, bool isGold) {
		// The bool becomes 1 or 0 in the query.
		_requestor.PostAsync(string.Format("apitype=buyCharacter&sessionid={0}&characteridx={1}&is_gold={2}", _sessionId, index, isGold?1:0), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestUpgradeCharacter(int index) {
		_requestor.PostAsync(string.Format("apitype=levelupCharacter&sessionid={0}&characteridx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestSelectCharacter(int index) {
		_requestor.PostAsync(string.Format("apitype=selectCharacter&sessionid={0}&characteridx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}

	public void RequestBuySentrygun(int type) {
		_requestor.PostAsync(string.Format("apitype=buySentrygun&sessionid={0}&type={1}", _sessionId, type), true, 5f, RetryType.ShowOnce);
	}

	public void RequestSelectSentrygun(int id) {
		_requestor.PostAsync(string.Format("apitype=selectSentrygun&sessionid={0}&sentrygunid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}

	public void RequestSplitSentrygun(int id) {
		_requestor.PostAsync(string.Format("apitype=splitSentrygun&sessionid={0}&sentrygunid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}

	public void RequestReinforceSentrygun(int id) {
		_requestor.PostAsync(string.Format("apitype=reinforceSentrygun&sessionid={0}&sentrygunid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestUseConsumable(int index) {
		// Stores the index so the useConsumable reply, which carries only the remaining count, can
		// log which item was used.
		lastUsedConsumable = index;
		_requestor.PostAsync(string.Format("apitype=useConsumable&sessionid={0}&consumableidx={1}", _sessionId, index), true, 5f, RetryType.HideInfinity);
	}
	
	public void RequestUseRandomConsumable() {
		// Does nothing when no random consumable is owned; otherwise the item is recorded as used
		// in this stage right after the request is queued, without waiting for the reply.
		if (ownedRandomConsumable > 0) {
			usedRandomConsumable = ownedRandomConsumable;
			_requestor.PostAsync(string.Format("apitype=useRandomConsumable&sessionid={0}&consumableidx={1}", _sessionId, ownedRandomConsumable), true, 5f, RetryType.ShowOnce);
			stageUsedItemList.Add(usedRandomConsumable);
		}
	}
	
	public void RequestPurchaseGold(int index) {
		_requestor.PostAsync(string.Format("apitype=purchaseGold&sessionid={0}&index={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestPurchaseDisk(int index) {
		_requestor.PostAsync(string.Format("apitype=buyDisk&sessionid={0}&diskidx={1}", _sessionId, index), true, 5f, RetryType.ShowOnce);
	}

	public void RequestSendDisk(string id) {
		_requestor.PostAsync(string.Format("apitype=sendDisk&sessionid={0}&gameid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestSendWakeup(string id) {
		_requestor.PostAsync(string.Format("apitype=sendWakeup&sessionid={0}&gameid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestInvite(string id) {
		_requestor.PostAsync(string.Format("apitype=sendInvite&sessionid={0}&recv_gameid={1}", _sessionId, id), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestSendInfection(string id, string message, int index) {
		_requestor.PostAsync(string.Format("apitype=sendInfection&sessionid={0}&gameid={1}&message={2}&character_index={3}", _sessionId, id, message, index), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestRecvInfection() {
		_requestor.PostAsync(string.Format("apitype=recvInfection&sessionid={0}", _sessionId), true, 5f, RetryType.HideInfinity);
	}
	
	public void RequestNewMail() {
		_requestor.PostAsync(string.Format("apitype=newMail&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestMailList() {
		_requestor.PostAsync(string.Format("apitype=recvMail&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestApplyMail(string ids) {
		_requestor.PostAsync(string.Format("apitype=confirmMail&sessionid={0}&mailids={1}", _sessionId, ids), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestWorldMission() {
		_requestor.PostAsync(string.Format("apitype=recvWorldMission&sessionid={0}", _sessionId), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestSignOut() {
		_requestor.PostAsync(string.Format("apitype=gameSignOut&sessionid={0}", _sessionId), true, 5f, RetryType.ShowOnce);
	}

	public void RequestSignOutCancel() {
		_requestor.PostAsync(string.Format("apitype=gameSignOutCancel&sessionid={0}", _sessionId), true, 5f, RetryType.ShowOnce);
	}
	
	public void RequestCompleteTutorial() {
		_requestor.PostAsync(string.Format("apitype=completedTutorial&sessionid={0}", _sessionId), true, 5f, RetryType.HideInfinity);
	}
		
	public void RequestPurchaseCash(string storeId, int sale_type) {
		// Kept until RequestPurchaseVerify; the purchaseRegist reply starts the store purchase
		// through Fenreto.instance.Purchase.
		_purchaseSaleType = sale_type;
		_requestor.PostAsync(string.Format("apitype=purchaseRegist&sessionid={0}&store_type={1}&phone_num={2}&itemid={3}", _sessionId, _storeType, phoneNumber, storeId), true, 5f, RetryType.ExternalInfinity);
	}
	
	public void RequestPurchaseVerify(int is_purchase, byte[] datas) {
		// The query starts with "?" because this goes through JsonPostAsync with the receipt bytes
		// as the body; sale_type is only sent when is_purchase is above 0, e.g. is_purchase 0
		// sends sale_type=0.
		string url = string.Format("?apitype=purchaseVerify&sessionid={0}&store_type={1}&phone_num={2}&is_purchase={3}&sale_type={4}", _sessionId, _storeType, phoneNumber, is_purchase, ((is_purchase > 0) ? _purchaseSaleType : 0));

		// The third argument is true only when is_purchase is exactly 1.
		_requestor.JsonPostAsync(url, datas, (is_purchase == 1), 5f, RetryType.ExternalInfinity);
	}

	public void RequestPurchaseConsumeItems(byte[] datas) {
		string url = string.Format("?apitype=purchaseConsume&sessionid={0}&store_type={1}&phone_num={2}", _sessionId, _storeType, phoneNumber);
		
		_requestor.JsonPostAsync(url, datas, true, 5f, RetryType.ExternalInfinity);
	}
	
	public void RequestPurchaseCancel() {	
		// Sends the transaction id stored by the last purchaseRegist reply; before any purchase it
		// is empty.
		_requestor.PostAsync(string.Format("apitype=purchaseCancel&sessionid={0}&store_type={1}&phone_num={2}&transactionId={3}", _sessionId, _storeType, phoneNumber, _currentPurchaseTransactionId), true, 5f, RetryType.ExternalInfinity);
	}

	public void RequesGameReward( int rewardType ) {
		_requestor.GetAsync(string.Format("apitype=gameReward&sessionid={0}&reward_type={1}", _sessionId, rewardType), true, 5f, RetryType.ShowInfinity);
	}
	
	public void RequestRelay( int indexCharcter ) {
		_requestor.PostAsync(string.Format("apitype=relayCharacter&sessionid={0}&characteridx={1}", _sessionId, indexCharcter), true, 5f, RetryType.ShowInfinity);
	}
	
	private void RequestDefault() {
		// Opens a batch of ten replies: the ten requests below all reach handlers that call
		// IncreaseRequestCount. The two Fenreto calls are not among them and do not count.
		_currentRequestCount = 0;
		_targetRequestCount = 10;
		Fenreto.instance.GetRemainTransactions();
		Fenreto.instance.GetAlarmPush();
		RequestNotice();
		RequestWeaponList();
		RequestConsumableList();
		RequestCharacterList();
		RequestSentrygunList();
		RequestRandomConsumableInfo();
		RequestCurrentEquipment();
		RequestGold();
		RequestSurviveInfos();
		RequestSurviveFriends();
	}
	
	private void IncreaseRequestCount() {
		// A target of zero means no batch is pending, so replies such as a later getPropertyGold
		// do not count.
		if (_targetRequestCount == 0) {
			return;
		}
				
		_currentRequestCount++;
		
		// With a target of 10, the tenth counted reply, in any order, logs a snapshot and loads
		// the start scene; the target then drops to 0 so no later reply can load it again.
		if (_currentRequestCount >= _targetRequestCount) {
			StringBuilder sb = new StringBuilder();
			LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
			json.WriteObjectStart();
			json.WritePropertyName("Now");
			json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
			json.WritePropertyName("myPoint");
			json.Write( localUser.point );	
			json.WritePropertyName("myRecord");
			json.Write( diskCount );	
			json.WritePropertyName("myGold");
			json.Write( gold );
			json.WritePropertyName("myCrystal");
			json.Write( crystal );
			json.WriteObjectEnd();
			PelviMex.Log( 1, 1, localUser.user_id, sb.ToString() );	
				
			OpenStartScene();
			_targetRequestCount = 0;
		}
	}
	
	private void ShowResultUI() {
		Messenger.Broadcast("ShowResultUI");
	}
	
	private void LoadPatchScene() {
		// Clears account data but keeps the stored tokens, so StartKakao can log in again without
		// the login UI.
		ResetData();
		Application.LoadLevel("Patch");
	}
	
	private void LoadPatchSceneLogout() {
		// The logout snapshot is written before ResetData, while the user id and balances are
		// still set.
		WriteLogLogout();
		ResetData();
		accessToken = string.Empty;
		refreshToken = string.Empty;
		Application.LoadLevel("Patch");
	}
	
	private void QuitAndOpenStore() {
		// Depends on urlTable from gameOpen; a missing "app_url" key throws KeyNotFoundException.
		Application.OpenURL(instance.urlTable["app_url"]);
		Application.Quit();
	}

	private void QuitAndOpenContactUrl () {
		Application.OpenURL("http://support.example/m/faq/faq.asp?gameCode=zomnight");
		Application.Quit();
	}

	private void SignOutCancel() {
		// Yes cancels the pending withdrawal on the server, whose reply resumes with
		// RequestDefault; No unregisters from Kakao and returns to the patch scene.
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Unregister03"), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = RequestSignOutCancel;
		UINotice.instance.onClickNo = RequestUnregisterKakao;
	}
	
	/// <summary>
	/// Single entry point for every server reply. It parses the JSON, handles error codes, drops
	/// stale replies by sequence, then updates state by the "api" field. The requestor is notified
	/// at the end even if parsing throws, but the early returns skip that notification.
	/// </summary>
	private void OnSynchronizedResponse(string response) {
		Debug.Log("response=" + response);

		try {
			JsonData jsonData = JsonMapper.ToObject(response);
			// An empty or null reply stops here without notifying the requestor.
			if (jsonData == null) {
				return;
			}

			// Numeric fields arrive as strings, so they are parsed with int.Parse; a non-numeric
			// value throws into the catch below.
			int errorCode = int.Parse((string)jsonData["error_code"]);
			if (errorCode != 0) {
				string errorMsg = (string)jsonData["error_msg"];
				Debug.Log("error_msg=" + errorMsg);
				
				if (errorMsg.Contains("invalid sequence")) {
					// A sequence error shows a notice only when the server's sequence differs from
					// the client's; when they match, the error is only logged.
					int sequence = int.Parse((string)jsonData["sequence"]);
					
					if (sequence != SynchronizedRemoteAPI.sequence) {
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ErrorDefault"), UINotice.Mode.OK);
						UINotice.instance.onClickOK = LoadPatchScene;
					}
				}
				// 세션이 없는 경우
				else if (errorMsg.Contains("invalid session")) {
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("InvalidSession"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = LoadPatchScene;
				}
				// Expired Session, 기한만료된 세션.
				else if (errorMsg.Contains("expired session")) {
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ExpiredSession"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = LoadPatchScene;
				}
				// gameOpen, gameConnectInfo 이전, 인증 오류.			
				else if (errorMsg.Contains("GetDDRInfos Error")) {
					// Both user-not-found errors show the same notice without assigning onClickOK,
					// so they do not return to the patch scene.
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotFoundUserInfo"), UINotice.Mode.OK);
				}
				// gameOpen 이후, 인증 오류.
				else if (errorMsg.Contains("not found GameUser")) {
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotFoundUserInfo"), UINotice.Mode.OK);
				}				
				else {
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ErrorDefault"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = LoadPatchScene;
				}
				// The connecting indicator is hidden for every error, whichever branch ran.
				_requestor.HideConnecting();
			} else {
				int currentSequence = int.Parse((string)jsonData["sequence"]);
				// A positive sequence is compared with the client's: e.g. with the client at 5, a
				// reply carrying 4 is stale and dropped, while a reply carrying 5 is processed and
				// moves the client to 6. Replies with sequence 0 skip the check.
				if (currentSequence > 0) {
					if (SynchronizedRemoteAPI.sequence > currentSequence) {
						Debug.Log("SynchronizedRemoteAPI.sequence RETURN=" + SynchronizedRemoteAPI.sequence);
						return;
					}
					
					Debug.Log("SynchronizedRemoteAPI.sequence=" + SynchronizedRemoteAPI.sequence);
					SynchronizedRemoteAPI.sequence = (currentSequence + 1);
				}
				
				string api = (string)jsonData["api"];
				switch (api) {
				// 서버 접속 성공 -> 서버 데이터 파일 다운로드 시작.
				case "gameConnectInfo":
					// Resets the sequence to 1 so a restarted client lines up with the server
					// again, overriding whatever the check above set.
					SynchronizedRemoteAPI.sequence = 1; // 강제종료후 실행시 재세팅
					_connectHttpsAddress = (string)jsonData["connectHttps"];
					_connectHttpAddress = (string)jsonData["connectHttp"];
				
					// Later calls, including gameOpen, go to the connectHttps address until the
					// gameOpen reply moves them to the connectHttp address.
					_remoteAPI.RemoteUrl = _connectHttpsAddress + "/api.php";
					string connectPatch = (string)jsonData["connectPatch"];					
					
					// Data file URLs are built from the HTTP base plus the relative paths in the
					// reply.
					GameData.productUrl = _connectHttpAddress + (string)jsonData["productXml"];
					GameData.gameDataUrl = _connectHttpAddress + (string)jsonData["gameDataXml"];
					boss.data.url = _connectHttpAddress + (string)jsonData["bossXml"];
				
					Messenger<string>.Broadcast("CompleteConnectServer", connectPatch, MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 서버 접속 및 초기 유저정보 수신
				case "gameOpen":
					_isGameOpened = true;
					Messenger<string>.Broadcast("SetTextState", "Login07", MessengerMode.DONT_REQUIRE_LISTENER);
					// The certificate file is only needed until gameOpen succeeds, so it is
					// removed here.
					File.Delete(certificationPath);
			
					_sessionId = (string)jsonData["sessionid"];
					// The server time and local startup time are captured together so currentTime
					// can add the real time elapsed since this reply.
					_startServerTime = Convert.ToDateTime((string)jsonData["server_time"]);
					_startupTime = Time.realtimeSinceStartup;
					rankingUpdateTime = Convert.ToDateTime((string)jsonData["ranking_uptime"]);
					serverDiskTime = int.Parse((string)jsonData["send_disk"]);
					serverInviteTime = int.Parse((string)jsonData["send_invite"]);
					serverWakeupTime = int.Parse((string)jsonData["send_wakeup"]);

					// Dictionary.Add throws if these keys already exist, so a second gameOpen
					// without ResetData fails here and the rest of the handler is skipped.
					priceTable.Add("review_reward_crystal", int.Parse((string)jsonData["review_reward_crystal"]));
					urlTable.Add("review_url", (string)jsonData["review_url"]);
					urlTable.Add("app_url", (string)jsonData["app_url"]);
				
					// The server's event flags replace the local value only when positive;
					// otherwise earlier local bits are kept, and the bits below are ORed on top.
					int serverEventFlag = int.Parse((string)jsonData["event_flag"]);
					if (serverEventFlag > 0) {
						eventFlag = serverEventFlag;
					}
				
					int dailyCash = int.Parse((string)jsonData["dailycash"]);
					if (dailyCash > 0) {
						// A positive dailycash value adds the DailyCash bit and logs a
						// timestamp-only snapshot.
						eventFlag |= (int)EventFlag.DailyCash;
						
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WriteObjectEnd();
						PelviMex.Log(12, 1, localUser.user_id, sb.ToString() ); // 이벤트 크리스탈 클릭
					}
				
					serverReturnWakeupReward = int.Parse((string)jsonData["return_user_reward"]);
					if (serverReturnWakeupReward > 0) {
						eventFlag |= (int)EventFlag.WakeupReward;
					}
				
					Fenreto.instance.HideBanner();

					// Chooses the start scene that OpenStartScene will load when the
					// RequestDefault batch completes.
					int completedTutorial = int.Parse((string)jsonData["completed_tutorial"]);
					if (completedTutorial > 0) {
						_startLevel = "Lobby";
						lobbyState = LobbyState.Ranking;
					}
					else { //튜토리얼
						_startLevel = "Tutorial";
					}
				
					totalInviteCount = int.Parse((string)jsonData["invite_count"]);
					todayInviteCount = int.Parse((string)jsonData["invite_today_count"]);
					if (Application.platform == RuntimePlatform.IPhonePlayer) {
						// The App Store submission flag is only read on iPhone; other platforms
						// keep the previous value.
						appstoreSubmission = int.Parse((string)jsonData["appstore_submission"]);
					}
				
					// From here on, API calls go to the HTTP address instead of the HTTPS one used
					// until now.
					_remoteAPI.RemoteUrl = _connectHttpAddress + "/api.php";
				
					int patchType = int.Parse((string)jsonData["patch_type"]);
					int withdraw = int.Parse((string)jsonData["withdraw"]);
					int blockDays = int.Parse((string)jsonData["blockdays"]);

					// Patch type 0 continues (unless blocked or withdrawing), 1 offers an optional
					// store update, and 2 forces one. Any other value does nothing, so
					// RequestDefault is never sent and the start scene never opens.
					switch (patchType) {
					//  0 = 버전 업데이트 필요 없음.
					case 0:
						string blockString = string.Empty;
						// Block days above 30 show the unlimited message and 1 to 30 show the
						// count, e.g. 7 formats AccountBlockLimit with 7. A blocked account can
						// only quit or open the contact page, and no data is loaded.
						if (blockDays > 30) {
							blockString = Localization.instance.Get("AccountBlockUnlimit");
						}
						else if (blockDays > 0) {
							blockString = string.Format(Localization.instance.Get("AccountBlockLimit"), blockDays);
						}
						if (blockString != "") {
						
							GameObject go = Resources.Load("GUI/UI AlertNotice") as GameObject;
							GameObject alertObject = Instantiate(go, go.transform.position, go.transform.rotation) as GameObject;
							UIAlertNotice obj = alertObject.GetComponent<UIAlertNotice>();
							
							obj.Show(Localization.instance.Get("Announcement"), blockString, UIAlertNotice.Mode.TwoButton, Localization.instance.Get("OK"), Localization.instance.Get("Inquire"));
							obj.onClickTwoButton1 = Application.Quit;
							obj.onClickTwoButton2 = QuitAndOpenContactUrl;

						}
						else if (withdraw == 1) {
							// A pending withdrawal asks the user to cancel it before any data
							// loads; otherwise the ten-request batch starts.
							SignOutCancel();
						}
						else {
							RequestDefault();
						}
						break;
					//  1 = 버전 업데이트 필요. (선택)
					case 1:
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("RecommendedPatch"), UINotice.Mode.YesNo);
						UINotice.instance.onClickYes = QuitAndOpenStore;
						// Declining the optional update continues the same way patch type 0 would,
						// but the block check is skipped on this path.
						if (withdraw == 1) {
							UINotice.instance.onClickNo = SignOutCancel;
						} else {
							UINotice.instance.onClickNo = RequestDefault;
						}
						break;
					//  2 = 버전 업데이트 필요. (강제)
					case 2:
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ForcePatch"), UINotice.Mode.OK);
						UINotice.instance.onClickOK = QuitAndOpenStore;
						break;
					}
				
					// These fields are read after the patch switch, so they are set whichever
					// patch path was taken.
					havePurchasedExperience = (int.Parse((string)jsonData["have_purchased_experience"]) != 0) ? true : false;
				
					saleFlag = int.Parse((string)jsonData["saleinfo"]);
					// Removes the bits the user has already seen, stored per user in
					// targetingPopup.
					saleFlag &= ~targetingPopup;
					break;
				// 공지 리스트 수신
				case "recvNotice":
					JsonData rows = jsonData["rows"];
					// Any notice row sets the MainNotice bit. Type 1 rows keep their text, type 2
					// rows keep their URL, and other types are added with no content.
					if (rows.Count > 0) {
						eventFlag |= (int)EventFlag.MainNotice;
					
						for (int i = 0; i < rows.Count; i++) {
							JsonData row = rows[i];
							NoticeInfo info = new NoticeInfo();
							info.type = int.Parse((string)row["type"]);
							if (info.type == 1) {
								info.content = (string)row["content"];
							}
							else if (info.type == 2) {
								info.content = (string)row["url"];
							}
							noticeList.Add(info);
						}
					}
					// Counts toward the RequestDefault batch even when there are no notices.
					IncreaseRequestCount();
					break;
				// 최고기록 수신
				case "getRecord":
					record.highScore = int.Parse((string)jsonData["highscore"]);
					record.totalKill = int.Parse((string)jsonData["kill"]);
					record.maxCombo = int.Parse((string)jsonData["maxcombo"]);
					record.totalGold = int.Parse((string)jsonData["gold"]);
					record.playCount = int.Parse((string)jsonData["playcount"]);
					break;
				// 단일유저 포인트 수신
				case "getPlayerScore":
					string gameId = (string)jsonData["gameid"];
					// Scores for ids not in allPlayers are ignored.
					if (allPlayers.ContainsKey(gameId)) {
						PlayerInfo player = allPlayers[gameId];
						player.point = int.Parse((string)jsonData["score"]);
						player.lastweek_point = int.Parse((string)jsonData["lastweek_score"]);
						// A player with Kakao messages blocked is always treated as refusing,
						// whatever the server's ignore_recvdisk says.
						if (player.message_blocked) {
							player.is_refusal = true;
						}
						else {
							player.is_refusal = int.Parse((string)jsonData["ignore_recvdisk"]) != 0;
						}
					}
					break;
				// 다수유저 포인트 수신
				case "getPlayerScores":
					JsonData scoreRows = jsonData["rows"];
					if (scoreRows.Count > 0) {
						for (int i = 0; i < scoreRows.Count; i++) {
							JsonData row = scoreRows[i];
							string playerId = (string)row["gameid"];
							if (allPlayers.ContainsKey(playerId)) {
								PlayerInfo player = allPlayers[playerId];							
								player.point = int.Parse((string)row["score"]);
								player.lastweek_point = int.Parse((string)row["lastweek_score"]);
								if (player.message_blocked) {
									player.is_refusal = true;
								}
								else {
									player.is_refusal = int.Parse((string)row["ignore_recvdisk"]) != 0;
								}
							}
						}
					}
					// The reward flag and the sort run even when no rows came back.
					int serverEvent = int.Parse((string)jsonData["is_recv_reward"]);
					if (serverEvent == 1) {
						eventFlag |= (int)EventFlag.LastRankingReward;
					}
					// Sorts app players by point, highest first, with nickname as the tie-break
					// (see ComparePlayerByPoint).
					SortAppPlayerByPoint();
					break;
				// 단일유저 정보 수신
				case "getAppUserInfo":
					// Nothing is stored here; the parsed profile is only broadcast to the UI.
					UserDetailInfo userInfo = new UserDetailInfo();
					userInfo.record.totalKill = int.Parse((string)jsonData["kill"]);
					userInfo.record.maxCombo = int.Parse((string)jsonData["combo"]);
					userInfo.survivePoint = int.Parse((string)jsonData["point"]);
					userInfo.surviveRank = int.Parse((string)jsonData["rank"]);					
					userInfo.sentrygun.index = int.Parse((string)jsonData["sentrygunidx"]);
					userInfo.sentrygun.level = int.Parse((string)jsonData["sentrygunlv"]);
					userInfo.charcter.index = int.Parse((string)jsonData["characteridx"]);
					userInfo.charcter.level = int.Parse((string)jsonData["characterlv"]);
					Messenger<UserDetailInfo>.Broadcast("RefreshUserInfo", userInfo, MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 오늘 보낸 디스크 리스트
				case "getDiskSendInfos":
					JsonData diskSendRows = jsonData["rows"];
					// Records, for each known receiver, when a disk was last sent to them; unknown
					// ids are skipped.
					if (diskSendRows.Count > 0) {
						for (int i = 0; i < diskSendRows.Count; i++) {
							JsonData row = diskSendRows[i];
							string receiverId = (string)row["recv_gameid"];
							if (allPlayers.ContainsKey(receiverId)) {
								allPlayers[receiverId].recv_time = (string)row["send_datetime"];
							}
						}
					}
					break;
				// 수신차단 리스트
				case "recvRefusalList":
					JsonData refusalRows = jsonData["rows"];
					for (int i = 0; i < refusalRows.Count; i++) {
						JsonData row = refusalRows[i];
						string playerId = (string)row["gameid"];
						if (allPlayers.ContainsKey(playerId)) {
							int ignore = int.Parse((string)row["ignore_recvdisk"]);
							allPlayers[playerId].is_refusal = ignore != 0;
						}
					}
					break;
				// 수신차단 설정
				case "sendRefusal":
					// The server's is_ignore value becomes the local refusal state, so the UI
					// reflects what the server applied, not what was requested.
					localUser.is_refusal = int.Parse((string)jsonData["is_ignore"]) != 0;
					if (onCompleteRefusal != null) 
						onCompleteRefusal();
					break;
				// 디스크 보유수 수신
				case "getDiskCount":
					diskCount = int.Parse((string)jsonData["disk"]);
					diskTime = int.Parse((string)jsonData["second"]);
					Messenger.Broadcast("RefreshDiskInfo", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 보유 골드 수신
				case "getPropertyGold":
					// Balances are replaced with the server totals, and the reply counts toward
					// the startup batch.
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					sentrygunParts = int.Parse((string)jsonData["sentrygun_part_count"]);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					IncreaseRequestCount();
					break;
				// 보유 무기 리스트
				case "getPropertyWeapon":
					// The list is rebuilt from scratch each time, so repeated loads such as the
					// one after buyCharacter do not add duplicates.
					weaponList.Clear();
					JsonData weaponRows = jsonData["rows"];
					for (int i = 0; i < weaponRows.Count; i++) {
						JsonData row = weaponRows[i];
						OwnedWeapon owned = new OwnedWeapon(int.Parse((string)row["index"]), int.Parse((string)row["upgrade"]));
						weaponList.Add(owned.index, owned);
					}
					Messenger.Broadcast("UpdateShopWeapon", MessengerMode.DONT_REQUIRE_LISTENER);
					IncreaseRequestCount();
					break;
				// 보유 소비아이템 리스트
				case "getPropertyConsumable":
					consumableList.Clear();
					JsonData consumableRows = jsonData["rows"];
					for (int i = 0; i < consumableRows.Count; i++) {
						JsonData row = consumableRows[i];
						OwnedConsumable owned = new OwnedConsumable(int.Parse((string)row["index"]), int.Parse((string)row["count"]));
						consumableList.Add(owned.index, owned);
					}
					IncreaseRequestCount();
					break;
				// 보유 캐릭터 리스트
				case "getPropertyCharacter":
					characterList.Clear();
					JsonData characterRows = jsonData["rows"];
					for (int i = 0; i < characterRows.Count; i++) {
						JsonData row = characterRows[i];
						OwnedCharacter owned = new OwnedCharacter(int.Parse((string)row["index"]), int.Parse((string)row["level"]));
						characterList.Add(owned.index, owned);
						
						// Owning character 104, 105 or 106 clears that character's SaleFlag bit
						// and tells the UI to refresh.
						if( owned.index == 104 ) {
							saleFlag &= ~(int)SaleFlag.GiantKing;
							Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
						}else if( owned.index == 105 ) {
							saleFlag &= ~(int)SaleFlag.Ballerina;
							Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
						}else if( owned.index == 106 ) {
							saleFlag &= ~(int)SaleFlag.KillerZap;
							Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
						}				
					}
					IncreaseRequestCount();
					break;
				// 보유 포탑 리스트
				case "getPropertySentrygun":
					// Rebuilt from the reply; each row's id becomes the uniqueID that the select,
					// split and reinforce calls refer to.
					sentrygunList.Clear();
					JsonData sentrygunRows = jsonData["rows"];
					for (int i = 0; i < sentrygunRows.Count; i++) {
						JsonData row = sentrygunRows[i];
						int sentrygunId = int.Parse((string)row["id"]);
						int sentrygunIndex = int.Parse((string)row["index"]);
						int sentrygunLevel = int.Parse((string)row["level"]);
						sentrygunList.Add(new OwnedSentrygun(sentrygunId, sentrygunIndex, sentrygunLevel));
					}
					IncreaseRequestCount();
					break;
				// 램덤소비템 정보
				case "getPropertyRandomConsumable":
					// Stores the owned random consumable index; 0 means none, which
					// RequestUseRandomConsumable relies on.
					ownedRandomConsumable = int.Parse((string)jsonData["index"]);
					IncreaseRequestCount();
					break;
				// 현재 장착중인 스킬
				case "getCurrentEquipment":
					// The equipped sentry gun is stored by unique id and the character by index;
					// the direct field write avoids the selectedSentrygun setter, which would send
					// another request.
					_selectedSentrygun = int.Parse((string)jsonData["sentrygun_id"]);
					_selectedCharacter = int.Parse((string)jsonData["character_index"]);
					IncreaseRequestCount();
					break;
				// 무기 구입 및 잠금해제
				case "buyWeapon":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					int weaponIndex = int.Parse((string)jsonData["weaponidx"]);
					OwnedWeapon ownedBuyWeapon = new OwnedWeapon(weaponIndex, 0);
					// Added with upgrade level 0; Dictionary.Add throws if the weapon is already
					// in the list, and the catch then skips the callback and UI updates.
					weaponList.Add(ownedBuyWeapon.index, ownedBuyWeapon);
					if (onCompleteBuyWeapon != null) {
						onCompleteBuyWeapon();
					}
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopWeapon", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("weaponIndex");
						json.Write( weaponIndex );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(4, 1, localUser.user_id, sb.ToString() ); //무기구입		
					}			
				
					break;
				// 무기 업그레이드
				case "upgradeWeapon":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					int upgradeIndex = int.Parse((string)jsonData["weaponidx"]);
					// The local upgrade level is raised by one rather than read from the reply, so
					// it stays right only if it matched the server before.
					OwnedWeapon ownedUpgradeWeapon = GetOwnedWeapon(upgradeIndex);
					if (ownedUpgradeWeapon != null) {
						ownedUpgradeWeapon.upgradeLevel++;
					}
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopWeapon", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("weaponIndex");
						json.Write( upgradeIndex );	
						json.WritePropertyName("weaponLevel");
						// The logged level is the new local level, or 0 when the weapon was not
						// found locally.
						if(ownedUpgradeWeapon != null)
							json.Write( ownedUpgradeWeapon.upgradeLevel );
						else
							json.Write( 0 );
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(4, 2, localUser.user_id, sb.ToString() ); //무기구입업그레이드
					}
					break;
				// 소비 아이템 구입
				case "buyConsumable":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					int consumableIndex = int.Parse((string)jsonData["consumableidx"]);
					int consumableCount = int.Parse((string)jsonData["count"]);
					OwnedConsumable ownedConsumable = GetOwnedConsumable(consumableIndex);
					// The reply's count is the new total, so it replaces an existing count instead
					// of adding to it.
					if (ownedConsumable != null) {
						ownedConsumable.count = consumableCount;
					} else {
						consumableList.Add(consumableIndex, new OwnedConsumable(consumableIndex, consumableCount));
					}
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopConsumable", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("consumableIndex");
						json.Write( consumableIndex );	
						json.WritePropertyName("consumableCount");
						json.Write( consumableCount );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(5, 1, localUser.user_id, sb.ToString() ); //소비아이템구입
					}
					
					break;
				// 소비 아이템 사용(Battle)
				case "useConsumable":
					// The local count was already lowered by UseConsumable; the reply only feeds
					// the log with the server's remaining count.
					int remainingCount = int.Parse((string)jsonData["count"]);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("consumableIndex");
						json.Write( lastUsedConsumable );	
						json.WritePropertyName("consumableCount");
						json.Write( remainingCount );	
						json.WriteObjectEnd();
						PelviMex.Log(5, 2, localUser.user_id, sb.ToString() ); //소비아이템사용
					}
					
					break;
				// 랜덤 소비아이템 구입
				case "buyRandomConsumable":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					// The reply names the newly owned random consumable, which replaces any
					// earlier one.
					ownedRandomConsumable = int.Parse((string)jsonData["randomconsumableidx"]);
					Messenger.Broadcast("UpdateRandomConsumable", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("randomConsumableIndex");
						json.Write( ownedRandomConsumable );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(6, 1, localUser.user_id, sb.ToString() ); //랜덤소비아이템구입
					}
					
					break;
				// 랜덤 소비아이템 사용
				case "useRandomConsumable":
					// Only one random consumable is held at a time, so using it clears the slot.
					ownedRandomConsumable = 0;

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WriteObjectEnd();
						PelviMex.Log(6, 2, localUser.user_id, sb.ToString() ); //랜덤소비아이템사용
					}	
					
					break;
				// 포탑 구입
				case "buySentrygun":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					sentrygunParts = int.Parse((string)jsonData["sentrygun_part_count"]);
					
					int sentryId = int.Parse((string)jsonData["id"]);
					int sentryIndex = int.Parse((string)jsonData["index"]);
					int sentryLevel = int.Parse((string)jsonData["level"]);
					OwnedSentrygun owendSentrygun = new OwnedSentrygun(sentryId, sentryIndex, sentryLevel);
					// Added without checking for the unique id, since sentry guns are kept in a
					// list.
					sentrygunList.Add(owendSentrygun);
					
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger<int>.Broadcast("CompleteBuySentrygun", sentryId, MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("sentrygunId");
						json.Write( sentryId );	
						json.WritePropertyName("sentrygunIndex");
						json.Write( sentryIndex );	
						json.WritePropertyName("sentrygunLevel");
						json.Write( sentryLevel );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(7, 1, localUser.user_id, sb.ToString() ); //포탑구매
					}
					
					break;
				// 포탑 팔기
				case "splitSentrygun":
					int removeSentrygunId = int.Parse((string)jsonData["sentrygunid"]);
				
					// Removes only the first sentry gun with the matching unique id; the loop
					// breaks at once because the list has changed.
					for (int i = 0; i < sentrygunList.Count; i++) {
						if (sentrygunList[i].uniqueID == removeSentrygunId) {
							sentrygunList.Remove(sentrygunList[i]);
							break;
						}
					}
					sentrygunParts = int.Parse((string)jsonData["sentrygun_part_count"]);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("sentrygunId");
						json.Write( removeSentrygunId );	
						json.WritePropertyName("sentrygunParts");
						json.Write( sentrygunParts );
						json.WriteObjectEnd();
						PelviMex.Log(7, 2, localUser.user_id, sb.ToString() ); //포탑판매		
					}
					
					break;
				// 포탑 강화
				case "reinforceSentrygun":
					sentrygunParts = int.Parse((string)jsonData["sentrygun_part_count"]);
					int reinforceSentrygunId = int.Parse((string)jsonData["sentrygunid"]);
					int reinforceLevel = int.Parse((string)jsonData["sentrygunlevel"]);
					// A returned level of 0 means the reinforcement failed; the parts count and UI
					// are updated either way.
					if (reinforceLevel == 0) {
						if (onFailReinforce != null) {
							onFailReinforce();
						}
					} else {
						OwnedSentrygun ownedSentrygun = GetOwendSentrygun(reinforceSentrygunId);
						if (ownedSentrygun != null) {
							ownedSentrygun.level = reinforceLevel;
						}
						if (onCompleteReinforceSentrygun != null) {
							onCompleteReinforceSentrygun();
						}
					}
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("sentrygunId");
						json.Write( reinforceSentrygunId );	
						json.WritePropertyName("sentrygunLevel");
						json.Write( reinforceLevel );	
						json.WritePropertyName("sentrygunParts");
						json.Write( sentrygunParts );
						json.WriteObjectEnd();
						PelviMex.Log(7, 3, localUser.user_id, sb.ToString() ); //포탑강화		
					}
					
					break;
				// 포탑 장착
				case "selectSentrygun":
					Messenger.Broadcast("UpdateShopSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 캐릭터 구입
				case "buyCharacter":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					int buyCharacterIndex = int.Parse((string)jsonData["index"]);
					// Dictionary.Add throws if the character is already owned, and the catch then
					// skips the UI updates and the log.
					characterList.Add(buyCharacterIndex, new OwnedCharacter(buyCharacterIndex, 0));
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopCharacter", MessengerMode.DONT_REQUIRE_LISTENER);
					
					if( buyCharacterIndex == 104 ) {
						saleFlag &= ~(int)SaleFlag.GiantKing;
						Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
					}else if( buyCharacterIndex == 105 ) {
						saleFlag &= ~(int)SaleFlag.Ballerina;
						Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
					}else if( buyCharacterIndex == 106 ) {
						saleFlag &= ~(int)SaleFlag.KillerZap;
						Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
					}
					
					// The sale tag is hidden once both characters 102 and 103 are owned.
					if( characterList.ContainsKey( 102 ) && characterList.ContainsKey( 103 ) ) {			
						Messenger.Broadcast("HideCharacterSaleTag", MessengerMode.DONT_REQUIRE_LISTENER);
					}
					
					// Reloads the weapon list after the purchase; the reply replaces weaponList,
					// and since the startup batch has finished it does not count.
					RequestWeaponList();
					
					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("characterIndex");
						json.Write( buyCharacterIndex );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(3, 1, localUser.user_id, sb.ToString() ); //캐릭터구입		
					}
					
					break;
				// 캐릭터 업그레이드
				case "levelupCharacter":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					int characterIndex = int.Parse((string)jsonData["index"]);
					int characterLevel = int.Parse((string)jsonData["level"]);
				
					// The notice uses the key "Level" plus (level - 1) % 4, e.g. level 6 gives
					// "Level1" and level 1 gives "Level0", followed by LevelBonus formatted with
					// the new level.
					OwnedCharacter ownedCharacter = instance.GetOwendCharacter(characterIndex);
					if (ownedCharacter != null) {
						ownedCharacter.level = characterLevel;
						UINotice.instance.Show(Localization.instance.Get("Announcement"), string.Format("{0}\n{1}", Localization.instance.Get("Level" + (ownedCharacter.level - 1) % 4), (string.Format("\n" + Localization.instance.Get("LevelBonus"), ownedCharacter.level))), UINotice.Mode.OK);
					}
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateShopCharacter", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("characterIndex");
						json.Write( characterIndex );	
						json.WritePropertyName("characterLevel");
						json.Write( characterLevel );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(3, 2, localUser.user_id, sb.ToString() ); //캐릭터구입업그레이드
					}
					
					break;
				// 캐릭터 장착
				case "selectCharacter":
					// Updates the local choice only once the server confirms it; selectedCharacter
					// still returns a relay character first if one is set.
					_selectedCharacter = int.Parse((string)jsonData["index"]);
					Messenger.Broadcast("UpdateShopCharacter", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 게임토큰 수신, 게임입장
				case "gameToken":
					_gameToken = (string)jsonData["gametoken"];
					int modeIndex = int.Parse((string)jsonData["gamemode"]);
					// Modes 0 to 3 map to GameMode; any other value leaves gameMode unchanged.
					// Only survival raises the local play count.
					switch (modeIndex) {
					case 0:
						gameMode = GameMode.Normal;
						break;
					case 1:
						gameMode = GameMode.Gold;
						break;
					case 2:
						gameMode = GameMode.Hard;
						break;
					case 3:
						gameMode = GameMode.Survival;
						survivalPlayCount++;
						break;
					}
					// The callback runs before the loading scene is requested, so it can prepare
					// state while this scene is still active.
					if (onCompleteGameToken != null) onCompleteGameToken();
					Messenger.Broadcast("LoadLoadingScene", MessengerMode.DONT_REQUIRE_LISTENER);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("myRecord");
						json.Write( diskCount );	
						json.WriteObjectEnd();
						PelviMex.Log( 2, 1, localUser.user_id, sb.ToString() ); //게임시작
					}
					break;
				case "gameRecord":
					// Only the gold from the reply is passed on; the local gold field is not
					// changed here.
					int sendGold = int.Parse((string)jsonData["gold"]);
					Messenger<int>.Broadcast("OnCompleteGameRecord", sendGold, MessengerMode.DONT_REQUIRE_LISTENER);	
					break;
				// 일퀘 리스트 수신
				case "recvDailyMission":
					// Rebuilt from the reply; a complete value other than 0 counts as complete.
					dailyMissionList.Clear();
					JsonData dailyMissionRows = jsonData["rows"];
					for (int i = 0; i < dailyMissionRows.Count; i++) {
						JsonData row = dailyMissionRows[i];
						int missionIndex = int.Parse((string)row["index"]);
						int complete = int.Parse((string)row["complete"]);
						DailyMissionInfo dailyMission = new DailyMissionInfo();
						dailyMission.index = missionIndex;
						dailyMission.isComplete = complete != 0;
						dailyMissionList.Add(dailyMission);
					}
					break;
				case "purchaseGold":
					int goldIndex = int.Parse((string)jsonData["index"]);
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("PurchaseSucceed"), UINotice.Mode.OK);
				
					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("index");
						json.Write( goldIndex );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(9, 1, localUser.user_id, sb.ToString() ); //골드구입
					}
					break;			
				case "purchaseRegist":
					// The transaction id is parsed as a long before being stored as a string, so a
					// non-numeric id throws and the store purchase is not started.
					long transactionId = long.Parse((string)jsonData["transactionId"]);
					string storeId = (string)jsonData["storeId"];
					Debug.Log("purchaseRegist : " + transactionId + " , " + storeId);
					_currentPurchaseTransactionId = transactionId.ToString();
					Fenreto.instance.Purchase(transactionId, storeId);
					break;
				case "purchaseVerify":
					// A positive is_purchase marks the user as a buyer, handles the sale type and
					// shows success; the transactions below are processed either way.
					int needReceipt = int.Parse((string)jsonData["is_purchase"]);
					if (needReceipt > 0) {
						havePurchasedExperience = true;
					
						int sale_type = int.Parse((string)jsonData["sale_type"]);
						if(sale_type == 0) {
							// For sale type 0, when bit 2 is set it is cleared and bits 128 and
							// 256 are set, then the UI refreshes.
							if( (saleFlag & 2) > 0 ) {
								saleFlag &= ~2;
								saleFlag |= 128;
								saleFlag |= 256;
								Messenger.Broadcast("UpdateSaleFlag", MessengerMode.DONT_REQUIRE_LISTENER);
								Messenger.Broadcast("UpdateShopCharacter", MessengerMode.DONT_REQUIRE_LISTENER);
								Messenger.Broadcast("UpdateShopWeapon", MessengerMode.DONT_REQUIRE_LISTENER);
							}
						}else if( sale_type == 1 ) {	
							// For sale type 1, the character and weapon lists are reloaded only
							// when exactly one character is owned.
							if( instance.characterList.Count == 1 ) {
								RequestCharacterList();
								RequestWeaponList();
							}
							Messenger.Broadcast("DestroyPurchaseEventUI", MessengerMode.DONT_REQUIRE_LISTENER);	
						}	
						_requestor.HideConnecting();
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("PurchaseSucceed"), UINotice.Mode.OK);
					}

					Debug.Log("purchaseVerify : " + crystal + " , " + needReceipt);

					JsonData rows19 = jsonData["rows"];
					// Joins all transaction ids with commas, e.g. 11 and 12 give "11,12", for the
					// Fenreto.instance.ConsumeItems call below.
					string transactions = string.Empty;
					for (int i = 0; i < rows19.Count; i++) {
						JsonData row = rows19[i];
						if (i != 0) {
							transactions += ",";
						}
						transactions += (string)row["transactionId"];
					
						int item_price = int.Parse((string)row["item_price"]);
						if (item_price > 0) {
							// Android reports item_price as KRW directly. iPhone maps only the
							// listed KRW prices to fixed USD amounts, and any other price reports
							// nothing.
							if (Application.platform == RuntimePlatform.Android) {
								Kakao.instance.RequestSendPaymentInfo(item_price, "KRW");
							}
							else if (Application.platform == RuntimePlatform.IPhonePlayer) {
								switch (item_price) {
								case 1100:
									Kakao.instance.RequestSendPaymentInfo(0.99f, "USD");
									break;
								case 5500:
									Kakao.instance.RequestSendPaymentInfo(4.99f, "USD");
									break;
								case 11000:
									Kakao.instance.RequestSendPaymentInfo(10.99f, "USD");
									break;
								case 33000:
									Kakao.instance.RequestSendPaymentInfo(32.99f, "USD");
									break;
								case 55000:
									Kakao.instance.RequestSendPaymentInfo(49.99f, "USD");
									break;
								case 99000:
									Kakao.instance.RequestSendPaymentInfo(89.99f, "USD");
									break;
								}
							}
						
							StringBuilder sb = new StringBuilder();
							LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
							json.WriteObjectStart();
							json.WritePropertyName("Now");
							json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
							json.WritePropertyName("myCrystal");
							json.Write( crystal );
							json.WriteObjectEnd();
							PelviMex.Log( 10, 1, localUser.user_id, sb.ToString() );
						}
					}
					// Consumption is requested only when there are transactions, and the gold
					// request below refreshes the balances.
					if (rows19.Count > 0) {
						Fenreto.instance.ConsumeItems(transactions);
					}
					RequestGold();
					break;
				// 구입한 디스크 수신
				case "buyDisk":
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					diskCount = int.Parse((string)jsonData["diskCount"]);
				
					Messenger.Broadcast("RefreshDiskInfo", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("PurchaseSucceed"), UINotice.Mode.OK);

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("myRecord");
						json.Write( diskCount );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(8, 1, localUser.user_id, sb.ToString() ); //디스크구매
					}
				
					break;
				// 디스크 보내기
				case "sendDisk":
					// Ignored entirely, including the callback, when the receiver is not in
					// allPlayers.
					string id = (string)jsonData["recv_id"];
					if (allPlayers.ContainsKey(id)) {
						PlayerInfo user = allPlayers[id];
						int resultCode = int.Parse((string)jsonData["result"]);
						// A negative result means the receiver refuses disks; the player is marked
						// as refusing so the UI stops offering it.
						if (resultCode < 0) {
							user.is_refusal = true;
							UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("IgnoredRecieveDisk"), UINotice.Mode.OK);
						} else {
							user.recv_time = (string)jsonData["recv_time"];
							if (!user.message_blocked) {
								// Clears any earlier message callback before sending the Kakao
								// message, so no stale handler runs when it completes.
								Kakao.instance.onCompleteSendMessage = null;
								Kakao.instance.RequestSendMessage(id, string.Format(Localization.instance.Get("KakaoSendDiskMessage"), localUser.nickname));
							}
						}
						if (onCompleteSendDisk != null) {
							onCompleteSendDisk();
						}
					}
					break;
				// 퐁퐁 보내기
				case "sendWakeup":
					string wakeupId = (string)jsonData["recv_id"];
					if (allPlayers.ContainsKey(wakeupId)) {
						PlayerInfo user = allPlayers[wakeupId];
						int resultCode = int.Parse((string)jsonData["result"]);
						if (resultCode < 0) {
							UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("IgnoredWakeup"), UINotice.Mode.OK);
						} else {
							user.wakeup_time = (string)jsonData["recv_time"];
							if (!user.message_blocked) {
								string kakaoWakeupMessage = "KakaoSendWakeupMessage";
								// When the WakeupEvent sale bit is set, the message key gains the
								// "Event" suffix, e.g. "KakaoSendWakeupMessageEvent".
								if ((saleFlag & (int)SaleFlag.WakeupEvent) > 0) {
									kakaoWakeupMessage += "Event";
								}
								Kakao.instance.RequestSendMessage(wakeupId, string.Format(Localization.instance.Get(kakaoWakeupMessage), localUser.nickname));
							}
						}						
						if (onCompleteSendWakeup != null) {
							onCompleteSendWakeup ();
						}
					}
					break;
				// 서바이벌 기본정보 수신
				case "getSurviveInfos":
					survivalZone = (string)jsonData["group"];
					survivalStep = int.Parse((string)jsonData["step"]);
					survivalPoint = int.Parse((string)jsonData["point"]);
					survivalRank = int.Parse((string)jsonData["rank"]);
					survivalScore = int.Parse((string)jsonData["highscore"]);
					// Replaces the survival play count with the server's count for today, undoing
					// the local increments from gameToken.
					survivalPlayCount = int.Parse((string)jsonData["today_play_count"]);
					IncreaseRequestCount();
					break;
				// 서바이벌 친구리스트 수신
				case "getSurviveFriends":
					// survivalTotalScore is the sum of the league players' high scores; the league
					// list is sorted by score and the total list keeps the server order.
					survivalTotalScore = 0;
					survivalLeagueList.Clear();
					JsonData league = jsonData["rows"];
					for (int i = 0; i < league.Count; i++) {
						JsonData leagueRow = league[i];
						SurvivalPlayer info = new SurvivalPlayer();
						info.user_id = (string)leagueRow["gameid"];
						info.nickname = (string)leagueRow["kakao_nick"];
						info.profile_image_url = (string)leagueRow["kakao_picture_url"];
						info.score = int.Parse((string)leagueRow["highscore"]);
						info.point = int.Parse((string)leagueRow["point"]);
						info.rank = int.Parse((string)leagueRow["rank"]);
						survivalLeagueList.Add(info);
						survivalTotalScore += info.score;
					}
					survivalLeagueList.Sort(ComparePlayerByScore);
				
					survivalTotalList.Clear();
					JsonData total = jsonData["total"];
					for (int i = 0; i < total.Count; i++) {
						JsonData totalRow = total[i];
						SurvivalPlayer info = new SurvivalPlayer();
						info.user_id = (string)totalRow["gameid"];
						info.nickname = (string)totalRow["kakao_nick"];
						info.profile_image_url = (string)totalRow["kakao_picture_url"];
						info.score = int.Parse((string)totalRow["highscore"]);
						info.point = int.Parse((string)totalRow["point"]);
						survivalTotalList.Add(info);
					}
						
					isDirtySurvival = false;
					Messenger.Broadcast("RefreshSurvivalInfo", MessengerMode.DONT_REQUIRE_LISTENER);
					IncreaseRequestCount();
					break;
				// 퐁퐁 로그인 정보
				case "getPlayerLoginTimes":
					JsonData sleepingPlayers = jsonData["rows"];
					
					// All players are reset to awake first, so only the ids in this reply end up
					// marked as sleeping.
					foreach (KeyValuePair<string, PlayerInfo> pair in allPlayers) {
						pair.Value.sleeping = false;
					}
					
					for (int i = 0; i < sleepingPlayers.Count; i++) {
						JsonData player = sleepingPlayers[i];
						string playerId = (string)player["gameid"];
						if (allPlayers.ContainsKey(playerId)) {
							allPlayers[playerId].sleeping = true;
						}
					}

					isDirtyRanking = false;
					Messenger.Broadcast("RefreshRankingList", MessengerMode.DONT_REQUIRE_LISTENER);
					// NextEvent is broadcast after the ranking refresh, as the last step of the
					// RefreshRankInfo round.
					Messenger.Broadcast("NextEvent", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 목장에서 퐁퐁 한 정보
				case "getWakeupSendInfos":
					JsonData wakeupRows = jsonData["rows"];
					for (int i = 0; i < wakeupRows.Count; i++) {
						JsonData row = wakeupRows[i];
						string receiverId = (string)row["recv_gameid"];
						if (allPlayers.ContainsKey(receiverId)) {
							allPlayers[receiverId].wakeup_time = (string)row["send_datetime"];
						}
					}
					break;
				// 마지막으로 초대한사람 정보
				case "getInviteInfos":
					JsonData inviteRows = jsonData["rows"];
					for (int i = 0; i < inviteRows.Count; i++) {
						JsonData row = inviteRows[i];
						string receiverId = (string)row["recv_gameid"];
						if (allPlayers.ContainsKey(receiverId)) {
							string lastInviteSendTime = (string)row["send_datetime"];
							// The last invite time is stored in recv_time, the same field that
							// disk sends use.
							allPlayers[receiverId].recv_time = lastInviteSendTime;
						}
					}
					Messenger.Broadcast("RefreshInviteList", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 지인에게 디스크 요청
				case "sendInvite":
					string recvId = (string)jsonData["recv_id"];
					if (allPlayers.ContainsKey(recvId)) {
						PlayerInfo user = allPlayers[recvId];
						user.recv_time = (string)jsonData["recv_time"];
						// The today count only rises when the receiver is known, while disk, gold
						// and the total invite count below always come from the reply.
						todayInviteCount++;
						if (onCompleteSendInvite != null) {
							onCompleteSendInvite();
						}
					}
					diskCount = int.Parse((string)jsonData["disk_count"]);
					gold = int.Parse((string)jsonData["gold"]);
					totalInviteCount = int.Parse((string)jsonData["invite_count"]);

					Messenger.Broadcast("RefreshDiskInfo", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateInviteUI", MessengerMode.DONT_REQUIRE_LISTENER);
					Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
					
					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );
						json.WritePropertyName("userId");
						json.Write( recvId );
						json.WritePropertyName("totalInviteCount");
						json.Write( totalInviteCount );
						json.WritePropertyName("myRecord");
						json.Write( diskCount );
						json.WriteObjectEnd();
						PelviMex.Log(11, 1, localUser.user_id, sb.ToString() ); //거실초대
					}
				
					int isRecvMail = int.Parse((string)jsonData["is_recv_mail"]);
					if (isRecvMail > 0) {
						Messenger.Broadcast("RecieveNewMail", MessengerMode.DONT_REQUIRE_LISTENER);
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("RecieveMail"), UINotice.Mode.OK);
					}
					break;
				// 감염자 정보요청 성공
				case "sendInfection":
					string sendId = (string)jsonData["recv_id"];
					if (allPlayers.ContainsKey(sendId)) {
						if (!allPlayers[sendId].message_blocked) {
							Kakao.instance.onCompleteSendMessage = null;
							Kakao.instance.RequestSendMessage(sendId, string.Format(Localization.instance.Get("KakaoInfectionMessage"), localUser.nickname));
						}
						Messenger.Broadcast("OnCompleteSendInfection", MessengerMode.DONT_REQUIRE_LISTENER);
					}
					break;
				// 감염자 정보 수신(가상몹으로 스폰)
				case "recvInfection":
					int infectionId = int.Parse((string)jsonData["infection_id"]);
					// A positive infection id spawns the sender as a zombie player; 0 or less
					// disables infection.
					if (infectionId > 0) {
						string sendGameId = (string)jsonData["send_game_id"];
						string message = (string)jsonData["message"];
						int senderCharacterIndex = int.Parse((string)jsonData["character_index"]);
						Messenger<string, string, int>.Broadcast("SpawnZombiePlayer", sendGameId, message, senderCharacterIndex, MessengerMode.DONT_REQUIRE_LISTENER);
					}
					else {
						Messenger.Broadcast("DisableInfection", MessengerMode.DONT_REQUIRE_LISTENER);
					}
					break;
				// 새로운 우편
				case "newMail":
					int mailCount = int.Parse((string)jsonData["count"]);
					if (mailCount > 0) {
						Messenger.Broadcast("RecieveNewMail", MessengerMode.DONT_REQUIRE_LISTENER);
					}
					break;
				// 우편 목록
				case "recvMail":
					// Rebuilt from the reply each time; confirmMail later removes entries by mail
					// id.
					messageList.Clear();
					JsonData mailRows = jsonData["rows"];
					for (int i = 0; i < mailRows.Count; i++) {
						JsonData row = mailRows[i];
						MessageInfo message = new MessageInfo();
						message.message_id = int.Parse((string)row["mail_id"]);
						message.sender_id = (string)row["send_game_id"];
						message.message = (string)row["message"];
						message.mainType = int.Parse((string)row["main_type"]);
						message.subType = int.Parse((string)row["sub_type"]);
						message.data = (string)row["value"];
						message.receive_time = (string)row["send_datetime"];
						messageList.Add(message);
					}
					Messenger.Broadcast("RefreshMessageList", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 우편 수령 완료
				case "confirmMail":
					JsonData confirmedMailRows = jsonData["rows"];
					for (int i = 0; i < confirmedMailRows.Count; i++) {
						JsonData row = confirmedMailRows[i];
						int messageId = int.Parse((string)row["mailid"]);
						int mainType = int.Parse((string)row["main_type"]);
						int subType = int.Parse((string)row["sub_type"]);
						string data = (string)row["value"];
						
						// Applies each confirmed mail locally. Disks are refetched from the
						// server, consumables, gold, crystals and parts are added to local totals,
						// and characters and sentry guns change nothing here.
						MessageSubType type = (MessageSubType)subType;
						switch (type) {
						case MessageSubType.Disk:
							RequestDiskCount();
							break;
						case MessageSubType.Character:
							break;
						case MessageSubType.Consumable:
							// Consumable mail data is "index,count", e.g. "3,2" adds 2 to
							// consumable 3 or creates it with count 2.
							string[] split = data.Split(',');
							int mailConsumableIndex = int.Parse(split[0]);
							int mailConsumableCount = int.Parse(split[1]);
							OwnedConsumable ownedMailConsumable = GetOwnedConsumable(mailConsumableIndex);
							if (ownedMailConsumable != null) {
								ownedMailConsumable.count += mailConsumableCount;
							} else {
								consumableList.Add(mailConsumableIndex, new OwnedConsumable(mailConsumableIndex, mailConsumableCount));
							}
							break;
						case MessageSubType.Sentrygun:
							break;
						case MessageSubType.Gold:
							gold += int.Parse(data);
							Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
							break;
						case MessageSubType.Cash:
							crystal += int.Parse(data);
							Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
							break;
						case MessageSubType.SentrygunParts:
							sentrygunParts += int.Parse(data);
							Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
							break;
						}
						
						// Stops right after the removal, since changing the list would make the
						// next foreach step throw.
						foreach (MessageInfo message in messageList) {
							if (message.message_id == messageId) {
								messageList.Remove(message);
								break;
							}
						}
						
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );
						json.WritePropertyName("messageId");
						json.Write( messageId );
						json.WritePropertyName("mainType");
						json.Write( mainType );	
						json.WritePropertyName("subType");
						json.Write( subType );
						json.WritePropertyName("value");
						json.Write( data );
						json.WriteObjectEnd();
						PelviMex.Log(13, 1, localUser.user_id, sb.ToString() ); //우편적용
					}
					Messenger.Broadcast("RefreshMessageList", MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 월드미션 정보
				case "recvWorldMission":
					WorldMissionInfo worldMissionInfo = new WorldMissionInfo();
					worldMissionInfo.clear = int.Parse((string)jsonData["clear"]);
					worldMissionInfo.clear_count = int.Parse((string)jsonData["clear_count"]);
					worldMissionInfo.current_count = int.Parse((string)jsonData["current_count"]);
					worldMissionInfo.my_count = int.Parse((string)jsonData["my_count"]);
					worldMissionInfo.remain_time = int.Parse((string)jsonData["remain_sec"]);
					worldMissionInfo.next_remain_time = int.Parse((string)jsonData["next_remain_sec"]);
					Messenger<WorldMissionInfo>.Broadcast("OnRecvWorldMission", worldMissionInfo, MessengerMode.DONT_REQUIRE_LISTENER);
					break;
				// 탈퇴
				case "gameSignOut":
					// After the notice is confirmed, local data and tokens are cleared and the
					// patch scene loads.
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Unregister02"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = LoadPatchSceneLogout;
					break;
				case "gameSignOutCancel":
					// Once the withdrawal is cancelled, loading continues with the normal startup
					// batch.
					RequestDefault();
					break;
				// 튜토리얼 완료
				case "completedTutorial":
					break;
				// 게임 리뷰 완료
				case "gameReward":
					int rewardType = int.Parse((string)jsonData["reward_type"]);
					int rewardValue = int.Parse((string)jsonData["reward_value"]);
					if (rewardType == 1) {
						// For reward type 1 the crystal balance is replaced by the server's value;
						// the notice shows the amount from priceTable and throws if gameOpen has
						// not filled it.
						crystal = rewardValue;
						Messenger.Broadcast("UpdateMoneyUI", MessengerMode.DONT_REQUIRE_LISTENER);
						UINotice.instance.Show(Localization.instance.Get("Announcement"), string.Format(Localization.instance.Get("ReviewRewardGet"), instance.priceTable["review_reward_crystal"]), UINotice.Mode.OK);
					}
					break;
					
				case "purchaseConsume":
					_requestor.HideConnecting();
				break;
				case "purchaseCancel":
					_requestor.HideConnecting();
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("PurchaseCanceled"), UINotice.Mode.OK);
					break;
				case "relayCharacter":
					int relayCharacterIndex = int.Parse((string)jsonData["characteridx"]);
					gold = int.Parse((string)jsonData["gold"]);
					crystal = int.Parse((string)jsonData["cash"]);
					// A non-zero index starts the relay with that character; 0 means there was not
					// enough gold, and the result UI opens after the notice.
					if (relayCharacterIndex != 0) {
						Messenger<int>.Broadcast("RelayPlayer", relayCharacterIndex, MessengerMode.DONT_REQUIRE_LISTENER);
					} else {
						UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughGoldForRelay"), UINotice.Mode.OK);
						UINotice.instance.onClickOK = ShowResultUI;
					}

					{
						StringBuilder sb = new StringBuilder();
						LitJson.JsonWriter json = new LitJson.JsonWriter( sb );		
						json.WriteObjectStart();
						json.WritePropertyName("Now");
						json.Write( currentTime.ToString("yyyy-MM-dd HH:mm:ss") );	
						json.WritePropertyName("relayCharacterIndex");
						json.Write( relayCharacterIndex );	
						json.WritePropertyName("myGold");
						json.Write( gold );
						json.WritePropertyName("myCrystal");
						json.Write( crystal );
						json.WriteObjectEnd();
						PelviMex.Log(14, 1, localUser.user_id, sb.ToString() ); //계주
					}
					break;					
				default:
					// Unknown api names are only logged; the requestor is still notified below.
					Debug.Log("Unknown API : " + (string)jsonData["api"]);
					break;
				}	///< switch
			} ///< else (error_code == 0) 
		}
		catch (Exception e) {
			// Any exception in parsing or handling is only logged, and whatever state was updated
			// before it stays in place.
			Debug.Log(e.ToString());
		}
		
		// Notifies the requestor on every path that reaches the end, including errors and caught
		// exceptions.
		_requestor.OnResponed();
	}

	public void SortAppPlayerByPoint() {
		appPlayers.Sort(ComparePlayerByPoint);
	}

	private void OpenStartScene() {
		Messenger<string>.Broadcast("SetTextState", "Login08", MessengerMode.DONT_REQUIRE_LISTENER);
		// Loads whichever scene gameOpen chose; if gameOpen has not set it yet, the name is empty.
		Application.LoadLevel(_startLevel);
	}

	#region FINDERS
	/// <summary>
	/// The finders return null for unknown keys instead of throwing, and callers check for null.
	/// </summary>
	public OwnedWeapon GetOwnedWeapon(int index) {
		if (weaponList.ContainsKey(index)) {
			return weaponList[index];
		}
		return null;
	}

	public OwnedConsumable GetOwnedConsumable(int index) {
		if (consumableList.ContainsKey(index)) {
			return consumableList[index];
		}
		return null;
	}
	
	public int GetOwendCharacterCount() {
		return characterList.Count;
	}
	
	public OwnedCharacter GetOwendCharacter(int index) {
		if (characterList.ContainsKey(index)) {
			return characterList[index];
		}
		return null;
	}

	/// <summary>
	/// Looks up by the server's unique id, not by the type index that HasSentrygunByIndex checks.
	/// </summary>
	public OwnedSentrygun GetOwendSentrygun(int uniqueID) {
		for (int i = 0; i < sentrygunList.Count; i++) {
			if (sentrygunList[i].uniqueID == uniqueID) {
				return sentrygunList[i];
			}
		}
		return null;
	}
	
	public bool HasSentrygunByIndex(int index) {
		for (int i = 0; i < sentrygunList.Count; i++) {
			if (sentrygunList[i].index == index) {
				return true;
			}
		}
		return false;
	}
	
	public PlayerInfo GetPlayerInfo(string id) {
		if (allPlayers.ContainsKey(id)) {
			return allPlayers[id];
		}
		return null;
	}
	#endregion

	/// <summary>
	/// Returns the level of the sentry gun whose unique id matches the current selection, or 0 when
	/// none matches.
	/// </summary>
	public int EquippedSentrygunLevel() {
		foreach (OwnedSentrygun item in sentrygunList) {
			if (item.uniqueID == selectedSentrygun) {
				return item.level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Lowers the local count at once and then tells the server, returning false without a request
	/// when the item is missing or its count is 0.
	/// </summary>
	public bool UseConsumable(int index) {
		if (consumableList.ContainsKey(index)) {
			OwnedConsumable owned = consumableList[index];
			if (owned.count > 0) {
				owned.count--;
				RequestUseConsumable(index);
				stageUsedItemList.Add(index);
				return true;
			}
		}
		return false;
	}

	public void RelayCharacter(int index) {
		// A non-zero value makes isRelay true and overrides selectedCharacter; passing 0 ends the
		// relay.
		_relayedCharacter = index;
	}
	
	#region PROPERTIES_CS
	public bool isRelay {
		get { return _relayedCharacter != 0; }
	}
	
	public int selectedCharacter {
		get { 
			if (_relayedCharacter != 0) {
				return _relayedCharacter;
			}
			return _selectedCharacter; 
		}
	}

	public int selectedSentrygun {
		get { return _selectedSentrygun; }
		set {
			// The request is sent and the local value changed at once, without waiting for the
			// reply.
			RequestSelectSentrygun(value);
			_selectedSentrygun = value;
		}
	}

	/// <summary>
	/// Audio and specification setters write to PlayerPrefs so Awake restores the values on the
	/// next launch.
	/// </summary>
	public float volumeBGM {
		get { return _volumeBGM; }
		set {
			PlayerPrefs.SetFloat ("volume_bgm", value);
			_volumeBGM = value;
		}
	}
	
	public float volumeEffect {
		get { return _volumeEffect; }
		set {
			PlayerPrefs.SetFloat ("volume_effect", value);
			_volumeEffect = value;
		}
	}
	
	public int specification {
		get { return _specification; }
		set {
			PlayerPrefs.SetInt ("specification", value);
			_specification = value;
		}
	}

	/// <summary>
	/// Written by ConnectServer and deleted after gameOpen and on quit.
	/// </summary>
	public string certificationPath {
		get {
			return Application.persistentDataPath + "/alviria.crt";
		}
	}

	/// <summary>
	/// Sent as the version in gameConnectInfo and gameOpen and shown through drawClientVersion.
	/// </summary>
	public string clientVersion {
		get {
			return "2.0.2.0";
		}
	}
	
	/// <summary>
	/// Requires Start to have run, since _connecting is created there.
	/// </summary>
	public bool isShowConnecting {
		get { return _connecting.activeSelf; }
		set { _connecting.SetActive(value); }
	}
	
	/// <summary>
	/// Adds a DEV_, QA_ or PRO_ prefix depending on which known host the first-connect address
	/// contains, and UNKNOWN_ when none matches.
	/// </summary>
	public string drawClientVersion {
		get {
			if (_firstConnectHttpAddress.Contains("203.0.113.20")) {
				return "DEV_" + clientVersion;
			}
			else if (_firstConnectHttpAddress.Contains("203.0.113.30")) {
				return "QA_" + clientVersion;
			}
			else if (_firstConnectHttpAddress.Contains("203.0.113.10")) {
				return "PRO_" + clientVersion;
			}
			return "UNKNOWN_" + clientVersion;
		}
	}
	
	/// <summary>
	/// Estimates server time by adding the real seconds elapsed since the gameOpen reply, e.g. 90
	/// seconds after it this is the reply's server time plus 90 seconds.
	/// </summary>
	public DateTime currentTime {
		get { 
			return _startServerTime.AddSeconds(Time.realtimeSinceStartup - _startupTime); 
		}
	}
	#endregion

	/// <summary>
	/// Sorts highest point first, with equal points ordered by nickname using string.Compare; e.g.
	/// points 300 and 500 put the 500 player first.
	/// </summary>
	private static int ComparePlayerByPoint(PlayerInfo a, PlayerInfo b) {
		if (a.point < b.point) {
			return 1;
		}
		if (a.point > b.point) {
			return -1;
		}
		return string.Compare(a.nickname, b.nickname);
	}

	/// <summary>
	/// Same ordering as ComparePlayerByPoint, but on survival high score.
	/// </summary>
	private static int ComparePlayerByScore(SurvivalPlayer a, SurvivalPlayer b) {
		if (a.score < b.score) {
			return 1;
		}
		if (a.score > b.score) {
			return -1;
		}
		return string.Compare(a.nickname, b.nickname);
	}
	
	#region ENCODE_BASE64
	/// <summary>
	/// Encodes the UTF-8 bytes of the string as Base64.
	/// </summary>
	public static string Base64Encode(string src) {
		byte[] b = System.Text.Encoding.UTF8.GetBytes(src);
		return Convert.ToBase64String(b);
	}

	/// <summary>
	/// Decodes Base64 into UTF-8 text; input that is not valid Base64 makes
	/// Convert.FromBase64String throw a FormatException.
	/// </summary>
	public static string Base64Decode(string src) {
		byte[] b = Convert.FromBase64String(src);
		return System.Text.Encoding.UTF8.GetString(b);
	}
	#endregion
	
}
#pragma warning restore 0649
