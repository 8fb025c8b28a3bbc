/*
 * Timed power-up state. Enabling marks every Weapon on this object as powerful, plays the effect
 * and its sound, and starts the clock. Update blinks the effect during the last 30% of time,
 * shakes the camera every 0.2 seconds and disables the component when time runs out. Disabling
 * clears the weapon flags, stops the effect, plays the closing effect and sound, and sends
 * DeactivePowerful to this object.
 */
using UnityEngine;

public class StatePowerful : MonoBehaviour
{
    private float _elapsedTime;
    private float _blinkTime;
    private float _shakeTime;

    [HideInInspector]
    public float time;

    public ParticleSystem effect;
    public ParticleSystem close;

    private AudioSource _audioEffect, _audioClose;

    void Awake()
    {
        _audioEffect = effect.GetComponent<AudioSource>();
        _audioClose = close.GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        Weapon[] weapons = GetComponents<Weapon>();
        foreach (Weapon weapon in weapons)
        {
            weapon.hitDecision.isPowerful = true;
        }

        if (_audioEffect != null)
        {
            _audioEffect.Play();
        }

        ResetTime();
    }

    void OnDisable()
    {
        Weapon[] weapons = GetComponents<Weapon>();
        foreach (Weapon weapon in weapons)
        {
            weapon.hitDecision.isPowerful = false;
        }

        effect.Stop();

        close.Play(true);

        if (_audioClose != null)
        {
            _audioClose.Play();
        }

        SendMessage("DeactivePowerful", SendMessageOptions.DontRequireReceiver);
    }

    public void ResetTime()
    {
        effect.renderer.enabled = true;

        effect.Play(true);

        _elapsedTime = 0;
        // Starting at 1 makes the first Update pass 0.2 and shake the camera at once.
        _shakeTime = 1;
    }

    void Update()
    {
        _elapsedTime += Time.deltaTime;
        // With time 10, blinking begins after 7 seconds.
        if (_elapsedTime > time * 0.7f)
        {
            _blinkTime += Time.deltaTime;
            if (_blinkTime > 0.1f)
            {
                effect.renderer.enabled = !effect.renderer.enabled;
                
                _blinkTime = 0;
            }
        }

        _shakeTime += Time.deltaTime;
        if (_shakeTime > 0.2f)
        {
            Camera.main.SendMessage("PlayShake", 0.07f, SendMessageOptions.DontRequireReceiver);
            
            _shakeTime = 0;
        }

        // If time is left at 0, the component disables itself on its first Update.
        if (_elapsedTime >= time)
        {
            this.enabled = false;
        }
    }
}
