/*
 * Cycles through background prefabs by one step on each start, using the unlit array when the
 * server specification is 1, and saves the chosen index in player preferences.
 */
using UnityEngine;

public class SpawnBackground : MonoBehaviour {
    public GameObject[] backgroundPrefabs;			
    public GameObject[] backgroundPrefabs_unlit;			
	
    public virtual void Start()
    {			
        int _idx = PlayerPrefs.GetInt("background");
        // Advancing before use means a stored 2 spawns entry 3, and a missing key, read as 0,
        // spawns entry 1; running past the end wraps to 0.
        _idx ++;	
	
        if( ZombieServer.instance.specification == 1)
        {
            if( _idx >= backgroundPrefabs_unlit.Length)
            {
                _idx = 0;
            }
            PlayerPrefs.SetInt("background", _idx);	
            Object.Instantiate(backgroundPrefabs_unlit[_idx]);
			
        }
        else
        {
            if( _idx >= backgroundPrefabs.Length)
            {
                _idx = 0;
            }
            PlayerPrefs.SetInt("background", _idx);					
            Object.Instantiate(backgroundPrefabs[_idx]);		
        }			
    }
}
