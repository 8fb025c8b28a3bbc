/*
 * Drives a stun effect from the PlayStun and StopStun messages. The first PlayStun activates the
 * mirrorball and plays its Down tween, and later ones while it is active replay the impact
 * particles. StopStun clears the particles and plays Up.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour {

	public GameObject mirrorball;
	public GameObject particleImpact;
	public GameObject particleLight;
	
	void Start() {
		mirrorball.SetActive(false);
		particleImpact.SetActive(false);
		particleLight.SetActive(false);
	}
	
	void OnEnable() {
		Messenger.AddListener("PlayStun", Play);
		Messenger.AddListener("StopStun", Stop);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("PlayStun", Play);
		Messenger.RemoveListener("StopStun", Stop);
	}
	
	void Play() {
		// OnHide deactivates the mirrorball, so the next PlayStun runs the drop-in again.
		if (mirrorball.activeSelf == false) {
			mirrorball.SetActive(true);
			iTweenEvent.GetEvent(mirrorball, "Down").Play();
		}else {
			PlayImpact();
		}
	}
	
	void Stop() {
		particleImpact.SetActive(false);
		particleLight.SetActive(false);
		
		if (mirrorball.activeSelf) {
			iTweenEvent.GetEvent(mirrorball, "Up").Play();
		}
	}
	
	void PlayImpact() {
		particleImpact.SetActive(true);
		particleImpact.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnShow() {
		PlayImpact();
		
		particleLight.SetActive(true);
		particleLight.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnHide() {
		mirrorball.SetActive(false);
	}
}
