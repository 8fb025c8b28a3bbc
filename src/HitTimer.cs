/*
 * After each enable, waits until more than time seconds of scaled time have passed. It then
 * applies the hit to every struck Character once, asks the main camera to shake, and stops.
 */
using UnityEngine;
using System.Collections;

public class HitTimer : MonoBehaviour {
	public int		index;
	public float 	time;
	public HitDecision 	hitDecision;
	float			_elapsedTime;
	public float	shakeValue = 1.2f;
	
	void Awake() {
		hitDecision = GameData.GetHitDecision(index);
	}
	
	void OnEnable() {
		_elapsedTime = 0.0f;
		StartCoroutine("Process");
	}
	
	IEnumerator Process() {
		while (true) {
			_elapsedTime += Time.deltaTime;
			// The hit fires only once per enable; enabling the object again resets the timer and
			// starts a new wait.
			if (_elapsedTime > time) {
				GameObject[] gos = hitDecision.HitProcess(transform);
				for (int i=0; i<gos.Length; i++) {
					Character character = gos[i].GetComponent<Character>();
					if (character != null) {
						character.PlayHitDamage(transform, hitDecision);
					}
				}
				
				Camera.main.SendMessage("PlayShake", shakeValue, SendMessageOptions.DontRequireReceiver);
				break;
			}
			yield return null;
		}
	}
}
