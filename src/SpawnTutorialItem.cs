/*
 * Spawns the prefab from the ItemBox pool every spawnTime seconds at x = spawnX, with the first
 * interval shortened by initTime after each enable.
 */
using UnityEngine;

public class SpawnTutorialItem : MonoBehaviour {
    public GameObject prefabs;
    public float spawnX;
    public float spawnTime;
    public float initTime;
    private float _elapsedTime;

	void OnEnable () {
        // Example: initTime 2 and spawnTime 5 put the first spawn 3 seconds after enabling.
        _elapsedTime = initTime;
	}
    
	// Update is called once per frame
	void Update () {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime >= spawnTime) {
            Transform item = PoolManager.Pools["ItemBox"].Spawn(prefabs.transform);
            if (item != null) {
                item.transform.position = new Vector3(spawnX, 6.0f, -1f);
                item.transform.rotation = prefabs.transform.rotation;
            }
            _elapsedTime = 0f;
        }	
	}
}
