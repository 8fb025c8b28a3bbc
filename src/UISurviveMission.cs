/*
 * Survival mission screen. Start either requests fresh info and friends when the survival data is
 * marked dirty, or broadcasts RefreshSurvivalInfo to redraw from stored data; it then shows the
 * league ranking. UpdateUI runs on that message. It fills zone, day, points and league goal
 * progress, refreshes both rank frames and restarts the countdown. The countdown runs in real time
 * to the next midnight of the server's current time, then requests fresh survival data.
 */
using UnityEngine;
using System;
using System.Collections;

public class UISurviveMission : MonoBehaviour
{
	public UILabel labelMissionDays;
	public UILabel labelZone;
	public UILabel labelPoint;
	public UILabel labelRemainTime;
    public UILabel labelCurrentPoint;
	public UILabel labelGoalPoint;
	public UILabel labelProgressCurrent;
    public UILabel labelProgressMax;
    public UISlider progress;
	
	public UISurvivalRankButton league;
	public UISurvivalRankButton total;
	
	void OnEnable()
	{
		Messenger.AddListener("RefreshSurvivalInfo", UpdateUI);
	}

    void OnDisable()
	{
		Messenger.RemoveListener("RefreshSurvivalInfo", UpdateUI);
	}

	void Start()
	{
		if(ZombieServer.instance.isDirtySurvival)
		{
			ZombieServer.instance.RequestSurviveInfos();
			ZombieServer.instance.RequestSurviveFriends();
		}else{
			Messenger.Broadcast("RefreshSurvivalInfo", MessengerMode.DONT_REQUIRE_LISTENER);	
		}
		
		ShowLeagueRank();
	}
	
	void UpdateUI()
	{
		string zone = ZombieServer.instance.survivalZone;
		labelZone.text = zone;
		// The step is shown one higher, so step 0 reads as day 1.
		labelMissionDays.text = string.Format(Localization.instance.Get("SurvivalMission"), ZombieServer.instance.survivalStep+1);
		labelPoint.text = ZombieServer.instance.survivalPoint.ToString();
		
		int totalScore = ZombieServer.instance.survivalTotalScore;
		// The goal scales with league size, e.g. base 100 with 5 entries gives 500. An empty
		// league makes it 0, and the slider then stays empty.
		int goalPoint = GameData.survivalZones[zone].basePoint * ZombieServer.instance.survivalLeagueList.Count;
		
		labelCurrentPoint.text = totalScore.ToString();
		labelGoalPoint.text = goalPoint.ToString();
		
		labelProgressCurrent.text = totalScore.ToString();
		labelProgressMax.text = goalPoint.ToString();
		progress.sliderValue = goalPoint > 0 ? (float)totalScore / (float)goalPoint : 0f;
		
		league.frame.UpdateUI();
		total.frame.UpdateUI();
		
		ResetTimer();
	}
	
	void ResetTimer()
	{
		// Any running countdown is stopped first so repeated refreshes don't stack timers;
		// stopping by name works because it is started by name.
		StopCoroutine("UpdateTimer");
		
		DateTime currentTime = ZombieServer.instance.currentTime;
		DateTime tomorrow = currentTime.AddDays(1);
		                
		// Truncating to the date gives the next midnight; at 22:30 this leaves 1.5 hours, or 5400
		// seconds.
		tomorrow = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day);
		                                                                       
        TimeSpan remainSpan = tomorrow - currentTime;
		StartCoroutine("UpdateTimer", remainSpan.TotalSeconds);
	}
	
	IEnumerator UpdateTimer(double remainTime)
	{
		int prevTime = 0;
		// Real time is used, so the countdown keeps pace even if the game's time scale changes.
		float startTime = Time.realtimeSinceStartup;
		while(remainTime > 0)
		{
			float rs = Time.realtimeSinceStartup;
			float deltaTime = rs - startTime;
			startTime = rs;

			// Negative deltas are clamped to 0 so the remaining time never grows.
			remainTime -= Mathf.Max(0, deltaTime);
			
			// The label changes once per whole second: 3725.4 seconds becomes 3725, shown as 1
			// hour, 2 minutes, 5 seconds.
			int time = (int)remainTime;
			if(prevTime != time)
			{
				int hour = time / 3600;
				int minute = (time % (60*60)) / 60;
				int secound = time % 60;
				
				labelRemainTime.text = string.Format(Localization.instance.Get("SurvivalRemainTime"), hour, minute, secound);
				prevTime = time;
			}
			
			yield return null;
		}
		
		// When the countdown reaches 0, the survival data is requested again.
		ZombieServer.instance.RequestSurviveInfos();
		ZombieServer.instance.RequestSurviveFriends();
	}
	
	void ShowLeagueRank()
	{
		league.Show();
		total.Hide();
	}
	
	void ShowTotalRank()
	{
		league.Hide();
		total.Show();
	}
}
