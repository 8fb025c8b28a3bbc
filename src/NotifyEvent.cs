/*
 * On each NextEvent message, instantiates the next prefab in events whose flag bit is set in
 * ZombieServer.instance.eventFlag, clears that bit and moves past it. When none remain, it
 * destroys its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class NEventElement {
	public EventFlag flag;
	public GameObject prefab;
}

public class NotifyEvent : MonoBehaviour {

	public NEventElement[] events;
	private int _index;
	
	void OnEnable() {
		Messenger.AddListener("NextEvent", NextEvent);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("NextEvent", NextEvent);
	}
	
	void NextEvent() {
		bool result = false;
		
		while (_index < events.Length) {
			
			// Example: flags 1, 2, 4 and eventFlag 4 skip entries 0 and 1, spawn entry 2 and leave
			// _index at 3.
			if (((int) events[_index].flag & ZombieServer.instance.eventFlag) > 0) {
				
				Instantiate(events[_index].prefab);
				
				ZombieServer.instance.eventFlag &= ~((int) events[_index].flag);
				
				result = true;
			}
			
			_index++;
			
			if (result) break;
		}
		
		if (!result) {
			Destroy(gameObject);
		}
	}
}
