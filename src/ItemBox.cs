/*
 * Base behaviour for pooled pickup boxes in the ItemBox pool. A box is tagged Item only after it
 * hits the Ground layer. It expires after lifeTime seconds, blinking in the last 1.5 seconds.
 * Pickup hides it and sets isPickuped, after which Update waits for the pickup sound to end before
 * despawning. Every despawn path also tells itemGuide through OnItemDestroy, and subclasses
 * override Pickup to add the item's effect.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour
{
    public AudioSource audioPickup;

    public GameObject box;
    public GameObject label;

    private float _elapsedTime;
    private float _blinkTime;

    [HideInInspector]
    public bool isPickuped;

    public float lifeTime = 10.0f;

    [HideInInspector]
    public GameObject itemGuide;

    public virtual void Awake()
    {
        gameObject.AddComponent(typeof(GraphicSpecification));
    }

    /// <summary>
    /// Pooled boxes are reused, so the timers, the picked flag, the tag and a box possibly left
    /// hidden by blinking are all reset here.
    /// </summary>
    public void OnEnable()
    {
        _elapsedTime = 0.0f;
        _blinkTime = 0.0f;
        isPickuped = false;

        gameObject.tag = "Untagged";
        box.SetActive(true);
    }

    private void Update()
    {
        // Despawning waits until isPlayingSound is false, so the pickup sound is not cut off.
        if (isPickuped)
        {
            if (isPlayingSound == false)
            {
                PoolManager.Pools["ItemBox"].Despawn(transform);

                if (itemGuide != null)
                {
                    itemGuide.SendMessage("OnItemDestroy", SendMessageOptions.DontRequireReceiver);
                }
            }

            return;
        }

        _elapsedTime += Time.deltaTime;

        if (_elapsedTime > lifeTime)
        {
            PoolManager.Pools["ItemBox"].Despawn(transform);

            if (itemGuide != null)
            {
                itemGuide.SendMessage("OnItemDestroy", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (_elapsedTime > lifeTime - 1.5f)
        {
            // With lifeTime 10 the box toggles about every 0.1 seconds from 8.5 to 10 seconds.
            _blinkTime += Time.deltaTime;
            if (_blinkTime > 0.1f)
            {
                box.SetActive(!box.activeSelf);
                _blinkTime = 0.0f;
            }
        }
    }

    public virtual void Pickup(GameObject target)
    {
        if (audioPickup != null)
        {
            audioPickup.Play();
        }

        if (label != null)
        {
            label.SetActive(false);
        }
        box.SetActive(false);
        // The tag is cleared so the picked box no longer counts as an Item.
        gameObject.tag = "Untagged";
        isPickuped = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            GameObject obj = Resources.Load("Audio/AudioLanding") as GameObject;
            PoolManager.Pools["Audio"].Spawn(obj.transform, transform.position, transform.rotation);

            if (label != null)
            {
                label.SetActive(true);
            }

            // Only from here, after landing, does the box carry the Item tag.
            gameObject.tag = "Item";
        }
    }

    public virtual bool isPlayingSound
    {
        get
        {
            if (audioPickup != null)
            {
                return audioPickup.isPlaying;
            }

            return false;
        }
    }

    /// <summary>
    /// Shared despawn for subclasses; it does the same as the expiry path in Update.
    /// </summary>
    protected void selfDespawn()
    {
        PoolManager.Pools["ItemBox"].Despawn(transform);

        if (itemGuide != null)
        {
            itemGuide.SendMessage("OnItemDestroy", SendMessageOptions.DontRequireReceiver);
        }
    }
}
