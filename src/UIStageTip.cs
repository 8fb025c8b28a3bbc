/*
 * Queues tooltips from AddToolTip messages and shows them one at a time in a text box. Nothing
 * shows for the first delay seconds. After that each box stays for its tooltip's showTime and then
 * hides, and the next tooltip appears after interval seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Tooltip
{
	public string textKey;
	public string textIcon;
	public string icon;
	public float showTime;
}

public class UIStageTip : MonoBehaviour 
{
	//Popup Skill Description //Skill Icon
	public GameObject textBox;
	public UISprite icon;
	public UILabel labelIcon;
	public UILabel labelDesc;
	
	public float delay = 3;
	public float interval = 1;
	
	float _delayTime;
	float _intervalTime;
	float _showTime;
		
	Queue<Tooltip> _tooltipQueue = new Queue<Tooltip>();
	
	void OnEnable()
	{
		Messenger<Tooltip>.AddListener("AddToolTip", AddToolTip);
	}
	
	void OnDisable()
	{
		Messenger<Tooltip>.RemoveListener("AddToolTip", AddToolTip);
	}
	
	void AddToolTip(Tooltip tooltip)
	{
		_tooltipQueue.Enqueue(tooltip);
	}
	
	void Update()
	{
		_delayTime += Time.deltaTime;
		if(_delayTime < delay)
			return;
		
		_intervalTime += Time.deltaTime;
		// The interval timer is reset only when a box hides, so once it has run out the next
		// queued tooltip shows on the very frame it arrives.
		if(_intervalTime < interval)
			return;
		
		if(textBox.activeSelf == false)
		{
			if(_tooltipQueue.Count > 0)
			{
				textBox.SetActive(true);
				
				UITweener[] tweens = textBox.GetComponents<UITweener>();
				for(int i=0; i<tweens.Length; i++)
				{
					tweens[i].Reset();
					tweens[i].Play (true);
				}
				
				Tooltip tooltip = _tooltipQueue.Dequeue();
				icon.spriteName = tooltip.icon;
				labelIcon.text = tooltip.textIcon;
				labelDesc.text = Localization.instance.Get(tooltip.textKey);
				_showTime = tooltip.showTime;
			}
		}
		else
		{
			_showTime -= Time.deltaTime;
			if(_showTime < 0)
			{
				textBox.SetActive(false);	
				_intervalTime = 0;
			}
		}
	}
}
