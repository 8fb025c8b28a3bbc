/*
 * Tutorial step that broadcasts NextSequence once it has been enabled for time seconds. It counts
 * either scaled frame time or the base class's real-time delta, and restarts the count on every
 * enable.
 */
using UnityEngine;

public class SequenceTime : IgnoreTimeScale
{
    public float time;

    public bool ignoreTimeScale;

    private float _elapsedTime;

    protected override void OnEnable()
    {
        base.OnEnable();

        _elapsedTime = 0;
    }

    private void Update()
    {
        _elapsedTime += ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;

        if (_elapsedTime >= time)
        {
            Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
