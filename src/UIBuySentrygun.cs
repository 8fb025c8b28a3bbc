/*
 * Shows a bought sentry gun. Start sends a buy request, and the CompleteBuySentrygun reply stores
 * the returned id. The first click swaps the box for the gun's icon and level, then after 1.5
 * seconds the object tells the shop to update and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class UIBuySentrygun : MonoBehaviour {

	public UISprite			sentrygun;
	public GameObject		sentrygunBox;
	public GameObject		sentrygunRoot;
	public GameObject		level;

	/// <summary>
	/// Stays 0 until the CompleteBuySentrygun reply arrives.
	/// </summary>
	private int _id;
	private bool _isTouched;
 
	private void OnEnable() {
		Messenger<int>.AddListener("CompleteBuySentrygun", CompleteBuySentrygun);
	}

	private void OnDisable() {
		Messenger<int>.RemoveListener("CompleteBuySentrygun", CompleteBuySentrygun);
	}

	private void Start() {
		ZombieServer.instance.RequestBuySentrygun(0);
	}

	private void CompleteBuySentrygun(int id) {	
		_id = id;
	}

	private void OnClick() {
		// Later clicks do nothing during the 1.5 second wait before destruction.
		if (!_isTouched) {
			sentrygunBox.SetActive(false);
			sentrygunRoot.SetActive(true);
			
			OwnedSentrygun owned = ZombieServer.instance.GetOwendSentrygun(_id);
			if (owned != null) {
				SentrygunData sentrygunData = GameData.GetSentrygunData(owned.index);
				sentrygun.spriteName = sentrygunData.icon;
				// Sends the stored level plus one, so a stored level of 2 is set up as 3.
				level.SendMessage("Setup", owned.level + 1, SendMessageOptions.DontRequireReceiver);
			}

			StartCoroutine("DestroySelf");
			_isTouched = true;
		}
	}

	private IEnumerator DestroySelf() {
		yield return new WaitForSeconds(1.5f);
		Messenger.Broadcast("UpdateShopSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);
		Destroy(gameObject);
	}
}
