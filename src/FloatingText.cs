/*
 * Shows a label pinned to a world position and restarts its child tweens on each Play, so one
 * instance can be reused for many popups.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {
	[HideInInspector] public Transform cachedTransform;
	public UILabel label;
	
	UITweener[] _tweens;
	Camera _worldCamera = null;
	Camera _guiCamera = null;

	Vector3 _spawnPos;
	
	void Awake() {
		cachedTransform = transform;
		_tweens = GetComponentsInChildren<UITweener>();
	}
	
	public void Play(Vector3 pos, string text, Color color) {
		_spawnPos = pos;
		label.text = text;
		label.color = color;

		if (_worldCamera == null) _worldCamera = Camera.main;
		if (_guiCamera == null) _guiCamera = NGUITools.FindInParents<Camera>(gameObject);

		foreach (UITweener tween in _tweens) {
			tween.Reset();
			tween.Play(true);
		}
	}
	
	void Update() {
		// The world point goes through viewport space into the GUI camera's world space every
		// frame, so the label tracks the spot as the main camera moves.
		Vector3 pos = _worldCamera.WorldToViewportPoint(_spawnPos);
		pos = _guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0.0f;

		cachedTransform.position = pos;
	}
}
