/*
 * Applies one burst of hits when the object starts, then removes itself after lifeTime seconds.
 * Awake loads the hit settings for index, and Start runs them from this transform, damages every
 * returned object that has a Character, and shakes the main camera.
 */
using UnityEngine;

public class EventEMP : MonoBehaviour
{
    public int index;
    public float lifeTime;

    public HitDecision hitDecision;

    private float _elapsedTime;

    private void Awake()
    {
        // Awake runs before Start, so this value replaces any one assigned in the inspector.
        hitDecision = GameData.GetHitDecision(index);
    }

    private void Start()
    {
        GameObject[] array = hitDecision.HitProcess(transform);
        for (int idx = 0; idx < array.Length; ++idx)
        {
            Character target = array[idx].GetComponent<Character>();
            if (target != null)
            {
                target.PlayHitDamage(transform, hitDecision);
            }
        }

        Camera.main.SendMessage("PlayShake", 1.0f, SendMessageOptions.DontRequireReceiver);
    }

    private void Update()
    {
        _elapsedTime += Time.deltaTime;

        if (_elapsedTime > lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
