/*
 * On start, broadcasts EnablePlayerInput with isEnable, whether or not anything listens.
 */
using UnityEngine;

public class TogglePlayerInput : MonoBehaviour {
    public bool isEnable;

    // Use this for initialization
    void Start () {
        Messenger<bool>.Broadcast("EnablePlayerInput", isEnable, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
