/*
 * Relays animation events to target by sending each as an On-prefixed message; RequireReceiver
 * makes Unity log an error when nothing on target handles it.
 */
using UnityEngine;

public class AnimFuntionCaller : MonoBehaviour {
	public GameObject target;
	
	void Start() {
	}
	
	void Update() {
	}
	
	void playWeaponSound() {
		target.SendMessage("OnPlayWeaponSound", SendMessageOptions.RequireReceiver);		
	}
	
	void createHitDecision() {
		target.SendMessage("OnCreateHitDecision", SendMessageOptions.RequireReceiver);		
	}
	
	void decreaseBulletCount() {
		target.SendMessage("OnDecreaseBulletCount", SendMessageOptions.RequireReceiver);		
	}
	
	void changeWeapon() {
		target.SendMessage("OnChangeWeapon", SendMessageOptions.RequireReceiver);
	}
}
