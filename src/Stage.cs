/*
 * Runs one play session of a stage scene. Start loads the current game mode's wave set from an
 * asset bundle, spawns the background and player, picks the daily mission to track and works out
 * which revival options exist. After that the class is event-driven: the handlers registered in
 * OnEnable react to broadcast messages for kills, items, bosses, stuns, death, pausing and scene
 * changes. Kill events update counters, and Update turns them into combo decay, combo level and UI
 * refreshes through dirty flags. Scene changes fade out, clear the random-consumable state on
 * ZombieServer and then load another level.
 */
using System.Collections;
using System.Collections.Generic;
using RaltaRio;
using UnityEngine;

public class Stage : MonoBehaviour
{
    /// <summary>
    /// Set in StartStage when the SlowCombo consumable is spent, and read by RelayEnd so the extra
    /// second survives a character switch.
    /// </summary>
    private bool _useComboItem;
    /// <summary>
    /// stageUI is switched with SetActive and receives SendMessage calls, so it is a live scene
    /// object. useItemUI, revivalUI, relayUI and pauseUI are instead instantiated as copies.
    /// </summary>
    public GameObject stageUI;
    public GameObject useItemUI;
    public GameObject rankUpUI;
    public GameObject revivalUI;
    public GameObject relayUI;
    public GameObject pauseUI;
    /// <summary>
    /// Holds the live pause window made from pauseUI. While it is non-null, further pause requests
    /// create no second window.
    /// </summary>
    private GameObject _pauseUI;

    /// <summary>
    /// Indexed by (int)ZombieServer.instance.gameMode, so the array order must follow the GameMode
    /// values and hold an entry for every mode that is played.
    /// </summary>
    public GameModePrefab[] gmodePrefab;

    /// <summary>
    /// Created in Start from the bundle. EnableWave and UseSkipWave send Play, Stop and SkipWave to
    /// it, so they rely on Start having run.
    /// </summary>
    private GameObject _stageWave;

    /// <summary>
    /// Set by ShowCompleteUI. Once it is true, PlayerDeadImpl stops the stage but offers no revival
    /// or result screen.
    /// </summary>
    public bool gameEnd;

    /// <summary>
    /// Set by any BossDeath message and passed on to the result screen.
    /// </summary>
    public bool isTimeBonus;

    /// <summary>
    /// Grows by scaled deltaTime only after StartStage, so it stands still while a popup holds
    /// timeScale at 0. It is rounded to two decimals for the result.
    /// </summary>
    public float playTime;
    /// <summary>
    /// Both mission fields stay null when every daily mission is already complete, and every
    /// mission update checks for that first.
    /// </summary>
    private DailyMissionInfo _dailyMissionInfo;
    private DailyMissionData _dailyMissionData;
    private GameObject _player;
    private bool _isGameStarted;
    /// <summary>
    /// Bit mask of the revival options on offer: 1 means a Revival consumable is owned, 2 means
    /// more than one character is owned. Any non-zero value opens the revival popup on death.
    /// </summary>
    private int _revivalFlag;
    /// <summary>
    /// Marks that character 103's single free revival in this stage has been spent.
    /// </summary>
    private bool _isUseRevival103;
    /// <summary>
    /// While true, Update freezes the combo countdown.
    /// </summary>
    private bool _isPlayStun;
    /// <summary>
    /// Set once the result screen exists, so pausing the app no longer opens a pause window over
    /// it.
    /// </summary>
    private bool _isShowResult;
    /// <summary>
    /// Assist tier. It is only raised in AddStageScore and only reset by UseSpecialSkill; a combo
    /// timeout clears _assistCount but keeps the tier.
    /// </summary>
    private AssistType _assist;
    /// <summary>
    /// Seconds left before the combo breaks, refilled to _initComboTime on every kill.
    /// _initComboTime is 3 by default, 4.5 for character 105, and one second more with SlowCombo,
    /// for example 4.5 + 1 = 5.5.
    /// </summary>
    private float _comboTime;
    private float _initComboTime = 3f;
    /// <summary>
    /// Dirty flags so that the score and combo UI are broadcast at most once per frame, however
    /// many kills land in it.
    /// </summary>
    private bool _changedScore;
    private bool _changedComboCount;
    /// <summary>
    /// Indexed by (int)PausePopup.type, with one slot each for pause, revival and relay. Time
    /// resumes only when all three slots are false.
    /// </summary>
    private bool[] openedPopup = new bool[3];
    /// <summary>
    /// Handed by reference to Player.Collisions, so SpawnBoss and DespawnBoss reach the player
    /// without reassigning the list.
    /// </summary>
    private List<ZombieBoss> bossList = new List<ZombieBoss>();
    /// <summary>
    /// Every change to these counters is a Get followed by a Set on the CSecureVar wrapper.
    /// </summary>
    private CSecureVar<int> _killCount = new CSecureVar<int>(0);
    private CSecureVar<int> _maxComboCount = new CSecureVar<int>(0);
    private CSecureVar<int> _comboCount = new CSecureVar<int>(0);
    private CSecureVar<int> _score = new CSecureVar<int>(0);
    private CSecureVar<int> _stageGold = new CSecureVar<int>(0);
    private CSecureVar<int> _assistCount = new CSecureVar<int>(0);
    /// <summary>
    /// Progress sent to UpdateMission. Its meaning depends on the mission type: score, kills or max
    /// combo are copied in, while weapon and item missions count events one by one.
    /// </summary>
    private CSecureVar<int> _missonValue = new CSecureVar<int>(0);

    private void OnEnable()
    {
        // Each message name is bound to one handler, and broadcasters must use exactly these
        // names. OnDisable has to remove the same pairs.
        Messenger.AddListener("LoadRanking", new Callback(LoadRanking));
        Messenger.AddListener("LoadShop", new Callback(LoadShop));
        Messenger.AddListener("LoadReady", new Callback(LoadReady));
        Messenger.AddListener("LoadStage", new Callback(LoadStage));
        Messenger.AddListener("ShowPauseUI", new Callback(ShowPauseUI));
        Messenger<PausePopup.type>.AddListener("OpenPausePopup", new Callback<PausePopup.type>(OpenPausePopup));
        Messenger<PausePopup.type>.AddListener("ClosePausePopup", new Callback<PausePopup.type>(ClosePausePopup));
        Messenger.AddListener("ShowResultUI", new Callback(ShowResultUI));
        Messenger<bool>.AddListener("ShowCompleteUI", new Callback<bool>(ShowCompleteUI));
        Messenger<bool>.AddListener("EnableWave", new Callback<bool>(EnableWave));
        Messenger.AddListener("ShowMissionUI", new Callback(ShowMissionUI));
        Messenger.AddListener("ShowInfectionUI", new Callback(ShowInfectionUI));
        Messenger.AddListener("RelayEnd", new Callback(RelayEnd));
        Messenger.AddListener("SpawnedPlayer", new Callback(SpawnedPlayer));
        Messenger.AddListener("PlayerDead", new Callback(PlayerDead));
        Messenger.AddListener("UseRivivalItem", new Callback(UseRivivalItem));
        Messenger.AddListener("UseSkipWave", new Callback(UseSkipWave));
        Messenger.AddListener("UseSpecialSkill", new Callback(UseSpecialSkill));
        Messenger.AddListener("UseEMP", new Callback(UseEMP));
        Messenger<bool>.AddListener("EnableStage", new Callback<bool>(EnableStage));
        Messenger<int, int>.AddListener("AddStageScore", new Callback<int, int>(AddStageScore));
        Messenger<int>.AddListener("AddTimeBonus", new Callback<int>(AddTimeBonus));
        Messenger<int>.AddListener("AddAcquireGold", new Callback<int>(AddAcquireGold));
        Messenger<int>.AddListener("ProcessWeaponMission", new Callback<int>(ProcessWeaponMission));
        Messenger<int>.AddListener("ProcessItemMission", new Callback<int>(ProcessItemMission));
        Messenger.AddListener("PlayStun", new Callback(PlayStun));
        Messenger.AddListener("StopStun", new Callback(StopStun));
        Messenger<ZombieBoss>.AddListener("SpawnBoss", new Callback<ZombieBoss>(SpawnBoss));
        Messenger<ZombieBoss>.AddListener("DespawnBoss", new Callback<ZombieBoss>(DespawnBoss));
        Messenger<int>.AddListener("BossDeath", new Callback<int>(BossDeath));
    }

    private void OnDisable()
    {
        // A freshly made delegate still removes the right listener, because C# delegates compare
        // equal when they share the same method and target. This block must mirror OnEnable so
        // that a disabled stage receives no further events.
        Messenger.RemoveListener("LoadRanking", new Callback(LoadRanking));
        Messenger.RemoveListener("LoadShop", new Callback(LoadShop));
        Messenger.RemoveListener("LoadReady", new Callback(LoadReady));
        Messenger.RemoveListener("LoadStage", new Callback(LoadStage));
        Messenger.RemoveListener("ShowPauseUI", new Callback(ShowPauseUI));
        Messenger<PausePopup.type>.RemoveListener("OpenPausePopup", new Callback<PausePopup.type>(OpenPausePopup));
        Messenger<PausePopup.type>.RemoveListener("ClosePausePopup", new Callback<PausePopup.type>(ClosePausePopup));
        Messenger.RemoveListener("ShowResultUI", new Callback(ShowResultUI));
        Messenger<bool>.RemoveListener("ShowCompleteUI", new Callback<bool>(ShowCompleteUI));
        Messenger<bool>.RemoveListener("EnableWave", new Callback<bool>(EnableWave));
        Messenger.RemoveListener("ShowMissionUI", new Callback(ShowMissionUI));
        Messenger.RemoveListener("ShowInfectionUI", new Callback(ShowInfectionUI));
        Messenger.RemoveListener("RelayEnd", new Callback(RelayEnd));
        Messenger.RemoveListener("SpawnedPlayer", new Callback(SpawnedPlayer));
        Messenger.RemoveListener("PlayerDead", new Callback(PlayerDead));
        Messenger.RemoveListener("UseRivivalItem", new Callback(UseRivivalItem));
        Messenger.RemoveListener("UseSkipWave", new Callback(UseSkipWave));
        Messenger.RemoveListener("UseSpecialSkill", new Callback(UseSpecialSkill));
        Messenger.RemoveListener("UseEMP", new Callback(UseEMP));
        Messenger<bool>.RemoveListener("EnableStage", new Callback<bool>(EnableStage));
        Messenger<int, int>.RemoveListener("AddStageScore", new Callback<int, int>(AddStageScore));
        Messenger<int>.RemoveListener("AddTimeBonus", new Callback<int>(AddTimeBonus));
        Messenger<int>.RemoveListener("AddAcquireGold", new Callback<int>(AddAcquireGold));
        Messenger<int>.RemoveListener("ProcessWeaponMission", new Callback<int>(ProcessWeaponMission));
        Messenger<int>.RemoveListener("ProcessItemMission", new Callback<int>(ProcessItemMission));
        Messenger.RemoveListener("PlayStun", new Callback(PlayStun));
        Messenger.RemoveListener("StopStun", new Callback(StopStun));
        Messenger<ZombieBoss>.RemoveListener("SpawnBoss", new Callback<ZombieBoss>(SpawnBoss));
        Messenger<ZombieBoss>.RemoveListener("DespawnBoss", new Callback<ZombieBoss>(DespawnBoss));
        Messenger<int>.RemoveListener("BossDeath", new Callback<int>(BossDeath));

        // Runs on every disable, after all listeners have been removed.
        ZombieServer.instance.RelayCharacter(0);
    }

    /// <summary>
    /// Unity runs Start as a coroutine here. All setup happens in the first frame, and only the
    /// fade-in is waited on.
    /// </summary>
    private IEnumerator Start()
    {
        // For example, Gold mode gives persistentDataPath + "/StageWaveGold.unity3d". A mode
        // outside the four cases leaves the path ending at "/".
        string waveFilePath = Application.persistentDataPath + "/";
        switch (ZombieServer.instance.gameMode)
        {
            case GameMode.Normal:
                waveFilePath += "StageWave.unity3d";
                break;
            case GameMode.Gold:
                waveFilePath += "StageWaveGold.unity3d";
                break;
            case GameMode.Hard:
                waveFilePath += "StageWaveHard.unity3d";
                break;
            case GameMode.Survival:
                waveFilePath += "StageWaveBoss.unity3d";
                break;
        }
        // The bundle is loaded synchronously. Unload(false) frees the bundle but keeps the object
        // already instantiated from it.
        AssetBundle bundleStageWave = AssetBundle.CreateFromFile(waveFilePath);
        _stageWave = Instantiate(bundleStageWave.mainAsset) as GameObject;
        bundleStageWave.Unload(false);

        //배경생성
        Instantiate(gmodePrefab[(int)ZombieServer.instance.gameMode].spawnbackground);
        // Broadcast after the background is instantiated, so components on it can already listen.
        // DONT_REQUIRE_LISTENER allows no receiver at all.
        Messenger.Broadcast("SpawnBackground", MessengerMode.DONT_REQUIRE_LISTENER);

        //플레이어캐릭터 생성
        Instantiate(gmodePrefab[(int)ZombieServer.instance.gameMode].spawnplayer);
        // Only the first incomplete mission in list order is tracked for this stage.
        for (int i = 0; i < ZombieServer.instance.dailyMissionList.Count; ++i )
        {
            if (ZombieServer.instance.dailyMissionList[i].isComplete == false)
            {
                _dailyMissionInfo = ZombieServer.instance.dailyMissionList[i];
                _dailyMissionData = GameData.dailyMissions[_dailyMissionInfo.index];
                break;
            }
        }

        // Per-stage state on the shared server object is reset before any item can be used.
        ZombieServer.instance.isTutorial = false;
        ZombieServer.instance.stageUsedItemList.Clear();
        ZombieServer.instance.RequestUseRandomConsumable();

        //서버로부터 로드한 데이터로 소모품 사용 가능여부 결정
        OwnedConsumable rivivalConsumable = ZombieServer.instance.GetOwnedConsumable((int)ConsumableKey.Revival);
        // Bit 1: a Revival consumable is on hand.
        if (rivivalConsumable != null &&
            rivivalConsumable.count > 0)
            _revivalFlag |= 1;

        // Bit 2: another character is available to switch to. RelayEnd clears this bit after one
        // switch.
        if (ZombieServer.instance.GetOwendCharacterCount() > 1)
            _revivalFlag |= 2;

        OwnedConsumable consumable = ZombieServer.instance.GetOwnedConsumable((int)ConsumableKey.Bomb100);
        // Three ways to begin. Survival starts the scenario, owning Bomb100 shows the item UI, and
        // only the last branch broadcasts SpawnPlayer and PreloadZombie from here.
        if (ZombieServer.instance.gameMode == GameMode.Survival)
        {
            Messenger.Broadcast("Scenario", MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else if (consumable != null && consumable.count > 0)
        {
            Instantiate(useItemUI);
        }
        else
        {
            Messenger.Broadcast("SpawnPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger.Broadcast("PreloadZombie", MessengerMode.DONT_REQUIRE_LISTENER);
        }

        // The fader is disabled after fading in. Each scene loader turns it back on before fading
        // out.
        FadeInOut fadeInOut = GetComponent<FadeInOut>();
        if (fadeInOut != null)
        {
            yield return fadeInOut.StartFadeIn();
            fadeInOut.enabled = false;
        }
        yield break;
    }

    private void Update()
    {
        if (_isGameStarted)
        {
            playTime += Time.deltaTime;
        }

        // The countdown only runs from 5 combos up, the same count at which AddStageScore shows
        // the combo panel. Below 5 the combo never times out. With a 3 s window and 1.5 s since
        // the last kill, the progress bar gets 0.5.
        if (_comboCount.Get() >= 5)
        {
            if (!_isPlayStun)
                _comboTime -= Time.deltaTime;

            // A timeout clears the combo and assist counts and flags the combo UI, which drops
            // comboLevel to 0. The max combo and the assist tier stay.
            if (_comboTime < 0f)
            {
                Messenger.Broadcast("HideComboPanel", MessengerMode.DONT_REQUIRE_LISTENER);
                _comboCount.Set(0);
                _assistCount.Set(0);
                _changedComboCount = true;
            }
            else
            {
                stageUI.SendMessage("UpdateComboProgressUI", _comboTime / _initComboTime, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (_changedScore)
        {
            Messenger<int>.Broadcast("UpdateScoreUI", _score.Get(), MessengerMode.DONT_REQUIRE_LISTENER);
            _changedScore = false;
        }

        if (_changedComboCount)
        {
            // Thresholds are checked from the highest down. For example, 150 combos gives level 2
            // and 49 gives level 0.
            if (_comboCount.Get() >= 400)
            {
                ZombieServer.instance.comboLevel = 4;
            }
            else if (_comboCount.Get() >= 200)
            {
                ZombieServer.instance.comboLevel = 3;
            }
            else if (_comboCount.Get() >= 100)
            {
                ZombieServer.instance.comboLevel = 2;
            }
            else if (_comboCount.Get() >= 50)
            {
                ZombieServer.instance.comboLevel = 1;
            }
            else
            {
                ZombieServer.instance.comboLevel = 0;
            }
            Messenger<int>.Broadcast("UpdateComboCountUI", _comboCount.Get(), MessengerMode.DONT_REQUIRE_LISTENER);
            _changedComboCount = false;
        }

        // Input.GetKeyDown is true only on the frame the key goes down, so this fires once per press.
        // OpenPausePopup creates only one pause window while _pauseUI is alive.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnApplicationPause(true);
        }
    }

    /// <summary>
    /// Runs after the player switches character. It finds the new Player by tag, gives it the
    /// shared boss list and rebuilds the combo window the way StartStage does.
    /// </summary>
    private void RelayEnd()
    {
        // FindGameObjectWithTag returns the active object tagged Player. If none exists, the next
        // line throws.
        _player = GameObject.FindGameObjectWithTag("Player");
        _player.GetComponent<Player>().Collisions = bossList;

        // The window starts again from the new character's base.
        _initComboTime = 3f;
        if (ZombieServer.instance.selectedCharacter == 105)
        {
            _initComboTime = 4.5f;
        }

        if (_useComboItem)
            _initComboTime += 1.0f;

        // Clears bit 2 so that relay is offered only once per stage.
        _revivalFlag &= ~2;
    }

    /// <summary>
    /// SetupCamera has no direct caller here. It is reached by name through the EventMovePlayer
    /// added to the player below.
    /// </summary>
    private void SpawnedPlayer()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        _player.GetComponent<Player>().Collisions = bossList;

        Messenger.Broadcast("SpawnSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);

        EventMovePlayer script = _player.AddComponent<EventMovePlayer>();
        script.eventReciever = gameObject;
        script.functionName = "SetupCamera";

        Messenger.Broadcast("SpawnEnd", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Shows the stage UI and moves the camera to the player's offset. iTween calls StartStage by
    /// name when the 0.5 s move ends, while the 1 s rotation is still running.
    /// </summary>
    private void SetupCamera()
    {
        stageUI.SetActive(true);
        Messenger<int>.Broadcast("UpdateScoreUI", _score.Get(), MessengerMode.DONT_REQUIRE_LISTENER);

        PlayerCamera cameraScript = Camera.main.GetComponent<PlayerCamera>();
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash(
            "position", _player.transform.position + cameraScript.offset,
            "time", 0.5f,
            "oncomplete", "StartStage",
            "oncompletetarget", gameObject));
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
            "rotation", cameraScript.rotation,
            "time", 1));
    }

    /// <summary>
    /// Enables the camera script, UI and waves, then fixes the combo window. _initComboTime starts
    /// at its default of 3 here, unlike in RelayEnd, which resets it first.
    /// </summary>
    private void StartStage()
    {
        EnableStage(true);
        Messenger.Broadcast("StartStage", MessengerMode.DONT_REQUIRE_LISTENER);

        //캐릭터 기술에 의한 효과 적용
        if (ZombieServer.instance.selectedCharacter == 105)
        {
            _initComboTime = 4.5f;
        }

        //슬로우 아이템 효과 적용
        if (ZombieServer.instance.UseConsumable((int)ConsumableKey.SlowCombo))
        {
            _useComboItem = true;
            _initComboTime += 1.0f;
            stageUI.SendMessage("ActiveSlowCombo", SendMessageOptions.DontRequireReceiver);
        }

        // Set only after setup, because AddStageScore ignores kills until this flag is true.
        _isGameStarted = true;

        Messenger<bool>.Broadcast("EnablePlayerInput", true, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast("FirstStageCenter", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<Stage>.Broadcast("StartTimer", gameObject.GetComponent<Stage>(), MessengerMode.DONT_REQUIRE_LISTENER);

        Messenger.Broadcast("ClearLoadedZombie", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Shared by StartStage, death (false) and every revival path (true).
    /// </summary>
    private void EnableStage(bool bEnable)
    {
        Camera.main.GetComponent<PlayerCamera>().enabled = bEnable;
        stageUI.SetActive(bEnable);
        EnableWave(bEnable);
    }

    private void ShowPauseUI()
    {
        OpenPausePopup(PausePopup.type.pause);
    }

    /// <summary>
    /// The pause type is guarded by _pauseUI. Revival and relay create a new window on every call.
    /// Each type then marks its slot and freezes time.
    /// </summary>
    private void OpenPausePopup(PausePopup.type type)
    {
        switch (type)
        {
            case PausePopup.type.pause:
                if (_pauseUI == null)
                {
                    _pauseUI = Instantiate(pauseUI) as GameObject;
                    PausePopup.openedPausePopup = true;
                }
                break;
            case PausePopup.type.revival:
                GameObject obj = Instantiate(revivalUI) as GameObject;
                obj.GetComponent<UIRevival>().InitButtonState(_revivalFlag);
                break;
            case PausePopup.type.relay:
                Instantiate(relayUI);
                Messenger.Broadcast("RefreshRelayItem", MessengerMode.DONT_REQUIRE_LISTENER);
                break;
        }

        openedPopup[(int)type] = true;
        // A timeScale of 0 also stops playTime and the combo countdown in Update, since both use
        // Time.deltaTime.
        Time.timeScale = 0f;
    }

    private void ClosePausePopup(PausePopup.type type)
    {
        // The static openedPausePopup flag tracks only the pause type.
        if (type == PausePopup.type.pause)
            PausePopup.openedPausePopup = false;

        openedPopup[(int)type] = false;

        // allClosed ends up true only when none of the three popups is still open. Time resumes only
        // in that case.
        bool allClosed = true;
        for (int i = 0; i < 3; ++i)
        {
            if (openedPopup[i])
                allClosed = false;
        }

        if (allClosed)
            Time.timeScale = 1f;
    }

    /// <summary>
    /// The three lobby loaders differ only in the lobbyState they set. Guests get a notice instead
    /// of a scene change.
    /// </summary>
    private void LoadRanking()
    {
        if (ZombieServer.instance.isGuestLogin)
        {
            AlertGeustLogin();
        }
        else
        {
            stageUI.SendMessage("DisablePauseButton", SendMessageOptions.DontRequireReceiver);
            ZombieServer.instance.lobbyState = LobbyState.Ranking;
            StartCoroutine("LoadLobbyScene");
        }
    }

    private void LoadShop()
    {
        if (ZombieServer.instance.isGuestLogin)
        {
            AlertGeustLogin();
        }
        else
        {
            stageUI.SendMessage("DisablePauseButton", SendMessageOptions.DontRequireReceiver);
            ZombieServer.instance.lobbyState = LobbyState.Shop;
            StartCoroutine("LoadLobbyScene");
        }
    }

    private void LoadReady()
    {
        if (ZombieServer.instance.isGuestLogin)
        {
            AlertGeustLogin();
        }
        else
        {
            stageUI.SendMessage("DisablePauseButton", SendMessageOptions.DontRequireReceiver);
            ZombieServer.instance.lobbyState = LobbyState.Ready;
            StartCoroutine("LoadLobbyScene");
        }
    }

    /// <summary>
    /// Unlike the lobby loaders, this one has no guest check, and it needs _player to be set
    /// already.
    /// </summary>
    private void LoadStage()
    {
        stageUI.SendMessage("DisablePauseButton", SendMessageOptions.DontRequireReceiver);
        _player.GetComponent<Player>().isDead = true;
        StartCoroutine("LoadLoadingScene");
    }

    /// <summary>
    /// Freezes time while the notice is shown. Pressing OK runs ExitGuestLogin, which restores
    /// timeScale before leaving.
    /// </summary>
    private void AlertGeustLogin()
    {
        Time.timeScale = 0.0f;
        UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("GeustReturnLoginScene"), UINotice.Mode.OK);
        UINotice.instance.onClickOK = ExitGuestLogin;
    }

    private void ExitGuestLogin()
    {
        stageUI.SendMessage("DisablePauseButton", SendMessageOptions.DontRequireReceiver);
        Time.timeScale = 1.0f;
        StartCoroutine("LoadPatchScene");
    }

    /// <summary>
    /// Started by name with StartCoroutine. The fader was disabled at the end of Start, so it is
    /// re-enabled before fading out.
    /// </summary>
    private IEnumerator LoadLobbyScene()
    {
        FadeInOut fadeInOut = GetComponent<FadeInOut>();
        if (fadeInOut != null)
        {
            fadeInOut.enabled = true;
            yield return fadeInOut.StartFadeOut();
        }

        // The random-consumable state is cleared before every scene load in the three loaders.
        ZombieServer.instance.usedRandomConsumable = 0;
        ZombieServer.instance.ownedRandomConsumable = 0;

        Application.LoadLevel("Lobby");
        yield break;
    }

    private IEnumerator LoadLoadingScene()
    {
        FadeInOut fadeInOut = GetComponent<FadeInOut>();
        if (fadeInOut != null)
        {
            fadeInOut.enabled = true;
            yield return fadeInOut.StartFadeOut();
        }

        ZombieServer.instance.usedRandomConsumable = 0;
        ZombieServer.instance.ownedRandomConsumable = 0;

        Application.LoadLevel("Loading");
        yield break;
    }

    private IEnumerator LoadPatchScene()
    {
        FadeInOut fadeInOut = GetComponent<FadeInOut>();
        if (fadeInOut != null)
        {
            fadeInOut.enabled = true;
            yield return fadeInOut.StartFadeOut();
        }

        // Only the patch path also ends guest mode.
        ZombieServer.instance.isGuestLogin = false;
        ZombieServer.instance.usedRandomConsumable = 0;
        ZombieServer.instance.ownedRandomConsumable = 0;

        Application.LoadLevel("Patch");
        yield break;
    }

    /// <summary>
    /// Sets gold and score to the fixed skip values rather than adding to them, then tells the wave
    /// object which wave to jump to.
    /// </summary>
    private void UseSkipWave()
    {
        _stageGold.Set(GameData.skipWaveInfo.gold);
        _score.Set(GameData.skipWaveInfo.point);
        _changedScore = true;
        _stageWave.SendMessage("SkipWave", GameData.skipWaveInfo.waveName, SendMessageOptions.DontRequireReceiver);

        if (_dailyMissionData != null &&
            _dailyMissionData.missionType == (int)MODE_TYPE.SCORE)
        {
            _missonValue.Set(_score.Get());
            Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());
        }
    }

    /// <summary>
    /// Each call counts as one kill and refills the combo window. Calls before StartStage are
    /// dropped.
    /// </summary>
    private void AddStageScore(int assist, int point)
    {
        if (!_isGameStarted)
            return;

        _killCount.Set(_killCount.Get() + 1);
        _comboCount.Set(_comboCount.Get() + 1);
        _score.Set(_score.Get() + point);
        _assistCount.Set(_assistCount.Get() + assist);
        _comboTime = _initComboTime;

        if (_comboCount.Get() > _maxComboCount.Get())
            _maxComboCount.Set(_comboCount.Get());

        if (_comboCount.Get() == 5)
        {
            Messenger.Broadcast("ShowComboPanel", MessengerMode.DONT_REQUIRE_LISTENER);
        }

        // A tier is raised only when the running count lands exactly on 15, 30 or 60. With assist
        // 2 going from 14 to 16, Level_1 is skipped until a later exact hit. The `<` checks stop a
        // tier from dropping after a timeout resets the count.
        switch (_assistCount.Get())
        {
            case 15:
                if (_assist < AssistType.Level_1)
                {
                    _assist = AssistType.Level_1;
                    Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
                }
                break;
            case 30:
                if (_assist < AssistType.Level_2)
                {
                    _assist = AssistType.Level_2;
                    Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
                }
                break;
            case 60:
                if (_assist < AssistType.Level_3)
                {
                    _assist = AssistType.Level_3;
                    Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
                }
                break;
        }

        // Score, kill and combo missions copy the matching total. Weapon and item missions are
        // counted in their own handlers instead.
        if (_dailyMissionData != null)
        {
            switch (_dailyMissionData.missionType)
            {
                case (int)MODE_TYPE.SCORE:
                    _missonValue.Set(_score.Get());
                    Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());   
                    break;
                case (int)MODE_TYPE.KILL:
                    _missonValue.Set(_killCount.Get());
                    Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());   
                    break;
                case (int)MODE_TYPE.COMBO:
                    _missonValue.Set(_maxComboCount.Get());
                    Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());   
                    break;
            }
        }

        _changedScore = true;
        _changedComboCount = true;
    }

    /// <summary>
    /// Adds to the score even before the stage starts, with no _isGameStarted check.
    /// </summary>
    private void AddTimeBonus(int bonus)
    {
        _score.Set(_score.Get() + bonus);
        _changedScore = true;
    }

    /// <summary>
    /// The gold UI receives only this pickup's amount, not the running total.
    /// </summary>
    private void AddAcquireGold(int gold)
    {
        Messenger<int>.Broadcast("RefeshGoldUI", gold, MessengerMode.DONT_REQUIRE_LISTENER);
        _stageGold.Set(_stageGold.Get() + gold);
    }

    /// <summary>
    /// The incoming index is compared with missionType, so the sender passes a mission type value.
    /// Each matching event adds one.
    /// </summary>
    private void ProcessWeaponMission(int index)
    {
        if (_dailyMissionData != null &&
            _dailyMissionData.missionType == index)
        {
            _missonValue.Set(_missonValue.Get() + 1);
            Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());
        }
    }

    private void ProcessItemMission(int index)
    {
        if (_dailyMissionData != null &&
            _dailyMissionData.missionType == index)
        {
            _missonValue.Set(_missonValue.Get() + 1);
            Messenger<int>.Broadcast("UpdateMission", _missonValue.Get());
        }
    }

    /// <summary>
    /// Does nothing until a tier has been reached. Using it plays that tier's effect at the player,
    /// then returns the tier and count to zero and tells the UI.
    /// </summary>
    private void UseSpecialSkill()
    {
        Player player = _player.GetComponent<Player>();
        if (player == null || player.isDead)
            return;

        if (_assist > AssistType.None)
        {
            switch (_assist)
            {
                case AssistType.Level_1:
                    Messenger<Transform>.Broadcast("PlayAssistLevel1", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
                    break;
                case AssistType.Level_2:
                    Messenger<Transform>.Broadcast("PlayAssistLevel2", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
                    break;
                case AssistType.Level_3:
                    Messenger<Transform>.Broadcast("PlayAssistLevel3", _player.transform, MessengerMode.DONT_REQUIRE_LISTENER);
                    break;
            }

            _assistCount.Set(0);
            _assist = AssistType.None;
            Messenger<AssistType>.Broadcast("UpdateAssistUI", _assist, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger.Broadcast("StartBomb", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// A random EMP is used first and consumed by zeroing usedRandomConsumable. Otherwise an owned
    /// EMP is spent. With neither, nothing happens.
    /// </summary>
    private void UseEMP()
    {
        if (ZombieServer.instance.usedRandomConsumable == (int)RandomConsumableKey.EMP)
        {
            ZombieServer.instance.usedRandomConsumable = 0;
            SpawnEMP();
        }
        else if (ZombieServer.instance.UseConsumable((int)ConsumableKey.EMP))
        {
            SpawnEMP();
        }
    }

    /// <summary>
    /// The effect spawns 0.5 units above the player. Its FollowTarget keeps it on the player, so
    /// the loaded prefab must carry that component.
    /// </summary>
    private void SpawnEMP()
    {
        Vector3 temp = _player.transform.position + new Vector3(0f, 0.5f, 0f);
        GameObject inst = Instantiate(Resources.Load("Particle/PS_EMP"),
                                     temp, Quaternion.identity) as GameObject;
        FollowTarget script = inst.GetComponent<FollowTarget>();
        script.target = _player.transform;
    }

    private void PlayerDead()
    {
        StartCoroutine("PlayerDeadImpl");
    }

    /// <summary>
    /// Waits 0.2 scaled seconds, then freezes the stage. Options are tried in this order: random
    /// revival, character 103's free revival, the revival popup, then Survival's failure message,
    /// and finally the result screen.
    /// </summary>
    private IEnumerator PlayerDeadImpl()
    {
        yield return new WaitForSeconds(0.2f);
        //적 움직임, 스테이지를 멈춘다.
        EnableStage(false);

        if (!gameEnd)
        {
            if (ZombieServer.instance.usedRandomConsumable == (int)RandomConsumableKey.Revival)
            {
                EnableStage(true);
                _player.SendMessage("Revive");
                ZombieServer.instance.usedRandomConsumable = 0;
                Messenger.Broadcast("RevivePlayer", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else if (ZombieServer.instance.selectedCharacter == 103 &&
                     _isUseRevival103 == false)
            {
                EnableStage(true);
                _player.SendMessage("Revive");
                _isUseRevival103 = true;
                Messenger.Broadcast("RevivePlayer", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else if (_revivalFlag != 0)
            {
                OpenPausePopup(PausePopup.type.revival);
            }
            else if (ZombieServer.instance.gameMode == GameMode.Survival)
            {
                ShowCompleteUI(false);
            }
            else
            {
                ShowResultUI();
            }
        }

        yield break;
    }

    /// <summary>
    /// Shows the boss message with the given outcome and a 3.0 value, then sets gameEnd so a later
    /// death shows nothing more.
    /// </summary>
    private void ShowCompleteUI(bool isSuccess)
    {
        GameObject obj = Instantiate(Resources.Load("GUI/UI BossMessage")) as GameObject;
        obj.GetComponent<UIStageBossMessage>().Complete(isSuccess, 3.0f);

        gameEnd = true;
        Debug.Log("GameComplete !!! = " + isSuccess);
    }

    private void EnableWave(bool enable)
    {
        if (enable)
            _stageWave.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        else
            _stageWave.SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Character level raises the score by 1% per level. At level 10 with 1234 points, 1234 +
    /// (int)123.4 gives 1357. A score mission is judged on this boosted score.
    /// </summary>
    private void ShowResultUI()
    {
        int charLv = 0;
        OwnedCharacter ownendCharacter = ZombieServer.instance.GetOwendCharacter(ZombieServer.instance.selectedCharacter);
        if (ownendCharacter != null)
            charLv = ownendCharacter.level;
        float bonusAmp = charLv * 0.01f;
        int score = _score.Get() + (int)(_score.Get() * bonusAmp);

        if (_dailyMissionData != null &&
            _dailyMissionData.missionType == (int)MODE_TYPE.SCORE)
            _missonValue.Set(score);

        int clearMission = 0;
        // Info and data are assigned together in Start, so checking info also covers the data.
        // clearMission stays 0 when the goal is not met.
        if (_dailyMissionInfo != null && _missonValue.Get() >= _dailyMissionData.missionValue)
            clearMission = _dailyMissionInfo.index;

        GameObject inst = Instantiate(gmodePrefab[(int)ZombieServer.instance.gameMode].uiResult) as GameObject;
        inst.GetComponent<UIResult>().SetupRecord(score,
                                                    _killCount.Get(),
                                                    _maxComboCount.Get(),
                                                    _stageGold.Get(),
                                                    (float)System.Math.Round(playTime, 2),
                                                    clearMission,
                                                    isTimeBonus);

        // Blocks OnApplicationPause from opening a pause window over the result.
        _isShowResult = true;
    }

    private void ShowMissionUI()
    {

    }

    private void ShowInfectionUI()
    {

    }

    /// <summary>
    /// Spends a Revival consumable to revive and clears bit 1 so it is not offered again. If none
    /// can be spent, the result screen is shown instead.
    /// </summary>
    private void UseRivivalItem()
    {
        if (ZombieServer.instance.UseConsumable((int)ConsumableKey.Revival))
        {
            EnableStage(true);
            _player.SendMessage("Revive");
            _revivalFlag &= ~1;
            Messenger.Broadcast("RevivePlayer", MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            ShowResultUI();
        }
    }

    private void PlayStun()
    {
        _isPlayStun = true;
    }

    private void StopStun()
    {
        _isPlayStun = false;
    }

    /// <summary>
    /// The same boss is added again on a repeated spawn message. List.Remove in DespawnBoss drops
    /// one match and ignores a boss that is not present.
    /// </summary>
    private void SpawnBoss(ZombieBoss inst)
    {
        bossList.Add(inst);
    }

    private void DespawnBoss(ZombieBoss inst)
    {
        bossList.Remove(inst);
    }

    private void BossDeath(int id)
    {
        isTimeBonus = true;
    }

    /// <summary>
    /// Unity calls this with true when the app is paused; Update also calls it on Android Escape.
    /// The pause window is opened unless the result screen is already up.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !_isShowResult)
        {
            ShowPauseUI();
        }
    }
}
