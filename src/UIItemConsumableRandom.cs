/*
 * Random-consumable slot whose price and purchase depend on whether a random consumable is already
 * held. Holding one cuts the price to 75% and asks for yes/no confirmation before the buy request
 * is sent.
 */
using UnityEngine;

public class UIItemConsumableRandom : UIItemConsumable
{
    private void OnClick()
    {
        Messenger<Transform>.Broadcast("SelectItem", transform, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    public override string GetItemName()
    {
        return Localization.instance.Get ("ConsumableRandomName");
    }
    
    public override string GetItemDesc()
    {
        return Localization.instance.Get ("ConsumableRandomDesc");
    }
    
    public override int GetPrice()
    {
        if (ZombieServer.instance.ownedRandomConsumable > 0)
        {
            // The cast truncates: a price of 100 gives 75, 99 gives 74.
            return (int)(GameData.randomConsumablePrice * 0.75f);
        }
        
        return GameData.randomConsumablePrice;
    }
    
    public override void Purchase()
    {
        if (ZombieServer.instance.ownedRandomConsumable > 0)
        {
            UINotice.instance.Show (Localization.instance.Get ("Announcement"), string.Format(Localization.instance.Get("ConsumableRandomDiscount"), (int)(GameData.randomConsumablePrice * 0.75f)), UINotice.Mode.YesNo);
            // The buy request is deferred to the Yes button of the notice.
            UINotice.instance.onClickYes = PurchaseImpl;
        }
        else
        {
            PurchaseImpl();
        }
    }
    
    private void PurchaseImpl()
    {
        ZombieServer.instance.RequestBuyRandomConsumable();
    }
}
