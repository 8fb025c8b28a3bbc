/*
 * Item selection countdown before play. The coroutine preloads the player, parks it at (-12, 2, 0)
 * marked dead, and preloads zombies. It then counts down 4 seconds; at zero it spawns the player
 * and destroys itself. Choosing the bomb plays the bomb event and destroys the object, ending the
 * countdown.
 */
using UnityEngine;
using System.Collections;

public class UIUseItem : MonoBehaviour
{
	public UILabel labelText;
	float _time = 4;
	
	IEnumerator Start()
	{
		Messenger.Broadcast("PreloadPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 p = Vector3.zero;
		p.x -= 12; p.y = 2; p.z = 0;
		player.transform.position = p;
		player.GetComponent<Player>().isDead = true;
		
		Messenger.Broadcast("PreloadZombie", MessengerMode.DONT_REQUIRE_LISTENER);
		
		while(true)
		{
			_time -= Time.deltaTime;
			if(_time > 0)
			{
				// The cast truncates, so 3.9 seconds left shows as 3.
				labelText.text = string.Format(Localization.instance.Get("SelectItem"), (int)_time);
			}else{
				Messenger.Broadcast("SpawnPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
				Destroy(gameObject);
				break;
			}
			
			yield return null;
		}
	}
	
	void OnClickBomb()
	{
		Messenger.Broadcast("PlayEventBomb", MessengerMode.DONT_REQUIRE_LISTENER);
		Destroy(gameObject);
	}
}
