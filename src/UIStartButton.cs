/*
 * Starts the game on click, with repeat clicks within 0.5 seconds ignored. "DisableStartButton"
 * turns off clicks and plays the button's tween and particles.
 */
using UnityEngine;

public class UIStartButton: MonoBehaviour
{
    public UITweener tween;
    public ParticleSystem particle;

    float _lastTime;

    void OnEnable()
    {
        Messenger.AddListener("DisableStartButton", DisableStartButton);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("DisableStartButton", DisableStartButton);
    }

    void DisableStartButton()
    {
        // Without its collider the button gets no more clicks; a button with no collider just
        // skips this step.
        if(collider != null)
        {
            collider.enabled = false;
        }

        tween.enabled = true;
        particle.Play(true);
    }

    void OnClick()
    {
        float curTime = Time.realtimeSinceStartup;

        if(Mathf.Abs(curTime-_lastTime)>0.5f)
        {
            Messenger.Broadcast("GameStart", MessengerMode.DONT_REQUIRE_LISTENER);

            _lastTime = curTime;
        }
    }
}
