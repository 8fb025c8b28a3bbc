/*
 * Shows last week's ranking of all app players, sorted by last-week points, as pooled rows with at
 * most 20 spawned at once. Each row's rank is its one-based list index. A drag that ends past an
 * edge shifts the window of shown indexes, _itemRangeMin to _itemRangeMax, by up to 10 rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILastRankingList : MonoBehaviour {

	private const float			ITEM_HEIGHT = 70f;

	public GameObject			prefab;

	private UIDraggablePanel	_draggablePanel;
	private int					_limit = 20;
	private int					_itemRangeMin;
	private int					_itemRangeMax;
	private List<PlayerInfo>	_playerList;
	private CircleList			_itemList = new CircleList();

	private void Awake() {
		_draggablePanel = GetComponent<UIDraggablePanel>();
		_draggablePanel.onDragFinished = OnDragFinished;
	}

	private void Start() {
		// Sorting a copy leaves the server's player order unchanged.
		_playerList = new List<PlayerInfo>(ZombieServer.instance.appPlayers);
		_playerList.Sort(ComparePlayerByLastPoint);
		RefreshLastRankingList();
	}
	
	private void RefreshLastRankingList() {
		_itemRangeMin = 0;
		_itemRangeMax = 0;
		PoolManager.Pools["LastRankItem"].DespawnAll();
		_itemList.Clear();
		
		int totalCount = _playerList.Count;
		for (int i = 0; i < _limit && i < totalCount; i++) {
			Transform item = PoolManager.Pools["LastRankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
			if (item != null) {
				// Before the increment, _itemRangeMax counts the rows placed so far, so adding 1
				// gives the one-based rank.
				item.GetComponent<UILastRankItem>().UpdateUI(_itemRangeMax + 1, _playerList[i]);
				item.localPosition = new Vector3(0f, i * -ITEM_HEIGHT, -1f);
				_itemList.Add(item);
				_itemRangeMax++;
			}
		}
		
		// Turns the count into the last shown index, or -1 when there are no players.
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
				PoolManager.Pools["LastRankItem"].Despawn(item);

				item = PoolManager.Pools["LastRankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				// List index 9 is shown as rank 10.
				item.GetComponent<UILastRankItem>().UpdateUI(_itemRangeMin + 1, _playerList[_itemRangeMin]);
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
			if (_itemRangeMax < _playerList.Count - 1) {
				_itemRangeMin++;
				_itemRangeMax++;
				Transform item = _itemList.GetForward();
				PoolManager.Pools["LastRankItem"].Despawn(item);

				item = PoolManager.Pools["LastRankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				item.GetComponent<UILastRankItem>().UpdateUI(_itemRangeMax + 1, _playerList[_itemRangeMax]);
				item.localPosition = new Vector3(0f, _itemRangeMax * -ITEM_HEIGHT, -1f);
			} else {
				break;
			}
		}
		
		Debug.Log("UpdateLow() Min=" + _itemRangeMin + " Max=" + _itemRangeMax);
	}
	
	private void OnDragFinished() {
		Vector3 offset = _draggablePanel.panel.CalculateConstrainOffset(_draggablePanel.bounds.min, _draggablePanel.bounds.max);
		
		// The sign of the offset picks the direction; offsets within 1 unit are ignored.
		if (offset.y > 1f) {
			UpdateHigh();
		} else if (offset.y < -1f) {
			UpdateLow();
		}
	}

	/// <summary>
	/// Orders by descending lastweek_point, then by nickname through culture-aware string.Compare:
	/// 80 'b', 50 'x' and 80 'a' sort to a, b, x.
	/// </summary>
	private static int ComparePlayerByLastPoint(PlayerInfo a, PlayerInfo b) {
		if (a.lastweek_point < b.lastweek_point) {
			return 1;
		} else if (a.lastweek_point > b.lastweek_point) {
			return -1;
		}
		
		// Equal points and an equal nickname return 0, and List.Sort is not stable, so such
		// players may appear in either order.
		return string.Compare(a.nickname, b.nickname);
	}
}
