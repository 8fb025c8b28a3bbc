/*
 * Each time this object is enabled, the bonus is shown with a forward tween; after `time` seconds
 * the tween is reversed, and the bonus is hidden when that run ends.
 */
using UnityEngine;

public class CrystalEvent : MonoBehaviour {
    public UITweener tween;
    public GameObject bonus;
    public float time;

    private float _elapsedTime;
    private bool _deactiving = false;

    // Use this for initialization
    void OnEnable() {
        bonus.SetActive(true);

        tween.Reset();
        tween.Play(true);
        // Cleared so that the forward run started here does not call a DeactiveBonus callback left
        // over from an earlier cycle.
        tween.callWhenFinished = string.Empty;

        _elapsedTime = 0f;
        _deactiving = false;
    }

    // Update is called once per frame
    void Update() {
        if (_deactiving == false) {
            _elapsedTime += Time.deltaTime;
            if (_elapsedTime > time) {
                tween.Play(false);
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = "DeactiveBonus";
                _deactiving = true;
            }
        }
    }

    void DeactiveBonus() {
        bonus.SetActive(false);
    }
}
