/*
 * Lists the app's players, except the local user, as pooled rows, with at most 20 rows spawned at
 * a time. The shown rows cover the players from _itemRangeMin to _itemRangeMax. When a drag ends
 * past an edge, up to 10 rows are despawned and respawned one step further up or down, which
 * shifts that window. Each row sits 70 units below the one before it, placed by its list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInfectionList : MonoBehaviour {

	private const float		ITEM_HEIGHT = 70f;

	public GameObject		prefab;

	private UIDraggablePanel	_draggablePanel;
	private SpringPanel			_springPanel;
	private int					_limit = 20;
	private int					_itemRangeMin;
	private int					_itemRangeMax;
	private List<PlayerInfo>	_appPlayers;
	private CircleList			_itemList = new CircleList();

	private void Awake() {
		_draggablePanel = GetComponent<UIDraggablePanel>();
		_draggablePanel.onDragFinished = OnDragFinished;
	}

	private void Start() {
		// Works on a copy, so removing the local user leaves the server's list unchanged.
		_appPlayers = new List<PlayerInfo>(ZombieServer.instance.appPlayers);
		_appPlayers.Remove(ZombieServer.instance.localUser);

		RefreshInfectionList();
	}

	private void RefreshInfectionList() {
		_itemRangeMin = 0;
		_itemRangeMax = 0;
		PoolManager.Pools["InfectionItem"].DespawnAll();
		_itemList.Clear();

		int totalCount = _appPlayers.Count;
		for (int i = 0; i < _limit && i < totalCount; i++) {
			Transform item = PoolManager.Pools["InfectionItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
			if (item != null) {
				item.GetComponent<UIInfectionItem>().UpdateUI(_appPlayers[i]);
				item.localPosition = new Vector3(0f, i * -ITEM_HEIGHT, -1f);
				_itemList.Add(item);
				_itemRangeMax++;
			}
		}

		// Turns the row count into the last shown index: 3 players give 0 to 2, and no players
		// give -1, which also keeps UpdateLow from moving.
		_itemRangeMax--;

		_draggablePanel.ResetPosition();
	}

	private void UpdateHigh() {
		Debug.Log("UpdateHigh()");
		for (int i = 0; i < 10; i++) {
			if (_itemRangeMin > 0) {
				_itemRangeMin--;
				_itemRangeMax--;
				Transform item = _itemList.GetBackword();
				PoolManager.Pools["InfectionItem"].Despawn(item);

				item = PoolManager.Pools["InfectionItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				item.GetComponent<UIInfectionItem>().UpdateUI(_appPlayers[_itemRangeMin]);
				item.localPosition = new Vector3(0f, _itemRangeMin * -ITEM_HEIGHT, -1f);
			} else {
				break;
			}
		}

		Debug.Log("UpdateHigh() Min=" + _itemRangeMin + " Max=" + _itemRangeMax);
	}
	
	private void UpdateLow() {
		Debug.Log("UpdateLow()");

		for (int i = 0; i < 10; i++) {
			// With 35 players, one call moves the window from 0..19 to 10..29, and the next call
			// moves it to 15..34.
			if (_itemRangeMax < _appPlayers.Count - 1) {
				_itemRangeMin++;
				_itemRangeMax++;
				Transform item = _itemList.GetForward();
				PoolManager.Pools["InfectionItem"].Despawn(item);

				item = PoolManager.Pools["InfectionItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				item.GetComponent<UIInfectionItem>().UpdateUI(_appPlayers[_itemRangeMax]);
				item.localPosition = new Vector3(0f, _itemRangeMax * -ITEM_HEIGHT, -1f);
			} else {
				break;
			}
		}

		Debug.Log("UpdateLow() Min=" + _itemRangeMin + " Max=" + _itemRangeMax);
	}

	private void OnDragFinished() {
		Vector3 offset = _draggablePanel.panel.CalculateConstrainOffset(_draggablePanel.bounds.min, _draggablePanel.bounds.max);
		
		// The sign of the constrain offset picks the direction; offsets within 1 unit do nothing.
		if (offset.y > 1f) {
			UpdateHigh();
		} else if (offset.y < -1f) {
			UpdateLow();
		}
	}
}
