/*
 * Shows a gold pack's amount and crystal cost. A click asks to confirm a gold purchase when the
 * crystal balance covers the cost; otherwise, yes broadcasts ShowPurchaseCrystalUI to open the
 * crystal shop.
 */
using UnityEngine;

public class UIPurchaseGoldItem : MonoBehaviour {

	public UILabel	labelGold;
	public UILabel	labelPrice;

	public int		index;

	private ItemGold _data;

	private void Start() {
		_data = GameData.GetItemGold(index);
		labelGold.text = _data.gain.ToString();
		labelPrice.text = _data.crystal.ToString();
	}

	private void OnClick() {
		// A balance equal to the cost is enough: 50 crystals buy a pack that costs 50.
		if (ZombieServer.instance.crystal >= _data.crystal) {
			UINotice.instance.Show(Localization.instance.Get("Announcement"), 
			                       string.Format(Localization.instance.Get("PurchaseGold"), _data.gain, _data.crystal), 
			                       UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = Purchase;
		} else {
			UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughCrystal"), UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = ShowPurchaseCrystalUI;
		}
	}

	private void Purchase() {
		ZombieServer.instance.RequestPurchaseGold(_data.index);
	}

	private void ShowPurchaseCrystalUI() {
		Messenger.Broadcast("ShowPurchaseCrystalUI", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
