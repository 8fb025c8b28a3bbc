/*
 * Runs a scripted bomb sequence when the PlayEventBomb message arrives. At doubled game speed it
 * sends twenty pooled zombies in from both sides. It then restores normal speed, uses consumable
 * 200004, and after a delay broadcasts SpawnPlayer and UseSkipWave. Play starts CheckBomb by name
 * as its last step, so the two coroutines always run in that order.
 */
using UnityEngine;
using System.Collections;

public class EventBomb : MonoBehaviour
{
    public string[] zombies;

    private bool _isPlay;

    private void OnEnable()
    {
        Messenger.AddListener("PlayEventBomb", PlayEventBomb);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("PlayEventBomb", PlayEventBomb);
    }

    private void PlayEventBomb()
    {
        StartCoroutine("Play");
    }

    private IEnumerator Play()
    {
        // WaitForSeconds counts scaled time, so each 0.2 second wait lasts about 0.1 real seconds
        // while this scale holds.
        Time.timeScale = 2.0f;

        // Each pass spawns one zombie at x = -8 facing right and one at x = 8 facing left, twenty
        // in total.
        for (int i = 0; i < 10; ++i)
        {
            // zombies must hold at least one entry; the integer Range excludes its upper bound, so
            // the index stays inside the array.
            SpawnZombie(
                Random.Range(0, zombies.Length),
                new Vector3(-8.0f, 0.1f, 0.0f),
                Quaternion.LookRotation(Vector3.right),
                Random.Range(0.8f, 2.5f)
            );

            yield return new WaitForSeconds(0.2f);

            SpawnZombie(
                Random.Range(0, zombies.Length),
                new Vector3(8.0f, 0.1f, 0.0f),
                Quaternion.LookRotation(-Vector3.right),
                Random.Range(0.8f, 2.5f)
            );

            yield return new WaitForSeconds(0.2f);
        }

        Messenger<Transform>.Broadcast("PlayAssistLevel3", transform, MessengerMode.DONT_REQUIRE_LISTENER);

        StartCoroutine("CheckBomb");
    }

    private IEnumerator CheckBomb()
    {
        // Normal speed is restored before the 2.5 second wait, so that wait runs at real-time
        // pace.
        Time.timeScale = 1.0f;

        ZombieServer.instance.UseConsumable(200004);

        yield return new WaitForSeconds(2.5f);

        Messenger.Broadcast("SpawnPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast("UseSkipWave", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void SpawnZombie(int index, Vector3 position, Quaternion rotation, float speed)
    {
        GameObject obj = Resources.Load(zombies[index]) as GameObject;
        Transform spawnedObj = PoolManager.Pools["Zombie"].Spawn(obj.transform);
        // The pool can return null, in which case that zombie is skipped.
        if (spawnedObj != null)
        {
            spawnedObj.position = position;
            spawnedObj.rotation = rotation;

            Zombie zombie = spawnedObj.GetComponent<Zombie>();
            zombie.maxSpeed = speed;
        }
    }
}
