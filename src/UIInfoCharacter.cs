/*
 * Detail panel for the currently selected character. On enable and on every UpdateShopCharacter
 * message, it reloads that character's player data, shop item and owned record. It then fills the
 * icon, name, level text, level-up button and price, and passes the level to each stat object
 * through SetupLevel. An unowned character is shown at level 0. Clicking level up compares
 * GetPrice with gold, then either offers the gold purchase screen or sends an upgrade request.
 */
using UnityEngine;

public class UIInfoCharacter : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelDesc;
	public UILabel labelLevel;
    public UILabel labelPrice;
    public UIButton buttonLevelUp;
    public UISprite spriteLevelUp;
    public GameObject[] stats;
	
	PlayerData _data;
	ItemCharacter _item;
	OwnedCharacter _owned;
	
	void OnEnable()
    {
        Messenger.AddListener("UpdateShopCharacter", UpdateUI);
		UpdateUI();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopCharacter", UpdateUI);
    }
	
	void UpdateUI()
	{
        int index = ZombieServer.instance.selectedCharacter;
		_data = GameData.GetPlayerData(index);
		_item = GameData.GetItemCharacter(index);
		_owned = ZombieServer.instance.GetOwendCharacter(index);
		
        int level = 0;
		if(_owned != null)
        {
            level = _owned.level;
        }
				
		spriteIcon.spriteName = _data.icon;
		Debug.Log("spriteName=" + _data.icon);
		labelName.text = Localization.instance.Get("Name" + index);
		// The same level value fills both placeholders of the description text.
		labelDesc.text = string.Format(Localization.instance.Get("LevelDesc"), level, level);
		labelLevel.text = "Lv. " + level;
		
		// Only an owned character below the cap can level up.
		if(_owned != null && level < 20)
		{
			buttonLevelUp.isEnabled = true;
			spriteLevelUp.spriteName = "button_levelup";
		}else{
			buttonLevelUp.isEnabled = false;
			spriteLevelUp.spriteName = "button_levelup_not";
		}
		
		// The price is filled even for an unowned character, using level 0.
		labelPrice.text = GetPrice(level).ToString();
		
		for(int i=0;i<stats.Length;i++)
		{
			stats[i].SendMessage("SetupLevel", level, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	void OnLevelUp()
	{
		// The button is enabled only for an owned character, so _owned is set here.
		int price = GetPrice(_owned.level);
		// The comparison is strict, so having exactly the price in gold is enough to upgrade.
		if(price > ZombieServer.instance.gold)
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                         Localization.instance.Get("NotEnoughGold"),
                                         UINotice.Mode.YesNo);
			
			UINotice.instance.onClickYes = ShowPurchaseGoldUI;
        }
        else
		{
			ZombieServer.instance.RequestUpgradeCharacter(_owned.index);
		}
	}
	
	/// <summary>
	/// Below level 20, the price is the upgrade table entry for the current level. When the sale
	/// bit is set it becomes 70% rounded to nearest, e.g. 155 * 0.7 + 0.5 = 109.0, giving 109. At
	/// level 20 or above the price is 0.
	/// </summary>
	int GetPrice(int level)
	{
		if(level < 20)
		{
            if ((ZombieServer.instance.saleFlag & (int)SaleFlag.SaleCharacterLevelup) > 0)
            {
                return (int)(_item.upgrade[level] * 0.7f + 0.5f);
            }
            else
            {
                return _item.upgrade[level];
            }
		}else{
			return 0;	
		}
	}

    void ShowPurchaseGoldUI()
    {
        Messenger.Broadcast("ShowPurchaseGoldUI", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
