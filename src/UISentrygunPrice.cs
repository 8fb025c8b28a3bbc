/*
 * Shows the sentry gun price each time the object is enabled, gold first and then crystal; when
 * neither price is above zero the icon and label keep what they had.
 */
using UnityEngine;

public class UISentrygunPrice : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	void OnEnable()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		int gold = GameData.sentrygunBuyGold; 
		int cash = GameData.sentrygunBuyCrystal;
		
		if(gold > 0)
		{
			icon.spriteName = "gold";
			label.text = gold.ToString();
		}
		else if(cash > 0)
		{
			icon.spriteName = "crystal";
			label.text = cash.ToString();
		}
	}
	
}
