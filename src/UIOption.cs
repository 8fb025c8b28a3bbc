/*
 * Handles the option panel. Logout, unregister and tutorial first show a yes/no notice and act
 * only when Yes is pressed. Manage and contact open the URLs set in the inspector. The BGM and
 * effect checkboxes store a volume of 1 or 0 on the server object and broadcast a message so audio
 * listeners can reapply it. The spec checkbox stores 1 or 0.
 */
using UnityEngine;

public class UIOption : MonoBehaviour
{
	public string gameManageUrl;
	public string gamecContactUrl;

	void OnButtonLogout()
	{
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Logout01"), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = RequestLogout;
	}

	void RequestLogout()
	{
		// The panel is hidden before the logout request is sent.
		gameObject.SetActive(false);
		ZombieServer.instance.RequestLogout();
	}

	void OnButtonUnregister()
	{
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Unregister01"), UINotice.Mode.YesNo);
		// Yes goes straight to the server's unregister request, with no further step in this
		// panel.
		UINotice.instance.onClickYes = ZombieServer.instance.RequestUnregisterAll;
	}

	void OnButtonTutorial()
	{
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("StartTutorial"), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = LoadTutorialScene;
	}

	void OnButtonManage()
	{
		Application.OpenURL(gameManageUrl);
	}

	void OnButtonContact()
	{
		Application.OpenURL(gamecContactUrl);
	}

	void LoadTutorialScene()
	{
		Messenger.Broadcast("LoadTutorialScene", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnCheckboxBGM(bool state)
	{
		// Volume is all or nothing: checked gives 1.0 and unchecked gives 0.0.
		if(state)
			ZombieServer.instance.volumeBGM = 1.0f;
		else
			ZombieServer.instance.volumeBGM = 0.0f;


		Messenger.Broadcast("UpdateBGM", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnCheckboxFX(bool state)
	{
		if(state)
			ZombieServer.instance.volumeEffect = 1.0f;
		else
			ZombieServer.instance.volumeEffect = 0.0f;

		Messenger.Broadcast("UpdateEffectSound", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnCheckboxSpec(bool state)
	{
		if (state)
			ZombieServer.instance.specification = 1;
		else
			ZombieServer.instance.specification = 0;
		
		Debug.Log(" OnCheckboxSpec state = " + ZombieServer.instance.specification);
	}
}
