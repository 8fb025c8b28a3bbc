/*
 * Treats a touch on this widget as a left/right slider. The pivot follows the touch, and its local
 * x sign picks Left or Right. Each state change releases the old button, presses the new one and
 * sends a movement message to target.
 */
using UnityEngine;

public class SlideJoystick : MonoBehaviour {
	
	public Transform pivot;
    public GameObject buttonLeft;
    public GameObject buttonRight;
    public GameObject target;

	public enum State {
		Left, None, Right
	}
	
	State _currentState;
	State _nextState;
	
	bool _isTouched;
	
	void OnEnable() {
		_isTouched = false;
		_currentState = State.None; 
		_nextState = State.None;
		
		Messenger.AddListener("PlayerDead", PlayerDead);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("PlayerDead", PlayerDead);
	}
	
	void PlayerDead() {
		// Resets without sending messages; the following Update sees None on both sides, so no
		// OnResetJoystick follows.
		_isTouched = false;
		_currentState = State.None;
		_nextState = State.None;
	}
	
	void Update() {		
		if (_isTouched) {
			pivot.position = UICamera.currentCamera.ScreenToWorldPoint(_currentPos);
			
			// A local x of exactly 0 counts as Right.
			if (pivot.localPosition.x < 0f) {
	            _nextState = State.Left;
			} else {
				_nextState = State.Right;
			}
		} else {
			pivot.localPosition = Vector3.zero;
			
			_nextState = State.None;
		}
		
		// Messages go out only on transitions; e.g. Left to Right sends OnPress(false) to
		// buttonLeft, OnPress(true) to buttonRight and OnRightJoystick to target.
		if (_currentState != _nextState) {
			
			switch(_currentState) {
				case State.Left:
					buttonLeft.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
       				break;
				case State.Right:
					buttonRight.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
   					break;
				default:
					break;
			}
			
			switch(_nextState) {
				case State.Left:
					buttonLeft.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				
					target.SendMessage("OnLeftJoystick", SendMessageOptions.DontRequireReceiver);
					break;
				case State.None:
					target.SendMessage("OnResetJoystick", SendMessageOptions.DontRequireReceiver);
					break;
				case State.Right:
					buttonRight.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				
					target.SendMessage("OnRightJoystick", SendMessageOptions.DontRequireReceiver);
					break;
				default:
					break;
			}
			_currentState = _nextState;
		}
	}

	private float _centerX;

	/// <summary>
	/// OnPress and OnDrag both store the raw screen position; Update converts it to world space.
	/// </summary>
	void OnPress(bool pressed) {
		_isTouched = pressed;
		_currentPos = UICamera.currentTouch.pos;
	}
	
	Vector3 _currentPos;
	
	void OnDrag(Vector2 delta) {
		_currentPos = UICamera.currentTouch.pos;
	}
}
