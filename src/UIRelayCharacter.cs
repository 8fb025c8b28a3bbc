/*
 * Relay character popup with a five-second countdown. Start runs as a coroutine that measures real
 * time, so it keeps running at timeScale 0, and it stops counting while a pause popup is open.
 * When the time runs out it closes the popup and, if no relay item was clicked, shows the result
 * UI, or in Survival mode the completion UI. Closing through the button also shows the result UI.
 */
using UnityEngine;
using System.Collections;

public class UIRelayCharacter : MonoBehaviour
{
	public UILabel labelText;
	public UITweener tween;

	float delteTime;
	bool isClickedItem = false;
	float _time = 5.0f;
	float currentTime = Time.realtimeSinceStartup;

	// Use this for initialization
	IEnumerator Start ()
	{
		// 안내 문구 설정
		currentTime = Time.realtimeSinceStartup;
		while(true)
		{
			// Measured against realtimeSinceStartup rather than Time.deltaTime, so the countdown
			// does not depend on Time.timeScale.
			float deltaTime = Time.realtimeSinceStartup - currentTime;
			if(!PausePopup.openedPausePopup)
				_time -= deltaTime;
			currentTime = Time.realtimeSinceStartup;

			if(_time > 0.0f)
			{
				// The cast truncates, e.g. 4.7 seconds left shows 4, and the final second shows 0.
				labelText.text = string.Format(Localization.instance.Get("SelectRelayCharacter"), (int)_time);
			}
			else
			{
				break;
			}
			yield return null;
		}

		destroyUI();
		
		// 리레이 캐릭터 아이템을 위한 창이 떠있는데 선택하지 않았으면 게임오버
		if(!isClickedItem)
		{
			if(ZombieServer.instance.gameMode != GameMode.Survival)
			{
				Messenger.Broadcast("ShowResultUI");
			}
			else
			{
				// 무한 모드인 경우 바로 페이드 아웃 후 씬 로드
				Messenger<bool>.Broadcast("ShowCompleteUI", false);
			}
		}
	}

	void Update()
	{
	}

	void OnClickRelayItem()
	{
		isClickedItem = true;
		destroyUI();
	}

	void OnClickClose()
	{
		destroyUI();
		Messenger.Broadcast("ShowResultUI");
	}

	void DestroySelf()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.relay, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// With a tween, the popup is destroyed only after the tween plays backwards, and DestroySelf
	/// then broadcasts the relay close. Without a tween it is destroyed at once and no close
	/// message is sent.
	/// </summary>
	void destroyUI()
	{
		if(tween != null)
		{
			tween.Play(false);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DestroySelf";
		}
		else
		{
			Destroy (gameObject);
		}
	}
}
