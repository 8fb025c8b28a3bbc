/*
 * Keeps at most one of tabButtons selected by sending DisableTab to the previous button and
 * EnableTab to the new one, on click or on SelectShopTab. An index that arrives before Start is
 * stored and used as the starting tab.
 */
using UnityEngine;

public class UITabButtonRoot : MonoBehaviour {
    public GameObject[] tabButtons;
    
    private GameObject _currentTab;
    private bool _initialized = false;
    private int _startIndex = 0;
    
    void OnEnable() {
        Messenger<int>.AddListener("SelectShopTab", SelectTab);
    }

    void OnDisable() {
        Messenger<int>.RemoveListener("SelectShopTab", SelectTab);       
    }


    // Use this for initialization
    void Start() {
        foreach (GameObject go in tabButtons) {
            go.SendMessage("DisableTab", SendMessageOptions.DontRequireReceiver);
            // A click passes the button's GameObject to SelectTab.
            UIEventListener.Get(go).onClick = SelectTab;
        }

        if (_startIndex < tabButtons.Length) {
            SelectTab(tabButtons[_startIndex]);
        }

        _initialized = true;
    }

    void SelectTab(GameObject go) {
        // Selecting the current tab again does nothing.
        if (_currentTab == go) {
            return;
        }

        if (_currentTab != null) {
            _currentTab.SendMessage("DisableTab", SendMessageOptions.DontRequireReceiver);
        }

        _currentTab = go;
        _currentTab.SendMessage("EnableTab", SendMessageOptions.DontRequireReceiver);
    }

    void SelectTab(int index) {
        if (_initialized) {
            if (index < tabButtons.Length) {
                SelectTab(tabButtons[index]);
            }
        }
        else {
            // Before Start the index is only remembered, and Start applies it.
            _startIndex = index;
        }
    }
}
