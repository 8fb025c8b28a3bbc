/*
 * Runs the tutorial scene through message events. Scores from AddStageScore count kills and
 * combos, and a combo of five or more times out after 8 seconds without a score, frozen while the
 * player is stunned. The combo count maps to ZombieServer's comboLevel, and assist levels unlock
 * for UseSpecialSkill to spend. Score and combo UI updates are batched by dirty flags and
 * broadcast at most once per frame in Update. Start marks the tutorial and fades in, while
 * LoadLobby fades out into the lobby on the Ranking state.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{

	public GameObject stageUI;
	public AudioSource audioClear;

	int _killCount;
	int _assistCount;
	AssistType _assist;

	// combo
	float _comboTime;
	int _comboCount;
	int _maxComboCount;

	// score
	int _score;
	int _stageGold;

	// flag
	bool _changedScore;
	bool _changedComboCount;
	bool _isPlayStun;
	/// <summary>
	/// Combo window in seconds, also used as the divisor for the progress bar: 2 seconds left sends
	/// 0.25.
	/// </summary>
	float _initComboTime = 8f;
	GameObject _player;
	FadeInOut _fadeInOut;

	void Awake() {
		_fadeInOut = GetComponent<FadeInOut>();
	}

	void OnEnable () {
		Messenger.AddListener("LoadLobby", LoadLobby);
		Messenger.AddListener("ShowPauseUI", ShowPauseUI);
		Messenger.AddListener("SpawnedPlayer", SpawnedPlayer);
		Messenger.AddListener("UseSpecialSkill", UseSpecialSkill);
		Messenger<int, int>.AddListener("AddStageScore", AddStageScore);
		Messenger<int>.AddListener("SetupAssist", SetupAssist);
		Messenger.AddListener("PlayStun", PlayStun);
		Messenger.AddListener("StopStun", StopStun);
		Messenger.AddListener("StartClearEvent",StartClearEvent);
	}

	void OnDisable () {
		Messenger.RemoveListener("LoadLobby", LoadLobby);
		Messenger.RemoveListener("ShowPauseUI", ShowPauseUI);
		Messenger.RemoveListener("SpawnedPlayer", SpawnedPlayer);
		Messenger.RemoveListener("UseSpecialSkill", UseSpecialSkill);
		Messenger<int, int>.RemoveListener("AddStageScore", AddStageScore);
		Messenger<int>.RemoveListener("SetupAssist", SetupAssist);
		Messenger.RemoveListener("PlayStun", PlayStun);
		Messenger.RemoveListener("StopStun", StopStun);
		Messenger.RemoveListener("StartClearEvent",StartClearEvent);
	}
	
	IEnumerator Start () {
		ZombieServer.instance.isTutorial = true;
		yield return _fadeInOut.StartFadeIn();
		_fadeInOut.enabled = false;
		ZombieServer.instance.RequestCompleteTutorial();
	}
	
	void Update () {
		if(_comboCount >= 5) {
			// The countdown runs only from the fifth combo on, and the stun flag pauses it.
			if(!_isPlayStun) _comboTime -= Time.deltaTime;
			
			if(_comboTime < 0) {
				Messenger.Broadcast("HideComboPanel", MessengerMode.DONT_REQUIRE_LISTENER);
				_comboCount = 0;
				// Timing out also clears the assist count but keeps the assist level already
				// unlocked.
				_assistCount = 0;
				_changedComboCount = true;
			}
			else {
				stageUI.SendMessage("UpdateComboProgressUI", _comboTime/_initComboTime, SendMessageOptions.DontRequireReceiver);
			}
		}

		if(_changedScore) {
			Messenger<int>.Broadcast("UpdateScoreUI", _score, MessengerMode.DONT_REQUIRE_LISTENER);
			_changedScore = false;
		}

		if(_changedComboCount) {
			// Thresholds are checked from the top down: 120 combos gives level 2, and 49 gives 0.
			if(_comboCount >= 400)
				ZombieServer.instance.comboLevel = 4;
			else if(_comboCount >= 200)
				ZombieServer.instance.comboLevel = 3;
			else if(_comboCount >= 100)
				ZombieServer.instance.comboLevel = 2;
			else if(_comboCount >= 50)
				ZombieServer.instance.comboLevel = 1;
			else
				ZombieServer.instance.comboLevel = 0;

			Messenger<int>.Broadcast("UpdateComboCountUI", _comboCount, MessengerMode.DONT_REQUIRE_LISTENER);
			_changedComboCount = false;
		}

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
			ShowPauseUI();
		}
	}
	
	void SpawnedPlayer() {
		_player = GameObject.FindGameObjectWithTag("Player");
	}

	void AddStageScore(int assist, int point) {
		_killCount++;

		_comboCount++;
		_assistCount += assist;
		_score += point;
		
		// Each score refills the combo timer to the full window.
		_comboTime = _initComboTime;
		if(_comboCount > _maxComboCount) {
			_maxComboCount = _comboCount;
		}
		
		// Equality is used, so the panel is shown once as the count reaches 5, not on every later
		// score.
		if(_comboCount == 5) {
			Messenger.Broadcast("ShowComboPanel", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		Messenger<int>.Broadcast("UpdateComboCount", _comboCount, MessengerMode.DONT_REQUIRE_LISTENER);
		
		// Only exact matches count, so an assist count that steps from 14 to 16 skips level 1; the
		// < checks use enum order, so this method never lowers the level.
		switch(_assistCount) {
		case 15:
			if(_assist < AssistType.Level_1) {
				_assist = AssistType.Level_1;
				Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			}
			break;
		case 30:
			if(_assist < AssistType.Level_2) {
				_assist = AssistType.Level_2;
				Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			}
			break;
		case 60:
			if(_assist < AssistType.Level_3) {
				_assist = AssistType.Level_3;
				Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			}
			break;
		}
		
		_changedScore = true;
		_changedComboCount = true;
	}

	/// <summary>
	/// Unlike AddStageScore, this sets the level directly and can lower it; values other than 1 to
	/// 3 are ignored.
	/// </summary>
	void SetupAssist(int level) {
		switch(level) {
		case 1:
			_assist = AssistType.Level_1;
			Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			break;
		case 2:
			_assist = AssistType.Level_2;
			Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			break;
		case 3:
			_assist = AssistType.Level_3;
			Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
			break;
		}
	}
	
	void UseSpecialSkill () {
		if(_assist != AssistType.None) {
			switch(_assist) {
			case AssistType.Level_1:
				// _player comes from SpawnedPlayer, and its transform is passed along with the
				// broadcast.
				Messenger<Transform>.Broadcast("PlayAssistLevel1", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
				break;
			case AssistType.Level_2:
				Messenger<Transform>.Broadcast("PlayAssistLevel2", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
				break;
			case AssistType.Level_3:
				Messenger<Transform>.Broadcast("PlayAssistLevel3", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
				break;
			}
			
			// Spending an assist resets both the level and the count, so the next unlock starts
			// again from zero.
			_assistCount = 0;
			_assist = AssistType.None;
			Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	void ShowPauseUI() {
		UINotice.instance.Show(
			Localization.instance.Get("Announcement"),
			Localization.instance.Get("ExitTutorial"),
			UINotice.Mode.YesNo);
		// Choosing Yes runs LoadLobby, which also hides this notice.
		UINotice.instance.onClickYes = LoadLobby;
	}

	void PlayStun() {
		_isPlayStun = true;
	}

	void StopStun() {
		_isPlayStun = false;
	}
	
	void StartClearEvent() {
		audioClear.Play();
	}

	void LoadLobby() {
		UINotice.instance.Hide();
		StartCoroutine("LoadLobbySene");
	}
	
	IEnumerator LoadLobbySene() {
		// timeScale is global, so resetting it here makes the lobby start at normal speed whatever
		// it was set to before.
		Time.timeScale = 1f;
		_fadeInOut.enabled = true;
		yield return _fadeInOut.StartFadeOut();
		ZombieServer.instance.lobbyState = LobbyState.Ranking;
		Application.LoadLevel("Lobby");
	}
}
