/*
 * Shows the ranking as a scrolling panel that holds at most _limit pooled rows, a window over
 * ZombieServer.appPlayers. At start it asks the server to refresh a stale ranking, or else builds
 * the list from the cached players. A "RefreshRankingList" message rebuilds the window from the
 * top. When a drag ends past an edge, up to ten rows are recycled toward earlier or later players.
 * A row for index i shows rank i + 1 and sits at y = i × -70.
 */
using UnityEngine;

public class UIRankingList: MonoBehaviour
{
    const float ITEM_HEIGHT = 70f;

    UIDraggablePanel _draggablePanel;

    /// <summary>
    /// The most rows alive at once.
    /// </summary>
    int _limit = 20;

    /// <summary>
    /// Inclusive indices into appPlayers of the first and last rows on show.
    /// </summary>
    int _itemRangeMin;
    int _itemRangeMax;

    CircleList _itemList = new CircleList();

    public GameObject prefab;

#region MonoBehaviour
    void Awake()
    {
        _draggablePanel = GetComponent<UIDraggablePanel>();
        _draggablePanel.onDragFinished = OnDragFinished;
    }

    void OnEnable()
    {
        Messenger.AddListener("RefreshRankingList", RefreshRankingList);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("RefreshRankingList", RefreshRankingList);
    }

    void Start()
    {
        // A stale ranking is refreshed through the server; the list is rebuilt only when a
        // "RefreshRankingList" message arrives.
        if(ZombieServer.instance.isDirtyRanking)
        {
            ZombieServer.instance.RefreshRankInfo();
        }
        else
        {
            RefreshRankingList();
        }
    }
#endregion

#region Controll
    void RefreshRankingList()
    {
        _itemRangeMin = 0;
        _itemRangeMax = 0;

        PoolManager.Pools["RankItem"].DespawnAll();
        _itemList.Clear();

        int count = ZombieServer.instance.appPlayers.Count;

        for(int i=0; i<_limit && i<count; ++i)
        {
            Transform t = PoolManager.Pools["RankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
            if(t != null)
            {
                // _itemRangeMax counts the rows spawned so far, so the first row gets rank 1 even
                // when a spawn fails.
                t.GetComponent<UIRankItem>().UpdateUI(_itemRangeMax+1, ZombieServer.instance.appPlayers[i]);
                t.localPosition = new Vector3(0f, i * -ITEM_HEIGHT, -1f);

                _itemList.Add(t);

                _itemRangeMax++;
            }
        }

        // Turns the count into the last index: 20 rows give 0–19, and no players give 0 to -1.
        _itemRangeMax--;

        _draggablePanel.ResetPosition();
    }

    /// <summary>
    /// Slides the window up to ten entries toward rank 1, stopping at index 0. A window at 10–29
    /// becomes 0–19, and the row now at index 0 shows rank 1.
    /// </summary>
    void UpdateHigh()
    {
        Debug.Log("UpdateHigh()");

        for(int i=0; i<10; ++i)
        {
            if(_itemRangeMin > 0)
            {
                _itemRangeMin--;
                _itemRangeMax--;

                Transform t = _itemList.GetBackword();

                PoolManager.Pools["RankItem"].Despawn(t);
                t = PoolManager.Pools["RankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
                
                t.GetComponent<UIRankItem>().UpdateUI(_itemRangeMin+1, ZombieServer.instance.appPlayers[_itemRangeMin]);
                t.localPosition = new Vector3(0f, _itemRangeMin * -ITEM_HEIGHT, -1f);
            }
            else
            {
                break;
            }
        }

        Debug.Log("UpdateHigh() Min="+_itemRangeMin+" Max="+_itemRangeMax);
    }

    /// <summary>
    /// Slides up to ten entries toward the end, stopping at the last player. With 25 players a
    /// window at 0–19 moves to 5–24.
    /// </summary>
    void UpdateLow()
    {
        Debug.Log("UpdateLow()");

        for(int i=0; i<10; ++i)
        {
            if(_itemRangeMax < ZombieServer.instance.appPlayers.Count - 1)
            {
                _itemRangeMin++;
                _itemRangeMax++;

                Transform t = _itemList.GetForward();

                PoolManager.Pools["RankItem"].Despawn(t);
                t = PoolManager.Pools["RankItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);

                t.GetComponent<UIRankItem>().UpdateUI(_itemRangeMax+1, ZombieServer.instance.appPlayers[_itemRangeMax]);
                t.localPosition = new Vector3(0f, _itemRangeMax * -ITEM_HEIGHT, -1f);
            }
            else
            {
                break;
            }
        }

        Debug.Log("UpdateLow() Min="+_itemRangeMin+" Max="+_itemRangeMax);
    }
#endregion

#region UIEventListener
    void OnDragFinished()
    {
        // Above 1 loads earlier players and below -1 loads later ones. Within ±1 nothing changes.
        Vector3 c = _draggablePanel.panel.CalculateConstrainOffset(_draggablePanel.bounds.min, _draggablePanel.bounds.max);

        if(c.y > 1f)
        {
            UpdateHigh();
        }
        else if(c.y < -1f)
        {
            UpdateLow();
        }
    }
#endregion
}
