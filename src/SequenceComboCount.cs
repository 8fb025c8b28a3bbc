/*
 * Tutorial step that listens for combo updates only while enabled. It broadcasts NextSequence
 * whenever the reported count reaches target, e.g. target 5 fires on counts of 5 and above.
 */
using UnityEngine;

public class SequenceComboCount : MonoBehaviour
{
    public int target;

    private void OnEnable()
    {
        Messenger<int>.AddListener("UpdateComboCount", UpdateComboCount);
    }

    private void OnDisable()
    {
        Messenger<int>.RemoveListener("UpdateComboCount", UpdateComboCount);
    }

    private void UpdateComboCount(int count)
    {
        if (count >= target)
        {
            Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
