/*
 * Rebuilds a scrollable ranking from the server's survival list chosen by type, with one pooled
 * row per entry, numbered from 1.
 */
using UnityEngine;

public class UISurvivalList : MonoBehaviour {
	const float ITEM_HEIGHT = 70f;
	private UIDraggablePanel _draggablePanel;
	public GameObject prefab;
	public string poolName = string.Empty;
	public SurvivalRank type;
	
	void Awake() {
		_draggablePanel = GetComponent<UIDraggablePanel>();
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}
	
	public void ResetPosition() {
		_draggablePanel.ResetPosition();
	}
	
	public void RefreshSurvivalInfo() {
		// Earlier rows go back to the pool first, so rows don't pile up across refreshes.
		PoolManager.Pools[poolName].DespawnAll();
		for (int i = 0; i < ZombieServer.instance.survivalList[(int)type].Count; i++) {
			Transform item = PoolManager.Pools[poolName].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
			if (item != null) {
				item.GetComponent<UISurvivalItem>().UpdateUI(i+1, ZombieServer.instance.survivalList[(int)type][i]);
				// Rows stack downward ITEM_HEIGHT apart, so the third row (i = 2) sits at y =
				// -140.
				item.localPosition = new Vector3(0, i * -ITEM_HEIGHT, -1);
			}
		}

		_draggablePanel.ResetPosition();
	}
}
