/*
 * Keeps a button's click volume equal to the volume it was authored with, multiplied by the global
 * effect volume, and re-applies it on enable and on every UpdateEffectSound message.
 */
using UnityEngine;

public class ControlButtonSound : MonoBehaviour {
	float _defaultVolume;
	
	void Awake() {
		UIButtonSound buttonSound = GetComponent<UIButtonSound>();
		if (buttonSound == null) {
			Destroy(this);
			return;
		}

		_defaultVolume = buttonSound.volume;
	}

	void OnEnable() {
		UpdateVolume();
		Messenger.AddListener("UpdateEffectSound", UpdateVolume);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("UpdateEffectSound", UpdateVolume);
	}

	void UpdateVolume() {
		GetComponent<UIButtonSound>().volume = _defaultVolume * ZombieServer.instance.volumeEffect;
	}
}
