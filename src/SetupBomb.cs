/*
 * On start, broadcasts SetupAssist with this level, and no error is raised if nothing listens.
 */
using UnityEngine;

public class SetupBomb : MonoBehaviour {
    public int level;

    // Use this for initialization
    void Start () {
        Messenger<int>.Broadcast("SetupAssist", level, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
