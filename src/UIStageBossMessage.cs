/*
 * A timed boss-mission popup: Complete, Message or Warning fills in its content and sets its
 * lifetime, and Update destroys the object once that many seconds have passed since it started.
 * After Complete it also broadcasts ShowResultUI just before it is destroyed.
 */
using UnityEngine;

public class UIStageBossMessage : MonoBehaviour
{
	public GameObject completeContents;
	public GameObject success;
	public GameObject fail;	
	public UILabel msg;

	public GameObject TextBox;
	public UILabel labelTextBox;

	bool endGame = false;
	float time = 0;
	[HideInInspector]
	public float delay = 3f;//보스미션 종료 후 UI 제거

	void Start () 
	{

	}
	
	void Update () 
	{
		time += Time.deltaTime;
		if(time >= delay)
		{
			if(endGame)
			{
				Messenger.Broadcast("ShowResultUI");
			}
	
			Destroy(gameObject);
		}
	}
	
	void SuccessBossMission()
	{
		completeContents.SetActive(true);
		success.SetActive(true);
	}
	
	void FailToBossMission()
	{
		completeContents.SetActive(true);
		fail.SetActive(true);
	}

	public void Complete(bool isSuccess, float time)
	{
		if(isSuccess)
			SuccessBossMission();
		else
			FailToBossMission();

		endGame = true;
		// The new delay replaces the old one, but the elapsed time is not reset, so a call 2
		// seconds in with time 5 ends the popup 3 seconds later.
		delay = time;
	}
	
	public void Message(string str, float time)
	{
		completeContents.SetActive(true);
		msg.gameObject.SetActive(true);
		msg.text = str;
		delay = time;
	}
	
	public void Warning(string str, float time)
	{
		TextBox.SetActive(true);
		labelTextBox.text = str;
		delay = time;
	}
}
