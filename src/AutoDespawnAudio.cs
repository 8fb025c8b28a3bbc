using UnityEngine;

// Auto-Despawn when the audio is finished.
public class AutoDespawnAudio : MonoBehaviour
{
	private AudioSource _audio;
	
	// The reference to the AudioSource is found on Awake.
	void Awake ()
	{
		// The AudioSource is cached once, since pooled objects are reused without a new Awake.
		_audio = audio;
	}
	
	// Plays the audio on Spawned by PoolManager.
	void OnSpawned ()
	{
		_audio.Play();
	}
	
	// Despawns itself when the playing is finished.
	// Despawned by PoolManager.
	void Update ()
	{
		// A clip that has not started, or that loops, decides whether this runs every frame; a
		// looping clip is never despawned.
		if(_audio.isPlaying == false)
		{
			PoolManager.Pools["Audio"].Despawn(transform);
		}
	}
}
