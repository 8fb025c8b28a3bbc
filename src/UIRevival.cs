/*
 * Revival popup with a four-second countdown measured in real time and paused while a pause popup
 * is open. InitButtonState picks which of three button groups to show from two flag bits. The
 * revival button broadcasts use of the revival item, and the relay button opens the relay popup.
 * When the countdown ends it shows the result UI, or in Survival mode the completion UI.
 */
using UnityEngine;
using System.Collections;

public class UIRevival : MonoBehaviour
{
	public UILabel labelText;
	public GameObject[] ui;

	float delteTime;
	bool isClickedItem = false;
	float _time = 4.0f;
	float currentTime;

	public void InitButtonState(int flag)
	{
		// E.g. flag 3 activates ui[2], flag 2 activates ui[1], and flag 1 or 0 activates ui[0].
		bool isActiveLifeUp = ((flag & 0x01) == 1);
		
		bool isActiveLifeAd = ((flag & 0x02) == 2);

		if(isActiveLifeUp && isActiveLifeAd)
		{
			ui[2].SetActive(true);
		}
		else if(!isActiveLifeUp && isActiveLifeAd)
		{
			ui[1].SetActive(true);
		}
		else
		{
			ui[0].SetActive(true);
		}
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		// 안내 문구 설정
		currentTime = Time.realtimeSinceStartup;
		while(true)
		{
			float deltaTime = Time.realtimeSinceStartup - currentTime;
			if(!PausePopup.openedPausePopup)
				_time -= deltaTime;
			currentTime = Time.realtimeSinceStartup;

			if(_time > 0.0f)
			{
				labelText.text = string.Format(Localization.instance.Get("SelectItem"), (int)_time);
			}
			else
			{
				break;
			}
			yield return null;
		}
		
		// Any button click destroys the object, which also stops this coroutine, so the code from
		// here on runs only when the countdown expires.
		destroyUI();
		
		// 아이템을 위한 창이 떠있는데 선택하지 않았으면 게임오버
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

	void OnClickRevival()
	{
		destroyUI();
		Messenger.Broadcast("UseRivivalItem", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnClickRelay()
	{
		destroyUI();
		Messenger<PausePopup.type>.Broadcast("OpenPausePopup", PausePopup.type.relay, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void destroyUI()
	{
		Destroy (gameObject);
		// Every close path, whether a button or the timeout, reports the revival type to the pause
		// popup handling.
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.revival, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
