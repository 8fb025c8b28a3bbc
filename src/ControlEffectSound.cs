/*
 * Scales an AudioSource's volume by the global effect volume, always from the volume cached in
 * Awake, re-applying it on enable and on each UpdateEffectSound message.
 */
using UnityEngine;

public class ControlEffectSound : MonoBehaviour {
	float _defaultVolume;
	
	void Awake() {
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource == null) {
			Destroy(this);
			return;
		}

		_defaultVolume = audioSource.volume;
	}

	void OnEnable() {
		UpdateVolume();
		Messenger.AddListener("UpdateEffectSound", UpdateVolume);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("UpdateEffectSound", UpdateVolume);
	}

	void UpdateVolume() {
		GetComponent<AudioSource>().volume = _defaultVolume * ZombieServer.instance.volumeEffect;
	}
}
