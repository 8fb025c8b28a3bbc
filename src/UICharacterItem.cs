/*
 * One shop tile for the character at index. It draws one of three looks from server state:
 * selected (use ribbon, tweened outline), owned but not selected, or locked with a price. It
 * redraws whenever UpdateShopCharacter is broadcast. Submitting either asks the server to select
 * an owned character or opens a yes/no notice. When the player can afford the character, the
 * notice confirms the purchase and its yes callback sends the buy request. When they can't, it
 * offers the gold or crystal purchase screen.
 */
using UnityEngine;

public class UICharacterItem : MonoBehaviour
{
    public UIButton buttnoSubmit;
    public UISprite spriteButton;
    public UISprite ribbon;
    public GameObject outline;
	public GameObject itemPrice;
	public int index;
	
	ItemCharacter _item;
	
	void OnEnable()
    {
        Messenger.AddListener("UpdateShopCharacter", UpdateUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopCharacter", UpdateUI);
    }

    void Start()
    {
		// Cached once in Start; only the locked branch of UpdateUI and the purchase methods read
		// it.
		_item = GameData.GetItemCharacter(index);
		UpdateUI();
    }

    void UpdateUI()
    {
        // The three looks are decided here: selected first, then owned via characterList,
        // otherwise locked.
        if (ZombieServer.instance.selectedCharacter == index)
        {
            ribbon.spriteName = "ribbon_use";
            spriteButton.spriteName = "button_using";

            itemPrice.SetActive(false);
            outline.SetActive(true);

            // Reset before Play so the outline animation restarts from the beginning on every
            // refresh.
            UITweener tweener = outline.GetComponent<UITweener>();
            if (tweener != null)
            {
                tweener.Reset();
                tweener.Play(true);
            }

            // The sale child is hidden for selected and owned tiles; the locked branch leaves it
            // as it is.
            Transform t = this.transform.FindChild("Character_Sale");
            if (t)
            {
                t.gameObject.SetActive(false);
            }  
        }
        else
        {
            if (ZombieServer.instance.characterList.ContainsKey(index))
            {
                ribbon.spriteName = "ribbon_owned";
                spriteButton.spriteName = "button_use";
                itemPrice.SetActive(false);

                Transform t = this.transform.FindChild("Character_Sale");
                if (t)
                {
                    t.gameObject.SetActive(false);
                }
            }
            else
            {
                ribbon.spriteName = "ribbon_lock";
                spriteButton.spriteName = "button_buy_small";
                itemPrice.SetActive(true);
                
                // Hands the cached item to the price display, whose Setup picks gold or crystal.
                itemPrice.SendMessage("Setup", _item, SendMessageOptions.DontRequireReceiver);
            }

            outline.SetActive(false);
        }
    }

    void OnButtonSubmit()
    {
		// Clicking the already selected character does nothing.
		if(index != ZombieServer.instance.selectedCharacter)
		{
	        OwnedCharacter owned =  ZombieServer.instance.GetOwendCharacter(index);
	        if (owned != null)
	        {
	            ZombieServer.instance.RequestSelectCharacter(index);
	        }
	        else
	        {
                // Gold is checked before crystal, so an item priced in both is handled as a gold
                // purchase; an item with neither price opens no notice.
                if (_item.gold > 0)
                {
                    // The comparison is strict, so a price of 100 with exactly 100 gold goes to
                    // the purchase confirmation.
                    if (_item.gold > ZombieServer.instance.gold)
                    {
                        UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                                     Localization.instance.Get("NotEnoughGold"),
                                                     UINotice.Mode.YesNo);

                        // The yes callback is set after Show, so it belongs to the notice just
                        // opened.
                        UINotice.instance.onClickYes = ShowPurchaseGoldUI;
                    }
                    else
                    {
                        UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                                string.Format(Localization.instance.Get("PurchaseCharacter"),
                                                Localization.instance.Get("Name" + index)),
                                                UINotice.Mode.YesNo);

                        UINotice.instance.onClickYes = OnBuyCharacter;
                    }
                }
                else if (_item.crystal > 0)
                {
                    if (_item.crystal > ZombieServer.instance.crystal)
                    {
                        UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                                     Localization.instance.Get("NotEnoughCrystal"),
                                                     UINotice.Mode.YesNo);
                        
                        UINotice.instance.onClickYes = ShowPurchaseCrystalUI;
                    }
                    else
                    {
                        UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                                string.Format(Localization.instance.Get("PurchaseCharacter"),
                                                Localization.instance.Get("Name" + index)),
                                                UINotice.Mode.YesNo);
                        
                        UINotice.instance.onClickYes = OnBuyCharacter;
                    }
                }
	        }
		}
    }

	void OnBuyCharacter()
	{
        // Uses the same gold-first rule as OnButtonSubmit, passing true when the item has a gold
        // price and false otherwise.
        if (_item.gold > 0)
        {
            ZombieServer.instance.RequestBuyCharacter(index, true);
        }
        else
        {
            ZombieServer.instance.RequestBuyCharacter(index, false);
        }
	}

    void ShowPurchaseGoldUI()
    {
        Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void ShowPurchaseCrystalUI()
    {
        Messenger.Broadcast("ShowPurchaseCrystalUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
