/*
 * Blinks every mesh renderer under this object, plus the first active skinned mesh renderer, by
 * toggling them each time more than 0.08 seconds pass, and disables itself after time seconds.
 * Disabling turns all of them back on, so a blink never ends with the model hidden.
 */
using UnityEngine;

public class StateBlink : MonoBehaviour
{
    MeshRenderer[] _mrs;
    SkinnedMeshRenderer _smr;

    float _blinkTime;
    float _elapsedTime;

    public float time = 0.5f;

    void Awake()
    {
        // Passing true includes renderers on inactive children.
        _mrs = GetComponentsInChildren<MeshRenderer>(true);

        _smr = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void OnEnable()
    {
        _blinkTime = 0;
        _elapsedTime = 0;
    }

    void OnDisable()
    {
        foreach (MeshRenderer mr in _mrs)
        {
            mr.enabled = true;
        }

        if (_smr != null)
        {
            _smr.enabled = true;
        }
    }
	
	void Update () 
    {
        _blinkTime += Time.deltaTime;
        if (_blinkTime > 0.08f)
        {
            foreach (MeshRenderer mr in _mrs)
            {
                mr.enabled = !mr.enabled;
            }

            if (_smr != null)
            {
                _smr.enabled = !_smr.enabled;
            }

            _blinkTime = 0;
        }

        _elapsedTime += Time.deltaTime;
        if (_elapsedTime > time)
        {
            this.enabled = false;
        }
	}
}
