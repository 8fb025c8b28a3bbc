/*
 * Lets the player start one of four game modes after checking the disk count: Normal and Survival
 * need at least one disk, Gold and Hard at least two. With enough disks, a start method registers
 * OnCompleteGameToken as the server's completion callback, requests a game token for that mode and
 * plays the mode's tween. With too few, it shows a yes/no notice whose Yes broadcasts a request
 * for the disk purchase UI. Once the server reports the token complete, _isStarted blocks every
 * later start call.
 */
using UnityEngine;

public class UIGameMode : MonoBehaviour
{
	// tween for selected mode
	public UITweener tweenNormal;
	public UITweener tweenGold;
	public UITweener tweenHard;
	public UITweener tweenSurvival;

	public UILabel labelSurvival;

	/// <summary>
	/// Set true only in OnCompleteGameToken, so start calls made while a token request is still
	/// pending are not blocked.
	/// </summary>
	bool _isStarted = false;

	// Use this for initialization
	void Start ()
	{
		// The localized format string receives the survival play count as its first argument.
		labelSurvival.text = string.Format(Localization.instance.Get("SurvivalPlayCount"), ZombieServer.instance.survivalPlayCount);
	}

	void GameStartNormal()
	{
		if (_isStarted)
			return;
	
		if(ZombieServer.instance.diskCount >= 1)
		{
			// The callback is assigned before the request so the completion reaches this
			// component; plain assignment replaces any callback stored earlier.
			ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
			ZombieServer.instance.RequestGameToken(GameMode.Normal);
			tweenNormal.Play(true);
		}
		else
		{
			NotEnoughDisk();
		}
	}

	void GameStartGold()
	{
		if (_isStarted)
			return;

		if(ZombieServer.instance.diskCount >= 2)
		{
			ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
			ZombieServer.instance.RequestGameToken(GameMode.Gold);
			tweenGold.Play(true);
		}
		else
		{
			NotEnoughDisk();
		}
	}

	void GameStartHard()
	{
		if (_isStarted)
			return;
		
		if(ZombieServer.instance.diskCount >= 2)
		{
			ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
			ZombieServer.instance.RequestGameToken(GameMode.Hard);
			tweenHard.Play(true);
		}
		else
		{
			NotEnoughDisk();
		}
	}

	void GameStartSurvival()
	{
		if (_isStarted)
			return;

		if(ZombieServer.instance.diskCount >= 1)
		{
			ZombieServer.instance.onCompleteGameToken = OnCompleteGameToken;
			ZombieServer.instance.RequestGameToken(GameMode.Survival);
			tweenSurvival.Play(true);
		}
		else
		{
			NotEnoughDisk();
		}
	}

	void NotEnoughDisk()
	{
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughDisk"), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = ShowPurchaseDiskUI;
	}

	/// <summary>
	/// Same yes/no notice pattern as NotEnoughDisk, but Yes opens the gold purchase UI instead.
	/// </summary>
	void NotEnoughGold()
	{
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughGold"), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = ShowPurchaseGoldUI;
	}

	void ShowPurchaseDiskUI()
	{
		Messenger.Broadcast("ShowPurchaseDiskUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void ShowPurchaseGoldUI()
	{
		Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnCompleteGameToken()
	{
		_isStarted = true;
	}
}
