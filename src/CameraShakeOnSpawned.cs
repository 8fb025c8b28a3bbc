using UnityEngine;

// Start the shaking of the main camera by PoolManager.
public class CameraShakeOnSpawned : MonoBehaviour
{	
	public float shakeIntensity = 0.1f;

	void OnSpawned () {
		// DontRequireReceiver lets this run even if the camera has no PlayShake handler.
		Camera.main.SendMessage("PlayShake", shakeIntensity, SendMessageOptions.DontRequireReceiver);
	}
}
