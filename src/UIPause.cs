/*
 * Pause popup. Enabling it resets and replays forward every tween on the object and its children.
 * A click on the popup plays the assigned tween backwards and destroys the popup when it finishes;
 * with no tween assigned, the popup is destroyed at once. Each button destroys the popup and
 * broadcasts ClosePausePopup with the pause type. The ranking, shop, ready and restart buttons
 * then also broadcast their own load message.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
	public UITweener tween;

	void OnEnable()
	{
		// By default this includes the tweens on this object itself, but only those on active
		// objects.
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		foreach(UITweener t in tweens)
		{
			// Reset before Play makes each reopening start the tween from its beginning.
			t.Reset();
			t.Play(true);
		}
	}
	void OnDisable()
	{
	}
	
	void OnClick()
	{
		if(tween != null)
		{
			tween.Play(false);
			tween.eventReceiver = gameObject;
			// The tween calls DestroySelf by its name as a string, so renaming that method stops
			// the delayed close.
			tween.callWhenFinished = "DestroySelf";
		}
		else
		{
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so this broadcast and any later ones
			// still run.
			Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	void DestroySelf()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnButtonResume()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnButtonRanking()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("LoadRanking", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnButtonShop()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("LoadShop", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnButtonReady()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("LoadReady", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnButtonRestart()
	{
		Destroy (gameObject);
		Messenger<PausePopup.type>.Broadcast("ClosePausePopup", PausePopup.type.pause, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("LoadStage", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
