/*
 * On start, sends Play to the wave object and ignores the case where nothing receives it.
 */
using UnityEngine;

public class PlayStageWave : MonoBehaviour
{
    public GameObject wave;

    private void Start()
    {
        wave.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
    }
}
