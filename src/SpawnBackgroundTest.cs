/*
 * An empty component that holds one background prefab reference.
 */
using UnityEngine;

public class SpawnBackgroundTest : MonoBehaviour {
    public GameObject backgroundPrefabs;
	
    void Update () {
		
    }
	
    void Start()
    {			
    }
	
	
}
