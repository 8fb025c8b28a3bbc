/*
 * Keeps the label on this object showing the formatted total invite count, refreshed on enable and
 * on each UpdateInviteUI message while enabled.
 */
using UnityEngine;

public class UIInviteCount : MonoBehaviour {

	private UILabel labelCount;

	private void Awake() {
		labelCount = GetComponent<UILabel>();
	}

	private void OnEnable() {
		Messenger.AddListener("UpdateInviteUI", UpdateUI);
		UpdateUI();
	}

	private void OnDisable() {
		Messenger.RemoveListener("UpdateInviteUI", UpdateUI);
	}

	private void UpdateUI() {
		labelCount.text = string.Format(Localization.instance.Get("InviteCount"), ZombieServer.instance.totalInviteCount);
	}
}
