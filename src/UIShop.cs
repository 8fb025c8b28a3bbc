/*
 * Broadcasts requests to open the gold or crystal purchase UI.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
	void ShowPurchaseGoldUI()
	{
		Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void ShowPurchaseCrystalUI()
	{
		Messenger.Broadcast("ShowPurchaseCrystalUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
