/*
 * Fixed consumable slot keyed by index: on enable it loads the item's data and the server's owned
 * record and shows the owned count. A click broadcasts SelectItem with this slot, and Purchase
 * sends a buy request for the same index.
 */
using UnityEngine;

public class UIItemConsumableNormal : UIItemConsumable
{
    public UILabel count;
    public int index;
    
    private ItemConsumable _data;
    private OwnedConsumable _owned;
    
    private void OnEnable()
    {
        // Reloaded on every enable, so the count matches the server whenever the slot is shown
        // again.
        _data = GameData.GetItemConsumable(index);
        _owned = ZombieServer.instance.GetOwnedConsumable(index);
        UpdateUI();
    }
    
    private void OnClick()
    {
        Messenger<Transform>.Broadcast("SelectItem", transform, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    public override string GetItemName()
    {
        return Localization.instance.Get ("Name" + index);
    }
    
    public override string GetItemDesc()
    {
        return Localization.instance.Get ("Desc" + index);
    }
    
    public override int GetPrice()
    {
        // Relies on _data loaded in OnEnable.
        return _data.gold;
    }
    
    public override void UpdateUI()
    {
        if (_data != null)
        {
            // Re-queries ownership by the data's index; with no owned record the count shows "0".
            _owned = ZombieServer.instance.GetOwnedConsumable(_data.index);
            if (_owned != null)
            {
                count.text = _owned.count.ToString();
            }
            else
            {
                count.text = "0";
            }
        }
    }
    
    public override void Purchase()
    {
        ZombieServer.instance.RequestBuyConsumable(index);
    }
}
