/*
 * PlayHitEffect flashes an overlay by replaying an alpha tween. While a crisis is on, each
 * DeactiveSelf call replays the flash instead of hiding it, until StopCrisisEffect clears the
 * flag.
 */
using UnityEngine;

public class PostEffectHit : MonoBehaviour {
    public TweenAlpha tween;
    private bool _isCrisis = false;
    
	// Use this for initialization
	void OnEnable () {
        Messenger.AddListener("PlayHitEffect", PlayEffect);
        Messenger.AddListener("PlayCrisisEffect", PlayCrisisEffect);
        Messenger.AddListener("StopCrisisEffect", StopCrisisEffect);
        // The overlay starts hidden until a hit or crisis message arrives.
        tween.gameObject.SetActive(false);
	}
	
	void OnDisable () {
        Messenger.RemoveListener("PlayHitEffect", PlayEffect);
        Messenger.RemoveListener("PlayCrisisEffect", PlayCrisisEffect);
        Messenger.RemoveListener("StopCrisisEffect", StopCrisisEffect);
	}

    void PlayEffect() {
        tween.gameObject.SetActive(true);
        tween.Reset();
        tween.Play(true);
    }

    void DeactiveSelf() {
        if (_isCrisis) {
            PlayEffect();    
        }
        else {
            tween.gameObject.SetActive(false);
        }
    }

    void PlayCrisisEffect() {
        _isCrisis = true;
        PlayEffect();
    }

    void StopCrisisEffect() { 
        // This only clears the flag, so a flash already running finishes and the next DeactiveSelf
        // call hides it.
        _isCrisis = false;
    }
}
