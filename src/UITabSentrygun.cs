/*
 * Paged grid of owned turrets. UpdateUI works out the page count from the list size, writes the
 * page label and fills each slot from the current page, blanking slots past the end. The left and
 * right handlers move within 0 to _maxPage, and UpdateShopSentrygun broadcasts trigger a refresh.
 */
using UnityEngine;

public class UITabSentrygun : MonoBehaviour
{
    public UILabel labelPage;
    public UIItemSentrygun[] items;

    int _maxPage;
    int _currentPage;

    void OnEnable()
    {
        Messenger.AddListener("UpdateShopSentrygun", UpdateUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopSentrygun", UpdateUI);
    }

	void Start ()
    {
        UpdateUI();
	}

    void UpdateUI()
    {
        // For example, 9 turrets in 9 slots give a _maxPage of 0 and a label of "1 / 1"; 10 give 1 and "1 / 2".
        _maxPage = (ZombieServer.instance.sentrygunList.Count - 1) / items.Length;
        // An empty list gives -1 / 9 = 0, since integer division truncates toward zero, so the
        // label still reads 1 / 1.
        labelPage.text = (_currentPage + 1) + " / " + (_maxPage + 1);
        
        // The page stride is fixed at 9, so it matches the page count only when there are nine
        // slots.
        int start = _currentPage * 9; //몇번째 부터 보여줄지 결정
        for (int i = 0; i < items.Length; ++i)
        {
            if (start < ZombieServer.instance.sentrygunList.Count)
            {
                items[i].Setup(ZombieServer.instance.sentrygunList[start]);
            }
            else
            {
                // A null Setup shows the empty box.
                items[i].Setup(null);
            }
            
            ++start;
        }
    }


    void OnLeftPage()
    {
        if (_currentPage > 0)
        {
            _currentPage--;
            UpdateUI();
        }
    }

    void OnRightPage()
    {
        if (_currentPage < _maxPage)
        {
            _currentPage++;
            UpdateUI();
        }
    }
}
