using UnityEngine;

// Deactivates an object after a set amount of time.
public class AutoDeactiveTime : MonoBehaviour
{
	public float time;
	private float _elapsedTime;
	
	// Sets the elpased time to zero on enable.
	void OnEnable()
	{
		// Resetting on enable lets a pooled or re-enabled object run its full time again.
		_elapsedTime = 0.0F;
	}
	
	// This method
	// 1. Calculates the elapsed time.
	// 2. Deactivates the game object if it is waiting for too long.
	void Update ()
	{
		_elapsedTime += Time.deltaTime;
		
		// With time 0 the object is deactivated on the first frame it updates.
		if(_elapsedTime > time)
		{
			gameObject.SetActive(false);
		}
	}
}
