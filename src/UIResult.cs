/*
 * Base result screen. SetupRecord is the entry point: it stores the stage stats and derives the
 * time-bonus score. For logged-in players it also sets a sale event, sends the record to the
 * server and updates the daily mission; for guests it calls OnCompleteGameRecord directly.
 * OnCompleteGameRecord stores the gold, calls the subclass's UpdateUI, may show a rank-up popup
 * and, for logged-in players, writes a JSON play log. The infection listener disables the
 * infection button.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class UIResult : MonoBehaviour
{
	public UIButton buttonInfection;
	public GameObject audioDefault;

	public GameObject dailyMission;

	int _maxCombo;
	int _kill;
	float _playTime;
	int _clearMission;

	/// <summary>
	/// Protected fields filled before UpdateUI runs, so subclasses read them there.
	/// </summary>
	protected int acquiredScore = 0;
	protected int acquiredGold = 0;
	protected float remainTime = 0f;
	protected bool isTimeBonus = false;

	void OnEnable()
	{
		Messenger.AddListener("OnCompleteSendInfection", OnCompleteSendInfection);
		Messenger<int>.AddListener("OnCompleteGameRecord", OnCompleteGameRecord);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("OnCompleteSendInfection", OnCompleteSendInfection);
		Messenger<int>.RemoveListener("OnCompleteGameRecord", OnCompleteGameRecord);
	}

	public void SetupRecord(int score, int kill, int maxCombo, int stageGold, float playTime, int clearMission, bool timeBonus)
	{
		// 미션 시작으로 넘어가기 전에 남은 시간을 계산
		isTimeBonus = timeBonus;
		// The remaining time is kept between 0 and the limit, e.g. limit 180 with playTime 200
		// gives -20, which is clamped to 0.
		remainTime = GameData.bossMission.limitTime - playTime;
		remainTime = Mathf.Clamp(remainTime, 0.0f, GameData.bossMission.limitTime);

		acquiredScore = score;
		if(isTimeBonus)
			acquiredScore += (int)remainTime * GameData.bossMission.bonus;
		_kill = kill;
		_maxCombo = maxCombo;
		_playTime = playTime;
		_clearMission = clearMission;

		if(ZombieServer.instance.isGuestLogin == false)
		{
			bool havePurchasedExperience = ZombieServer.instance.havePurchasedExperience;
			// True for any count other than exactly one, including zero.
			bool hasOtherCharacter = ZombieServer.instance.characterList.Count == 1 ? false : true;
			
			Debug.Log("havePurchasedExperience=" + havePurchasedExperience);
			Debug.Log("hasOtherCharacter=" + hasOtherCharacter);
			
			int saleFlag = ZombieServer.instance.saleFlag;
			// The bits are tested in this order and only the first match applies. Each match
			// stores its event index (0, 1 or 2) and sets bit 0x40 of eventFlag.
			if((saleFlag & 0x08) > 0 && havePurchasedExperience == false)
			{
				Debug.Log("Enable SaleEvent1");
				ZombieServer.instance.purchaseEventInex = 0;
				ZombieServer.instance.eventFlag = ZombieServer.instance.eventFlag | 0x40;
			}
			else if((saleFlag & 0x10) > 0 && hasOtherCharacter == false)
			{
				Debug.Log("Enable SaleEvent2");
				ZombieServer.instance.purchaseEventInex = 1;
				ZombieServer.instance.eventFlag = ZombieServer.instance.eventFlag | 0x40;
			}
			else if((saleFlag & 0x20) > 0 && havePurchasedExperience == true && hasOtherCharacter == true)
			{
				Debug.Log("Enable SaleEvent3");
				ZombieServer.instance.purchaseEventInex = 2;
				ZombieServer.instance.eventFlag = ZombieServer.instance.eventFlag | 0x40;
			}

			// For logged-in players OnCompleteGameRecord is not called here; it runs only when the
			// OnCompleteGameRecord message reaches the listener added in OnEnable.
			ZombieServer.instance.RequestGameRecord(_kill, _maxCombo, acquiredScore, clearMission, stageGold, (int)ZombieServer.instance.gameMode);

			// 일일 미션 교체!
			dailyMission.SendMessage("Setup", clearMission, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// 게스트로 로그인 하였을 경우 무기레벨을 적용시키지 않고 임시 골드만 갱신
			// 결정적으로 게스트 로그인시엔 무기 강화 없이 천재 지능 보너스를 도는데...
			// 갯수를 직접 곱해서 보여주자..
			if(ZombieServer.instance.selectedCharacter == 102)
				OnCompleteGameRecord(stageGold * 2);		// 천재 지능 보너스
			else
				OnCompleteGameRecord(stageGold);
		}
	}

	void OnCompleteSendInfection()
	{
		buttonInfection.isEnabled = false;
	}

	public void OnGoReview()
	{
		Application.OpenURL(ZombieServer.instance.urlTable["review_url"]);
		
		// Sends the reward request right after opening the review URL.
		ZombieServer.instance.RequesGameReward(1);
	}

	void OnCompleteGameRecord(int gold)
	{
		acquiredGold = gold;
		UpdateUI();

		// A lower list index means a better rank, so an index that drops after sorting means the
		// player moved up.
		if(ZombieServer.instance.gameMode != GameMode.Survival && ZombieServer.instance.appPlayers.Count > 1)
		{
			PlayerInfo myinfo = ZombieServer.instance.localUser;
			int myPrevRank = ZombieServer.instance.appPlayers.IndexOf(myinfo);
			ZombieServer.instance.SortAppPlayerByPoint();
			int myAfterRank = ZombieServer.instance.appPlayers.IndexOf(myinfo);
			if(myAfterRank < myPrevRank)
			{
				// Passes the new 1-based rank and the player now directly behind. That index is
				// valid because myAfterRank < myPrevRank <= Count - 1.
				ShowRankUpUI(myAfterRank + 1, myinfo, ZombieServer.instance.appPlayers[myAfterRank+1]);
			}
		}

		// 로그
		if(ZombieServer.instance.isGuestLogin)
			return;
		OwnedCharacter oc = ZombieServer.instance.GetOwendCharacter(ZombieServer.instance.selectedCharacter);
		OwnedSentrygun os = ZombieServer.instance.GetOwendSentrygun(ZombieServer.instance.selectedSentrygun);
		string str_weaponLevelList = string.Empty;
		for (int i = 0; i < 9; i++) {
			// Builds ids 101001 to 101009; a weapon the player does not own is logged as -1.
			int weaponId = int.Parse(string.Format("{0}{1:000}", "101", i+1));
			if (ZombieServer.instance.weaponList.ContainsKey(weaponId))
				str_weaponLevelList += ZombieServer.instance.weaponList[weaponId].upgradeLevel.ToString();
			else
				str_weaponLevelList += "-1";
			
			// Commas go between the nine entries, with none after the last.
			if(i < 8)
				str_weaponLevelList += ",";
		}
		
		string str_usedItemList = string.Empty;
		// An empty used-item list leaves the string empty.
		for(int i = 0; i < ZombieServer.instance.stageUsedItemList.Count; i++)
		{
			str_usedItemList += ZombieServer.instance.stageUsedItemList[i].ToString();
			if(i < ZombieServer.instance.stageUsedItemList.Count - 1)
			{
				str_usedItemList += ",";
			}
		}
		
		StringBuilder log = new StringBuilder();
		JsonWriter writer = new JsonWriter(log);
		writer.WriteObjectStart();
		writer.WritePropertyName("Now"); writer.Write(ZombieServer.instance.currentTime.ToString("yyyy-MM-dd HH:mm:ss"));
		writer.WritePropertyName("characterIndex"); writer.Write(oc.index);
		writer.WritePropertyName("characterLevel"); writer.Write(oc.level);
		
		// Without a sentry gun, all three sentry fields are written as 0.
		if(os != null) {
			writer.WritePropertyName("sentrygunId"); writer.Write(os.uniqueID);
			writer.WritePropertyName("sentrygunIndex"); writer.Write(os.index);
			writer.WritePropertyName("sentrygunLevel"); writer.Write(os.level);
		} else {
			writer.WritePropertyName("sentrygunId"); writer.Write(0);
			writer.WritePropertyName("sentrygunIndex"); writer.Write(0);
			writer.WritePropertyName("sentrygunLevel"); writer.Write(0);
		}
		
		writer.WritePropertyName("weaponLevelList"); writer.Write(str_weaponLevelList);
		writer.WritePropertyName("usedItemList"); writer.Write(str_usedItemList);
		
		writer.WritePropertyName("stageScore"); writer.Write(acquiredScore);
		writer.WritePropertyName("stageGold"); writer.Write(gold);
		writer.WritePropertyName("stageKill"); writer.Write(_kill);
		writer.WritePropertyName("stageMaxCombo"); writer.Write(_maxCombo);
		// playTime is written as a string, unlike the numeric fields around it.
		writer.WritePropertyName("playTime"); writer.Write(_playTime.ToString());
		writer.WritePropertyName("clearDailyMission"); writer.Write(_clearMission);
		writer.WritePropertyName("gameMode"); writer.Write((int)ZombieServer.instance.gameMode);
		writer.WriteObjectEnd();
		
		PelviMex.Log(2, 2, ZombieServer.instance.localUser.user_id, log.ToString());
	}

	void ShowRankUpUI(int rank, PlayerInfo me, PlayerInfo other)
	{
		// The prefab is loaded by path from a Resources folder.
		GameObject go = Instantiate(Resources.Load("GUI/UI Rank Up")) as GameObject;
		if(go != null)
		{
			UIRankUp rankUp = go.GetComponent<UIRankUp>();
			rankUp.Setup(rank, me, other);
		}
	}

	void ShowMissionUI()
	{
		Messenger.Broadcast("ShowMissionUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void ShowInfectionUI()
	{
		Messenger.Broadcast("ShowInfectionUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Empty in the base class; subclasses fill their labels here. It is called only after
	/// acquiredGold has been set.
	/// </summary>
	public virtual void UpdateUI() {}
}
