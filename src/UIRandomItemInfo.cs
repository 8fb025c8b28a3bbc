/*
 * Panel for the held random consumable. When one is held, it shows its localized name, tints the
 * inner backgrounds with ownedColor and replays the outer tweens. Otherwise it clears the text,
 * uses defaultColor and hides the outer parts. It refreshes at Start and on UpdateRandomConsumable
 * broadcasts.
 */
using UnityEngine;

public class UIRandomItemInfo : MonoBehaviour 
{
	public UISprite itemIcon;
	public UILabel itemDesc;
	
	public Color defaultColor;
	public Color ownedColor;

	public UISprite[] bagroundIn;
	public UITweener[] bagroundOut;

	void Start()
	{
		UpdateUI();
	}
	
    void OnEnable()
    {
        Messenger.AddListener("UpdateRandomConsumable", UpdateUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateRandomConsumable", UpdateUI);
    }

	void UpdateUI()
	{
		// Zero or less means no random consumable is held.
		int itemIndex = ZombieServer.instance.ownedRandomConsumable;
		if ( itemIndex > 0)
		{
			// The name key takes the owned item's index as its suffix.
			itemDesc.text = Localization.instance.Get("Name"+ZombieServer.instance.ownedRandomConsumable);
			SetColorIn(ownedColor);

			for (int i = 0; i < bagroundOut.Length; ++i)
			{
				bagroundOut[i].gameObject.SetActive(true);
				// Reset before Play so every refresh restarts the effect from its beginning.
				bagroundOut[i].Reset();
				bagroundOut[i].Play(true);
			}
		}
		else
		{
			itemDesc.text = string.Empty;
			SetColorIn(defaultColor);
			
			for (int i = 0; i < bagroundOut.Length; ++i)
			{
				bagroundOut[i].gameObject.SetActive(false);
			}
		}
	}
	
	void SetColorIn(Color color)
	{
		for (int i = 0; i < bagroundIn.Length; ++i)
		{
			bagroundIn[i].color = color;
		}
	}
}
