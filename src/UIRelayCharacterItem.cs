/*
 * One slot in the relay character list, identified by index. While enabled, it listens for
 * RefreshRelayItem and then shows an in-use, owned or locked ribbon and the gold price. It
 * disables the button for a slot that is in use, locked or has no price data. A click compares the
 * price with the player's gold and either shows an OK notice leading to the result UI or requests
 * the relay for this index.
 */
using UnityEngine;

public class UIRelayCharacterItem : MonoBehaviour
{
	public int index;
	public UISprite ribbon;
	public UILabel price;
	public UIButton button;

	void OnEnable()
	{
		Messenger.AddListener("RefreshRelayItem", RefreshRelayItem);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("RefreshRelayItem", RefreshRelayItem);
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void RefreshRelayItem()
	{
		// 리레이 캐릭터를 선택할 수 있게 하기 위한 UI 구성...
		OwnedCharacter oc = ZombieServer.instance.GetOwendCharacter(index);
		if(oc != null)
		{
			// This class only ever sets isEnabled to false, so a button disabled by one refresh
			// stays disabled on later refreshes.
			if(ZombieServer.instance.selectedCharacter == index)
			{
				ribbon.spriteName = "ribbon_use";
				button.isEnabled = false;
			}
			else
			{
				ribbon.spriteName = "ribbon_owned";
			}
		}
		else
		{
			ribbon.spriteName = "ribbon_lock";
			button.isEnabled = false;
		}
		
		ItemRelayCharcter itemRelayCharacter = GameData.GetItemRelayCharacter(index);
		if(itemRelayCharacter != null)
		{
			price.text = itemRelayCharacter.gold.ToString();
		}
		else
		{
			button.isEnabled = false;
		}
	}
	
	void OnClick()
	{
		ItemRelayCharcter itemRelayCharcter = GameData.GetItemRelayCharacter(index);
		if(itemRelayCharcter != null)
		{
			// 골드 검사
			if(itemRelayCharcter.gold > ZombieServer.instance.gold)
			{
				UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughGoldForRelay"), UINotice.Mode.OK);
				// Pressing OK on the notice ends in the result UI rather than returning to the
				// list.
				UINotice.instance.onClickOK = ShowResultUI;
			}
			else
			{
				ZombieServer.instance.RequestRelay(index);
			}
		}
	}

	void ShowResultUI()
	{
		Messenger.Broadcast("ShowResultUI");
	}
}
