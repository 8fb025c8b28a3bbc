/*
 * Shop tile model for the character at index. It caches the shop item and owned record, and
 * answers queries from other panels: icon, name, description, state, prices, level and level-up
 * checks. It also runs actions: buy or select, and level up. UpdateUI fetches the owned record
 * again; it runs at Start and on each UpdateShopCharacter message, so queries reflect the last
 * refresh. The state is Buy when not owned, Equipped when selected, and Equip otherwise.
 */
using UnityEngine;

public class UIItemCharacter : MonoBehaviour
{
    ItemCharacter _data;
    OwnedCharacter _owned;

    public UISprite icon;
    public GameObject locked;
    public GameObject equipped;

    public int index;

    void Start()
    {
        _data = GameData.GetItemCharacter(index);
        _owned = ZombieServer.instance.GetOwendCharacter(index);

        UpdateUI();
    }

    void OnEnable()
    {
        Messenger.AddListener("UpdateShopCharacter", UpdateUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopCharacter", UpdateUI);
    }

    public string GetItemIcon()
    {
        return icon.spriteName;
    }

    public string GetItemName()
    {
        return Localization.instance.Get("Name" + index);
    }

    public string GetItemDesc()
    {
        return Localization.instance.Get("Desc" + index);
    }

    public ItemState GetState()
    {
        if (_owned == null)
        {
            return ItemState.Buy;
        }
        else
        {
            if (ZombieServer.instance.selectedCharacter == _owned.index)
            {
                return ItemState.Equipped;
            }
            else
            {
                return ItemState.Equip;
            }
        }
    }

    /// <summary>
    /// Unowned returns the item's gold price. Owned returns the level-up table entry at the current
    /// level, e.g. level 3 reads tableLevelUp[3]. Level 20 or above returns 0.
    /// </summary>
    public int GetGoldPrice()
    {
        if (_owned == null)
        {
            return _data.gold;
        }
        else
        {
            if (_owned.level < 20)
            {
                return GameData.tableLevelUp[_owned.level];
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Only an unowned character has a crystal price; owned ones return 0.
    /// </summary>
    public int GetCashPrice()
    {
        if (_owned == null)
        {
            return _data.crystal;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Unlike IsEnableLevelUp, this also requires the character to be the selected one.
    /// </summary>
    public bool IsUpgradable()
    {
        if (_owned != null && ZombieServer.instance.selectedCharacter == index)
        {
            if (_owned.level < 20)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public bool IsEnableLevelUp()
    {
        if (_owned != null && _owned.level < 20)
        {
            return true;
        }

        return false;
    }

    public int GetLevel()
    {
        if (_owned == null)
        {
            return 0;
        }

        return _owned.level;
    }

    /// <summary>
    /// Unowned buys with gold when priced in gold, else crystal; with neither price nothing is
    /// sent. Owned selects the character.
    /// </summary>
    public void OnSubmit()
    {
        if (_owned == null)
        {
            if (_data.gold > 0)
            {
                ZombieServer.instance.RequestBuyCharacter(_data.index, true);
            }
            else if (_data.crystal > 0)
            {
                ZombieServer.instance.RequestBuyCharacter(_data.index, false);
            }
        }
        else
        {
            ZombieServer.instance.RequestSelectCharacter(index);
        }
    }

    public void OnLevelUp()
    {
        // The same owned and below-20 guard as IsEnableLevelUp, so no request is sent at the cap.
        if (_owned != null && _owned.level < 20)
        {
            ZombieServer.instance.RequestUpgradeCharacter(_owned.index);
        }
    }

    public void UpdateUI()
    {
        // Fetched again on each refresh, so purchases made since Start are picked up.
        _owned = ZombieServer.instance.GetOwendCharacter(index);

        if (_owned != null)
        {
            locked.SetActive(false);

            if (ZombieServer.instance.selectedCharacter == index)
            {
                // Checked first so the equipped animation plays only when the marker first
                // appears, not on every refresh.
                if (!equipped.activeSelf)
                {
                    equipped.SetActive(true);

                    UITweener tw = equipped.GetComponent<UITweener>();
                    if (tw != null)
                    {
                        tw.Reset();
                        tw.Play(true);
                    }
                }                     
            }
            else
            {
                equipped.SetActive(false);
            }
        }
        else
        {
            locked.SetActive(true);
        }
    }
}
