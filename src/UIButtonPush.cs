/*
 * Toggles the push-alarm setting on each click, passes the new value to Fenreto, saves it in
 * PlayerPrefs as 1 or 0, and redraws an ON/OFF label that turns the background grey when off.
 */
using UnityEngine;

public class UIButtonPush : MonoBehaviour {

	public UISprite background;
	public UILabel label;

	private Color _defaultColor;

	private void Awake() {
		// Captured before any change, so switching back on restores the original color.
		_defaultColor = background.color;
	}

	private void OnEnable() {
		UpdateUI();
	}

	private void OnClick() {
		ZombieServer.instance.isEnablePush = !ZombieServer.instance.isEnablePush;
		Debug.Log("UIButtonPush :: OnClick() : " + ZombieServer.instance.isEnablePush.ToString());

		Fenreto.instance.ChangeAlarmPush(ZombieServer.instance.isEnablePush);
		PlayerPrefs.SetInt("isEnablePush", ZombieServer.instance.isEnablePush ? 1 : 0);
		UpdateUI();
	}

	private void UpdateUI() {
		if (ZombieServer.instance.isEnablePush) {
			label.text = "ON";
			background.color = _defaultColor;
		} else {
			label.text = "OFF";
			background.color = Color.grey;
		}
	}
}
