/*
 * Shows an event crystal pack's localized price and confirms with the text keyed Event plus its
 * index. On yes it sends a cash purchase with the pack's store id.
 */
using UnityEngine;

public class UIPurchaseCrystalItemEvent : MonoBehaviour {

	public UILabel	labelPrice;
	public int		index;

	private ItemCristal _data;

	private void Start() {
		_data = GameData.GetItemCristal(index);
		labelPrice.text = Localization.instance.Get("KRW_" + _data.storeId);
	}

	private void OnClick() {
		UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("Event" + index), UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = Purchase;
	}

	private void Purchase() {
		Debug.Log("storeId=" + _data.storeId);
		ZombieServer.instance.RequestPurchaseCash(_data.storeId, 1);
	}
}
