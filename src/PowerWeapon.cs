/*
 * Timed power-up on a weapon holder: while enabled, every Weapon on the same object hits with
 * isPowerful set. It lasts 6 seconds and blinks its effect after 4, then disables itself.
 * OnDisable clears the flag, plays the closing effect and its sound, and sends DeactivePower.
 * ResetTime restarts the 6 seconds.
 */
using UnityEngine;

public class PowerWeapon : MonoBehaviour
{
    public ParticleSystem effect;
    public ParticleSystem close;
    public Material powerMaterial;

    private float _elapsedTime;
    private float _blinkTime;
    private SkinnedMeshRenderer _smr;

    private AudioSource _audio;

    private void Awake()
    {
        _audio = close.GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        var components = GetComponents<Weapon>();
        foreach (var weapon in components)
        {
            weapon.hitDecision.isPowerful = true;
        }

        ResetTime();
    }

    private void OnDisable()
    {
        var components = GetComponents<Weapon>();
        foreach (var weapon in components)
        {
            weapon.hitDecision.isPowerful = false;
        }

        effect.Stop();
        close.Play(true);

        if (_audio != null)
        {
            _audio.Play();
        }

        SendMessage("DeactivePower", SendMessageOptions.DontRequireReceiver);
    }

    public void ResetTime()
    {
        // Re-shows the effect in case it was left hidden in the middle of a blink.
        effect.renderer.enabled = true;
        effect.Play(true);

        _elapsedTime = 0.0f;
    }

    // Update is called once per frame
    private void Update()
    {
        _elapsedTime += Time.deltaTime;

        if (_elapsedTime > 4.0f)
        {
            _blinkTime += Time.deltaTime;
            if (_blinkTime > 0.1f)
            {
                effect.renderer.enabled = !effect.renderer.enabled;
                _blinkTime = 0.0f;
            }
        }

        if (_elapsedTime > 6.0f)
        {
            // Disabling triggers OnDisable, which undoes the power state.
            enabled = false;
        }
    }
}
