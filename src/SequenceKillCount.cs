/*
 * Tutorial step that counts KillZombie messages while enabled and broadcasts NextSequence on each
 * kill once the count reaches target; the count is not reset on re-enable.
 */
using UnityEngine;

public class SequenceKillCount : MonoBehaviour
{
	public int target;
    private int _current;

    private void OnEnable()
    {
        Messenger.AddListener("KillZombie", KillZombie);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("KillZombie", KillZombie);
    }

    private void KillZombie()
    {
        _current++;

        if (_current >= target)
        {
            Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
