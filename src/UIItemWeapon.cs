/*
 * Weapon shop slot built from a three-digit code. On enable it derives two indices, loads the
 * weapon data, shop item and owned record, and listens for UpdateShopWeaponItem to refresh its
 * state sprite. The state (Lock, Buy, Upgrade or Complete) depends on ownership, on whether the
 * previous index is owned, and on the upgrade level. OnSubmit then sends a buy or upgrade request
 * to match, and prices drop when the sale flag is set.
 */
using UnityEngine;

public class UIItemWeapon : MonoBehaviour
{
	public UISprite icon;
    public UISprite state;
	
	//PlayerWeaponData의 index
	public string code;

    /// <summary>
    /// integration_index keys data and ownership lookups; ui_index, prefixed with the selected
    /// character, keys only the localization strings.
    /// </summary>
    int integration_index;
    int ui_index;
	
	ItemWeapon _item;
    PlayerWeaponData _data;
    OwnedWeapon _owned;
    
    void OnEnable()
    {
        Messenger.AddListener("UpdateShopWeaponItem", UpdateUI);
        
        // Code "002" gives 101002, which becomes buyable once 101001 is in the server's weapon
        // list.
        integration_index = int.Parse("101" + code);
        // A selectedCharacter of 3 with code "002" gives 3002.
        ui_index = int.Parse(ZombieServer.instance.selectedCharacter + code);
        _data = GameData.GetPlayerWeaponData(integration_index);
        _item = GameData.GetItemWeapon(integration_index);
        _owned = ZombieServer.instance.GetOwnedWeapon(integration_index);
        
        // The icon is set only here; UpdateUI changes just the state sprite.
        icon.spriteName = _data.icon;
        
        UpdateUI();
    }
    
    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopWeaponItem", UpdateUI);
    }
    
    void OnClick()
    {
        Messenger<Transform>.Broadcast("SelectItem", transform, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    
    public OwnedWeapon GetOwned()
    {
        return _owned;
    }
    
    public PlayerWeaponData GetPlayerWeaponData()
    {
        return _data;
    }

    public string GetItemIcon()
    {
        return _data.icon;
    }
    
	public string GetItemName()
    {
        return Localization.instance.Get("Name" + ui_index);
	}
    
    public string GetEssentialItemName()
    {
        // Reads the name one index lower, so ui_index 3002 reads key Name3001.
        return Localization.instance.Get("Name" + (ui_index - 1));
    }

    public string GetItemDesc()
    {
        return Localization.instance.Get("Desc" + ui_index);
    }
    
    public ItemState GetState()
    {
        if (_owned == null)
        {
            // Buyable only when the previous weapon, integration_index minus one, is in
            // weaponList.
            if (ZombieServer.instance.weaponList.ContainsKey(integration_index-1))
            {
                return ItemState.Buy;
            }
            
            return ItemState.Lock;
        }
        else
        {
            // Code "001" counts as complete at any upgrade level.
            if (code == "001" || _owned.upgradeLevel >= _data.maxLevel)
            {
                return ItemState.Complete;
            }
            
            return ItemState.Upgrade;
        }
    }
    
    public int GetGoldPrice()
    {
        if (_owned == null)
        {
            if ((ZombieServer.instance.saleFlag & (int)SaleFlag.SaleWeaponUpgrade) > 0)
            {
                // 30% off, rounded to nearest by adding 0.5 before truncating: 1000 gives 700,
                // 1234 gives 864.
                return (int)(_item.gold * 0.7f + 0.5f);
            }
            return _item.gold;
        }
        else 
        {
            if (_owned.upgradeLevel < _data.maxLevel)
            {
                if ((ZombieServer.instance.saleFlag & (int)SaleFlag.SaleWeaponUpgrade) > 0)
                {
                    // The upgrade table is indexed by current level, so level 0 reads upgrade[0],
                    // the cost of the next step.
                    return (int)(_item.upgrade[_owned.upgradeLevel] * 0.7f + 0.5f);
                }
                return _item.upgrade[_owned.upgradeLevel];
            }
        }

        // A fully upgraded weapon is priced 0.
        return 0;
    }
    
    public int GetUpgradeLevel()
    {
        if (_owned != null)
        {
            return _owned.upgradeLevel;
        }
        
        return 0;
    }

    public bool OnSubmit()
    {
        if (_owned == null)
        {
            ZombieServer.instance.RequestBuyWeapon(_item.index);
        }
        else if (_owned.upgradeLevel < _data.maxLevel)
        {
            ZombieServer.instance.RequestUpgradeWeapon(_item.index);
        }

        // Returns false in every case.
        return false;
    }
    
    public void UpdateUI()
    {
        // Re-reads ownership so GetState and GetGoldPrice also see the change after a refresh
        // broadcast.
        _owned = ZombieServer.instance.GetOwnedWeapon(integration_index);
        if (_owned != null)
        {
            // Mirrors the rules in GetState; the two must be changed together.
            if (code == "001" || _owned.upgradeLevel >= _data.maxLevel)
            {
                UpdateSprite("complete");
            }
            else
            {
                UpdateSprite("upgrade");
            }
        }
        else
        {
            if (ZombieServer.instance.weaponList.ContainsKey(integration_index-1))
            {
                UpdateSprite("buy");
            }
            else
            {
                UpdateSprite("lock");
            }
        }
    }
    
    void UpdateSprite(string spriteName)
    {
        // The tween replays only when the sprite actually changes, so repeated refreshes do not
        // re-animate.
        if (state.spriteName != spriteName)
        {
            state.spriteName = spriteName;
            
            UITweener tw = state.GetComponent<UITweener>();
            tw.Reset();
            tw.Play(true);
        }
    }
}
