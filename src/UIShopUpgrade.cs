/*
 * Shows four upgrade bars for a weapon. CalculateLevel splits its total upgrade level into
 * per-stat levels, and each is paired with that stat's maximum in a fixed order: critical, damage,
 * bullet, bonus.
 */
using UnityEngine;

public class UIShopUpgrade : MonoBehaviour
{
    public UIShopUpgradeItem critical;
    public UIShopUpgradeItem damage;
    public UIShopUpgradeItem bullet;
    public UIShopUpgradeItem bonus;

	public void Setup(UIItemWeapon _item)
	{
        PlayerWeaponData data = _item.GetPlayerWeaponData();
		int[] currentLevels = data.CalculateLevel(_item.GetUpgradeLevel());
		
        critical.Setup(data.max[0], currentLevels[0]);
        damage.Setup(data.max[1], currentLevels[1]);
        bullet.Setup(data.max[2], currentLevels[2]);
        bonus.Setup(data.max[3], currentLevels[3]);
	}
}
