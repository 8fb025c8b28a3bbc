/*
 * Counts the EMP uses available, at most one from a used random ticket and one from owned stock.
 * Each click while the player is alive broadcasts UseEMP and spends one use, and the button hides
 * itself at zero.
 */
using UnityEngine;

public class UIStageButtonEMP : MonoBehaviour
{
	public UILabel labelCount;
	int _empCount;
	
	void Start ()
	{
		//티켓은 1회용이므로 하나만 취급한다.
		if(ZombieServer.instance.usedRandomConsumable == (int)RandomConsumableKey.EMP)
			_empCount++;

		OwnedConsumable emp = ZombieServer.instance.GetOwnedConsumable((int)ConsumableKey.EMP);
		// Owned stock adds just one use, however large its count is.
		if(emp != null && emp.count > 0)
			_empCount++;

		CheckDestroy();
	}
	
	void OnClick ()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
	   	if(player != null)
		{
			Player p = player.GetComponent<Player>();
			if(p == null || p.isDead) return;

			if(_empCount > 0)
			{
				Messenger.Broadcast("UseEMP", MessengerMode.DONT_REQUIRE_LISTENER);
				_empCount--;
				
				CheckDestroy();
			}
		}
	}
	
	void CheckDestroy()
	{
		if(_empCount > 0)
		{
			labelCount.text = "x" + _empCount;
		}
		else
			gameObject.SetActive(false);
	}
}
