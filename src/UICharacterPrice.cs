/*
 * Fills the price display from an ItemCharacter sent through the Setup message, showing gold when
 * positive, else crystal, and leaving it unchanged when neither is.
 */
using UnityEngine;

public class UICharacterPrice : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemPrice;
	
	void Setup(ItemCharacter item)
	{
        if (item.gold > 0)
        {
            icon.spriteName = "gold";
            itemPrice.text = item.gold.ToString();
        }
        else if (item.crystal > 0)
        {
            icon.spriteName = "crystal";
            itemPrice.text = item.crystal.ToString();
        }
	}
}
