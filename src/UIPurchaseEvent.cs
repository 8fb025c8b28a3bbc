/*
 * Shows the purchase-event panel picked by the server's event index. For indices 0 to 2 it clears
 * that event's TargetingPopup bit in saleFlag, sets it in targetingPopup and writes the result
 * back. An index past the array destroys the object. A DestroyPurchaseEventUI broadcast closes it
 * by sending OnClick to itself.
 */
using UnityEngine;

public class UIPurchaseEvent : MonoBehaviour
{
	public GameObject[] events;
	
    void OnEnable()
    {
        Messenger.AddListener("DestroyPurchaseEventUI", DestroySelf);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("DestroyPurchaseEventUI", DestroySelf);
    }

	void Start()
	{
		int idx = ZombieServer.instance.purchaseEventInex;
		
		// With three panels, an index of 3 or more destroys the UI.
		if (idx < events.Length)
		{
			int targetingPopup = ZombieServer.instance.targetingPopup;

			events[idx].SetActive(true);
			// Only indices 0 to 2 touch flags; higher valid indices just show their panel.
			switch (idx)
			{
			case 0:
				ZombieServer.instance.saleFlag &= ~(int)SaleFlag.TargetingPopup1;
				targetingPopup |= (int)SaleFlag.TargetingPopup1;
				break;
			case 1:
				ZombieServer.instance.saleFlag &= ~(int)SaleFlag.TargetingPopup2;
				targetingPopup |= (int)SaleFlag.TargetingPopup2;
				break;
			case 2:
				ZombieServer.instance.saleFlag &= ~(int)SaleFlag.TargetingPopup3;
				targetingPopup |= (int)SaleFlag.TargetingPopup3;
				break;
			}

			Debug.Log("Save targetingPopup="+targetingPopup);
			ZombieServer.instance.targetingPopup = targetingPopup;
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

    void DestroySelf()
    {
        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
