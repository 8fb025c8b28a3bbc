/*
 * MonoBehaviour whose Start and Update bodies are both empty.
 */
using UnityEngine;

public class UISentrygunAssembly : MonoBehaviour
{
	void Start ()
    {
    
    }

	void Update ()
    {
    
    }
}
