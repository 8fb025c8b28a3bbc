/*
 * Inspector-editable set of prefabs, per mode string, for spawning and results.
 */
using UnityEngine;

[System.Serializable]
public class GameModePrefab
{
	public string mode;

	public GameObject spawnbackground;
	public GameObject spawnplayer;

	public GameObject uiResult;
}
