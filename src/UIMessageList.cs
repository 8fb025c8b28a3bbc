/*
 * Shows the mail list as a scrolling panel that holds at most _limit pooled rows at once. The rows
 * form a window over ZombieServer.messageList. Enabling the panel asks the server for mail, and
 * the "RefreshMessageList" message rebuilds the window from index 0. When a drag ends past the
 * panel's edge, rows are recycled up to ten at a time to slide the window toward earlier or later
 * mail. Each row sits at y = index × -70, so a recycled row lands where its entry belongs.
 */
using UnityEngine;
using System.Text;

public class UIMessageList: MonoBehaviour
{
    const float ITEM_HEIGHT = 70f;

    UIDraggablePanel _draggablePanel;
    SpringPanel _springPanel;

    /// <summary>
    /// The most rows alive at once; the list can be longer than this.
    /// </summary>
    int _limit = 20;

    /// <summary>
    /// Inclusive indices into messageList of the first and last rows on show.
    /// </summary>
    int _itemRangeMin;
    int _itemRangeMax;

    /// <summary>
    /// Holds the spawned rows so UpdateHigh and UpdateLow can take one to recycle.
    /// </summary>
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
        // The listener is added before the request, so a reply that arrives right away still
        // rebuilds the list.
        Messenger.AddListener("RefreshMessageList", RefreshMessageList);

        ZombieServer.instance.RequestMailList();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("RefreshMessageList", RefreshMessageList);
    }
#endregion

#region Controll
    /// <summary>
    /// Starts over at the top. With 5 messages it spawns 5 rows and _itemRangeMax counts to 5; with
    /// 50 it stops at 20 rows. Rows the pool fails to spawn are skipped.
    /// </summary>
    void RefreshMessageList()
    {
        _itemRangeMin = 0;
        _itemRangeMax = 0;

        PoolManager.Pools["MessageItem"].DespawnAll();
        _itemList.Clear();

        int count = ZombieServer.instance.messageList.Count;

        for(int i=0; i<_limit && i<count; ++i)
        {
            Transform t = PoolManager.Pools["MessageItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
            if(t != null)
            {
                t.GetComponent<UIMessageItem>().UpdateUI(ZombieServer.instance.messageList[i]);
                t.localPosition = new Vector3(0f, i * -ITEM_HEIGHT, -2f);

                _itemList.Add(t);

                _itemRangeMax++;
            }
        }

        // Turns the row count into the last index: 5 rows give a range of 0–4, and an empty list
        // gives 0 to -1.
        _itemRangeMax--;

        _draggablePanel.ResetPosition();
    }

    /// <summary>
    /// Slides the window up to ten entries toward the start. Each step lowers both ends and reloads
    /// one row with the new first entry, so a 20-row window at 10–29 becomes 0–19. The loop stops
    /// early at index 0.
    /// </summary>
    void UpdateHigh()
    {
        for(int i=0; i<10; ++i)
        {
            if(_itemRangeMin > 0)
            {
                _itemRangeMin--;
                _itemRangeMax--;

                Transform t = _itemList.GetBackword();

                PoolManager.Pools["MessageItem"].Despawn(t);
                t = PoolManager.Pools["MessageItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
                
                t.GetComponent<UIMessageItem>().UpdateUI(ZombieServer.instance.messageList[_itemRangeMin]);
                t.localPosition = new Vector3(0f, _itemRangeMin * -ITEM_HEIGHT, -2f);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of UpdateHigh toward the end. With 30 messages a window at 0–19 moves to 10–29, and
    /// the new last entry, say 25, is placed at y = -1750.
    /// </summary>
    void UpdateLow()
    {
        for(int i=0; i<10; ++i)
        {
            if(_itemRangeMax < ZombieServer.instance.messageList.Count - 1)
            {
                _itemRangeMin++;
                _itemRangeMax++;

                Transform t = _itemList.GetForward();

                PoolManager.Pools["MessageItem"].Despawn(t);
                t = PoolManager.Pools["MessageItem"].Spawn(prefab.transform, Vector3.zero, Quaternion.identity);

                t.GetComponent<UIMessageItem>().UpdateUI(ZombieServer.instance.messageList[_itemRangeMax]);
                t.localPosition = new Vector3(0f, _itemRangeMax * -ITEM_HEIGHT, -2f);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Claims every mail in one request, with ids joined by commas: 7, 9 and 12 become "7,9,12".
    /// The early return keeps an empty list from reading index 0.
    /// </summary>
    void RecieveAll()
    {
        if(ZombieServer.instance.messageList.Count <= 0)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        int i = 0;
        while(true)
        {
            sb.Append(ZombieServer.instance.messageList[i++].message_id);
            if(i >= ZombieServer.instance.messageList.Count)
            {
                break;
            }

            sb.Append(",");
        }

        ZombieServer.instance.RequestApplyMail(sb.ToString());
    }
#endregion

#region UIEventListener
    /// <summary>
    /// The offset the panel needs to get back within bounds shows whether the drag ran past an end.
    /// Above 1 loads earlier entries, below -1 loads later ones, and anything within ±1 changes
    /// nothing.
    /// </summary>
    void OnDragFinished()
    {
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
