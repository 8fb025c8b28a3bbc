/*
 * A player variant whose pickup targets the Item-tagged object nearest along the x axis only,
 * ignoring height and depth.
 */
using UnityEngine;

public class BraveJoeT : Player 
{
	public override void PickupItem()
	{
		if (isDead) return;
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		if (items.Length > 0)
		{
			GameObject target = items[0];
			float dist =  Mathf.Abs(cachedTransform.position.x - target.transform.position.x);
			for (int i = 1; i < items.Length; i++)
			{
				float localDist =  Mathf.Abs(cachedTransform.position.x - items[i].transform.position.x);
				if (localDist < dist)
				{
					target = items[i];
					dist = localDist;
				}
			}
			
			// If even the nearest item is farther than PICKUP_DISTANCE, nothing is picked up and
			// no message is sent.
			if (dist <= PICKUP_DISTANCE)
			{
				target.SendMessage("Pickup", gameObject, SendMessageOptions.DontRequireReceiver);
				Messenger.Broadcast("PickupItemBox", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}
