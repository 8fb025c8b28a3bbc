/*
 * Detail panel for the weapon tile chosen in the shop. A SelectItem message caches that tile's
 * UIItemWeapon, restarts the icon tween and redraws. UpdateUI first hides the overlays and
 * disables submit. Each ItemState then turns back on only what it needs. UpdateUI then forwards
 * the item to upgradeInfo through Setup. Submitting checks gold, registers OnCompleteBuyWeapon
 * with the server and calls the item's own OnSubmit. UpdateShopWeapon tells the tiles to refresh
 * before the panel redraws.
 */
using UnityEngine;

public class UIInfoWeapon : MonoBehaviour
{
    public UISprite spriteIcon;
	public UITweener tweenIcon;
	public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelDescSub;
    public UILabel labelPrice;
    public UIButton buttonSubmit;
    public UISprite spriteSubmit;

	public GameObject itemPrice;
    public GameObject upgradeInfo;
    public GameObject itemComplete;
    public GameObject itemLock;
    public GameObject itemLockOpen;

    UIItemWeapon _item;

    void OnEnable()
    {
        Messenger<Transform>.AddListener("SelectItem", SelectItem);
        Messenger.AddListener("UpdateShopWeapon", UpdateShopWeapon);
    }

    void OnDisable()
    {
        Messenger<Transform>.RemoveListener("SelectItem", SelectItem);
        Messenger.RemoveListener("UpdateShopWeapon", UpdateShopWeapon);
    }

    void SelectItem(Transform tm)
    {
        _item = tm.GetComponent<UIItemWeapon>();

		tweenIcon.Reset();
		tweenIcon.Play(true);

		UpdateUI();
    }

    void UpdateUI()
    {
		// These resets come first so nothing from the previously shown item or state stays
		// visible.
		itemPrice.SetActive(false);
        itemLock.SetActive(false);
		itemComplete.SetActive(false);	
        labelDescSub.gameObject.SetActive(true);
        buttonSubmit.isEnabled = false;

        spriteIcon.spriteName = _item.GetItemIcon();
        labelName.text = _item.GetItemName();
        labelDesc.text = _item.GetItemDesc();
        
        int goldPrice = _item.GetGoldPrice();
        labelPrice.text = goldPrice.ToString();

        switch (_item.GetState())
        {
            case ItemState.Lock:
				itemPrice.SetActive(true);
                itemLock.SetActive(true);
                PlayTween(itemLock);
                
                // The locked text names the item that must be owned first.
                labelDescSub.text = string.Format(Localization.instance.Get("LockWeapon"), _item.GetEssentialItemName());
                
                // Lock leaves the submit button disabled from the reset above, showing only the
                // unavailable sprite.
                spriteSubmit.spriteName = "button_buy_not";

                break;
            case ItemState.Buy:
				itemLock.SetActive(true);
                PlayTween(itemLock);
				itemPrice.SetActive(true);
                labelDescSub.gameObject.SetActive(false);
                
				buttonSubmit.isEnabled = true;
                spriteSubmit.spriteName = "button_buy";
                break;
            case ItemState.Upgrade:
				itemPrice.SetActive(true);
                PlayerWeaponData data = _item.GetPlayerWeaponData();
                // The upgrade level is turned into a level index that selects the localized key,
                // e.g. index 2 reads UpgradeWeapon2.
                int levelIndex = data.CalculateLevelIndex(_item.GetUpgradeLevel());
                labelDescSub.text = Localization.instance.Get("UpgradeWeapon" + levelIndex.ToString());
                
                buttonSubmit.isEnabled = true;
                spriteSubmit.spriteName = "button_upgrade";
                break;
            // Complete also keeps submit disabled, and only the finished overlay and text are
            // shown.
            case ItemState.Complete:
                itemComplete.SetActive(true);
                PlayTween(itemComplete);
                labelDescSub.text = Localization.instance.Get("UpgradeComplete");
                spriteSubmit.spriteName = "button_complete";
                break;
        }

        // Runs for every state, so the upgrade info always matches the item just drawn.
        upgradeInfo.SendMessage("Setup", _item, SendMessageOptions.DontRequireReceiver);
    }

    void OnSubmit()
    {
        int goldPrice = _item.GetGoldPrice();
        // The comparison is strict, so exactly enough gold proceeds to the submit.
        if (goldPrice > ZombieServer.instance.gold)
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                  Localization.instance.Get("NotEnoughGold"),
                                  UINotice.Mode.YesNo);
            UINotice.instance.onClickYes = ShowPurchaseGoldUI;
        }
        else
        {
			// Registered before the item submits, so the server's completion can play the unlock
			// animation; it is set again on each submit.
			ZombieServer.instance.onCompleteBuyWeapon = OnCompleteBuyWeapon;
            _item.OnSubmit();
        }
    }

    void UpdateShopWeapon()
    {
        // Tiles are refreshed first so the panel's redraw reads their updated state.
        Messenger.Broadcast("UpdateShopWeaponItem", MessengerMode.DONT_REQUIRE_LISTENER);
        UpdateUI();
    }

    void ShowPurchaseGoldUI()
    {
        Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnCompleteBuyWeapon()
    {
        itemLockOpen.SetActive(true);

        PlayTween(itemLockOpen);
    }

    /// <summary>
    /// Uses GetComponents, so every tweener on the object restarts, not just the first.
    /// </summary>
    void PlayTween(GameObject go)
    {
        UITweener[] ts = go.GetComponents<UITweener>();
        for(int i = 0; i < ts.Length; i++)
        {
            ts[i].Reset();
            ts[i].Play(true);
        }
    }
}
