/*
 * Copies the target's x onto this object after each frame's updates, keeping y and z unchanged.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
	Transform _myTransform;
	public Transform target;
	
	void Awake () {
		_myTransform = transform;
	}
	
	void LateUpdate () {
		_myTransform.position = new Vector3(target.position.x, _myTransform.position.y, _myTransform.position.z);
	}
}
