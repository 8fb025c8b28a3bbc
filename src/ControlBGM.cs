using UnityEngine;

// BGM(Background Music)을 컨트롤하기 위한 스크립트
public class ControlBGM : MonoBehaviour
{	
	private float _defaultVolume;
	
	void Awake ()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		if(audioSource == null)
		{
			// Without an AudioSource this component removes itself and adjusts nothing.
			Destroy(this);
		}
		else
		{
			_defaultVolume = audioSource.volume;
		}
	}

	// 1. Updates the volume when the script is enabled. 
	// 2. Adds the listener to call UpdateVolume when this script is enabled.
	void OnEnable ()
	{
		UpdateVolume();
		
		Messenger.AddListener("UpdateBGM", UpdateVolume);
	}
	
	// Removes the listener to call UpdateBGM when the script is disabled.
	void OnDisable ()
	{
		Messenger.RemoveListener("UpdateBGM", UpdateVolume);
	}
	
	// Updates the volume of the AudioSource.
	private void UpdateVolume()
	{
		// The base volume is scaled by the global BGM setting: 0.8 × 0.5 = 0.4.
		GetComponent<AudioSource>().volume = _defaultVolume * ZombieServer.instance.volumeBGM;
	}
}
