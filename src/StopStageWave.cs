/*
 * On start, sends Stop to the wave object, with no error if nothing there handles it.
 */
using UnityEngine;

public class StopStageWave : MonoBehaviour {
    public GameObject wave;

    // Use this for initialization
    void Start () {
        wave.SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
	}
}
