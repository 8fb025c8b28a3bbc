/*
 * Counts down a boss mission's time limit once StartTimer hands over the stage, shows the time as
 * mm:ss and pops up scheduled warnings as the remaining time reaches them. Each TimerMessage holds
 * one warning, and Awake sorts the list so that its first entry is always the next one due. When
 * time runs out ShowCompleteUI is broadcast once, unless BossDeath has already set the end flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class TimerMessage
{
	public enum kind_of {announce, fall_back_time}
	
	public kind_of	type;
	public float	time;
	public float	delay;
	public string	message;
	public GameObject ui;
	
	public void ShowMessage()
	{
		ui = Object.Instantiate(Resources.Load("GUI/UI BossMessage")) as GameObject;
		
		string str = string.Empty;
		
		switch(type)
		{
		case kind_of.announce:		str = message; break;
		case kind_of.fall_back_time:str = string.Format(Localization.instance.Get("WarningRemainTime"), message); break;
		}
		
        ui.GetComponent<UIStageBossMessage>().Warning(str, delay);		
	}
	public static int cmp(TimerMessage l, TimerMessage r)
	{
		// Sorting is by time descending and then by message text, so times 60, 30 and 90 come out
		// as 90, 60, 30, the order a countdown reaches them.
		if(l.time < r.time) return 1;
		if(l.time  > r.time) return -1;
		return string.Compare(l.message, r.message);	
	}
}

public class UIStageTimer : MonoBehaviour
{
	public TimerMessage[] array;
	Stage stageInst;

	List<TimerMessage> list = new List<TimerMessage>();
	float limitTime;
	bool endGame = false;
	public UILabel label;

	void Awake()
	{
		for(int i=0; i<array.Length; i++)
			list.Add(array[i]);
		
		list.Sort(TimerMessage.cmp);
	}
	
	void OnEnable()
	{
		Messenger<Stage>.AddListener("StartTimer", startTimer);
		Messenger<int>.AddListener("BossDeath", BossDeath);
	}
	
	void OnDisable()
	{
		Messenger<Stage>.RemoveListener("StartTimer", startTimer);
		Messenger<int>.RemoveListener("BossDeath", BossDeath);
	}
	
	void Start () 
	{
	}

	IEnumerator destroyMessageUI(TimerMessage obj)
	{
		float time = 0;
		
		while(true)
		{
			time += Time.deltaTime;
			if(time >= obj.delay)
			{
				Destroy(obj.ui);
				break;
			}
			yield return null;
		}
	}

	void Update ()
	{		
		if(stageInst != null)
		{
			float time = limitTime - stageInst.playTime;
            if (time < 0)
            {
				time = 0;
				//타임오버 연출 출현
				if(endGame == false)
				{
					Messenger<bool>.Broadcast("ShowCompleteUI", false, MessengerMode.DONT_REQUIRE_LISTENER);
					endGame = true;
				}
			}
			
			// At most one message is shown per frame; the one at list[0] fires once the remaining
			// time has dropped to its time or below.
			if(list.Count > 0 && list[0].time >= time)
			{
				list[0].ShowMessage();
				StartCoroutine("destroyMessageUI", list[0]);
				
				//message 보여줌
				list.Remove(list[0]);
			}
			
			
			if(time < 10)
			{
				label.gameObject.GetComponent<TweenColor>().enabled = true;
			}
			
			int minuts = Mathf.FloorToInt(time/60);
			// With 125.7 seconds left, minuts is 2 and seconds is 5, which shows as 02:05.
			int seconds = Mathf.FloorToInt(time - minuts * 60);
			
			label.text = string.Format("{0:D2}:{1:D2}", minuts, seconds);
		}	
	}
	
	void startTimer(Stage inst)
	{
		stageInst = inst;
		limitTime = GameData.bossMission.limitTime;
	}
	
	void BossDeath(int id)
	{
		//보스가 죽는다면 플레이어는 계속조작 할 수 있으므로 updtae가 호출되지 않게 flag를 세운다.
		endGame = true;
	}
}
