/*
 * Shows the shared world mission. Enabling subscribes to OnRecvWorldMission and asks the server
 * for the mission. The reply fills the labels for the clear target, the player's count and
 * everyone else's count, sets the progress bar and the player's share, then starts a coroutine
 * that counts down the remaining seconds. Disabling unsubscribes, and a click hides the panel.
 */
using UnityEngine;
using System.Collections;

public class UIMission : MonoBehaviour
{
	public UILabel clearCount;
	public UILabel otherCount;
	public UILabel myCount;
	public UILabel remainTime;
	public UILabel influence;		// 건물의 영향력 (ex. 1.24%)
	public UISlider progress;		// 진행 상황 (current_count/clear_count)

	void OnEnable()
	{
		Messenger<WorldMissionInfo>.AddListener("OnRecvWorldMission", OnRecvWorldMission);
		ZombieServer.instance.RequestWorldMission();
	}

	void OnDisable()
	{
		Messenger<WorldMissionInfo>.RemoveListener("OnRecvWorldMission", OnRecvWorldMission);
	}

	void OnClick()
	{
		gameObject.SetActive(false);
	}

	void OnRecvWorldMission(WorldMissionInfo info)
	{
		clearCount.text = info.clear_count.ToString();
		// Other players' contribution is the total minus the player's own, e.g. current 2500 and
		// mine 31 give 2469.
		otherCount.text = (info.current_count - info.my_count).ToString();
		myCount.text = info.my_count.ToString();
		// Fraction of the target reached, e.g. 500 of 2000 gives 0.25.
		progress.sliderValue = (float)info.current_count / (float)info.clear_count;
		float ownership = 0; 
		// Skips the division when nobody has contributed, so the share then shows 0.00 %.
		if(info.current_count > 0)
		{
			ownership = (float)info.my_count / (float)info.current_count;
			ownership = Mathf.Clamp01(ownership);
		}

		// E.g. 31 of 2500 gives 0.0124, shown as "1.24 %".
		influence.text = string.Format("{0:F2} %", ownership * 100.0f);
		StartCoroutine("UpdateTimer", info.remain_time);
	}

	IEnumerator UpdateTimer(int target)
	{
		float elapsedTime = 0;
		float updateTime = 1.0f;

		string format = Localization.instance.Get("RemainTime");

		// The label changes only once per whole elapsed second, because updateTime advances by one
		// each time the text is refreshed.
		while(elapsedTime < target)
		{
			elapsedTime += Time.deltaTime;
			if(elapsedTime >= updateTime)
			{
				// Splits the remaining seconds, e.g. 90061 gives 1 day, 1 hour, 1 minute and 1
				// second.
				int time = target - (int)elapsedTime;
				int day = time / (60 * 60 * 24);
				int hour = (time / (60 * 60)) % 24;
				int minute = (time / 60) % 60;
				int secound = time % 60;
				remainTime.text = string.Format(format, day, hour, minute, secound);
				updateTime += 1.0f;
			}
			yield return null;
		}
	}
}
