/*
 * Shows one crystal pack's amount and localized price, looked up by its index. After a yes in the
 * confirm notice, it sends a cash purchase with the pack's store id.
 */
using UnityEngine;

public class UIPurchaseCrystalItem : MonoBehaviour {

	public UILabel	labelCrystal;
	public UILabel	labelPrice;

	public int		index;

	private ItemCristal _data;

	private void Start() {
		_data = GameData.GetItemCristal(index);
		labelCrystal.text = _data.gain.ToString();
		labelPrice.text = Localization.instance.Get("KRW_" + _data.storeId);
	}

	private void OnClick() {
		UINotice.instance.Show(Localization.instance.Get("Announcement"), 
			string.Format(Localization.instance.Get("PurchaseCrystal"), _data.gain), 
			UINotice.Mode.YesNo);
		UINotice.instance.onClickYes = Purchase;
	}

	private void Purchase() {
		Debug.Log("storeId=" + _data.storeId);
		// Passes 0 where the event pack passes 1.
		ZombieServer.instance.RequestPurchaseCash(_data.storeId, 0);
	}
}
