/*
 * Shows a disk pack's amount and crystal cost. A click compares the cost with the crystal balance,
 * then either asks to confirm a disk purchase or offers to open the crystal shop by broadcasting
 * ShowPurchaseCrystalUI.
 */
using UnityEngine;

public class UIPurchaseDiskItem : MonoBehaviour {

	public UILabel	labelDisk;
	public UILabel	labelPrice;

	public int		index;

	private ItemDisk _data;

	private void Start() {
		_data = GameData.GetItemDisk(index);
		labelDisk.text = _data.gain.ToString();
		labelPrice.text = _data.crystal.ToString();
	}

	private void OnClick() {
		// With 30 crystals and a cost of 50, the shortage notice is shown.
		if (ZombieServer.instance.crystal >= _data.crystal) {
			UINotice.instance.Show(Localization.instance.Get("Announcement"), 
				string.Format(Localization.instance.Get("PurchaseDisk"), _data.gain, _data.crystal), 
				UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = Purchase;
		} else {
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughCrystal"), UINotice.Mode.YesNo);
			// Yes on the shortage notice opens the crystal shop instead of buying.
			UINotice.instance.onClickYes = ShowPurchaseCrystalUI;
		}
	}

	private void Purchase() {
		ZombieServer.instance.RequestPurchaseDisk(_data.index);
	}

	private void ShowPurchaseCrystalUI() {
		Messenger.Broadcast("ShowPurchaseCrystalUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
