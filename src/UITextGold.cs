/*
 * Keeps this object's label showing the player's gold, refreshed on enable and on every
 * UpdateMoneyUI broadcast while enabled.
 */
using UnityEngine;

public class UITextGold : MonoBehaviour
{
    UILabel label;

	void Awake()
	{
        label = GetComponent<UILabel>();
	}

    void OnEnable()
    {
        Messenger.AddListener("UpdateMoneyUI", UpdateUI);
        
        UpdateUI();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateMoneyUI", UpdateUI);
    }

    void UpdateUI()
    {
        label.text = ZombieServer.instance.gold.ToString();
    }
}
