/*
 * Walks the Player on this same GameObject forward until its x reaches endPosX. It then notifies
 * eventReciever by functionName, stops the player, snaps it exactly onto endPosX with zero speed,
 * and removes this component.
 */
using UnityEngine;

public class EventMovePlayer : MonoBehaviour
{
    [HideInInspector]
    public float endPosX;

    private Player _player;
    public GameObject eventReciever;
    public string functionName;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Start()
    {
        _player = GetComponent<Player>();
    }

    private void Update()
    {
        if (_player.cachedTransform.position.x < endPosX)
        {
            _player.MoveMe(MoveDirection.forward);
        }
        else
        {
            if (eventReciever != null)
            {
                eventReciever.SendMessage(functionName);
            }

            _player.MoveMe(MoveDirection.none);

            Vector3 pos = _player.cachedTransform.position;
            pos.x = endPosX;
            _player.cachedTransform.position = pos;
            _player.speed = 0.0f;

            // Only this component is destroyed, so the stop runs once and the player stays where
            // it was placed.
            Destroy(this);
        }
    }
}
