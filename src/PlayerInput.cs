/*
 * Turns UI and joystick messages into calls on the Player component of the object tagged Player.
 * Start polls once per frame until that object exists, and RelayEnd looks it up again. Movement,
 * pickup and assist do nothing until EnablePlayerInput(true) arrives. A held attack button repeats
 * PlayAttack every LateUpdate.
 */
using UnityEngine;
using System.Collections;

public class PlayerInput : MonoBehaviour {

	public bool useKeyboard = false;

	IEnumerator Start() {
		while (true) {
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			
			if (go != null) {
				_player = go.GetComponent<Player>();
				break;
			}
			yield return null;
		}
	}
	
	void OnEnable() {
		Messenger.AddListener("PlayerDead", PlayerDead);
		Messenger.AddListener("RelayEnd", RelayEnd);
		Messenger<bool>.AddListener("EnablePlayerInput", EnablePlayerInput);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("PlayerDead", PlayerDead);
		Messenger.RemoveListener("RelayEnd", RelayEnd);
		Messenger<bool>.RemoveListener("EnablePlayerInput", EnablePlayerInput);
	}
	
	void PlayerDead() {
		// Clearing the held flag keeps a respawned player from attacking until the button is
		// pressed again.
		_bPressedAttack = false;
	}
	
	void RelayEnd() {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		_player = go.GetComponent<Player>();
	}
	
	void EnablePlayerInput(bool isEnable) {
		_enableInput = isEnable;
	}
	
    void LateUpdate() {
		
        if (_player == null || _enableInput == false) return;
		
		if (_bPressedAttack) {
			_player.PlayAttack();
		}
	}
	
    void OnLeftJoystick() {
        if (_player == null || _enableInput == false) return;

        _player.MoveMe(MoveDirection.back);
    }

    void OnRightJoystick() {
        if (_player == null || _enableInput == false) return;

        _player.MoveMe(MoveDirection.forward);
    } 
    
    void OnResetJoystick() {
        // Ignores _enableInput so a stop command still reaches the player while input is disabled.
        if (_player == null) return;

		_player.MoveMe(MoveDirection.none);
    }
    
    void OnButtonPressAttack() {
        // Recorded even while input is disabled; LateUpdate applies that check before attacking.
        _bPressedAttack = true;
    }
	
	void OnButtonReleaseAttack() {
		_bPressedAttack = false;
	}
    
    void OnButtonClickEquip() {
		if (_player == null || _enableInput == false) return;
        
		_player.PickupItem();
	}
    
    void OnButtonClickAssist(){
		if (_player == null || _enableInput == false) return;

    	// 특수 공격 무기 버튼 누르기로 발사
        Messenger.Broadcast("UseSpecialSkill", MessengerMode.DONT_REQUIRE_LISTENER);
    }

	// Private
	private Player _player;
	
	private bool _bPressedAttack = false;
	private bool _enableInput = false;
}
