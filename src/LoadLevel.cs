/*
 * Loads the scene named by levelName as soon as this component starts.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
    public string levelName;

    private void Start()
    {
        Application.LoadLevel(levelName);
    }
}
