/*
 * Each frame, moves this UI element to the GUI-space projection of target's position plus
 * targetOffset, and does nothing while target is null.
 */
using UnityEngine;

public class FloatingUI : MonoBehaviour {
	public Transform target;
	public Vector3 targetOffset;
	
	Transform _myTransform;
	Camera _guiCamera;
	Camera _worldCamera;
	
	void Start() {
		_myTransform = transform;
		_worldCamera = Camera.main;
		_guiCamera = NGUITools.FindInParents<Camera>(gameObject);
	}
	
	void Update() {
		if (target != null) {
			Vector3 position = target.position + targetOffset;
			position = _worldCamera.WorldToViewportPoint(position);
			position = _guiCamera.ViewportToWorldPoint(position);
			position.z = 0.0f;

			_myTransform.position = position;
		}
	}
}
