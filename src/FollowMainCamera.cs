/*
 * Each LateUpdate copies only the main camera's x onto this object, keeping its own y and z.
 */
using UnityEngine;

public class FollowMainCamera : MonoBehaviour {

	Transform _myTransform;
	Transform _target;
	
	void Awake () {
		_myTransform = transform;
		_target = Camera.main.transform;
	}
	
	void LateUpdate () {
		_myTransform.position = new Vector3(_target.position.x, _myTransform.position.y, _myTransform.position.z);
	}
}
