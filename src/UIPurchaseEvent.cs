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
		
		// An event index past the end of the array destroys the popup instead.
		if (idx < events.Length)
		{
			int targetingPopup = ZombieServer.instance.targetingPopup;

			events[idx].SetActive(true);
			// Each shown event clears its own sale bit (8, 16 or 32) and records that bit in
			// targetingPopup. The value is written back after the switch.
			switch (idx)
			{
			case 0:
				ZombieServer.instance.saleFlag &= ~8;
				targetingPopup |= 8;
				break;
			case 1:
				ZombieServer.instance.saleFlag &= ~16;
				targetingPopup |= 16;
				break;
			case 2:
				ZombieServer.instance.saleFlag &= ~32;
				targetingPopup |= 32;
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
        // Closes the popup by running the OnClick handler on the same object.
        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
