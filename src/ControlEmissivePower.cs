/*
 * On each StartClearEvent message, pulses this renderer's material _Power from its starting value
 * up to targetPower over one real-time second, then back down over the next.
 */
using UnityEngine;
using System.Collections;

public class ControlEmissivePower : MonoBehaviour {
	Material _material;
	float _defaultPower;
	public float targetPower = 6.0f;
	
	void Awake() {
		_material = renderer.material;
		_defaultPower = _material.GetFloat("_Power");
	}
	
	void OnEnable() {
		Messenger.AddListener("StartClearEvent", StartClearEvent);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("StartClearEvent", StartClearEvent);
	}
	
	void StartClearEvent() {
		// Stopping by name first means overlapping events restart the pulse instead of running two
		// coroutines that fight over _Power.
		StopCoroutine("UpdatePower");
		StartCoroutine("UpdatePower");
	}
	
	IEnumerator UpdatePower() {
		float defaultPower = _defaultPower;
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = 0.0f;
		// Up
		while (elapsedTime < 1.0f) {
			elapsedTime = Time.realtimeSinceStartup - startTime;
			// Real time keeps the pulse running when timeScale is zero, and Lerp clamps t, so the
			// last frame lands exactly on targetPower; with default 2 and target 6, 0.5 s in gives
			// 4.
			_material.SetFloat("_Power", Mathf.Lerp(defaultPower, targetPower, elapsedTime));
			yield return null;
		}
		elapsedTime = 0.0f;
		startTime = Time.realtimeSinceStartup;
		// Down
		while (elapsedTime < 1.0f) {
			elapsedTime = Time.realtimeSinceStartup - startTime;
			_material.SetFloat("_Power", Mathf.Lerp(targetPower, defaultPower, elapsedTime));
			yield return null;
		}
	}
}
