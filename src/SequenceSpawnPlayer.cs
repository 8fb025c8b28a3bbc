/*
 * Tutorial step that instantiates the player prefab at (-10, 0.1, 0), names it Player and
 * broadcasts SpawnedPlayer. It then attaches an EventMovePlayer aimed at this object's
 * NextSequence, which enables the main camera's PlayerCamera and advances the sequence.
 */
using UnityEngine;

public class SequenceSpawnPlayer : MonoBehaviour
{
    public GameObject prefab;

    private void Start()
    {
        GameObject instance = Instantiate(prefab, new Vector3(-10, 0.1f, 0), Quaternion.identity) as GameObject;
        instance.name = "Player";

        Messenger.Broadcast("SpawnedPlayer");

        EventMovePlayer eventReached = instance.AddComponent<EventMovePlayer>();
        eventReached.eventReciever = gameObject;
        eventReached.functionName = "NextSequence";
    }

    private void NextSequence()
    {
        Camera.main.GetComponent<PlayerCamera>().enabled = true;

        Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
