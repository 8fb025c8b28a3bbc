/*
 * Shows the current weapon's sprite and its bullets as a tiled strip whose width grows with the
 * bullet count; an empty bullet name hides the strip.
 */
using UnityEngine;

public class UIStageWeapon : MonoBehaviour
{
    public UISprite          weapon;
    public UITiledSprite     bullet;
  
    void OnEnable()
    {
        Messenger<string, string>.AddListener("OnChangedWeapon", OnChangedWeapon);
		Messenger<int>.AddListener("UpdateBulletCount", UpdateBulletUI);
    }
	
	void OnDisable()
	{
        Messenger<string, string>.RemoveListener("OnChangedWeapon", OnChangedWeapon);
		Messenger<int>.RemoveListener("UpdateBulletCount", UpdateBulletUI);
	}
	
	void OnChangedWeapon(string weaponName, string bulletName)
	{
		weapon.spriteName = weaponName;
		if(bulletName == string.Empty)
		{
			bullet.gameObject.SetActive(false);
		}
		else
		{
			bullet.gameObject.SetActive(true);
			bullet.spriteName = bulletName;
		}
	}
	
	void UpdateBulletUI(int count)
	{
		//리얼 사이즈로 출력하며, 사이즈 오버시 숫자로 표시 하도록 한다.
		if(count > 0)
		{
			UIAtlas.Sprite sprite = bullet.GetAtlasSprite();
			bullet.gameObject.SetActive(true);
			// The strip is scaled to count copies of the sprite's inner size, so 6 bullets with an
			// inner width of 8 give a width of 48.
			bullet.cachedTransform.localScale = new Vector3(sprite.inner.width * count, sprite.inner.height, 1);
		}
		else
		{
			bullet.gameObject.SetActive(false);
		}
	}
}
