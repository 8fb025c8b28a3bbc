/*
 * Sets the global Time.timeScale to the configured value on start; 0 pauses scaled time.
 */
using UnityEngine;

public class ResetTimeScale : MonoBehaviour
{
    public float timeScale;

    private void Start()
    {
        Time.timeScale = timeScale;
    }
}
