/*
 * Info panel for the consumable chosen in the shop. A SelectItem message carries a Transform,
 * whose UIItemConsumable is cached and shown. Purchasing checks gold, then either offers the gold
 * purchase screen or calls Purchase on that item. UpdateShopConsumable forwards the refresh to the
 * cached item.
 */
using UnityEngine;

public class UIInfoConsumable : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelPrice;

    UIItemConsumable _item;

    void OnEnable()
    {
        Messenger<Transform>.AddListener("SelectItem", SelectItem);
        Messenger.AddListener("UpdateShopConsumable", UpdateShopConsumable);
    }

    void OnDisable()
    {
        Messenger<Transform>.RemoveListener("SelectItem", SelectItem);
        Messenger.RemoveListener("UpdateShopConsumable", UpdateShopConsumable);
    }

    void SelectItem(Transform item)
    {
        // _item is assigned only here, so OnPurchase and UpdateShopConsumable rely on a SelectItem
        // message having arrived first.
        _item = item.GetComponent<UIItemConsumable>();
        labelName.text = _item.GetItemName();
        labelDesc.text = _item.GetItemDesc();
        labelPrice.text = _item.GetPrice().ToString();
    }

    void OnPurchase()
    {
        int itemPrice = _item.GetPrice();
        // The comparison is strict, so a price equal to the gold held goes ahead with the
        // purchase.
        if (itemPrice > ZombieServer.instance.gold)
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                         Localization.instance.Get("NotEnoughGold"),
                                         UINotice.Mode.YesNo);

            UINotice.instance.onClickYes = ShowPurchaseGoldUI;
        }
        else
        {
            _item.Purchase();
        }
    }

    void UpdateShopConsumable()
    {
        _item.UpdateUI();
    }

    void ShowPurchaseGoldUI()
    {
        Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
