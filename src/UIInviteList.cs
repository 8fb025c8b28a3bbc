/*
 * Lists invitable players from the server's otherPlayers as pooled rows, with at most 20 spawned
 * at once. Start asks the server for invite data, and the list is built when the RefreshInviteList
 * message arrives. A drag that ends past an edge moves the window of shown indexes, _itemRangeMin
 * to _itemRangeMax, up or down by up to 10 rows.
 */
using UnityEngine;

public class UIInviteList : MonoBehaviour {

	private const float		ITEM_HEIGHT = 70f;

	public GameObject		prefab;

	private UIDraggablePanel	_draggablePanel;
	private int					_limit = 20;
	private int					_itemRangeMin;
	private int					_itemRangeMax;
	private CircleList			_itemList = new CircleList();

	private void Awake() {
		_draggablePanel = GetComponent<UIDraggablePanel>();
		_draggablePanel.onDragFinished = OnDragFinished;
	}

	private void OnEnable() {
		// OnEnable runs before Start, so the listener is registered before the request is sent.
		Messenger.AddListener("RefreshInviteList", RefreshInviteList);
	}

	private void OnDisable() {
		Messenger.RemoveListener("RefreshInviteList", RefreshInviteList);
	}

	private void Start() {
		ZombieServer.instance.RequestInviteInfos();
	}

	private void RefreshInviteList() {
		_itemRangeMin = 0;
		_itemRangeMax = 0;
		PoolManager.Pools["InviteItem"].DespawnAll();
		_itemList.Clear();

		// Reads otherPlayers directly rather than a copy, so later scrolls index whatever that
		// list holds at that time.
		int totalCount = ZombieServer.instance.otherPlayers.Count;
		for (int i = 0; i < _limit && i < totalCount; i++) {
			Transform item = PoolManager.Pools["InviteItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
			if (item != null) {
				item.GetComponent<UIInviteItem>().UpdateUI(ZombieServer.instance.otherPlayers[i]);
				item.localPosition = new Vector3(0f, i * -ITEM_HEIGHT, -1f);
				_itemList.Add(item);
				_itemRangeMax++;
			}
		}

		// Converts the row count into the last shown index; with no players it becomes -1.
		_itemRangeMax--;
		
		_draggablePanel.ResetPosition();
	}

	private void UpdateHigh() {
		for (int i = 0; i < 10; i++) {
			// Stops at the first player: from window 10..29, one call reaches 0..19.
			if (_itemRangeMin > 0) {
				_itemRangeMin--;
				_itemRangeMax--;
				Transform item = _itemList.GetBackword();
				PoolManager.Pools["InviteItem"].Despawn(item);

				item = PoolManager.Pools["InviteItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				item.GetComponent<UIInviteItem>().UpdateUI(ZombieServer.instance.otherPlayers[_itemRangeMin]);
				item.localPosition = new Vector3(0f, _itemRangeMin * -ITEM_HEIGHT, -1f);
			} else {
				break;
			}
		}
		
		Debug.Log("UpdateHigh() Min=" + _itemRangeMin + " Max=" + _itemRangeMax);
	}
	
	private void UpdateLow() {
		for (int i = 0; i < 10; i++) {
			// Stops once the last player is shown.
			if (_itemRangeMax < ZombieServer.instance.otherPlayers.Count - 1) {
				_itemRangeMin++;
				_itemRangeMax++;
				Transform item = _itemList.GetForward();
				PoolManager.Pools["InviteItem"].Despawn(item);

				item = PoolManager.Pools["InviteItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
				item.GetComponent<UIInviteItem>().UpdateUI(ZombieServer.instance.otherPlayers[_itemRangeMax]);
				item.localPosition = new Vector3(0f, _itemRangeMax * -ITEM_HEIGHT, -1f);
			} else {
				break;
			}
		}
		
		Debug.Log("UpdateLow() Min=" + _itemRangeMin + " Max=" + _itemRangeMax);
	}

	private void OnDragFinished() {
		Vector3 offset = _draggablePanel.panel.CalculateConstrainOffset(_draggablePanel.bounds.min, _draggablePanel.bounds.max);
		
		// Offsets within 1 unit in either direction are ignored.
		if (offset.y > 1f) {
			UpdateHigh();
		} else if (offset.y < -1f) {
			UpdateLow();
		}
	}
}
