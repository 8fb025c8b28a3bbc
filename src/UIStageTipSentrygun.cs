/*
 * Half a second after start, queues the sentry gun tooltip when a sentry gun is selected and it
 * differs from the one stored in PlayerPrefs, then stores it so the tip shows once for each new
 * choice.
 */
using UnityEngine;
using System.Collections;

public class UIStageTipSentrygun : MonoBehaviour
{
	public Tooltip tooltip;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		
		int sentrygun = ZombieServer.instance.selectedSentrygun;
		if(sentrygun > 0)
		{
			int prevSentrygunIndex = PlayerPrefs.GetInt("tooltip_sentrygun");
			if(prevSentrygunIndex != sentrygun)
			{
				Messenger<Tooltip>.Broadcast("AddToolTip", tooltip, MessengerMode.DONT_REQUIRE_LISTENER);
				PlayerPrefs.SetInt("tooltip_sentrygun", sentrygun);
			}
		}
		this.enabled = false;
	}
}
